using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// The modifier state the main window hands its dialogs and entry fields (FrmMain.Modifiers):
    /// ModifierKeys is the Shift/Ctrl/Alt state of the last key message seen. PreProcess looks at
    /// each key message before the control does and returns true when the message is consumed.
    /// </summary>
    public class KeyboardModifiers
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        private Keys _modifierKeys = Keys.None;

        public Keys ModifierKeys
        {
            get { return _modifierKeys; }
        }

        /// <summary>
        /// Updates ModifierKeys from the message. A bare Shift, Ctrl or Alt key message is consumed,
        /// since it only changes the modifier state; every other key goes on to the control.
        /// </summary>
        public bool PreProcess(ref Message m, FrmMain mainForm, bool fromEntryLine, bool remapKeys)
        {
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                case WM_KEYUP:
                case WM_SYSKEYUP:
                    _modifierKeys = Control.ModifierKeys;
                    Keys key = (Keys)(int)m.WParam & Keys.KeyCode;
                    return key == Keys.ShiftKey || key == Keys.ControlKey || key == Keys.Menu;
            }
            return false;
        }
    }
}
