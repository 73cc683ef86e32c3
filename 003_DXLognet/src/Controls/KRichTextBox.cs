using System.Windows.Forms;

namespace DXLog.net.Controls
{
    /// <summary>
    /// RichTextBox of the RTTY panel: the text is only appended to, so it is read-only to the user
    /// and keeps no undo history.
    /// </summary>
    public class KRichTextBox : RichTextBox
    {
        public KRichTextBox()
        {
            ReadOnly = true;
            HideSelection = true;
        }
    }
}
