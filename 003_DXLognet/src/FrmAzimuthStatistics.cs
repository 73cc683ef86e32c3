using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DXLogCalculators;

namespace DXLog.net
{
    /// <summary>
    /// The log's QSOs per beam heading from the own station, in sectors of 30 degrees (from the
    /// own locator to the QSO's locator where the QSO has one, else between the countries of the
    /// country lookup, as the rotator turns to them), drawn with the statistics windows' chart;
    /// redrawn on each new QSO.
    /// </summary>
    public class FrmAzimuthStatistics : KForm
    {
        public const int SectorDegrees = 30;

        private ContestData _cdata;
        private FrmMain _frmMain;
        private Font _windowFont = Helper.GetSpecialFont(FontStyle.Regular, 8f);
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;

        public FrmAzimuthStatistics()
        {
            InitializeComponent();
        }

        public FrmAzimuthStatistics(ContestData cdata)
        {
            _cdata = cdata;
            ColorSetTypes = new string[] { "Background", "Text", "Shadow", "Axis", "Mark line", "Data" };
            DefaultColors = new Color[] { Color.Black, Color.Turquoise, Color.DarkRed, Color.White, Color.Gray, Color.DarkOrange };
            InitializeComponent();
            this.FormLayoutChangeEvent += InitializeLayout;
            AdjustContextMenuSizeOption();
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
            this.FormClosed += (s, e) =>
            {
                if (_frmMain != null)
                    _frmMain.NewQSOSaved -= RefreshChart;
            };
        }

        public override void InitializeLayout()
        {
            InitializeLayout(_windowFont);
            _windowFont = FormLayout.FontName.Contains("Courier") ? new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular) : Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
            if (_frmMain == null && (_frmMain = (FrmMain)(ParentForm ?? Owner)) != null)
                _frmMain.NewQSOSaved += RefreshChart;
            RefreshChart(null);
        }

        /// <summary>
        /// The QSOs per sector (sector i: headings from i * 30 up to 30 more): from ownLocator to
        /// the QSO's locator where both are valid, else between the country centres; QSOs of
        /// neither are left out.
        /// </summary>
        public static int[] CountSectors(IEnumerable<DXQSO> log, DXCC own, string ownLocator = "", Func<DXQSO, string> locator = null)
        {
            int[] sectors = new int[360 / SectorDegrees];
            foreach (DXQSO qso in log)
            {
                double azimuth = -1;
                string qsoLocator = locator?.Invoke(qso);
                if (!string.IsNullOrEmpty(ownLocator) && !string.IsNullOrEmpty(qsoLocator))
                {
                    try
                    {
                        azimuth = MaidenheadLocator.Azimuth(MaidenheadLocator.LocatorToLatLong(ownLocator), MaidenheadLocator.LocatorToLatLong(qsoLocator));
                    }
                    catch (ArgumentException) { }
                }
                if (azimuth < 0 && own != null && qso.QSODXCC != null)
                    azimuth = MaidenheadLocator.Azimuth(FrmWorldMap.Position(own), FrmWorldMap.Position(qso.QSODXCC));
                if (azimuth >= 0)
                    sectors[(int)(azimuth / SectorDegrees) % sectors.Length]++;
            }
            return sectors;
        }

        // The QSO's locator: its first exchange field of a GRID type.
        private string QSOLocator(DXQSO qso)
        {
            ContestConfigData c = _cdata.activeContest.cdata;
            return c.field_rcvd_type.StartsWith("GRID") ? qso.Rcvd4 : c.field_recinfo_type.StartsWith("GRID") ? qso.RecInfo
                : c.field_recinfo2_type.StartsWith("GRID") ? qso.RecInfo2 : c.field_recinfo3_type.StartsWith("GRID") ? qso.RecInfo3 : string.Empty;
        }

        private void RefreshChart(DXQSO qso)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<DXQSO>(RefreshChart), qso);
                return;
            }
            int[] sectors;
            lock (_cdata.QSOList)
                sectors = CountSectors(_cdata.QSOList, _cdata.activeContest.MyDXCC, _cdata.dalHeader.GridSquare, QSOLocator);
            DataTable dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Value", typeof(int));
            for (int i = 0; i < sectors.Length; i++)
                dt.Rows.Add((i * SectorDegrees).ToString(), sectors[i]);

            Controls["Chart"]?.Dispose();
            Chart chart = new WindowsCharting.WindowsCharting().GenerateChart(dt, getColorByType("Background"), SeriesChartType.Column, _windowFont, getColorByType("Text"),
                getColorByType("Axis"), getColorByType("Mark line"), getColorByType("Shadow"), new[] { getColorByType("Data") }, false);
            chart.Name = "Chart";
            chart.Dock = DockStyle.Fill;
            chart.ContextMenuStrip = contextMenuStrip2;
            Controls.Add(chart);
            chart.DataBind();
            chart.Series[0].IsValueShownAsLabel = true;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.SuspendLayout();
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.ClientSize = new Size(480, 260);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Name = "FrmAzimuthStatistics";
            this.Text = "QSOs per azimuth (degrees)";
            this.ResumeLayout(false);
        }
    }
}
