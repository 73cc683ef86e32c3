using System.Windows.Forms;

namespace DXLog.net.Controls
{
    /// <summary>
    /// Panel drawn double-buffered, so the band map and the RTTY text panel repaint without
    /// flicker.
    /// </summary>
    public class KPanel : Panel
    {
        public KPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }
    }
}
