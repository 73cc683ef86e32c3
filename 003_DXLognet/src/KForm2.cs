using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Dialog base whose Up and Down keys move between rows: they are taken before the focused
    /// control sees them and reported through DownUpPressed.
    /// </summary>
    public class KForm2 : Form
    {
        public delegate void DownUpPressedCB(Keys keycode);
        public event DownUpPressedCB DownUpPressed;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData == Keys.Up || keyData == Keys.Down) && DownUpPressed != null)
            {
                DownUpPressed(keyData);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
