using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DXLog.net.Properties;
using DXLogCalculators;

namespace DXLog.net
{
    /// <summary>
    /// The world map (the whole of world_map_big, 180°W to 180°E, 90°N to 90°S) with the own
    /// station and the country of the focused entry line's call marked at the country lookup's
    /// positions, and the short path (great circle) between them.
    /// </summary>
    public class FrmWorldMap : KForm
    {
        private ContestData _cdata;
        private readonly Bitmap _worldMap = new Bitmap(Resources.world_map_big);
        private string _callsign = string.Empty;
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private PictureBox pictureBox1;

        public FrmWorldMap()
        {
            InitializeComponent();
        }

        public FrmWorldMap(ContestData cdata)
        {
            _cdata = cdata;
            ColorSetTypes = new string[] { "Own station", "Country", "Short path" };
            DefaultColors = new Color[] { Color.Red, Color.Blue, Color.Yellow };
            InitializeComponent();
            this.FormLayoutChangeEvent += InitializeLayout;
            AdjustContextMenuSizeOption();
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
        }

        public override void InitializeLayout()
        {
            InitializeLayout(null);
            FrmMain main = (FrmMain)(ParentForm ?? Owner);
            ShowCall(main?.CurrentEntryLine?.ActualQSO?.Callsign ?? _callsign);
        }

        /// <summary>
        /// A country's position from the country lookup (its file counts longitudes west
        /// positive, MaidenheadLocator east positive).
        /// </summary>
        public static MaidenheadLocator.LatLong Position(DXCC dxcc)
        {
            return new MaidenheadLocator.LatLong { Lat = (double)dxcc.Latitude, Long = -(double)dxcc.Longitude };
        }

        /// <summary>
        /// The place of a position on a map image of the given size.
        /// </summary>
        public static PointF MapPoint(MaidenheadLocator.LatLong p, Size map)
        {
            return new PointF((float)((p.Long + 180) * map.Width / 360), (float)((90 - p.Lat) * map.Height / 180));
        }

        /// <summary>
        /// Points along the great circle from one position to the other, every degree or so.
        /// </summary>
        public static List<MaidenheadLocator.LatLong> ShortPath(MaidenheadLocator.LatLong from, MaidenheadLocator.LatLong to)
        {
            double[] a = Vector(from), b = Vector(to);
            double angle = Math.Acos(Math.Max(-1, Math.Min(1, a[0] * b[0] + a[1] * b[1] + a[2] * b[2])));
            int steps = Math.Max(1, (int)(angle * 180 / Math.PI));
            List<MaidenheadLocator.LatLong> path = new List<MaidenheadLocator.LatLong>();
            for (int i = 0; i <= steps; i++)
            {
                double t = (double)i / steps;
                double wa = angle < 1e-9 ? 1 - t : Math.Sin((1 - t) * angle) / Math.Sin(angle), wb = angle < 1e-9 ? t : Math.Sin(t * angle) / Math.Sin(angle);
                double x = wa * a[0] + wb * b[0], y = wa * a[1] + wb * b[1], z = wa * a[2] + wb * b[2];
                path.Add(new MaidenheadLocator.LatLong { Lat = Math.Atan2(z, Math.Sqrt(x * x + y * y)) * 180 / Math.PI, Long = Math.Atan2(y, x) * 180 / Math.PI });
            }
            return path;
        }

        private static double[] Vector(MaidenheadLocator.LatLong p)
        {
            double lat = p.Lat * Math.PI / 180, lon = p.Long * Math.PI / 180;
            return new[] { Math.Cos(lat) * Math.Cos(lon), Math.Cos(lat) * Math.Sin(lon), Math.Sin(lat) };
        }

        /// <summary>
        /// Marks the own station and the call's country; an empty or unknown call marks only the
        /// own station.
        /// </summary>
        public void ShowCall(string callsign)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(ShowCall), callsign);
                return;
            }
            _callsign = callsign ?? string.Empty;
            DXCC own = _cdata.activeContest.MyDXCC;
            DXCC dx = _callsign == string.Empty ? null : _cdata.activeContest.FindDXCC(_callsign);
            Bitmap b = new Bitmap(_worldMap);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                if (own != null && dx != null)
                {
                    using (Pen pen = new Pen(getColorByType("Short path"), 2))
                    {
                        PointF? last = null;
                        foreach (MaidenheadLocator.LatLong p in ShortPath(Position(own), Position(dx)))
                        {
                            PointF pt = MapPoint(p, b.Size);
                            // The path leaves the map on one side and comes back on the other.
                            if (last != null && Math.Abs(last.Value.X - pt.X) < b.Width / 2)
                                g.DrawLine(pen, last.Value, pt);
                            last = pt;
                        }
                    }
                    Mark(g, b.Size, dx, getColorByType("Country"));
                }
                if (own != null)
                    Mark(g, b.Size, own, getColorByType("Own station"));
            }
            Image old = pictureBox1.Image;
            pictureBox1.Image = b;
            old?.Dispose();
        }

        private void Mark(Graphics g, Size map, DXCC dxcc, Color color)
        {
            PointF p = MapPoint(Position(dxcc), map);
            using (Brush brush = new SolidBrush(color))
            {
                g.FillEllipse(brush, p.X - 4, p.Y - 4, 9, 9);
                g.DrawString(dxcc.MainPrefix, SystemFonts.DefaultFont, brush, p.X + 6, p.Y - 6);
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.Name = "worldMapPictureBox";
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.ContextMenuStrip = this.contextMenuStrip2;
            this.ClientSize = new Size(720, 360);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.pictureBox1);
            this.Name = "FrmWorldMap";
            this.Text = "World map";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
