using System.ComponentModel;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// MaskedTextBox of the entry line (the QSO time). Like KTBox it turns the entry line's keys
    /// into log commands for its UCQSO: Enter saves, Up/Down and Page Up/Down scroll, Ctrl+Home/End
    /// jump, Ctrl+Enter adds to the band map, Alt/Ctrl+F1/F2 change band/mode.
    /// </summary>
    public class KMaskEdit : MaskedTextBox
    {
        public delegate void KeyCommand(string command, string ucName, string ctrlName);
        public event KeyCommand KeyCommandEvent;

        public KMaskEdit()
        {
        }

        public KMaskEdit(IContainer container)
        {
            container.Add(this);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            string command = null;
            if (!e.Control && !e.Alt && !e.Shift)
            {
                switch (e.KeyCode)
                {
                    case Keys.Return: command = "SAVE_QSO"; break;
                    case Keys.Down: command = "SCROLL_DOWN"; break;
                    case Keys.Up: command = "SCROLL_UP"; break;
                    case Keys.Prior: command = "SCROLL_PAGE_UP"; break;
                    case Keys.Next: command = "SCROLL_PAGE_DOWN"; break;
                }
            }
            else if (e.Control && !e.Alt && !e.Shift)
            {
                switch (e.KeyCode)
                {
                    case Keys.F1: command = "MODE_DOWN"; break;
                    case Keys.F2: command = "MODE_UP"; break;
                    case Keys.Home: command = "SCROLL_TO_TOP"; break;
                    case Keys.End: command = "SCROLL_TO_END"; break;
                    case Keys.Return: command = "ADD_BANDMAP"; break;
                    case Keys.W: command = "INITIALIZE_ROW_SPECIAL"; break;
                }
            }
            else if (e.Alt && !e.Control && !e.Shift)
            {
                switch (e.KeyCode)
                {
                    case Keys.F1: command = "BAND_DOWN"; break;
                    case Keys.F2: command = "BAND_UP"; break;
                    case Keys.W: command = "INITIALIZE_ROW_RETRIEVE"; break;
                }
            }
            if (command != null && KeyCommandEvent != null && Parent != null)
            {
                e.SuppressKeyPress = true;
                KeyCommandEvent(command, Parent.Name, Name);
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
