using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Horizontal slider with a decimal value: a rounded bar, the part left of the thumb drawn in
    /// the elapsed colours, and a thumb image. Dragging, clicking the bar, the arrow keys and the
    /// mouse wheel move the value between Minimum and Maximum.
    /// </summary>
    public class KSlider : Control
    {
        public event EventHandler ValueChanged;

        private decimal _minimum = 0;
        private decimal _maximum = 100;
        private decimal _value = 0;
        private bool _dragging = false;

        public KSlider()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.Selectable, true);
            Size = new Size(200, 30);
        }

        public decimal Minimum { get { return _minimum; } set { _minimum = value; if (_value < value) Value = value; Invalidate(); } }
        public decimal Maximum { get { return _maximum; } set { _maximum = value; if (_value > value) Value = value; Invalidate(); } }

        public decimal Value
        {
            get { return _value; }
            set
            {
                decimal v = Math.Max(_minimum, Math.Min(_maximum, value));
                if (v == _value) return;
                _value = v;
                Invalidate();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public decimal SmallChange { get; set; } = 1;
        public decimal LargeChange { get; set; } = 5;
        public int MouseWheelBarPartitions { get; set; } = 10;
        public decimal ScaleDivisions { get; set; } = 10;
        public decimal ScaleSubDivisions { get; set; } = 5;
        public bool ShowDivisionsText { get; set; }
        public bool ShowSmallScale { get; set; }
        public float TickAdd { get; set; }
        public float TickDivide { get; set; } = 1f;
        public Color TickColor { get; set; } = Color.Black;
        public TickStyle TickStyle { get; set; } = TickStyle.None;
        public Color BarInnerColor { get; set; } = Color.LightGray;
        public Color BarPenColorTop { get; set; } = Color.Gainsboro;
        public Color BarPenColorBottom { get; set; } = Color.Silver;
        public Color ElapsedInnerColor { get; set; } = Color.SteelBlue;
        public Color ElapsedPenColorTop { get; set; } = Color.LightSteelBlue;
        public Color ElapsedPenColorBottom { get; set; } = Color.SteelBlue;
        public Size BorderRoundRectSize { get; set; } = new Size(8, 8);
        public bool DrawSemitransparentThumb { get; set; }
        public Image ThumbImage { get; set; }
        public Image ThumbHotImage { get; set; }
        public Color ThumbInnerColor { get; set; } = Color.SteelBlue;
        public Color ThumbPenColor { get; set; } = Color.SteelBlue;
        public Size ThumbRoundRectSize { get; set; } = new Size(8, 8);
        public Size ThumbSize { get; set; } = new Size(16, 16);

        private int TrackLeft { get { return ThumbSize.Width / 2; } }
        private int TrackWidth { get { return Math.Max(1, ClientSize.Width - ThumbSize.Width); } }

        private int ValueToX(decimal v)
        {
            decimal range = _maximum - _minimum;
            if (range <= 0) return TrackLeft;
            return TrackLeft + (int)((v - _minimum) * TrackWidth / range);
        }

        private decimal XToValue(int x)
        {
            decimal range = _maximum - _minimum;
            decimal v = _minimum + (decimal)(x - TrackLeft) * range / TrackWidth;
            return Math.Round(v);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int barHeight = Math.Max(4, ThumbSize.Height / 3);
            int y = (ClientSize.Height - barHeight) / 2;
            int x = ValueToX(_value);
            Rectangle bar = new Rectangle(TrackLeft, y, TrackWidth, barHeight);
            using (Brush b = new SolidBrush(BarInnerColor)) g.FillRectangle(b, bar);
            using (Pen p = new Pen(BarPenColorBottom)) g.DrawRectangle(p, bar);
            using (Brush b = new SolidBrush(ElapsedInnerColor)) g.FillRectangle(b, new Rectangle(TrackLeft, y, x - TrackLeft, barHeight));
            if (TickStyle != TickStyle.None && ScaleDivisions > 0)
            {
                using (Pen p = new Pen(TickColor))
                {
                    for (int i = 0; i <= (int)ScaleDivisions; i++)
                    {
                        int tx = TrackLeft + (int)(i * TrackWidth / ScaleDivisions);
                        g.DrawLine(p, tx, ClientSize.Height - 4, tx, ClientSize.Height - 1);
                    }
                }
            }
            Rectangle thumb = new Rectangle(x - ThumbSize.Width / 2, (ClientSize.Height - ThumbSize.Height) / 2, ThumbSize.Width, ThumbSize.Height);
            Image img = (_dragging && ThumbHotImage != null) ? ThumbHotImage : ThumbImage;
            using (Brush b = new SolidBrush(ThumbInnerColor)) g.FillEllipse(b, thumb);
            using (Pen p = new Pen(ThumbPenColor)) g.DrawEllipse(p, thumb);
            if (img != null) g.DrawImage(img, thumb);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            Focus();
            _dragging = true;
            Capture = true;
            Value = XToValue(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging) Value = XToValue(e.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = false;
            Capture = false;
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            decimal step = MouseWheelBarPartitions > 0 ? (_maximum - _minimum) / MouseWheelBarPartitions : SmallChange;
            Value += e.Delta > 0 ? step : -step;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Left: case Keys.Down: Value -= SmallChange; break;
                case Keys.Right: case Keys.Up: Value += SmallChange; break;
                case Keys.PageDown: Value -= LargeChange; break;
                case Keys.PageUp: Value += LargeChange; break;
                case Keys.Home: Value = _minimum; break;
                case Keys.End: Value = _maximum; break;
            }
        }
    }
}
