using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Status strip that shows a progress bar behind its items: Progress percent of the width is
    /// filled with a gradient from ProgressShade to ProgressColor.
    /// </summary>
    public class ProgressStatusStrip : StatusStrip
    {
        private int _progress = 0;

        public Color ProgressColor { get; set; } = Color.ForestGreen;

        public Color ProgressShade { get; set; } = Color.LightGreen;

        /// <summary>0..100; 0 hides the bar.</summary>
        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value < 0 ? 0 : (value > 100 ? 100 : value);
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (_progress <= 0) return;
            Rectangle r = new Rectangle(0, 0, ClientSize.Width * _progress / 100, ClientSize.Height);
            if (r.Width <= 0 || r.Height <= 0) return;
            using (Brush b = new LinearGradientBrush(r, ProgressShade, ProgressColor, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(b, r);
        }
    }
}
