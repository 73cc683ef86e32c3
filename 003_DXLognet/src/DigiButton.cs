using System.Drawing;

namespace DXLog.net
{
    /// <summary>
    /// One button of the digital-mode message grid: which button (LabelName, e.g. "F1"), its
    /// label and how it is drawn.
    /// </summary>
    public class DigiButton
    {
        public string LabelName = string.Empty;
        public string LabelText = string.Empty;
        public float FontSize = 8.25f;
        public bool BoldFont = false;
        public Color BackColor = SystemColors.Control;
        public Color TextColor = SystemColors.ControlText;
        public bool ApplyFontStyleToAll = false;

        public DigiButton Clone()
        {
            return (DigiButton)MemberwiseClone();
        }
    }
}
