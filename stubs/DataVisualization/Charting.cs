// Stand-in for System.Windows.Forms.DataVisualization.Charting (the chart control), built only where
// the framework's copy does not work (Mono's throws NotImplementedException). It holds only the
// members that FrmStatistics, FrmOperatorStatistics and WindowsCharting use and draws them plainly:
// columns (stacked for StackedColumn), a pie as filled sectors, axis lines, labels and a legend.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
	public enum SeriesChartType { Column, StackedColumn, Pie }

	public enum ChartColorPalette { None, Fire }

	public enum ChartImageFormat { Png }

	public class ChartNamedElement
	{
		public string Name { get; set; }
		internal Chart Chart;
	}

	public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
	{
		internal Chart Chart;

		public T this[string name] => this.FirstOrDefault(e => e.Name == name);

		protected override void InsertItem(int index, T item)
		{
			item.Chart = Chart;
			base.InsertItem(index, item);
			Chart?.Invalidate();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			Chart?.Invalidate();
		}
	}

	public class SeriesCollection : ChartNamedElementCollection<Series>
	{
		public Series Add(string name)
		{
			Series s = new Series(name);
			Add(s);
			return s;
		}
	}

	public class ChartAreaCollection : ChartNamedElementCollection<ChartArea> { }

	public class LegendCollection : ChartNamedElementCollection<Legend> { }

	public class Grid
	{
		public bool Enabled { get; set; } = true;
		public Color LineColor { get; set; } = Color.Black;
	}

	public class TickMark
	{
		public Color LineColor { get; set; } = Color.Black;
	}

	public class LabelStyle
	{
		public Color ForeColor { get; set; } = Color.Black;
		public Font Font { get; set; }
	}

	public class Axis
	{
		public Color LineColor { get; set; } = Color.Black;
		public Grid MajorGrid { get; } = new Grid();
		public Grid MinorGrid { get; } = new Grid { Enabled = false };
		public TickMark MajorTickMark { get; } = new TickMark();
		public TickMark MinorTickMark { get; } = new TickMark();
		public LabelStyle LabelStyle { get; } = new LabelStyle();
		/// <summary>0: the chart picks the step.</summary>
		public double Interval { get; set; }
		/// <summary>NaN: the largest value.</summary>
		public double Maximum { get; set; } = double.NaN;
	}

	public class ChartArea3DStyle
	{
		public bool Enable3D { get; set; }
	}

	public class ChartArea : ChartNamedElement
	{
		public ChartArea() { }
		public ChartArea(string name) { Name = name; }
		public Color BackColor { get; set; }
		public Color ShadowColor { get; set; }
		public Axis AxisX { get; } = new Axis();
		public Axis AxisY { get; } = new Axis();
		public Axis AxisX2 { get; } = new Axis();
		public Axis AxisY2 { get; } = new Axis();
		public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();
	}

	public class Legend : ChartNamedElement
	{
		public Legend() { }
		public Legend(string name) { Name = name; }
		public bool Enabled { get; set; } = true;
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; } = Color.Black;
		public Font Font { get; set; }
		public string Title { get; set; }
		public Color TitleForeColor { get; set; } = Color.Black;
	}

	public class DataPoint
	{
		private readonly Dictionary<string, string> _custom = new Dictionary<string, string>();
		public double XValue { get; set; }
		public double[] YValues { get; set; } = { 0D };
		public string AxisLabel { get; set; } = string.Empty;
		public bool IsValueShownAsLabel { get; set; }
		public Color Color { get; set; }
		public string LegendText { get; set; } = string.Empty;

		public string this[string name]
		{
			get { return _custom.TryGetValue(name, out string v) ? v : null; }
			set { _custom[name] = value; }
		}
	}

	public class DataPointCollection : Collection<DataPoint>
	{
		internal Series Series;

		/// <summary>A text X is the point's axis label; a number is its X value.</summary>
		public int AddXY(object xValue, object yValue)
		{
			DataPoint p = new DataPoint { YValues = new[] { yValue is DBNull || yValue == null ? 0D : Convert.ToDouble(yValue) } };
			if (xValue is string s)
				p.AxisLabel = s;
			else if (xValue != null && !(xValue is DBNull))
				p.XValue = Convert.ToDouble(xValue);
			Add(p);
			return Count - 1;
		}

		/// <summary>The point with the largest first Y value; null when there is none.</summary>
		public DataPoint FindMaxByValue() => this.OrderByDescending(p => p.YValues[0]).FirstOrDefault();

		protected override void InsertItem(int index, DataPoint item)
		{
			base.InsertItem(index, item);
			Series?.Chart?.Invalidate();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			Series?.Chart?.Invalidate();
		}
	}

	public class Series : ChartNamedElement
	{
		public Series(string name)
		{
			Name = name;
			Points = new DataPointCollection { Series = this };
		}
		public SeriesChartType ChartType { get; set; }
		public Color Color { get; set; }
		public Font Font { get; set; }
		public Color LabelForeColor { get; set; } = Color.Black;
		public Color LabelBackColor { get; set; }
		public string LabelFormat { get; set; } = string.Empty;
		public bool IsValueShownAsLabel { get; set; }
		public bool IsVisibleInLegend { get; set; } = true;
		public string LegendText { get; set; } = string.Empty;
		public string XValueMember { get; set; } = string.Empty;
		public string YValueMembers { get; set; } = string.Empty;
		public DataPointCollection Points { get; }
	}

	public class Chart : Control, ISupportInitialize
	{
		public Chart()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			ChartAreas = new ChartAreaCollection { Chart = this };
			Legends = new LegendCollection { Chart = this };
			Series = new SeriesCollection { Chart = this };
		}

		public ChartAreaCollection ChartAreas { get; }
		public LegendCollection Legends { get; }
		public SeriesCollection Series { get; }
		public object DataSource { get; set; }
		public ChartColorPalette Palette { get; set; }
		public Color[] PaletteCustomColors { get; set; } = new Color[0];

		public void BeginInit() { }
		public void EndInit() { }

		/// <summary>Fills each series that names its columns with one point per row of the DataTable.</summary>
		public void DataBind()
		{
			if (!(DataSource is DataTable dt))
				return;
			foreach (Series s in Series.Where(s => s.XValueMember != string.Empty && s.YValueMembers != string.Empty))
			{
				s.Points.Clear();
				foreach (DataRow r in dt.Rows)
					s.Points.AddXY(r[s.XValueMember], r[s.YValueMembers]);
			}
		}

		public void SaveImage(Stream imageStream, ChartImageFormat format)
		{
			using (Bitmap bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
			{
				using (Graphics g = Graphics.FromImage(bmp))
					Draw(g);
				bmp.Save(imageStream, ImageFormat.Png);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Draw(e.Graphics);
		}

		private static Color Or(Color c, Color fallback) => c.IsEmpty ? fallback : c;

		private Color PointColor(Series s, DataPoint p, int i)
		{
			if (!p.Color.IsEmpty) return p.Color;
			if (s.ChartType == SeriesChartType.Pie && PaletteCustomColors.Length > 0) return PaletteCustomColors[i % PaletteCustomColors.Length];
			return Or(s.Color, Color.SteelBlue);
		}

		private void Draw(Graphics g)
		{
			ChartArea area = ChartAreas.Count > 0 ? ChartAreas[0] : new ChartArea();
			g.Clear(Or(area.BackColor, Or(BackColor, Color.White)));
			Font font = area.AxisX.LabelStyle.Font ?? Font;
			Rectangle plot = new Rectangle(0, 0, Width, Height);
			Legend legend = Legends.Count > 0 ? Legends[0] : null;
			if (legend != null && legend.Enabled)
				plot.Width -= DrawLegend(g, legend);
			if (Series.Count > 0 && Series[0].ChartType == SeriesChartType.Pie)
				DrawPie(g, Series[0], plot, font);
			else
				DrawColumns(g, area, plot, font);
		}

		// The legend at the right edge: the series, or the pie's points; returns its width.
		private int DrawLegend(Graphics g, Legend legend)
		{
			Font font = legend.Font ?? Font;
			bool pie = Series.Count > 0 && Series[0].ChartType == SeriesChartType.Pie;
			List<Tuple<string, Color>> entries = pie
				? Series[0].Points.Select((p, i) => Tuple.Create(p.LegendText != string.Empty ? p.LegendText : p.AxisLabel, PointColor(Series[0], p, i))).ToList()
				: Series.Where(s => s.IsVisibleInLegend).Select(s => Tuple.Create(s.LegendText != string.Empty ? s.LegendText : s.Name, Or(s.Color, Color.SteelBlue))).ToList();
			if (entries.Count == 0)
				return 0;
			int line = font.Height + 2;
			int width = (int)entries.Max(e => g.MeasureString(e.Item1, font).Width) + line + 8;
			int x = Width - width, y = 4;
			if (!string.IsNullOrEmpty(legend.Title))
			{
				using (Brush b = new SolidBrush(legend.TitleForeColor))
					g.DrawString(legend.Title, font, b, x, y);
				y += line;
			}
			using (Brush text = new SolidBrush(legend.ForeColor))
				foreach (Tuple<string, Color> e in entries)
				{
					using (Brush b = new SolidBrush(e.Item2))
						g.FillRectangle(b, x, y + 2, line - 4, line - 4);
					g.DrawString(e.Item1, font, text, x + line, y);
					y += line;
				}
			return width;
		}

		private void DrawPie(Graphics g, Series s, Rectangle plot, Font font)
		{
			double total = s.Points.Sum(p => Math.Max(0D, p.YValues[0]));
			int d = Math.Min(plot.Width, plot.Height) - 16;
			if (total <= 0 || d <= 0)
				return;
			Rectangle r = new Rectangle(plot.X + (plot.Width - d) / 2, plot.Y + (plot.Height - d) / 2, d, d);
			float start = -90F;
			using (Brush text = new SolidBrush(s.LabelForeColor))
				for (int i = 0; i < s.Points.Count; i++)
				{
					DataPoint p = s.Points[i];
					float sweep = (float)(Math.Max(0D, p.YValues[0]) / total * 360D);
					using (Brush b = new SolidBrush(PointColor(s, p, i)))
						g.FillPie(b, r, start, sweep);
					if (sweep > 0 && p["PieLabelStyle"] != "Disabled")
					{
						double a = (start + sweep / 2) * Math.PI / 180D;
						g.DrawString(p.AxisLabel, s.Font ?? font, text, (float)(r.X + d / 2 + Math.Cos(a) * d / 3) - 10, (float)(r.Y + d / 2 + Math.Sin(a) * d / 3) - 6);
					}
					start += sweep;
				}
		}

		private void DrawColumns(Graphics g, ChartArea area, Rectangle plot, Font font)
		{
			List<Series> series = Series.ToList();
			int n = series.Count == 0 ? 0 : series.Max(s => s.Points.Count);
			if (n == 0)
				return;
			bool stacked = series.Any(s => s.ChartType == SeriesChartType.StackedColumn);
			// per column the sum of the stacked values, or the single largest/smallest value
			Func<int, bool, double> extent = (i, positive) => stacked
				? series.Where(s => i < s.Points.Count).Sum(s => positive ? Math.Max(0D, s.Points[i].YValues[0]) : Math.Min(0D, s.Points[i].YValues[0]))
				: series.Where(s => i < s.Points.Count).Select(s => s.Points[i].YValues[0]).DefaultIfEmpty(0D).Aggregate(0D, (a, v) => positive ? Math.Max(a, v) : Math.Min(a, v));
			double max = Enumerable.Range(0, n).Max(i => extent(i, true));
			double min = Enumerable.Range(0, n).Min(i => extent(i, false));
			if (!double.IsNaN(area.AxisY.Maximum) && area.AxisY.Maximum > min)
				max = area.AxisY.Maximum;
			if (max <= min)
				max = min + 1;
			double step = area.AxisY.Interval > 0 ? area.AxisY.Interval : NiceStep((max - min) / 5);
			string top = max.ToString("0.##");
			int left = (int)Math.Max(g.MeasureString(top, font).Width, g.MeasureString(min.ToString("0.##"), font).Width) + 8;
			Rectangle r = new Rectangle(plot.X + left, plot.Y + font.Height, plot.Width - left - 8, plot.Height - 2 * font.Height - 12);
			if (r.Width <= 0 || r.Height <= 0)
				return;
			Func<double, float> y = v => (float)(r.Bottom - (v - min) / (max - min) * r.Height);
			Axis ax = area.AxisX, ay = area.AxisY;
			using (Pen grid = new Pen(ay.MajorGrid.LineColor))
			using (Brush label = new SolidBrush(ay.LabelStyle.ForeColor))
				for (double v = Math.Ceiling(min / step) * step; v <= max + step / 1000; v += step)
				{
					if (ay.MajorGrid.Enabled)
						g.DrawLine(grid, r.Left, y(v), r.Right, y(v));
					string s = v.ToString("0.##");
					g.DrawString(s, ay.LabelStyle.Font ?? font, label, r.Left - 4 - g.MeasureString(s, font).Width, y(v) - font.Height / 2);
				}
			float w = (float)r.Width / n;
			// X labels as often as they fit (or every Interval'th)
			int every = Math.Max(ax.Interval > 0 ? (int)ax.Interval : 1, (int)Math.Ceiling((g.MeasureString("0000", font).Width + 4) / w));
			int bars = stacked ? 1 : series.Count;
			using (Brush label = new SolidBrush(ax.LabelStyle.ForeColor))
				for (int i = 0; i < n; i++)
				{
					double pos = 0, neg = 0;
					for (int k = 0; k < series.Count; k++)
					{
						Series s = series[k];
						if (i >= s.Points.Count)
							continue;
						DataPoint p = s.Points[i];
						double v = p.YValues[0];
						double from = stacked ? (v >= 0 ? pos : neg) : 0;
						double to = from + v;
						if (stacked) { if (v >= 0) pos = to; else neg = to; }
						float bw = w * 0.8F / bars, bx = r.Left + i * w + w * 0.1F + (stacked ? 0 : k * bw);
						float top1 = Math.Min(y(from), y(to)), h = Math.Abs(y(to) - y(from));
						using (Brush b = new SolidBrush(PointColor(s, p, i)))
							g.FillRectangle(b, bx, top1, Math.Max(1F, bw - 1), h);
						if (p.IsValueShownAsLabel || s.IsValueShownAsLabel)
						{
							string t = s.LabelFormat != string.Empty ? v.ToString(s.LabelFormat) : v.ToString("0.##");
							using (Brush b = new SolidBrush(s.LabelForeColor))
								g.DrawString(t, s.Font ?? font, b, bx, top1 - font.Height);
						}
					}
					if (i % every == 0)
					{
						DataPoint p0 = series.First(s => i < s.Points.Count).Points[i];
						string t = p0.AxisLabel != string.Empty ? p0.AxisLabel : p0.XValue.ToString("0.##");
						g.DrawString(t, ax.LabelStyle.Font ?? font, label, r.Left + i * w + (w - g.MeasureString(t, font).Width) / 2, r.Bottom + 4);
					}
				}
			using (Pen px = new Pen(ax.LineColor))
				g.DrawLine(px, r.Left, y(Math.Max(min, 0)), r.Right, y(Math.Max(min, 0)));
			using (Pen py = new Pen(ay.LineColor))
				g.DrawLine(py, r.Left, r.Top, r.Left, r.Bottom);
		}

		// 1, 2 or 5 times a power of ten, at least the given step
		private static double NiceStep(double raw)
		{
			double p = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(raw, 1e-9))));
			return new[] { 1D, 2D, 5D, 10D }.Select(m => m * p).First(s => s >= raw);
		}
	}
}
