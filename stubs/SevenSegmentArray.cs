// Stand-in for DmitryBrant.CustomControls.SevenSegmentArray (a row of seven-segment digits), with
// only the members part 003 sets. It draws each character of Value as lit segments.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DmitryBrant.CustomControls
{
	public class SevenSegmentArray : Control
	{
		// segments a..g per digit, bit 0 = a
		private static readonly int[] Digits = { 0x3F, 0x06, 0x5B, 0x4F, 0x66, 0x6D, 0x7D, 0x07, 0x7F, 0x6F };
		private string _value = "";
		private int _arrayCount = 1;

		public SevenSegmentArray()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public int ArrayCount { get => _arrayCount; set { _arrayCount = Math.Max(1, value); Invalidate(); } }
		public Color ColorBackground { get; set; } = Color.DarkGray;
		public Color ColorDark { get; set; } = Color.DimGray;
		public Color ColorLight { get; set; } = Color.Red;
		public bool DecimalShow { get; set; }
		public Padding ElementPadding { get; set; }
		public int ElementWidth { get; set; } = 10;
		public float ItalicFactor { get; set; }
		public string Value { get => _value; set { _value = value ?? ""; Invalidate(); } }

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(ColorBackground);
			int w = ClientSize.Width / _arrayCount;
			string v = _value.PadLeft(_arrayCount).Substring(Math.Max(0, _value.Length - _arrayCount));
			for (int i = 0; i < _arrayCount && i < v.Length; i++)
			{
				Rectangle r = new Rectangle(i * w + ElementPadding.Left + Padding.Left, ElementPadding.Top + Padding.Top,
					w - ElementPadding.Horizontal - Padding.Horizontal, ClientSize.Height - ElementPadding.Vertical - Padding.Vertical);
				char c = v[i];
				int mask = char.IsDigit(c) ? Digits[c - '0'] : (c == '-' ? 0x40 : 0);
				DrawDigit(g, r, mask);
			}
		}

		private void DrawDigit(Graphics g, Rectangle r, int mask)
		{
			int t = Math.Max(2, ElementWidth / 4);
			int h = r.Height / 2;
			Rectangle[] seg = {
				new Rectangle(r.Left + t, r.Top, r.Width - 2 * t, t),
				new Rectangle(r.Right - t, r.Top + t, t, h - t),
				new Rectangle(r.Right - t, r.Top + h, t, h - t),
				new Rectangle(r.Left + t, r.Bottom - t, r.Width - 2 * t, t),
				new Rectangle(r.Left, r.Top + h, t, h - t),
				new Rectangle(r.Left, r.Top + t, t, h - t),
				new Rectangle(r.Left + t, r.Top + h - t / 2, r.Width - 2 * t, t) };
			using (Brush on = new SolidBrush(ColorLight))
			using (Brush off = new SolidBrush(ColorDark))
			{
				for (int s = 0; s < 7; s++) g.FillRectangle((mask & (1 << s)) != 0 ? on : off, seg[s]);
			}
		}
	}
}
