/*
 * Draws live contest statistics on three tabs: a per-hour log chart, a comparison with a loaded
 * targets file, and a pie of QSO shares by continent. All three tabs share one context menu. Each
 * click makes its choice the only checked item in its group, saves it under a per-tab
 * "Stats{tab}_..." config key, and calls SetLabelsAndFilters to turn the check marks into filter
 * and display-type fields. CreateChart then rebuilds every chart from the Create*DataTable
 * builders. RefreshChart is the lighter path: it rebuilds only the active tab's table while
 * holding a lock on the QSO list, and ShowChartData pushes that table into the existing chart,
 * moving to the UI thread when needed. InitializeLayout must run after the form has a parent or
 * owner, because the saved filters are only read from config when the main form is known.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using WindowsCharting;
using Utilities;

namespace DXLog.net
{
    public partial class FrmStatistics : KForm
    {
        /// <summary>
        /// Which quantity a chart counts. SetLabelsAndFilters maps each "dd" menu item to one
        /// value, and the table builders switch on it to decide what each QSO adds to an hour's
        /// bucket.
        /// </summary>
        private enum DispType
        {
            QSOWithDupes,
            QSOWithoutDupes,
            Dupes,
            QSOQTCWDupes,
            QSOQTCWODupes,
            QTC,
            Multipliers,
            QSOPoints,
            Points,
            AvgPoints,
            Kilometers,
            AvgKilometers,
            StationType
        }

        /// <summary>
        /// How hourly values are shown. ByTime and Overall are offered only on the log tab; the
        /// other three only on the targets tab.
        /// </summary>
        private enum DispSubType
        {
            ByTime,
            Overall,
            OverallDifference,
            HourlyComparison,
            PercHourlyComparison
        }

        /// <summary>
        /// Lets ShowChartData call itself again through Invoke when it is reached from a non-UI
        /// thread.
        /// </summary>
        private delegate void RefreshChartCB();

        /// <summary>
        /// The contest data every builder reads: the QSO list, bands, modes, continents, QTC lists
        /// and target entries. The main constructor sets it, and most members dereference it
        /// without a null check.
        /// </summary>
        private readonly ContestData _cdata = null;
        /// <summary>
        /// Set in InitializeLayout from ParentForm or Owner. While it is null, SetFiltersFromConfig
        /// falls back to defaults, and the "according to QSO" band and mode choices cannot pick up
        /// the current entry line.
        /// </summary>
        private FrmMain _frmMain = null;
        /// <summary>
        /// Cabrillo operator category, looked up once in the constructor; it stays empty if that
        /// lookup throws. Containing "MULTI" switches the station-type view from two series (Run,
        /// S&amp;P) to three (Run, S&amp;P, Mult).
        /// </summary>
        private readonly string CabCat = string.Empty;

        /// <summary>
        /// Font for every header label and chart. InitializeLayout replaces it whenever the layout
        /// font changes.
        /// </summary>
        private System.Drawing.Font _windowFont = Helper.GetSpecialFont(FontStyle.Regular, 8f);

        /// <summary>
        /// Log-tab band choice as a code: -1 all (total), 0 all (detailed), 1 current radio band, 2
        /// band of the QSO on the entry line, 3 one named band. The menu's Opening handler uses it
        /// to restore the check mark, and RefreshAccordingToQSO uses it to decide whether to follow
        /// QSOs.
        /// </summary>
        private int _bandSelector = -1;
        private int _modeSelector = -1;
        /// <summary>
        /// "ALL" lets every band through with one series, "ALLD" lets every band through with one
        /// series per contest band, and anything else must equal a QSO's Band exactly. The targets
        /// tab reuses these two log-tab filter strings.
        /// </summary>
        private string _filterBand = "ALL";
        private string _filterMode = "ALL";

        /// <summary>
        /// Quantity and display kind of the log tab, last derived from the menu by
        /// SetLabelsAndFilters(0).
        /// </summary>
        private DispType selectedDispType = FrmStatistics.DispType.QSOWithDupes;
        private DispSubType selectedDispSubType = FrmStatistics.DispSubType.ByTime;

        /// <summary>
        /// Quantity and display kind of the targets tab. Its sub type defaults to the overall
        /// difference, not to a by-time view.
        /// </summary>
        private DispType targetDispType = FrmStatistics.DispType.QSOWithDupes;
        private DispSubType targetDispSubType = DispSubType.OverallDifference;


        /// <summary>
        /// Band and mode selector codes and filter strings for the continents tab. They use the
        /// same -1..3 codes and "ALL"/"ALLD" values as the log-tab fields, but are kept separately.
        /// </summary>
        private int _contBandSelector = -1;
        private int _contModeSelector = -1;
        private string _contFilterBand = "ALL";
        private string _contFilterMode = "ALL";

        /// <summary>
        /// SetLabelsAndFilters only ever assigns QSOWithDupes here, so the continent pie counts
        /// every filtered QSO.
        /// </summary>
        private DispType contDispType = FrmStatistics.DispType.QSOWithDupes;


        /// <summary>
        /// Copy of tabControl1.SelectedIndex, updated on tab change. RefreshChart, ShowChartData
        /// and RefreshAccordingToQSO read this field instead of the control.
        /// </summary>
        private int tabIndex = 0;
        /// <summary>
        /// Table from the latest RefreshChart, consumed by ShowChartData. It is null before the
        /// first refresh and whenever a builder caught an exception; ShowChartData then does
        /// nothing.
        /// </summary>
        private DataTable dtInfo = null;

        /// <summary>
        /// Title of the loaded targets, taken from the first target entry in RefreshTargets and
        /// shown as the targets tab's second header line.
        /// </summary>
        private string _targetTitle = string.Empty;

        /// <summary>
        /// Range of hours that have a target entry. 99 and -1 mean no target hours;
        /// CreateTargetDataTable resets and refills them. highestTargetHour also widens the log
        /// chart's hour axis in CreateDataTable.
        /// </summary>
        private int lowestTargetHour = 99;
        private int highestTargetHour = -1;

        /// <summary>
        /// Builds the designer controls only. No contest data is attached, so _cdata stays null.
        /// </summary>
        public FrmStatistics()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Sets up the palette, the menus that depend on the contest, and the operator category.
        /// The charts themselves are first built later, by InitializeLayout.
        /// </summary>
        public FrmStatistics(ContestData cdata)
        {
            // Color slot names. "Background", "Text", "Shadow", "Axis" and "Mark line" style the
            // chart frame; "Default data" and "Data 1" to "Data 12" color the series.
            // getColorByType is looked up with these same strings.
            ColorSetTypes = new string[] { "Background", "Text", "Shadow", "Axis", "Mark line", "Default data", "Data 1", "Data 2", "Data 3", "Data 4", "Data 5", "Data 6", "Data 7", "Data 8", "Data 9", "Data 10", "Data 11", "Data 12" };
            // Default colors in the same order as the slot names, 18 of each, so each name lines
            // up with the color at the same position (for example "Data 1" with White).
            DefaultColors = new Color[] { Color.Black, Color.Turquoise, Color.DarkRed, Color.White, Color.Gray, Color.DarkOrange, Color.White, Color.Red, Color.Green, Color.Blue, Color.Yellow, Color.LightBlue, Color.Magenta, Color.DarkOliveGreen, Color.DarkGray, Color.Brown, Color.DarkGreen, Color.Navy };

            // The designer controls must exist before the menu items below can be enabled or
            // disabled.
            InitializeComponent();


            _cdata = cdata;
            // The three QTC-based choices are enabled only when the active contest has QTC
            // enabled.
            ddQTC.Enabled = _cdata.activeContest.cdata.qtc_enabled;
            ddQSOQTCWDupes.Enabled = _cdata.activeContest.cdata.qtc_enabled;
            ddQSOQTCWODupes.Enabled = _cdata.activeContest.cdata.qtc_enabled;

            // Kilometer choices are enabled only when the contest defines EDI bands.
            ddKilometers.Enabled = _cdata.activeContest.cdata.EDIBands != null;
            ddAvgKmPerQSO.Enabled = _cdata.activeContest.cdata.EDIBands != null;

            AdjustContextMenuSizeOption();

            while (contextMenuStrip1.Items.Count > 0) contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
            // The band and mode submenus get one item per contest band and mode, named with a
            // "bandSingle_" or "modeSingle_" prefix. SetLabelsAndFilters and the Opening handler
            // find single-band and single-mode choices by that prefix.
            AddBandModeSubItems();

            try
            {
                // The header's category is located in the categories array, and the entry at the
                // same index of cabrillo_operator is taken. If the category is missing, IndexOf
                // gives -1, the indexer throws, and the empty catch leaves CabCat empty.
                CabCat = _cdata.activeContest.cdata.cabrillo_operator[Array.IndexOf(_cdata.activeContest.cdata.categories, _cdata.activeContest.DalHeader.ContestCategory)];
            }
            catch { }

            // Any later layout change (font or colors) runs InitializeLayout again, which rebuilds
            // the charts with the new look.
            FormLayoutChangeEvent += InitializeLayout;
        }

        /// <summary>
        /// Order matters: the main form is resolved first, then the saved filters are applied, then
        /// the font and colors are fixed, and only then are the charts built and sized.
        /// </summary>
        public override void InitializeLayout()
        {
            // The base layout is applied with the font held so far; the font is recomputed from
            // FormLayout a few lines below.
            InitializeLayout(_windowFont);
            // Must come before SetFiltersFromConfig, which only reads config when the main form is
            // known.
            _frmMain = (FrmMain) (ParentForm ?? Owner);

            // Restores the menu check marks and the filter fields of all three tabs before any
            // chart is built from them.
            SetFiltersFromConfig();

            // Font names containing "Courier" are built directly at the layout size; any other
            // name goes through Helper.GetSpecialFont at that size.
            if (FormLayout.FontName.Contains("Courier")) _windowFont = new Font(FormLayout.FontName, (float)FormLayout.FontSize, FontStyle.Regular); else _windowFont = Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);

            // Only the log and targets pages take the configured background; the continents page
            // keeps the designer's black.
            tabPage1.BackColor = getColorByType("Background");
            tabPage2.BackColor = getColorByType("Background");

            // All nine header labels share one font so the three tabs look the same; chart heights
            // are derived from these label heights.
            lbBandMode.Font = _windowFont;
            lbCallsign.Font = _windowFont;
            lbDisplayType.Font = _windowFont;

            lbTBandMode.Font = _windowFont;
            lbTCallsign.Font = _windowFont;
            lbTDisplayType.Font = _windowFont;

            lbCBandMode.Font = _windowFont;
            lbCCallsign.Font = _windowFont;
            lbCDisplayType.Font = _windowFont;


            // The header text color comes from the "Text" slot.
            lbBandMode.ForeColor = getColorByType("Text");
            lbCallsign.ForeColor = getColorByType("Text");
            lbDisplayType.ForeColor = getColorByType("Text");

            lbTBandMode.ForeColor = getColorByType("Text");
            lbTCallsign.ForeColor = getColorByType("Text");
            lbTDisplayType.ForeColor = getColorByType("Text");

            lbCBandMode.ForeColor = getColorByType("Text");
            lbCCallsign.ForeColor = getColorByType("Text");
            lbCDisplayType.ForeColor = getColorByType("Text");

            // Builds all three charts, then runs the resize logic once so they fit the current
            // client area.
            CreateChart();
            FrmStatistics_Resize(null, null);
        }

        /// <summary>
        /// Rebuilds all three charts. For each panel it removes the old control named "Chart",
        /// builds a fresh table, generates a chart from it, sizes the chart under the three header
        /// labels and binds it. Only the selected tab's filters are re-read first, so the other
        /// tabs are drawn from their fields as last set.
        /// </summary>
        public void CreateChart()
        {
            // A panel holds at most one chart, found by the name "Chart"; the old one is removed
            // before the new one is added.
            if (flp1.Controls["Chart"] != null)
                flp1.Controls.Remove(flp1.Controls["Chart"]);

            // Re-reads the menu for the selected tab only, because the shared menu shows that
            // tab's choices.
            SetLabelsAndFilters(tabControl1.SelectedIndex);

            Chart chart;
            WindowsCharting.WindowsCharting wc = new WindowsCharting.WindowsCharting();
            DataTable dt = CreateDataTable();

            Color[] cs;
            // Detailed all-band view: one color per contest band, cycling through the twelve data
            // slots. For example, with 14 bands, band index 12 gets (12 % 12) + 1 = "Data 1".
            if (_filterBand == "ALLD")
            {
                List<Color> lstc = new List<Color>();
                for (int i = 0; i < _cdata.activeContest.cdata.Bands.Length; i++)
                {
                    lstc.Add(getColorByType(string.Format("Data {0}", (i % 12) + 1)));
                }
                cs = lstc.ToArray();
            }
            else
            {
                // Station type uses one color per series row written by CreateDataTable: Run and
                // S&P, plus Mult for a MULTI operator category.
                if (selectedDispType == DispType.StationType)
                {
                    if (CabCat.Contains("MULTI"))
                        cs = new Color[] { getColorByType("Data 1"), getColorByType("Data 2"), getColorByType("Data 3") };
                    else
                        cs = new Color[] { getColorByType("Data 1"), getColorByType("Data 2") };
                }
                else
                {
                    // Every other view is a single series in the "Default data" color.
                    cs = new Color[] { getColorByType("Default data") };
                }
            }

            // The number of colors picks the chart type: one color gives plain columns, several
            // give stacked columns. The last argument tells the generator this is the station-type
            // view.
            chart = wc.GenerateChart(dt, getColorByType("Background"), cs.Length == 1 ? SeriesChartType.Column : SeriesChartType.StackedColumn, _windowFont, getColorByType("Text"), getColorByType("Axis"), getColorByType("Mark line"), getColorByType("Shadow"), cs, selectedDispType == DispType.StationType);
            // The log chart is always drawn flat.
            chart.ChartAreas[0].Area3DStyle.Enable3D = false;

            chart.Name = "Chart";
            // The chart fills the panel width and the height left below the three labels. With the
            // designer sizes that is 263 - (13+3 + 14+3 + 14+3) = 213 pixels.
            chart.Width = flp1.Width;
            chart.Height = flp1.Height - (lbCallsign.Height + lbCallsign.Margin.Top + lbBandMode.Height + lbBandMode.Margin.Top + lbDisplayType.Height + lbDisplayType.Margin.Top);

            flp1.Controls.Add(chart);
            chart.DataBind();

            // With a single series, only the tallest column gets a value label.
            if (cs.Length == 1) chart.Series[0].Points.FindMaxByValue().IsValueShownAsLabel = true;

            if (flp2.Controls["Chart"] != null)
                flp2.Controls.Remove(flp2.Controls["Chart"]);

            // Target comparison chart. It is built with "Data 7" and "Data 6" as its two series
            // colors, matching the Value and optional TargetValue columns.
            dt = CreateTargetDataTable();
            chart = wc.GenerateChart(dt, getColorByType("Background"), targetDispSubType == DispSubType.PercHourlyComparison ? SeriesChartType.Column : SeriesChartType.Column, _windowFont, getColorByType("Text"), getColorByType("Axis"), getColorByType("Mark line"), getColorByType("Shadow"), getColorByType("Data 7"), getColorByType("Data 6"));
            chart.ChartAreas[0].Area3DStyle.Enable3D = false;

            chart.Name = "Chart";
            chart.Width = flp2.Width;
            chart.Height = flp2.Height - (lbTCallsign.Height + lbTCallsign.Margin.Top + lbTBandMode.Height + lbTBandMode.Margin.Top + lbTDisplayType.Height + lbTDisplayType.Margin.Top);

            flp2.Controls.Add(chart);
            chart.DataBind();
            // Labels the peak of the first series and, when TargetValue made a second series, that
            // series' peak too.
            chart.Series[0].Points.FindMaxByValue().IsValueShownAsLabel = true;
            if (chart.Series.Count > 1) chart.Series[1].Points.FindMaxByValue().IsValueShownAsLabel = true;
            // Recolors bars by sign when a difference view is active.
            MarkNegativePositive();


            if (flp3.Controls["Chart"] != null)
                flp3.Controls.Remove(flp3.Controls["Chart"]);

            // Continent pie. It uses its own band and mode fields and has no display sub type.
            dt = CreateContinentDataTable();

            // One color per continent row, starting at "Data 2": row 0 gets "Data 2", row 10 gets
            // "Data 12".
            cs = new Color[dt.Rows.Count];
            for (int i = 0; i < cs.Length; i++)
            {
                cs[i] = getColorByType("Data " + (i + 2));
            }
            chart = wc.GenerateChartPieContinent(dt, getColorByType("Background"), SeriesChartType.Pie, _windowFont, getColorByType("Text"), getColorByType("Shadow"), cs);
            // Unlike the column charts, the pie is drawn in 3D.
            chart.ChartAreas[0].Area3DStyle.Enable3D = true;

            chart.Name = "Chart";
            chart.Width = flp3.Width;
            chart.Height = flp3.Height - (lbCCallsign.Height + lbCCallsign.Margin.Top + lbCBandMode.Height + lbCBandMode.Margin.Top + lbCDisplayType.Height + lbCDisplayType.Margin.Top);

            flp3.Controls.Add(chart);
            chart.DataBind();
        }

        /// <summary>
        /// In the two difference views, each bar of the targets chart is colored by sign: above
        /// zero with "Data 3", zero or below with "Data 2". Other views keep the generator's
        /// colors.
        /// </summary>
        private void MarkNegativePositive()
        {
            // Does nothing when the targets panel has no chart yet.
            if (!flp2.Controls.ContainsKey("Chart")) return;
            // The check marks are read from the menu items, so this follows the targets tab's last
            // saved display choice.
            if (!dispOverallDifference.Checked && !dispPercDiffPerHour.Checked) return;

            Chart chart = (Chart)flp2.Controls["Chart"];
            Series s = chart.Series[0];

            foreach (DataPoint dp in s.Points)
            {
                if (dp.YValues[0] > 0D) dp.Color = getColorByType("Data 3"); else dp.Color = getColorByType("Data 2");
            }
        }


        /// <summary>
        /// Turns the current menu check marks into the fields and header labels of tab sidx. Since
        /// the menu is shared, callers must run it while the check marks still reflect that tab.
        /// Tab 0 and tab 2 get band and mode fields; tab 1 only gets its quantity and display kind,
        /// and keeps the log tab's band and mode filters.
        /// </summary>
        private void SetLabelsAndFilters(int sidx)
        {
            lbCallsign.Text = _cdata.dalHeader.Callsign;
            lbTCallsign.Text = string.Format("{0} - Targets tracking", _cdata.dalHeader.Callsign);
            lbCCallsign.Text = string.Format("{0} - Continents", _cdata.dalHeader.Callsign);

            // The targets tab's band line shows the target title instead of a band and mode.
            lbTBandMode.Text = _targetTitle;

            // Label defaults. A detailed all-band view also keeps the text "All band", since only
            // a concrete band or mode replaces it.
            string bandText = "All band";
            string modeText = "All modes";

            switch (sidx)
            {
                case 0:
                    // Each checked choice overrides what came before; the reset to "ALL" and -1
                    // stands when nothing is checked.
                    _filterBand = "ALL";
                    _bandSelector = -1;
                    if (bandAllDetailed.Checked)
                    {
                        _filterBand = "ALLD";
                        _bandSelector = 0;
                    }
                    if (bandCurrent.Checked)
                    {
                        // "Current" takes the band of the focused radio at this moment. Later
                        // radio changes reach the chart only after this method runs again.
                        bandText = _cdata.FocusedRadioBand;
                        _filterBand = bandText;
                        _bandSelector = 1;
                    }
                    if (bandAccordingQSO.Checked)
                    {
                        // The selector is set even when no QSO is on the entry line; the filter
                        // then stays "ALL" until RefreshAccordingToQSO supplies a band.
                        _bandSelector = 2;
                        if (_frmMain != null)
                        {
                            UCQSO currentLine = _frmMain.CurrentEntryLine;
                            if (currentLine != null && currentLine.ActualQSO != null)
                            {
                                bandText = currentLine.ActualQSO.Band;
                                _filterBand = bandText;
                            }
                        }
                    }
                    // Single-band items carry the band in their name. Removing the "bandSingle_"
                    // prefix gives the filter value, so "bandSingle_X" filters on band "X".
                    foreach (var item in tsBand.DropDownItems)
                    {
                        if (item.GetType() == typeof(ToolStripMenuItem))
                        {
                            ToolStripMenuItem itm = (ToolStripMenuItem) item;
                            if (itm.Checked && itm.Name.StartsWith("bandSingle"))
                            {
                                bandText = itm.Name.Replace("bandSingle_", "");
                                _filterBand = bandText;
                                _bandSelector = 3;
                                break;
                            }
                        }
                    }

                    // The mode choices follow the same pattern and codes as the band choices,
                    // writing the mode filter fields.
                    _filterMode = "ALL";
                    _modeSelector = -1;
                    if (modeAllDetailed.Checked)
                    {
                        _filterMode = "ALLD";
                        _modeSelector = 0;
                    }
                    if (modeCurrent.Checked)
                    {
                        _modeSelector = 1;
                        // "Current" takes the active mode of the focused radio at this moment.
                        modeText = _cdata.FocusedRadioActiveMode;
                        _filterMode = modeText;
                    }
                    if (modeAccordingQSO.Checked)
                    {
                        _modeSelector = 2;
                        if (_frmMain != null)
                        {
                            UCQSO currentLine = _frmMain.CurrentEntryLine;
                            if (currentLine != null && currentLine.ActualQSO != null)
                            {
                                modeText = currentLine.ActualQSO.Mode;
                                _filterMode = modeText;
                            }
                        }
                    }
                    // Single-mode items carry the mode in their name; removing the "modeSingle_"
                    // prefix gives the filter value.
                    foreach (var item in tsMode.DropDownItems)
                    {
                        if (item.GetType() == typeof(ToolStripMenuItem))
                        {
                            ToolStripMenuItem itm = (ToolStripMenuItem)item;
                            if (itm.Checked && itm.Name.StartsWith("modeSingle"))
                            {
                                modeText = itm.Name.Replace("modeSingle_", "");
                                _filterMode = modeText;
                                _modeSelector = 3;
                                break;
                            }
                        }
                    }
                    break;
                // Same decoding as tab 0, but into the continent fields, so the log tab's band and
                // mode survive a change made on the continents tab.
                case 2:
                    _contFilterBand = "ALL";
                    _contBandSelector = -1;
                    if (bandAllDetailed.Checked)
                    {
                        _contBandSelector = 0;
                        _contFilterBand = "ALLD";
                    }
                    if (bandCurrent.Checked)
                    {
                        bandText = _cdata.FocusedRadioBand;
                        _contFilterBand = bandText;
                        _contBandSelector = 1;
                    }
                    if (bandAccordingQSO.Checked)
                    {
                        _contBandSelector = 2;
                        if (_frmMain != null)
                        {
                            UCQSO currentLine = _frmMain.CurrentEntryLine;
                            if (currentLine != null && currentLine.ActualQSO != null)
                            {
                                bandText = currentLine.ActualQSO.Band;
                                _contFilterBand = bandText;
                            }
                        }
                    }
                    foreach (var item in tsBand.DropDownItems)
                    {
                        if (item.GetType() == typeof(ToolStripMenuItem))
                        {
                            ToolStripMenuItem itm = (ToolStripMenuItem)item;
                            if (itm.Checked && itm.Name.StartsWith("bandSingle"))
                            {
                                bandText = itm.Name.Replace("bandSingle_", "");
                                _contFilterBand = bandText;
                                _contBandSelector = 3;
                                break;
                            }
                        }
                    }

                    _contFilterMode = "ALL";
                    _contModeSelector = -1;
                    if (modeAllDetailed.Checked)
                    {
                        _contFilterMode = "ALLD";
                        _contModeSelector = 0;
                    }
                    if (modeCurrent.Checked)
                    {
                        modeText = _cdata.FocusedRadioActiveMode;
                        _contFilterMode = modeText;
                        _contModeSelector = 1;
                    }
                    if (modeAccordingQSO.Checked)
                    {
                        _contModeSelector = 2;
                        if (_frmMain != null)
                        {
                            UCQSO currentLine = _frmMain.CurrentEntryLine;
                            if (currentLine != null && currentLine.ActualQSO != null)
                            {
                                modeText = currentLine.ActualQSO.Mode;
                                _contFilterMode = modeText;
                            }
                        }
                    }
                    foreach (var item in tsMode.DropDownItems)
                    {
                        if (item.GetType() == typeof(ToolStripMenuItem))
                        {
                            ToolStripMenuItem itm = (ToolStripMenuItem)item;
                            if (itm.Checked && itm.Name.StartsWith("modeSingle"))
                            {
                                modeText = itm.Name.Replace("modeSingle_", "");
                                _contFilterMode = modeText;
                                _contModeSelector = 3;
                                break;
                            }
                        }
                    }
                    break;
            }


            // Second pass: derives the display kind and writes the header lines. The "Display"
            // menu offers only ByTime and Overall on tab 0 and the three comparison views on tab
            // 1.
            switch (sidx)
            {
                case 1:
                    // The targets tab has no station-type branch; that choice is disabled there by
                    // the Opening handler.
                    if (ddQSOWithDupes.Checked) targetDispType = DispType.QSOWithDupes;
                    if (ddQSOWithoutDupes.Checked) targetDispType = DispType.QSOWithoutDupes;
                    if (ddDupes.Checked) targetDispType = DispType.Dupes;
                    if (ddQSOQTCWDupes.Checked) targetDispType = DispType.QSOQTCWDupes;
                    if (ddQSOQTCWODupes.Checked) targetDispType = DispType.QSOQTCWODupes;
                    if (ddQTC.Checked) targetDispType = DispType.QTC;
                    if (ddMultipliers.Checked) targetDispType = DispType.Multipliers;
                    if (ddQSOPoints.Checked) targetDispType = DispType.QSOPoints;
                    if (ddPoints.Checked) targetDispType = DispType.Points;
                    if (ddAvgPointsPerQSO.Checked) targetDispType = DispType.AvgPoints;
                    if (ddKilometers.Checked) targetDispType = DispType.Kilometers;
                    if (ddAvgKmPerQSO.Checked) targetDispType = DispType.AvgKilometers;

                    // If none of the three comparison items is checked, the previous
                    // targetDispSubType stays.
                    if (dispOverallDifference.Checked) targetDispSubType = FrmStatistics.DispSubType.OverallDifference;
                    if (dispHourlyComparison.Checked) targetDispSubType = FrmStatistics.DispSubType.HourlyComparison;
                    if (dispPercDiffPerHour.Checked) targetDispSubType = FrmStatistics.DispSubType.PercHourlyComparison;

                    lbTDisplayType.Text = string.Format("{0} - {1}", GetDisplayTextType(targetDispType), GetDisplayTextSubType(targetDispSubType));
                    break;
                case 2:
                    // Only the QSO-with-dupes choice exists for continents; other data choices are
                    // hidden on that tab.
                    if (ddQSOWithDupes.Checked) contDispType = DispType.QSOWithDupes;
                    
                    // The band and mode text decoded in the first pass becomes the continents
                    // header line.
                    lbCBandMode.Text = string.Format("{0} - {1}", bandText, modeText);
                    lbCDisplayType.Text = string.Format("{0}", GetDisplayTextType(contDispType));
                    break;
                // Tab 0, and any index without its own case, sets the log tab's quantity and
                // display kind.
                default:
                    if (ddQSOWithDupes.Checked) selectedDispType = DispType.QSOWithDupes;
                    if (ddQSOWithoutDupes.Checked) selectedDispType = DispType.QSOWithoutDupes;
                    if (ddDupes.Checked) selectedDispType = DispType.Dupes;
                    if (ddQSOQTCWDupes.Checked) selectedDispType = DispType.QSOQTCWDupes;
                    if (ddQSOQTCWODupes.Checked) selectedDispType = DispType.QSOQTCWODupes;
                    if (ddQTC.Checked) selectedDispType = DispType.QTC;
                    if (ddMultipliers.Checked) selectedDispType = DispType.Multipliers;
                    if (ddQSOPoints.Checked) selectedDispType = DispType.QSOPoints;
                    if (ddPoints.Checked) selectedDispType = DispType.Points;
                    if (ddAvgPointsPerQSO.Checked) selectedDispType = DispType.AvgPoints;
                    if (ddKilometers.Checked) selectedDispType = DispType.Kilometers;
                    if (ddAvgKmPerQSO.Checked) selectedDispType = DispType.AvgKilometers;
                    if (ddStationType.Checked) selectedDispType = DispType.StationType;

                    // With neither item checked, the previous selectedDispSubType stays.
                    if (dispByTime.Checked) selectedDispSubType = FrmStatistics.DispSubType.ByTime;
                    if (dispOverall.Checked) selectedDispSubType = FrmStatistics.DispSubType.Overall;

                    lbBandMode.Text = string.Format("{0} - {1}", bandText, modeText);
                    lbDisplayType.Text = string.Format("{0} - {1}", GetDisplayTextType(selectedDispType), GetDisplayTextSubType(selectedDispSubType));
                    break;
            }
        }

        /// <summary>
        /// Header text for a quantity; it returns an empty string for a value with no case.
        /// </summary>
        private string GetDisplayTextType(DispType selType)
        {
            string retVal = string.Empty;
            switch (selType)
            {
                case DispType.QSOWithDupes:
                    retVal = "QSOs (with dupes)";
                    break;
                case DispType.QSOWithoutDupes:
                    retVal = "QSOs (without dupes)";
                    break;
                case DispType.Dupes:
                    retVal = "Dupes";
                    break;
                case DispType.QSOQTCWDupes:
                    retVal = "QSOs + QTC (with dupes)";
                    break;
                case DispType.QSOQTCWODupes:
                    retVal = "QSOs + QTC (without dupes)";
                    break;
                case DispType.QTC:
                    retVal = "QTCs";
                    break;
                case DispType.Multipliers:
                    retVal = "Multipliers";
                    break;
                case DispType.QSOPoints:
                    retVal = "QSO points";
                    break;
                case DispType.Points:
                    retVal = "Points";
                    break;
                case DispType.AvgPoints:
                    retVal = "Avg. points";
                    break;
                case DispType.Kilometers:
                    retVal = "Kilometers";
                    break;
                case DispType.AvgKilometers:
                    retVal = "Avg. km";
                    break;
                case DispType.StationType:
                    retVal = "Station type";
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Header text for a display kind, worded the same as the menu items.
        /// </summary>
        private string GetDisplayTextSubType(DispSubType selType)
        {
            string retVal = string.Empty;
            switch (selType)
            {
                case DispSubType.ByTime:
                    retVal = "By time";
                    break;
                case DispSubType.Overall:
                    retVal = "Overall";
                    break;
                case DispSubType.OverallDifference:
                    retVal = "Overall difference";
                    break;
                case DispSubType.HourlyComparison:
                    retVal = "Hourly comparison";
                    break;
                case DispSubType.PercHourlyComparison:
                    retVal = "% diff per hour";
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Builds the log tab's table. QSOs are bucketed into hours counted from midnight of the
        /// first QSO's date, for up to 72 hours. One row is written per hour and series, or two or
        /// three per hour for station type. Values are per hour (ByTime) or running totals
        /// (Overall). Any exception gives null.
        /// </summary>
        private DataTable CreateDataTable()
        {
            try
            {
                DataTable tbl = new DataTable();
                // Name holds the hour of day as "00".."23", Value the number plotted, and Day the
                // day offset from the first QSO's date; the X axis therefore repeats the hour
                // names for each day.
                tbl.Columns.Add("Name");
                tbl.Columns.Add("Value", typeof(decimal));
                tbl.Columns.Add("Day");

                // Number of series. It is 1 unless the detailed all-band view asks for one series
                // per contest band, which adds a Band column.
                int cnt = 1;
                if (_filterBand == "ALLD") 
                {
                    tbl.Columns.Add("Band");
                    cnt = _cdata.activeContest.cdata.Bands.Length;
                }

                // Buckets are [series, hour] across 72 hours, three days from the first QSO's
                // midnight. Average views use a separate sum (points_cnt) and count (qso_dcnt);
                // the points view keeps points and multipliers apart so they can be multiplied
                // later.
                double[,] qso_cnt = new double[cnt, 72];
                int[,] qso_dcnt = new int[cnt, 72];
                int[,] points_cnt = new int[cnt, 72];
                int[,] mults_cnt = new int[cnt, 72];
                int currentHour = 0;
                // Without QSOs the axis stays at 48 hours (0 through 47) and every value is 0.
                int biggestHour = 47;
                int diffDay = 0;
                // Station type groups each hour's QSOs by frequency in kHz, one RateBandFreq per
                // frequency holding its band, QSO count and count of QSOs marked "M".
                Dictionary<decimal, RateBandFreq>[] linesByFreq = new Dictionary<decimal, RateBandFreq>[72];
                // Station-type totals per hour: index 0 is Run, 1 is S&P and 2 is Mult, matching
                // the rows written at the end of the loop.
                int[,] stationType = new int[3, 72];
                for (int i = 0; i < 72; i++)
                {
                    linesByFreq[i] = new Dictionary<decimal, RateBandFreq>();
                }

                // Station type is always a single series; the qso_cnt buckets are reallocated to
                // one row.
                if (selectedDispType == DispType.StationType)
                {
                    tbl.Columns.Add("StationType");
                    qso_cnt = new double[1, 72];
                    cnt = 1;
                }

                if (_cdata.QSOList.Count > 0)
                {
                    // The QSOs are sorted by time, so the loop below can stop at the first QSO
                    // past the last bucket.
                    List<DXQSO> listQso = _cdata.QSOList.OrderBy(srt => srt.QSOTime).ToList();
                    DXQSO firstQso = listQso[0];
                    // Hour 0 is midnight of the first QSO's date. A QSO at 05:xx on the next
                    // calendar date lands in bucket 24 + 5 = 29.
                    DateTime firstQsoDate = new DateTime(firstQso.QSOTime.Year, firstQso.QSOTime.Month, firstQso.QSOTime.Day);

                    TimeSpan stampDiff = listQso[listQso.Count - 1].QSOTime - firstQsoDate;

                    // The last bucket is the last QSO's whole days after that midnight, times 24,
                    // plus its hour, capped at 71. For example: first QSO at 12:00, last QSO at
                    // 13:30 the next day, stampDiff 1 day 13.5 h, (int)1.56 = 1, 24 + 13 = 37.
                    biggestHour = ((int)stampDiff.TotalDays * 24) + listQso[listQso.Count - 1].QSOTime.Hour;
                    if (biggestHour > 71) biggestHour = 71;

                    foreach (DXQSO qso in listQso)
                    {
                        diffDay = (int)(qso.QSOTime - firstQsoDate).TotalDays;
                        currentHour = qso.QSOTime.Hour + (diffDay * 24);
                        // QSOs are sorted, so the first one past the cap ends the scan.
                        if (currentHour > biggestHour) break;

                        // A QSO passes when its band and mode pass the filter; "ALL" and "ALLD"
                        // let everything through.
                        if ((_filterBand == "ALL" || _filterBand == "ALLD" || _filterBand == qso.Band) &&
                            (((_filterMode == "ALL" || _filterMode == "ALLD")) || _filterMode == qso.Mode))
                        {
                     
                            // Series index: the QSO's band position in the detailed view,
                            // otherwise 0. A band that is not in the contest's band list also
                            // lands in series 0.
                            int totalIndex = 0;
                            if (_filterBand == "ALLD")
                            {
                                if (_cdata.activeContest.cdata.Bands.Contains(qso.Band))
                                    totalIndex = Array.IndexOf(_cdata.activeContest.cdata.Bands, qso.Band);
                            }
           

                            switch (selectedDispType)
                            {
                                case DispType.QSOWithDupes:
                                // QSO+QTC views count every QSO here; the QTCs are added after
                                // this loop.
                                case DispType.QSOQTCWDupes:

                                    qso_cnt[totalIndex, currentHour] += 1;
                                   
                                    break;
                                case DispType.QSOWithoutDupes:
                                case DispType.QSOQTCWODupes:
                                    // Without dupes, QSOs flagged DoubleQSO are skipped.
                                    if (!qso.DoubleQSO)
                                    {
                                        qso_cnt[totalIndex, currentHour]+= 1;
                                    }
                                    break;
                                // QTC only views add nothing per QSO; all their counts come from
                                // the QTC lists below.
                                case DispType.QTC:

                                    break;
                                case DispType.Dupes:
                                    if (qso.DoubleQSO) qso_cnt[totalIndex, currentHour] += 1;
                                    break;
                                case DispType.Multipliers:

                                    // Only QSOs with a MultKey above 0 are evaluated, and each
                                    // adds the multipliers the evaluator reports.
                                    if (qso.MultKey > 0)
                                    {
                                     
                                        QSOEvaluator qev = _cdata.EvaluateQSO(qso);
                                        qso_cnt[totalIndex, currentHour] += qev.Multipliers;
                                    }

                                    break;
                                case DispType.QSOPoints:
                                    qso_cnt[totalIndex, currentHour] += qso.Points;
                                    break;

                                case DispType.AvgPoints:
                                // Averages keep a running points sum and a QSO count per bucket
                                // and divide when the rows are written.
                                case DispType.AvgKilometers:
                                    points_cnt[totalIndex, currentHour] += qso.Points;
                                    qso_dcnt[totalIndex, currentHour]++;
                                    break;
                                case DispType.Kilometers:
                                    // Kilometers adds each QSO's Points value, the same field the
                                    // QSO-points view sums.
                                    qso_cnt[totalIndex, currentHour] += qso.Points;
                                    break;

                                case DispType.Points:
                                    // Score needs evaluated points and multipliers kept apart,
                                    // because the score is their product over all hours so far.
                                    QSOEvaluator qev2 = _cdata.EvaluateQSO(qso);

                                    points_cnt[totalIndex, currentHour] += (qev2.Points);
                                    mults_cnt[totalIndex, currentHour] += (qev2.Multipliers);

                                    break;
                                case DispType.StationType:
                                    // The first QSO on a frequency in an hour creates the entry;
                                    // later ones raise its count and, for station "M", its
                                    // multiplier count.
                                    if (linesByFreq[currentHour].ContainsKey(qso.Frequency_kHz))
                                    {
                                        linesByFreq[currentHour][qso.Frequency_kHz].QSOCount++;
                                        if (qso.Stn == "M") linesByFreq[currentHour][qso.Frequency_kHz].MultQSO++;
                                    }
                                    else
                                    {
                                        RateBandFreq rbf = new RateBandFreq
                                        {
                                            Band = qso.Band,
                                            Frequency = qso.Frequency_kHz,
                                            QSOCount = 1
                                        };

                                        if (qso.Stn == "M") rbf.MultQSO = 1;
                                        linesByFreq[currentHour].Add(qso.Frequency_kHz, rbf);
                                    }
                                    break;
                            }

                        }
                       
                    }

                    // QTC-based views count each sent and received QTC line in the bucket of its
                    // own time.
                    if (selectedDispType == DispType.QSOQTCWDupes || selectedDispType == DispType.QSOQTCWODupes || selectedDispType == DispType.QTC)
                    {
                        foreach (QTC qtc in _cdata.activeContest.QTCSentList.Values)
                        {
                            foreach (QTCData qd in qtc.QTCList)
                            {
                                // The QTC lists are not sorted, so lines past the last bucket are
                                // skipped with continue rather than ending the loop.
                                diffDay = (int)(qd.Time - firstQsoDate).TotalDays;
                                currentHour = qd.Time.Hour + (diffDay * 24);
                                if (currentHour > biggestHour) continue;

                                // QTC lines are filtered by their own band and mode and placed in
                                // the same series as a QSO would be.
                                if ((_filterBand == "ALL" || _filterBand == "ALLD" || _filterBand == qd.Band) && ((_filterMode == "ALL" || _filterMode == "ALLD") || _filterMode == qd.Mode))
                                {
                                    int totalIndex = 0;
                                    if (_filterBand == "ALLD")
                                    {
                                        if (_cdata.activeContest.cdata.Bands.Contains(qd.Band))
                                            totalIndex = Array.IndexOf(_cdata.activeContest.cdata.Bands, qd.Band);
                                    }

                                    // Each sent QTC line counts one, independent of the dupe
                                    // setting.
                                    qso_cnt[totalIndex, currentHour] += 1;

                                }

                            }
                        }


                        foreach (QTC qtc in _cdata.activeContest.QTCRecvList.Values)
                        {
                            foreach (QTCData qd in qtc.QTCList)
                            {
                                diffDay = (int)(qd.Time - firstQsoDate).TotalDays;
                                currentHour = qd.Time.Hour + (diffDay * 24);
                                if (currentHour > biggestHour) continue;

                                if ((_filterBand == "ALL" || _filterBand == "ALLD" || _filterBand == qd.Band) && ((_filterMode == "ALL" || _filterMode == "ALLD") || _filterMode == qd.Mode))
                                {
                                    int totalIndex = 0;
                                    if (_filterBand == "ALLD")
                                    {
                                        if (_cdata.activeContest.cdata.Bands.Contains(qd.Band))
                                            totalIndex = Array.IndexOf(_cdata.activeContest.cdata.Bands, qd.Band);

                                    }

                                    
                                    // Received QTC lines count one each as well.
                                    qso_cnt[totalIndex, currentHour] += 1.0d;

                                }
                            }
                        }
                    }


                }

                // Last hour already written for each series; -1 means none yet. The Overall view
                // adds that hour's total to turn buckets into running totals.
                int[] prevHourForTotals = new int[cnt];

                for (int i = 0; i < cnt; i++) prevHourForTotals[i] = -1;

                // The axis is 48 or 72 hours. It grows to 72 when either the log or the targets
                // reach hour 48 or later. For example, biggestHour 37 and no targets (-1) gives
                // 47, so 48 hour steps per series.
                int b = Math.Max(biggestHour, highestTargetHour) > 47 ? 71 : 47;
                // Hour is the outer loop and series the inner one, so rows come grouped by hour
                // and then band. ShowChartData and copy-as-text depend on that order.
                for (int j = 0; j <= b; j++)
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        DataRow r = tbl.NewRow();

                        // Hour-of-day label and day offset. For example, j = 50 gives "02" on day
                        // 2.
                        currentHour = (j + 24) % 24;
                        diffDay = j / 24;

                        r["Name"] = currentHour.ToString("00");
                        if (cnt>1)
                        {
                            r["Band"] = _cdata.activeContest.cdata.Bands[i];
                        }

                        // Running totals: each bucket gets the previous hour's already summed
                        // value. Hourly 3, 0, 5 become 3, 3, 8.
                        if (selectedDispSubType == DispSubType.Overall)
                        {
                            if (prevHourForTotals[i] > -1)
                            {
                                
                                if (selectedDispType == DispType.StationType)
                                {
                                    // Station-type totals carry the previous hour's sums; this
                                    // hour's own counts are added further down, so the result is
                                    // cumulative as well.
                                    stationType[0, j] += stationType[0, prevHourForTotals[i]];
                                    stationType[1, j] += stationType[1, prevHourForTotals[i]];
                                    stationType[2, j] += stationType[2, prevHourForTotals[i]];

                                } else
                                {
                                    qso_cnt[i, j] += qso_cnt[i, prevHourForTotals[i]];
                                }

                            }

                            if (j > b)
                            {
                                r["Value"] = 0;
                            } else
                            {

                                switch (selectedDispType)
                                {
                                    case DispType.Points:
                                        // Score so far is all points up to this hour times all
                                        // multipliers up to this hour. Points 10 + 20 and
                                        // multipliers 2 + 1 give 30 × 3 = 90.
                                        int pointSum = 0;
                                        int multSum = 0;

                                        for (int k = 0; k <= j; k++)
                                        {
                                            pointSum += points_cnt[i, k];
                                            multSum += mults_cnt[i, k];
                                        }

                                        r["Value"] = (pointSum * multSum);
                                        break;
                                    case DispType.AvgPoints:
                                    case DispType.AvgKilometers:
                                        // Average so far: points and QSO counts are both made
                                        // cumulative, then divided and rounded to two decimals; an
                                        // empty count gives 0.
                                        if (prevHourForTotals[i] > -1)
                                        {
                                            points_cnt[i, j] += points_cnt[i, prevHourForTotals[i]];
                                            qso_dcnt[i, j] += qso_dcnt[i, prevHourForTotals[i]];
                                        }

                                        if (qso_dcnt[i, j] == 0) r["Value"] = 0; else r["Value"] = Math.Round((decimal)points_cnt[i, j] / qso_dcnt[i, j], 2);


                                        break;

                                    // Classifies one hour. Frequencies with more than two QSOs
                                    // count as Run, with their "M" QSOs going to Mult instead. On
                                    // bands that have such a Run frequency, frequencies with one
                                    // or two QSOs count as S&P, again moving "M" QSOs to Mult.
                                    // Every QSO on a band with no Run frequency goes to Mult.
                                    // Example: band A has 5 QSOs on one frequency (1 marked M) and
                                    // 1 on another, band B has 2 QSOs: Run 4, S&P 1, Mult 1 + 2 =
                                    // 3.
                                    case DispType.StationType:
                                        Dictionary<decimal, RateBandFreq> dic = linesByFreq[j];
                                        List<string> bandSel = new List<string>();
                                        foreach (RateBandFreq rbf in dic.Values)
                                        {
                                            if (rbf.QSOCount > 2)
                                            {
                                                if (!bandSel.Contains(rbf.Band)) bandSel.Add(rbf.Band);

                                                stationType[0, j] += (rbf.QSOCount - rbf.MultQSO);
                                                if (rbf.MultQSO > 0) stationType[2, j] += rbf.MultQSO;
                                            }
                                        }


                                        foreach (RateBandFreq rbf in dic.Values)
                                        {
                                            if (bandSel.Contains(rbf.Band))
                                            {
                                                if (rbf.QSOCount <= 2)
                                                {
                                                    stationType[1, j] += (rbf.QSOCount - rbf.MultQSO);
                                                    if (rbf.MultQSO > 0) stationType[2, j] += rbf.MultQSO;
                                                }
                                            }
                                            else
                                            {
                                                stationType[2, j] += rbf.QSOCount;
                                            }
                                        }

                                        break;

                                    default:
                                        // Counts and sums are written as whole numbers; the
                                        // fractional part of the double bucket is dropped.
                                        r["Value"] = (int)qso_cnt[i, j];
                                        break;
                                }
                            }
                        }
                        else
                        {
                            switch (selectedDispType)
                            {
                                case DispType.Points:
                                    // Score gained in this hour: the cumulative product before
                                    // this hour is subtracted from the one including it. 30 points
                                    // × 3 multipliers = 90 before, then 10 points and 1 multiplier
                                    // more give 40 × 4 = 160, so the hour shows 70.
                                    int ps1 = 0, ms1 = 0;
                                    for (int k = 0; k < j; k++)
                                    {
                                        ps1 += points_cnt[i,k];
                                        ms1 += mults_cnt[i,k];
                                    }

                                    int pointsSum = ps1 * ms1;

                                    ps1 += points_cnt[i, j];
                                    ms1 += mults_cnt[i, j];

                                    int pointsSumCurrentHour = ps1 * ms1;

                                    r["Value"] = pointsSumCurrentHour - pointsSum;
                                    break;
                                case DispType.AvgPoints:
                                case DispType.AvgKilometers:
                                    // Average for this hour alone, rounded to two decimals; an
                                    // hour without QSOs shows 0.
                                    if (qso_dcnt[i, j] == 0) r["Value"] = 0; else r["Value"] = Math.Round((decimal)points_cnt[i, j] / qso_dcnt[i, j], 2);
                                    break;

                                case DispType.StationType:
                                    // Same Run, S&P and Mult classification as in the Overall
                                    // branch, but without carrying earlier hours.
                                    Dictionary<decimal, RateBandFreq> dic = linesByFreq[j];
                                    List<string> bandSel = new List<string>();
                                    foreach (RateBandFreq rbf in dic.Values)
                                    {
                                        if (rbf.QSOCount > 2)
                                        {
                                            if (!bandSel.Contains(rbf.Band)) bandSel.Add(rbf.Band);

                                            stationType[0, j] += (rbf.QSOCount - rbf.MultQSO);
                                            if (rbf.MultQSO > 0) stationType[2, j] += rbf.MultQSO;
                                        }
                                    }


                                    foreach (RateBandFreq rbf in dic.Values)
                                    {
                                        if (bandSel.Contains(rbf.Band))
                                        {
                                            if (rbf.QSOCount <= 2)
                                            {
                                                stationType[1, j] += (rbf.QSOCount - rbf.MultQSO);
                                                if (rbf.MultQSO > 0) stationType[2, j] += rbf.MultQSO;
                                            }
                                        }
                                        else
                                        {
                                            stationType[2, j] += rbf.QSOCount;
                                        }
                                    }
                                    break;

                                default:
                                    r["Value"] = (int)qso_cnt[i, j];
                                    break;
                            }
                            // Hours after the last QSO show 0 even though the axis continues to 47
                            // or 71.
                            if (j > biggestHour) r["Value"] = 0;
                        }

                        if (selectedDispType != DispType.StationType)
                        {
                            r["Day"] = diffDay;
                            tbl.Rows.Add(r);
                            
                        } else
                        {
                            // Station type writes one row per class for the hour. Only the Run row
                            // gets a Day value.
                            r["Day"] = diffDay;
                            r["Value"] = stationType[0, j];
                            r["StationType"] = "RUN";
                            tbl.Rows.Add(r);

                            r = tbl.NewRow();
                            r["Name"] = currentHour.ToString("00");
                            r["StationType"] = "S&P";
                            // Without a MULTI category the Mult count is folded into S&P, so each
                            // hour has two rows; otherwise a third "Mult" row follows.
                            if (!CabCat.Contains("MULTI"))
                            {
                                r["Value"] = stationType[1, j] + stationType[2, j];
                                tbl.Rows.Add(r);
                            }
                            else
                            {
                                r["Value"] = stationType[1, j];
                                tbl.Rows.Add(r);

                                r = tbl.NewRow();
                                r["Name"] = currentHour.ToString("00");
                                r["Value"] = stationType[2, j];
                                r["StationType"] = "Mult";
                                tbl.Rows.Add(r);
                            }
                        }

                        // Remembered so the next hour of this series can add it for running
                        // totals.
                        prevHourForTotals[i] = j;
                    }
                }

                return tbl;

            }
            catch (Exception)
            {
                // Any failure while building gives null; RefreshChart then stores null and
                // ShowChartData skips drawing.
                return null;
            }
        }

        /// <summary>
        /// Builds the targets tab's table. Actual per-hour amounts are bucketed like the log tab,
        /// using the log tab's band and mode filters. Each hour is compared with the target entries
        /// from GetOBFInfo as a difference, a percentage or side by side. Any exception gives null.
        /// </summary>
        private DataTable CreateTargetDataTable()
        {
            try
            {
                int currentHour = 0;
                double[] qso_cnt = new double[72];
                double[] qso_tcnt = new double[72];
                int[] qso_dcnt = new int[72];
                int[] points_cnt = new int[72];
                int[] mults_cnt = new int[72];
                int diffDay = 0;
                int biggestHour = 47;
                // A TargetValue column, and with it a second chart series, exists only in the
                // hourly comparison view.
                bool addTarget = dispHourlyComparison.Checked;


                DataTable tbl = new DataTable();
                tbl.Columns.Add("Name");
                tbl.Columns.Add("Value", typeof(decimal));
                tbl.Columns.Add("Day");
                if (addTarget) tbl.Columns.Add("TargetValue", typeof(decimal));

                if (_cdata.QSOList.Count > 0)
                {
                    List<DXQSO> listQso = _cdata.QSOList.OrderBy(srt => srt.QSOTime).ToList();
                    DXQSO firstQso = listQso[0];
                    DateTime firstQsoDate = new DateTime(firstQso.QSOTime.Year, firstQso.QSOTime.Month, firstQso.QSOTime.Day);

                    TimeSpan stampDiff = listQso[listQso.Count - 1].QSOTime - firstQsoDate;
                    biggestHour = ((int)stampDiff.TotalDays * 24) + listQso[listQso.Count - 1].QSOTime.Hour;
                    if (biggestHour > 71) biggestHour = 71;

                    // Same hour bucketing as CreateDataTable, without series or station type. QTC
                    // views add nothing here.
                    foreach (DXQSO qso in listQso)
                    {
                        diffDay = (int)(qso.QSOTime - firstQsoDate).TotalDays;
                        currentHour = qso.QSOTime.Hour + (diffDay * 24);
                        if (currentHour > biggestHour) break;

                        if ((_filterBand == "ALL" || _filterBand == "ALLD" || _filterBand == qso.Band) && ((_filterMode == "ALL" || _filterMode == "ALLD") || _filterMode == qso.Mode))
                        {
                            switch (targetDispType)
                            {
                                case DispType.QSOWithDupes:
                                    qso_cnt[currentHour] = qso_cnt[currentHour] + 1;
                                    break;
                                case DispType.QSOWithoutDupes:
                                    if (!qso.DoubleQSO) qso_cnt[currentHour] = qso_cnt[currentHour] + 1;
                                    break;
                                case DispType.Dupes:
                                    if (qso.DoubleQSO) qso_cnt[currentHour] = qso_cnt[currentHour] + 1;
                                    break;
                                case DispType.Multipliers:
                                    if (qso.MultKey > 0)
                                    {

                                        QSOEvaluator qev = _cdata.EvaluateQSO(qso);
                                        qso_cnt[currentHour] = qso_cnt[currentHour] + qev.Multipliers;
                                    }
                                    break;
                                case DispType.QSOPoints:
                                    qso_cnt[currentHour] += qso.Points;
                                    break;
                                case DispType.AvgPoints:
                                case DispType.AvgKilometers:
                                    points_cnt[currentHour] += qso.Points;
                                    qso_dcnt[currentHour]++;
                                    break;
                                case DispType.Kilometers:
                                    qso_cnt[currentHour] += qso.Points;
                                    break;
                                case DispType.Points:
                                    
                                    QSOEvaluator qev2 = _cdata.EvaluateQSO(qso);

                                    points_cnt[currentHour] += (qev2.Points);
                                    mults_cnt[currentHour] += (qev2.Multipliers);

                                    break;
                            }
                        }
                    }

                    // The target hour range is recomputed on every build, which also affects how
                    // wide CreateDataTable draws the log axis.
                    highestTargetHour = -1;
                    lowestTargetHour = 99;

                    // Scans target entries by hour. Entry values are treated as running totals and
                    // turned into per-hour amounts by subtracting the previous hour's entry, or
                    // taken whole when there is none. A QSO value of 250 after 200 gives 50 for
                    // that hour.
                    for (int j = 0; j <= qso_cnt.Length; j++)
                    {
                        OBFInfo oi = _cdata.GetOBFInfo(j);
                        OBFInfo oiprev = _cdata.GetOBFInfo(j-1);

                        if (oi != null)
                        {
                            if (j > highestTargetHour) highestTargetHour = j;
                            if (j < lowestTargetHour) lowestTargetHour = j;

                            switch (targetDispType)
                            {
                                case DispType.QSOWithDupes:
                                    qso_tcnt[j] = oi.QSO - (oiprev == null ? 0 : oiprev.QSO);
                                    break;
                                case DispType.QSOWithoutDupes:
                                    qso_tcnt[j] = oi.QSONODUPES - (oiprev == null ? 0 : oiprev.QSONODUPES);
                                    break;
                                case DispType.Dupes:
                                    qso_tcnt[j] = oi.DUPES - (oiprev == null ? 0 : oiprev.DUPES);
                                    break;
                                case DispType.Multipliers:
                                    qso_tcnt[j] = oi.MULT - (oiprev == null ? 0 : oiprev.MULT);
                                    break;
                                case DispType.QSOPoints:
                                    qso_tcnt[j] = oi.QSOPOINTS - (oiprev == null ? 0 : oiprev.QSOPOINTS);
                                    break;
                                case DispType.AvgPoints:
                                case DispType.AvgKilometers:
                                    // Target average is the entry's own points per QSO, rounded to
                                    // one decimal, not a difference between hours; zero QSOs give
                                    // 0.
                                    qso_tcnt[j] = oi.QSO == 0 ? 0D : Math.Round((double)oi.QSOPOINTS / (double)oi.QSO, 1);
                                    break;
                                case DispType.Kilometers:
                                    qso_tcnt[j] = oi.QSOPOINTS - (oiprev == null ? 0 : oiprev.QSOPOINTS);
                                    break;
                                case DispType.Points:
                                    qso_tcnt[j] = oi.POINTS - (oiprev == null ? 0 : oiprev.POINTS);
                                    break;
                            }
                        }

                    }

                }

                int prevHour = -1;
                // The axis spans the later of the last QSO hour and the last target hour, widened
                // to 47 or 71 as in CreateDataTable.
                int maxHour = Math.Max(biggestHour, highestTargetHour);
                int b = maxHour > 47 ? 71 : 47;

                for (int j = 0; j <= b; j++)
                {
                    DataRow r = tbl.NewRow();

                    currentHour = (j + 24) % 24;
                    diffDay = j / 24;
                    // Target entry for this hour, null when the targets file has no entry for it.
                    OBFInfo oi = _cdata.GetOBFInfo(j);

                    // In the hourly comparison, hours without a target entry get a target of 0.
                    if (oi == null & addTarget) r["TargetValue"] = 0;

                    r["Name"] = currentHour.ToString("00");

                    switch (targetDispSubType)
                    {
                        // Actual and target are both made cumulative, and the row shows actual
                        // minus target. A cumulative 120 QSOs against a target of 150 shows -30.
                        case DispSubType.OverallDifference:
                            if (prevHour > -1)
                            {
                                qso_cnt[j] += qso_cnt[prevHour];
                                qso_tcnt[j] += qso_tcnt[prevHour];
                            }

                            if (j > maxHour)
                            {
                                r["Value"] = 0;
                            }
                            else
                            {
                                switch (targetDispType)
                                {
                                    case DispType.Points:
                                        int pointSum = 0, multSum = 0;
                                        for (int k = 0; k <= j; k++)
                                        {
                                            pointSum += points_cnt[k];
                                            multSum += mults_cnt[k];
                                        }
                                        // Score ahead of or behind the target: the cumulative
                                        // product minus the entry's POINTS, which is used directly
                                        // as a running total.
                                        r["Value"] = (pointSum * multSum) - (oi == null ? 0 : oi.POINTS);

                                        break;
                                    case DispType.AvgPoints:
                                    case DispType.AvgKilometers:
                                        // Average so far of this hour's bucket minus the target's
                                        // average, both rounded to two decimals; a bucket without
                                        // QSOs shows 0.
                                        if (qso_dcnt[j] == 0) r["Value"] = 0; else r["Value"] = Math.Round((decimal)points_cnt[j] / (decimal)qso_dcnt[j], 2) - (oi == null ? 0M : Math.Round(oi.QSO == 0 ? 0M : (decimal)oi.QSOPOINTS / (decimal)oi.QSO, 2));
                                        break;
                                    default:
                                        r["Value"] = (int)qso_cnt[j] - (int)qso_tcnt[j];
                                        break;
                                }
                            }

                            break;
                        // Percentage of target minus 100, from the same cumulative sums. 120
                        // against 150 gives 80 - 100 = -20. Results above 1000 are shown as 0.
                        case DispSubType.PercHourlyComparison:
                            if (prevHour > -1)
                            {
                                qso_cnt[j] += qso_cnt[prevHour];
                                qso_tcnt[j] += qso_tcnt[prevHour];
                            }

                            if (j > maxHour)
                            {
                                r["Value"] = 0;
                            }
                            else
                            {
                                switch (targetDispType)
                                {
                                    case DispType.Points:
                                        int pointSum = 0, multSum = 0;
                                        for (int k = 0; k <= j; k++)
                                        {
                                            pointSum += points_cnt[k];
                                            multSum += mults_cnt[k];
                                        }
                                        int res = (int)Math.Round((double)(pointSum * multSum) / ((oi == null ? 0 : oi.POINTS)) * 100, 0) - 100;
                                        r["Value"] = res > 1000 ? 0 : res;

                                        break;
                                    case DispType.AvgPoints:
                                    case DispType.AvgKilometers:
                                        if (qso_dcnt[j] == 0) r["Value"] = 0; else
                                        {
                                            int res2 = (int)Math.Round(Math.Round((decimal)points_cnt[j] / (decimal)qso_dcnt[j], 2) / (oi == null ? 0M : Math.Round(oi.QSO == 0 ? 0M : (decimal)oi.QSOPOINTS / (decimal)oi.QSO, 2)) * 100M, 2) - 100;
                                            r["Value"] = res2 > 1000 ? 0 : res2;
                                        }
                                        break;
                                    default:

                                        int res3 = (int)Math.Round(qso_cnt[j] / qso_tcnt[j] * 100, 0) - 100;
                                        r["Value"] = res3 > 1000 ? 0 : res3;
                                        break;
                                }
                            }

                            break;
                        // The hourly comparison puts this hour's actual value and this hour's
                        // target side by side as two series.
                        default:
                            switch (targetDispType)
                            {
                                case DispType.Points:
                                    int ps1 = 0, ms1 = 0;
                                    for (int k = 0; k < j; k++)
                                    {
                                        ps1 += points_cnt[k];
                                        ms1 += mults_cnt[k];
                                    }

                                    int pointsSum = ps1 * ms1;

                                    ps1 += points_cnt[j];
                                    ms1 += mults_cnt[j];

                                    int pointsSumCurrentHour = ps1 * ms1;

                                    r["Value"] = pointsSumCurrentHour - pointsSum;


                                    // For score, the target is that hour's increase in POINTS
                                    // worked out in the target scan.
                                    if (oi != null) r["TargetValue"] = qso_tcnt[j];

                                    break;
                                case DispType.AvgPoints:
                                case DispType.AvgKilometers:
                                    r["Value"] = qso_dcnt[j] == 0 ? 0 : Math.Round((decimal)points_cnt[j] / (decimal)qso_dcnt[j], 2);
                                    if (oi != null) r["TargetValue"] = oi.QSO == 0 ? 0M : Math.Round((decimal)oi.QSOPOINTS / (decimal)oi.QSO,2);
                                    break;
                                default:
                                    r["Value"] = (int)qso_cnt[j];
                                    r["TargetValue"] = (int)qso_tcnt[j];
                                    break;
                            }
                            // Hours after the later of the log and the targets show no actual
                            // value.
                            if (j > maxHour) r["Value"] = 0;
                            break;
                    }

                    r["Day"] = diffDay;
                    tbl.Rows.Add(r);

                    prevHour = j;
                }

                return tbl;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the continent pie table: one row per contest continent with its share of the QSOs
        /// that pass the continent band and mode filters, in percent. QSOs without DXCC data, or
        /// whose continent is not in the list, still count in the total, so the shares can add up
        /// to less than 100. Any exception gives null.
        /// </summary>
        private DataTable CreateContinentDataTable()
        {
            try
            {
                DataTable tbl = new DataTable();
                tbl.Columns.Add("Name");
                tbl.Columns.Add("Value", typeof(decimal));

                List<DXQSO> listQso = _cdata.QSOList.OrderBy(srt => srt.QSOTime).ToList();

                // Counts are indexed by position in the contest's continent list, the same order
                // the rows are written in.
                int[] cnt = new int[_cdata.activeContest.cdata.continent_list.Length];
                int totalCnt = 0;
                foreach (DXQSO qso in listQso)
                {
                    if ((_contFilterBand == "ALL" || _contFilterBand == "ALLD" || _contFilterBand == qso.Band) && ((_contFilterMode == "ALL" || _contFilterMode == "ALLD") || _contFilterMode == qso.Mode))
                    {
                        if (qso.QSODXCC != null)
                        {
                            if (_cdata.activeContest.cdata.continent_list.Contains(qso.QSODXCC.Continent))
                            {
                                cnt[Array.IndexOf(_cdata.activeContest.cdata.continent_list, qso.QSODXCC.Continent)]++;
                            }
                        }
                        totalCnt++;
                    }
                }
                

                for (int i = 0; i < cnt.Length; i++)
                {
                    DataRow r = tbl.NewRow();
                    r["Name"] = _cdata.activeContest.cdata.continent_list[i];

                    // For example, 50 of 200 counted QSOs give 25; with no QSOs every share is 0.
                    if (totalCnt == 0) r["Value"] = 0; else r["Value"] = (decimal)cnt[i] / totalCnt * 100;

                    tbl.Rows.Add(r);
                }

                return tbl;

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Puts dtInfo into the chart already on the active tab without rebuilding it. If called
        /// off the UI thread, it re-enters itself there through Invoke.
        /// </summary>
        public void ShowChartData()
        {
            if (InvokeRequired)
            {
                RefreshChartCB cb = ShowChartData;
                this.Invoke(cb);
            }
            else
            {
                if (dtInfo == null) return;
                switch (tabIndex)
                {
                    // The log chart is refilled point by point, so the series created by
                    // CreateChart must still fit the current band and station-type choice.
                    case 0:
                        Chart chart = (Chart) flp1.Controls["Chart"];
                        if (chart != null)
                        {
                            Color[] cs;
                            if (_filterBand == "ALLD") 
                            {
                                // Detailed bands: band position i takes slot "Data i+1", so the
                                // first band gets "Data 1".
                                cs = new Color[_cdata.activeContest.cdata.Bands.Length];
                                for (int i = 0; i < cs.Length; i++)
                                {
                                    cs[i] = getColorByType(string.Format("Data {0}", i + 1));
                                }
                            }
                            else
                            {
                                if (selectedDispType == DispType.StationType)
                                {
                                    if (CabCat.Contains("MULTI"))
                                        cs = new Color[] { getColorByType("Data 1"), getColorByType("Data 2"), getColorByType("Data 3") };
                                    else
                                        cs = new Color[] { getColorByType("Data 1"), getColorByType("Data 2") };
                                }
                                else
                                {
                                    cs = new Color[] { getColorByType("Default data") };
                                }
                            }


                            // smazanie zaznamov
                            for (int j = 0; j < cs.Length; j++)
                            {
                                chart.Series[j].Points.Clear();
                            }

                            // Picks the series for each row. Station type maps the row's class to
                            // 0, 1 or 2. The detailed band view steps to the next series while the
                            // hour name repeats and returns to 0 when it changes. With three
                            // bands, rows 00/A, 00/B, 00/C, 01/A go to series 0, 1, 2, 0.
                            string checkIfNewBand = string.Empty;
                            int prevHour = -1;
                            int fQSO = 0;
                            for (int i = 0; i < dtInfo.Rows.Count; i++)
                            {
                                if (selectedDispType == DispType.StationType)
                                {
                                    switch ((string)dtInfo.Rows[i]["StationType"])
                                    {
                                        case "RUN":
                                            fQSO = 0;
                                            break;
                                        case "S&P":
                                            fQSO = 1;
                                            break;
                                        case "Mult":
                                            fQSO = 2;
                                            break;
                                    }
                                }
                                else
                                {
                                    if (cs.Length > 1)
                                    {
                                        if (checkIfNewBand == string.Empty)
                                        {
                                            checkIfNewBand = (string) dtInfo.Rows[i]["Band"];
                                            prevHour = int.Parse((string)dtInfo.Rows[i]["Name"]);
                                        }
                                        else
                                        {
                                            if (checkIfNewBand != (string)dtInfo.Rows[i]["Band"])
                                            {
                                                checkIfNewBand = (string)dtInfo.Rows[i]["Band"];
                                                // mame v datatable rovnakú hodinu ale inú banovku
                                                if (prevHour == int.Parse((string)dtInfo.Rows[i]["Name"]))
                                                {
                                                    fQSO++;
                                                }
                                                else
                                                {
                                                    fQSO = 0;
                                                    prevHour = int.Parse((string)dtInfo.Rows[i]["Name"]);
                                                }
                                            }
                                        }
                                    }
                                }
                                

                                // Rows without a series choice (single series) always go to series
                                // 0.
                                chart.Series[fQSO].Points.AddXY(dtInfo.Rows[i]["Name"], dtInfo.Rows[i]["Value"]);

                                chart.Series[fQSO].Points[chart.Series[fQSO].Points.Count - 1].Color = cs[fQSO];
                                // With several series, each series and point gets its color and a
                                // legend text taken from its Band or StationType column.
                                if (cs.Length > 1)
                                {
                                    chart.Series[fQSO].Color = cs[fQSO];
                                    chart.Series[fQSO].LegendText = (string)dtInfo.Rows[i][selectedDispType == DispType.StationType ? "StationType" : "Band"];
                                    chart.Series[fQSO].Points[chart.Series[fQSO].Points.Count - 1].LegendText = string.Format("{0}", dtInfo.Rows[i][selectedDispType == DispType.StationType ? "StationType" : "Band"]);
                                }
                            }
                            
                        }
                        break;
                    case 1:
                        Chart chart2 = (Chart) flp2.Controls["Chart"];
                        if (chart2 != null)
                        {
                            // The targets chart is simply rebound to the new table, then its peak
                            // is labeled and the bars are recolored by sign.
                            chart2.DataSource = dtInfo;
                            chart2.DataBind();
                            chart2.Series[0].Points.FindMaxByValue().IsValueShownAsLabel = true;
                            MarkNegativePositive();
                        }
                        break;
                    case 2:
                        Chart chart3 = (Chart) flp3.Controls["Chart"];
                        if (chart3 != null)
                        {
                            // The pie is refilled point by point so each continent keeps the same
                            // color slot as in CreateChart, starting at "Data 2".
                            chart3.Series[0].Points.Clear();
                            for (int i = 0; i < dtInfo.Rows.Count; i++)
                            {
                                chart3.Series[0].Points.AddXY(dtInfo.Rows[i]["Name"], dtInfo.Rows[i]["Value"]);

                                chart3.Series[0].Points[i].Color = getColorByType("Data " + (i + 2));
                                // The legend shows the continent name with its share to one
                                // decimal, such as "name [25.0%]".
                                chart3.Series[0].Points[i].LegendText = string.Format("{0} [{1}%]", dtInfo.Rows[i]["Name"], ((decimal)dtInfo.Rows[i]["Value"]).ToString("0.0"));

                                // Slices with a zero share get no label on the pie.
                                if ((decimal)dtInfo.Rows[i]["Value"] == 0M)
                                {
                                    chart3.Series[0].Points[i]["PieLabelStyle"] = "Disabled";
                                }
                            }
                       }
                        break;
                }

            }
        }


        /// <summary>
        /// Rebuilds only the active tab's table while holding the QSO list's lock, so code that
        /// locks the same list cannot change it during the scan. Drawing happens after the lock is
        /// released.
        /// </summary>
        public void RefreshChart()
        {
            lock (_cdata.QSOList)
            {
                switch (tabIndex)
                {
                    case 0:

                        dtInfo = CreateDataTable();
                        break;
                    case 1:

                        dtInfo = CreateTargetDataTable();
                        break;
                    case 2:

                        dtInfo = CreateContinentDataTable();
                        break;
                }
            }
            ShowChartData();
        }

        /// <summary>
        /// Called with a QSO so "according to QSO" choices can follow it. The filter fields are
        /// updated directly and the chart is refreshed only when the band or mode actually changed;
        /// the header labels are not rewritten. The targets tab ignores these calls.
        /// </summary>
        public void RefreshAccordingToQSO(DXQSO qso)
        {
            switch (tabIndex)
            {
                case 0:

                    if (_bandSelector == 2 || _modeSelector == 2)
                    {
                        string qsoBand = qso.Band;
                        string qsoMode = qso.Mode;
                        bool toRefresh = false;

                        if (_bandSelector == 2 && _filterBand != qsoBand)
                        {
                            _filterBand = qsoBand;
                            toRefresh = true;
                        }
                        if (_modeSelector == 2 && _filterMode != qsoMode)
                        {
                            _filterMode = qsoMode;
                            toRefresh = true;
                        }
                        if (toRefresh) RefreshChart();
                    }
                    break;

                case 2:
                    if (_contBandSelector == 2 || _contModeSelector == 2)
                    {
                        string qsoBand = qso.Band;
                        string qsoMode = qso.Mode;
                        bool toRefresh = false;

                        if (_contBandSelector == 2 && _contFilterBand != qsoBand)
                        {
                            _contFilterBand = qsoBand;
                            toRefresh = true;
                        }
                        if (_contModeSelector == 2 && _contFilterMode != qsoMode)
                        {
                            _contFilterMode = qsoMode;
                            toRefresh = true;
                        }
                        if (toRefresh) RefreshChart();
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds one menu item per contest band and mode. Each item's name carries the value after a
        /// fixed prefix, and clicks go to the same handlers as the fixed items.
        /// </summary>
        private void AddBandModeSubItems()
        {
            foreach (string item in _cdata.activeContest.cdata.Bands)
            {
                ToolStripMenuItem itm = new ToolStripMenuItem(item);
                itm.Name = "bandSingle_" + item;
                itm.Click += new EventHandler(bandSubItem_Click);

                tsBand.DropDownItems.Add(itm);
            }

            foreach (string item in _cdata.activeContest.cdata.Modes)
            {
                ToolStripMenuItem itm = new ToolStripMenuItem(item);
                itm.Name = "modeSingle_" + item;
                itm.Click += new EventHandler(modeSubItem_Click);

                tsMode.DropDownItems.Add(itm);
            }
        }

        /// <summary>
        /// Sizes everything from the client area. The tab control fills it, and the pages' panels
        /// are 8 pixels narrower and 26 shorter (412 × 289 gives 404 × 263, the designer size).
        /// Every child takes the panel width, and each chart gets the height left under its three
        /// labels.
        /// </summary>
        private void FrmStatistics_Resize(object sender, EventArgs e)
        {
            tabControl1.SuspendLayout();
            tabControl1.Size = this.ClientSize;

            flp1.Width = tabControl1.Width - 8;
            flp1.Height = tabControl1.Height - 26;
            flp2.Size = flp1.Size;
            flp3.Size = flp1.Size;


            foreach (Control ctrl in flp1.Controls)
            {
                ctrl.Width = flp1.Width;
            }

            foreach (Control ctrl in flp2.Controls)
            {
                ctrl.Width = flp2.Width;
            }

            foreach (Control ctrl in flp3.Controls)
            {
                ctrl.Width = flp3.Width;
            }

            Chart chart = (Chart) flp1.Controls["Chart"];
            if (chart != null)
            {
                chart.Height = flp1.Height - (lbCallsign.Height + lbCallsign.Margin.Top + lbBandMode.Height + lbBandMode.Margin.Top + lbDisplayType.Height + lbDisplayType.Margin.Top);
            }

            Chart chart2 = (Chart) flp2.Controls["Chart"];
            if (chart2 != null)
            {
                chart2.Height = flp2.Height - (lbTCallsign.Height + lbTCallsign.Margin.Top + lbTBandMode.Height + lbTBandMode.Margin.Top + lbTDisplayType.Height + lbTDisplayType.Margin.Top);
            }

            Chart chart3 = (Chart) flp3.Controls["Chart"];
            if (chart3 != null)
            {
                chart3.Height = flp3.Height - (lbCCallsign.Height + lbCCallsign.Margin.Top + lbCBandMode.Height + lbCBandMode.Margin.Top + lbCDisplayType.Height + lbCDisplayType.Margin.Top);
            }

            tabControl1.ResumeLayout();
        }


        /// <summary>
        /// Clears every group of the shared menu; the display group only for the current tab.
        /// </summary>
        private void UncheckAll()
        {
            UncheckAllDisplayedData();
            UncheckAllBand();
            UncheckAllMode();
            UncheckAllDisplay();
        }

        private void UncheckAllDisplayedData()
        {
            UncheckSubItems(tsDisplayedData);
        }

        private void UncheckAllBand()
        {
            UncheckSubItems(tsBand);
        }

        private void UncheckAllMode()
        {
            UncheckSubItems(tsMode);
        }

        

        /// <summary>
        /// Only the display items of the current tab are cleared. The continents tab has none, and
        /// the other tab's choice keeps its check mark.
        /// </summary>
        private void UncheckAllDisplay()
        {
            switch (tabControl1.SelectedIndex)
            {
                case 0:
                    dispByTime.Checked = false;
                    dispOverall.Checked = false;
                    break;
                case 1:
                    dispOverallDifference.Checked = false;
                    dispHourlyComparison.Checked = false;
                    dispPercDiffPerHour.Checked = false;
                    break;
            }
        }

        /// <summary>
        /// Only direct ToolStripMenuItem children are cleared; separators are skipped by the exact
        /// type check.
        /// </summary>
        private void UncheckSubItems(ToolStripMenuItem itm)
        {
            foreach (var item in itm.DropDownItems)
            {
                if (item.GetType() == typeof(ToolStripMenuItem))
                {
                    ToolStripMenuItem itm2 = (ToolStripMenuItem)item;
                    itm2.Checked = false;
                }
            }
        }

        /// <summary>
        /// Resets the menu and saved settings to QSOs with dupes over all bands and modes. The log
        /// tab shows by time and the targets tab shows the overall difference. The keys written
        /// match those the click handlers save, with one set per tab index.
        /// </summary>
        private void SetDefaultFilters()
        {
            UncheckAll();

            // Both display defaults are checked at once, one per tab; each tab only shows its own
            // display items.
            ddQSOWithDupes.Checked = true;
            bandAllTotal.Checked = true;
            modeAllTotal.Checked = true;
            dispByTime.Checked = true;
            dispOverallDifference.Checked = true;

            // The whole batch of saves is grouped between FlushOff and FlushOn.
            ConfigFile.Config.FlushOff();

            ConfigFile.Config.Save("Stats0_DDSubItem", "ddQSOWithDupes");
            ConfigFile.Config.Save("Stats0_BandSubItem", "bandAllTotal");
            ConfigFile.Config.Save("Stats0_ModeSubItem", "modeAllTotal");
            ConfigFile.Config.Save("Stats0_DisplaySubItem", "dispByTime");

            ConfigFile.Config.Save("Stats1_DDSubItem", "ddQSOWithDupes");
            ConfigFile.Config.Save("Stats1_BandSubItem", "bandAllTotal");
            ConfigFile.Config.Save("Stats1_ModeSubItem", "modeAllTotal");
            ConfigFile.Config.Save("Stats1_DisplaySubItem", "dispOverallDifference");

            // The continents tab has no display choice, so no display key is written for it.
            ConfigFile.Config.Save("Stats2_DDSubItem", "ddQSOWithDupes");
            ConfigFile.Config.Save("Stats2_BandSubItem", "bandAllTotal");
            ConfigFile.Config.Save("Stats2_ModeSubItem", "modeAllTotal");

            ConfigFile.Config.Save("Stats_Tab", tabControl1.SelectedIndex);
            ConfigFile.Config.FlushOn();
        }

        /// <summary>
        /// Replays each tab's saved menu choices in turn and lets SetLabelsAndFilters store them
        /// into that tab's fields, since the menu holds only one tab's checks at a time. A saved
        /// name with no matching item makes the lookup return no item. The following access then
        /// throws, and all defaults are restored.
        /// </summary>
        private void SetFiltersFromConfig()
        {
            if (_frmMain == null)
            {
                SetDefaultFilters();
            } else
            {
                try
                {
                    // First tab
                    UncheckAll();
                    ((ToolStripMenuItem)tsDisplayedData.DropDownItems[ConfigFile.Config.Read("Stats0_DDSubItem", "ddQSOWithDupes")]).Checked = true;
                    ((ToolStripMenuItem)tsBand.DropDownItems[ConfigFile.Config.Read("Stats0_BandSubItem", "bandAllTotal")]).Checked = true;
                    ((ToolStripMenuItem)tsMode.DropDownItems[ConfigFile.Config.Read("Stats0_ModeSubItem", "modeAllTotal")]).Checked = true;
                    ((ToolStripMenuItem)tsDisplay.DropDownItems[ConfigFile.Config.Read("Stats0_DisplaySubItem", "dispByTime")]).Checked = true;
                    // The log tab's fields are set from its saved choices before the menu is
                    // reused for the next tab.
                    SetLabelsAndFilters(0);
                    
                    // Second tab
                    UncheckAllDisplayedData();
                    // The display group is not cleared here, so the log tab's display check
                    // survives next to the targets tab's.
                    UncheckAllBand();
                    UncheckAllMode();
                    ((ToolStripMenuItem)tsDisplayedData.DropDownItems[ConfigFile.Config.Read("Stats1_DDSubItem", "ddQSOWithDupes")]).Checked = true;
                    ((ToolStripMenuItem)tsBand.DropDownItems[ConfigFile.Config.Read("Stats1_BandSubItem", "bandAllTotal")]).Checked = true;
                    ((ToolStripMenuItem)tsMode.DropDownItems[ConfigFile.Config.Read("Stats1_ModeSubItem", "modeAllTotal")]).Checked = true;
                    ((ToolStripMenuItem)tsDisplay.DropDownItems[ConfigFile.Config.Read("Stats1_DisplaySubItem", "dispOverallDifference")]).Checked = true;
                    // Sets the targets tab's quantity and display kind.
                    SetLabelsAndFilters(1);

                    // Third tab
                    UncheckAllDisplayedData();
                    UncheckAllBand();
                    UncheckAllMode();
                    ((ToolStripMenuItem)tsDisplayedData.DropDownItems[ConfigFile.Config.Read("Stats2_DDSubItem", "ddQSOWithDupes")]).Checked = true;
                    ((ToolStripMenuItem)tsBand.DropDownItems[ConfigFile.Config.Read("Stats2_BandSubItem", "bandAllTotal")]).Checked = true;
                    ((ToolStripMenuItem)tsMode.DropDownItems[ConfigFile.Config.Read("Stats2_ModeSubItem", "modeAllTotal")]).Checked = true;
                    // Sets the continent band and mode fields.
                    SetLabelsAndFilters(2);
                    
                    // Tab's index
                    tabControl1.SelectedIndex = ConfigFile.Config.Read("Stats_Tab", 0);
                }
                catch (Exception)
                {
                    SetDefaultFilters();
                }
            }
        }

        /// <summary>
        /// Restores the defaults and rebuilds all three charts with them.
        /// </summary>
        private void defaultOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetDefaultFilters();
            CreateChart();
        }

        /// <summary>
        /// Before the shared menu opens, shows only the groups that apply to the selected tab and
        /// sets the check marks from that tab's stored fields. Without this, the marks would show
        /// whichever tab last wrote them.
        /// </summary>
        private void contextMenuStrip2_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The targets tab has no band or mode choice (it follows the log tab's), and the
            // continents tab has no display choice.
            tsBand.Visible = tabControl1.SelectedIndex != 1;
            tsMode.Visible = tabControl1.SelectedIndex != 1;
            tsDisplay.Visible = tabControl1.SelectedIndex != 2;

            dispByTime.Visible = tabControl1.SelectedIndex == 0;
            dispOverall.Visible = tabControl1.SelectedIndex == 0;

            dispOverallDifference.Visible = tabControl1.SelectedIndex == 1;
            dispHourlyComparison.Visible = tabControl1.SelectedIndex == 1;
            dispPercDiffPerHour.Visible = tabControl1.SelectedIndex == 1;

            // Band and mode checks are rebuilt from the selector codes below. On the targets tab
            // they stay cleared, since the groups are hidden.
            UncheckAllBand();
            UncheckAllMode();

            DispType selType;
            switch (tabControl1.SelectedIndex)
            {
                case 1:
                    selType = targetDispType;
                    break;
                case 2:
                    selType = contDispType;
                    switch (_contBandSelector)
                    {
                        case -1:
                            bandAllTotal.Checked = true;
                            break;
                        case 0:
                            bandAllDetailed.Checked = true;
                            break;
                        case 1:
                            bandCurrent.Checked = true;
                            break;
                        case 2:
                            bandAccordingQSO.Checked = true;
                            break;
                        // A single-band choice is checked again only if an item for the stored
                        // band still exists.
                        case 3:
                            if (tsBand.DropDownItems.ContainsKey("bandSingle_" + _contFilterBand))
                            {
                                ToolStripMenuItem itm = (ToolStripMenuItem)tsBand.DropDownItems["bandSingle_" + _contFilterBand];
                                itm.Checked = true;
                            }
                            break;
                    }
                    switch (_contModeSelector)
                    {
                        case -1:
                            modeAllTotal.Checked = true;
                            break;
                        case 0:
                            modeAllDetailed.Checked = true;
                            break;
                        case 1:
                            modeCurrent.Checked = true;
                            break;
                        case 2:
                            modeAccordingQSO.Checked = true;
                            break;
                        case 3:
                            if (tsMode.DropDownItems.ContainsKey("modeSingle_" + _contFilterMode))
                            {
                                ToolStripMenuItem itm = (ToolStripMenuItem)tsMode.DropDownItems["modeSingle_" + _contFilterMode];
                                itm.Checked = true;
                            }
                            break;
                    }
                    break;
                default:
                    selType = selectedDispType;
                    switch (_bandSelector)
                    {
                        case -1:
                            bandAllTotal.Checked = true;
                            break;
                        case 0:
                            bandAllDetailed.Checked = true;
                            break;
                        case 1:
                            bandCurrent.Checked = true;
                            break;
                        case 2:
                            bandAccordingQSO.Checked = true;
                            break;
                        case 3:
                            if (tsBand.DropDownItems.ContainsKey("bandSingle_" + _filterBand))
                            {
                                ToolStripMenuItem itm = (ToolStripMenuItem)tsBand.DropDownItems["bandSingle_" + _filterBand];
                                itm.Checked = true;
                            }
                            break;
                    }
                    switch (_modeSelector)
                    {
                        case -1:
                            modeAllTotal.Checked = true;
                            break;
                        case 0:
                            modeAllDetailed.Checked = true;
                            break;
                        case 1:
                            modeCurrent.Checked = true;
                            break;
                        case 2:
                            modeAccordingQSO.Checked = true;
                            break;
                        case 3:
                            if (tsMode.DropDownItems.ContainsKey("modeSingle_" + _filterMode))
                            {
                                ToolStripMenuItem itm = (ToolStripMenuItem)tsMode.DropDownItems["modeSingle_" + _filterMode];
                                itm.Checked = true;
                            }
                            break;
                    }
                    break;
            }

            // The data group reflects the stored quantity of the selected tab, whatever was
            // checked before.
            ddQSOWithDupes.Checked = selType == DispType.QSOWithDupes;
            ddQSOWithoutDupes.Checked = selType == DispType.QSOWithoutDupes;
            ddDupes.Checked = selType == DispType.Dupes;
            ddQSOQTCWDupes.Checked = selType == DispType.QSOQTCWDupes;
            ddQSOQTCWODupes.Checked = selType == DispType.QSOQTCWODupes;
            ddQTC.Checked = selType == DispType.QTC;
            ddMultipliers.Checked = selType == DispType.Multipliers;
            ddQSOPoints.Checked = selType == DispType.QSOPoints;
            ddPoints.Checked = selType == DispType.Points;
            ddAvgPointsPerQSO.Checked = selType == DispType.AvgPoints;
            ddKilometers.Checked = selType == DispType.Kilometers;
            ddAvgKmPerQSO.Checked = selType == DispType.AvgKilometers;
            ddStationType.Checked = selType == DispType.StationType;

            // The continents tab shows only the QSO-with-dupes choice. Station type stays visible
            // but is enabled only on the log tab.
            ddQSOWithoutDupes.Visible = tabControl1.SelectedIndex != 2;
            ddDupes.Visible = tabControl1.SelectedIndex != 2;
            ddQSOQTCWDupes.Visible = tabControl1.SelectedIndex != 2;
            ddQSOQTCWODupes.Visible = tabControl1.SelectedIndex != 2;
            ddQTC.Visible = tabControl1.SelectedIndex != 2;
            ddMultipliers.Visible = tabControl1.SelectedIndex != 2;
            ddQSOPoints.Visible = tabControl1.SelectedIndex != 2;
            ddPoints.Visible = tabControl1.SelectedIndex != 2;
            ddAvgPointsPerQSO.Visible = tabControl1.SelectedIndex != 2;
            ddKilometers.Visible = tabControl1.SelectedIndex != 2;
            ddAvgKmPerQSO.Visible = tabControl1.SelectedIndex != 2;
            ddStationType.Enabled = tabControl1.SelectedIndex == 0;
        }
        /// <summary>
        /// Makes the clicked quantity the only checked one and saves it for the current tab. On the
        /// log tab, QTC, score, average and station-type views force All (total) and lock the other
        /// band choices until a different quantity is picked. Then the fields and all charts are
        /// rebuilt.
        /// </summary>
        private void ddSubItem_Click(object sender, EventArgs e)
        {
            UncheckAllDisplayedData();

            ToolStripMenuItem itm = (ToolStripMenuItem)sender;
            itm.Checked = true;

            ConfigFile.Config.Save(string.Format("Stats{0}_DDSubItem", tabControl1.SelectedIndex), itm.Name);

            if (tabControl1.SelectedIndex == 0)
            {
                // For example, choosing Station type checks All (total) and disables All
                // (detailed), Current, According to QSO and each single band.
                bool stchk = ddQTC.Checked || ddPoints.Checked || ddAvgPointsPerQSO.Checked || ddAvgKmPerQSO.Checked || ddStationType.Checked;
                if (stchk)
                {
                    UncheckAllBand();
                    bandAllTotal.Checked = true;
                }

                bandAllDetailed.Enabled = !stchk;
                bandCurrent.Enabled = !stchk;
                bandAccordingQSO.Enabled = !stchk;

                foreach (ToolStripItem ti in tsBand.DropDownItems)
                {
                    if (ti.GetType() == typeof(ToolStripMenuItem))
                    {
                        ToolStripMenuItem itm2 = (ToolStripMenuItem)ti;
                        if (itm2.Name.StartsWith("bandSingle_"))
                        {
                            itm2.Enabled = !stchk;
                        }
                    }
                }
            }


            SetLabelsAndFilters(tabControl1.SelectedIndex);
            CreateChart();
        }

        /// <summary>
        /// Makes the clicked band choice the only one, saves it for the current tab and rebuilds.
        /// </summary>
        private void bandSubItem_Click(object sender, EventArgs e)
        {
            UncheckAllBand();

            ToolStripMenuItem itm = (ToolStripMenuItem)sender;
            itm.Checked = true;

            ConfigFile.Config.Save(string.Format("Stats{0}_BandSubItem", tabControl1.SelectedIndex), itm.Name);
            SetLabelsAndFilters(tabControl1.SelectedIndex);
            CreateChart();
        }

        /// <summary>
        /// Same as the band handler, for the mode group.
        /// </summary>
        private void modeSubItem_Click(object sender, EventArgs e)
        {
            UncheckAllMode();

            ToolStripMenuItem itm = (ToolStripMenuItem)sender;
            itm.Checked = true;

            ConfigFile.Config.Save(string.Format("Stats{0}_ModeSubItem", tabControl1.SelectedIndex), itm.Name);
            SetLabelsAndFilters(tabControl1.SelectedIndex);
            CreateChart();
        }

        /// <summary>
        /// Makes the clicked display kind the only one for this tab, saves it and rebuilds.
        /// </summary>
        private void displaySubItem_Click(object sender, EventArgs e)
        {
            UncheckAllDisplay();

            ToolStripMenuItem itm = (ToolStripMenuItem)sender;
            itm.Checked = true;

            ConfigFile.Config.Save(string.Format("Stats{0}_DisplaySubItem", tabControl1.SelectedIndex), itm.Name);
            SetLabelsAndFilters(tabControl1.SelectedIndex);
            CreateChart();
        }

        /// <summary>
        /// Export is handled by the main form; nothing happens when the form has no parent or
        /// owner.
        /// </summary>
        private void exportATargetsFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmMain f = (FrmMain)(ParentForm ?? Owner);
            if (f == null) return;
            f.ExportTargetFile();
        }

        /// <summary>
        /// Picks up a newly loaded or cleared targets list. The title comes from the first entry,
        /// or is empty without a list. Then the labels and all charts are rebuilt.
        /// </summary>
        public void RefreshTargets()
        {
            if (_cdata.OBFInfoList == null)
            {
                _targetTitle = string.Empty;
            }
            else
            {
                OBFInfo oi = _cdata.OBFInfoList[0];
                _targetTitle = oi.TITLE;
            }

            SetLabelsAndFilters(tabControl1.SelectedIndex);
            CreateChart();
        }
        /// <summary>
        /// Import is handled by the main form; afterwards only the active tab's data is refreshed.
        /// </summary>
        private void loadATargetsFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmMain f = (FrmMain)(ParentForm == null ? Owner : ParentForm);
            if (f == null) return;
            f.ImportTargetFile();
            RefreshChart();
        }

        /// <summary>
        /// Keeps tabIndex in step with the selected tab, saves it so the next start reopens this
        /// tab, then refreshes and refits the charts.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            tabIndex = tabControl1.SelectedIndex;

            ConfigFile.Config.Save("Stats_Tab", tabIndex);
            RefreshChart();
            FrmStatistics_Resize(null, null);
        }

        /// <summary>
        /// The menu is hidden and the form repainted before the window is captured to the
        /// clipboard, so the menu does not show in the image. A failure is reported in a message
        /// box.
        /// </summary>
        private void copyAsImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                contextMenuStrip2.Hide();
                this.Refresh();
                Clipboard.SetImage(ScreenCapture.CaptureWindow(Handle));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't copy form to image. Error text:\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the selected tab's data as a text table with the three header lines on top. The
        /// continents tab copies its shares; every other tab, the targets tab included, copies the
        /// log tab's table. A version footer closes the text.
        /// </summary>
        private void copyAsTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            DataTable tbl;
            switch (tabControl1.SelectedIndex)
            {
                case 2:
                    sb.AppendLine(lbCCallsign.Text);
                    sb.AppendLine(lbCBandMode.Text);
                    sb.AppendLine(lbCDisplayType.Text);
                    sb.AppendLine();

                    tbl = CreateContinentDataTable();

                    if (tbl != null && tbl.Rows.Count > 0)
                    {
                        StringBuilder sb2 = new StringBuilder();
                        StringBuilder sb3 = new StringBuilder();
                        sb2.Append("|");
                        sb3.Append("|");

                        for (int i = 0; i < tbl.Rows.Count; i++)
                        {
                            string n = (string) tbl.Rows[i]["Name"];
                            // Shares are written with en-US formatting, so the decimal mark is
                            // always a dot.
                            string v = ((decimal)tbl.Rows[i]["Value"]).ToString("0.0", CultureInfo.GetCultureInfo("en-US")) + "% ";

                            // Each name is centered in 8 characters: "EU" is padded left to (8 -
                            // 2) / 2 + 2 = 5 characters and then right to 8, giving "   EU   ".
                            n = n.PadLeft((8 - n.Length) / 2 + n.Length).PadRight(8);
                            v = v.PadLeft(8);

                            sb2.Append(n + "|");
                            sb3.Append(v + "|");
                        }

                        sb.AppendLine(sb2.ToString());
                        sb.AppendLine(new string('-', sb2.ToString().Length));
                        sb.AppendLine(sb3.ToString());
                        sb.AppendLine(new string('-', sb3.ToString().Length));
                    }
                    break;
                default:
                    sb.AppendLine(lbCallsign.Text);
                    sb.AppendLine(lbBandMode.Text);
                    sb.AppendLine(lbDisplayType.Text);
                    sb.AppendLine();

                    tbl = CreateDataTable();
                    if (tbl != null && tbl.Rows.Count > 0)
                    {
                        StringBuilder sbh = new StringBuilder();
                        StringBuilder sbh2 = new StringBuilder();

                        // Detailed band view: one 9-wide column per contest band plus a Total
                        // column.
                        if (_filterBand == "ALLD") 
                        {
                            sbh.Append("| Hr |");
                            sbh2.Append("|    |");
                            foreach (string b in _cdata.activeContest.cdata.Bands) 
                            {
                                sbh.Append(b.PadLeft(9) + " |");
                                sbh2.Append("          |");
                            }
                            sbh.Append("    Total |");
                            sbh2.Append("          |");

                            sb.AppendLine(sbh.ToString());
                            sb.AppendLine(sbh2.ToString());
                            sb.AppendLine(new string('-', sbh.ToString().Length));

                            int tqso1 = 0;
                            string curHour = string.Empty;
                            int[] tqsob = new int[_cdata.activeContest.cdata.Bands.Length];
                            // Rows come grouped by hour, so a new hour name closes the previous
                            // line with its total and starts a new line.
                            for (int i = 0; i < tbl.Rows.Count; i++)
                            {
                                string cCode = (string)tbl.Rows[i]["Name"];
                                int cVal = (int)(decimal)tbl.Rows[i]["Value"];
                                // The band comes from the Band column when the contest has more
                                // than one band, which is when that column is written.
                                string cBand = _cdata.activeContest.cdata.Bands.Length != 1 ? (string) tbl.Rows[i]["Band"] : _cdata.activeContest.cdata.Bands[0];

                                if (curHour == string.Empty)
                                {
                                    curHour = cCode;
                                    tqso1 = 0;
                                    sb.Append("| " + cCode + " |");
                                }
                                else
                                {
                                    if (curHour != cCode)
                                    {
                                        sb.Append(tqso1.ToString().PadLeft(9) + " |");
                                        sb.AppendLine();
                                        curHour = cCode;
                                        tqso1 = 0;
                                        sb.Append("| " + cCode + " |");
                                    }
                                }
                                tqso1 += cVal;

                                // Per-band column totals for the footer line.
                                if (_cdata.activeContest.cdata.Bands.Contains(cBand)) tqsob[Array.IndexOf(_cdata.activeContest.cdata.Bands, cBand)] += cVal;

                                sb.Append(string.Format("{0} |", cVal.ToString().PadLeft(9)));

                                
                            }

                            if (curHour != string.Empty) 
                            {
                                sb.Append(tqso1.ToString().PadLeft(9) + " |");
                                sb.AppendLine();
                            }

                            sb.AppendLine(new string('-', sbh.ToString().Length));

                            // The footer with column sums is written only in the by-time view;
                            // Overall rows already hold running totals.
                            if (selectedDispSubType == DispSubType.ByTime)
                            {
                                sb.Append("|    |");
                                tqso1 = 0;
                                for (int i = 0; i < tqsob.Length; i++)
                                {
                                    tqso1 += tqsob[i];
                                    sb.Append(string.Format("{0} |", tqsob[i].ToString().PadLeft(9)));
                                }
                                sb.Append(string.Format("{0} |", tqso1.ToString().PadLeft(9)));
                                sb.AppendLine();
                            }
                        }
                        else
                        {
                            // Station-type grid: one column per class written by CreateDataTable,
                            // then the hour's total.
                            if (tabControl1.SelectedIndex == 0 && selectedDispType == DispType.StationType)
                            {
                                if (CabCat.Contains("MULTI"))
                                {
                                    sb.AppendLine("| Hr |   Run    |   S&P    |   Mult   |   Total  |");
                                    sb.AppendLine("|    |          |          |          |          |");
                                    sb.AppendLine("--------------------------------------------------");
                                } else
                                {
                                    sb.AppendLine("| Hr |   Run    |   S&P    |   Total  |");
                                    sb.AppendLine("|    |          |          |          |");
                                    sb.AppendLine("---------------------------------------");
                                }

                                string currentHour = string.Empty;

                                // cq is the row's position within its hour (0 Run, 1 S&P, 2 Mult)
                                // and selects the column total it adds to.
                                int cq = 0;
                                int tqso1 = 0;
                                int[] tqso2 = new int[3];

                                for (int i = 0; i < tbl.Rows.Count; i++)
                                {
                                    string cCode = (string)tbl.Rows[i]["Name"];

                                    if (currentHour== string.Empty) {
                                        currentHour = cCode;                                        
                                        sb.Append(string.Format("| {0} |", cCode));
                                    }
                                    else {
                                        if (currentHour != cCode)
                                        {
                                            sb.AppendLine(string.Format("{0} |", tqso1.ToString().PadLeft(9)));
                                            
                                            currentHour = cCode;
                                            sb.Append(string.Format("| {0} |", cCode));

                                            cq = 0;
                                            tqso1 = 0;
                                        } else
                                        {
                                            cq++;
                                        }
                                    }

                                    int cVal = (int)(decimal)tbl.Rows[i]["Value"];
                                    sb.Append(string.Format("{0} |", cVal.ToString().PadLeft(9)));
                                    tqso2[cq] += cVal;
                                    tqso1 += cVal;

                                }

                                sb.AppendLine(string.Format("{0} |", tqso1.ToString().PadLeft(9)));
                                if (CabCat.Contains("MULTI"))
                                    sb.AppendLine("--------------------------------------------------");
                                else
                                    sb.AppendLine("---------------------------------------");

                                if (selectedDispSubType == DispSubType.ByTime)
                                {
                                    if (CabCat.Contains("MULTI"))
                                    {
                                        sb.AppendLine(string.Format("|    |{0} |{1} |{2} |{3} |", tqso2[0].ToString().PadLeft(9), tqso2[1].ToString().PadLeft(9), tqso2[2].ToString().PadLeft(9), (tqso2[0]+tqso2[1]+tqso2[2]).ToString().PadLeft(9)));
                                    }
                                    else
                                    {
                                        sb.AppendLine(string.Format("|    |{0} |{1} |{2} |", tqso2[0].ToString().PadLeft(9), tqso2[1].ToString().PadLeft(9), (tqso2[0] + tqso2[1]).ToString().PadLeft(9)));
                                    }
                                }
                            }
                            else
                            {
                                // Single-column grid: one line per hour row with its value.
                                sb.AppendLine("| Hr |          |");
                                sb.AppendLine("|    |          |");

                                sb.AppendLine("-----------------");

                                int tqso1 = 0;

                                for (int i = 0; i < tbl.Rows.Count; i++)
                                {
                                    string cCode = (string)tbl.Rows[i]["Name"];
                                    int cVal = (int)(decimal)tbl.Rows[i]["Value"];
                                    tqso1 += cVal;

                                    sb.AppendLine(string.Format("| {0} |{1} |", cCode, cVal.ToString().PadLeft(9)));
                                }

                                sb.AppendLine("-----------------");
                                if (selectedDispSubType == DispSubType.ByTime)
                                {
                                    sb.AppendLine(string.Format("|    |{0} |", tqso1.ToString().PadLeft(9)));
                                }
                            }
                        }
                    }
                    break;
            }
            sb.AppendLine();
            // Footer naming the executing assembly and its Major.Minor.Build version.
            AssemblyName an = Assembly.GetExecutingAssembly().GetName();
            string appName = string.Format("{0} v{1}.{2}.{3}", new object[] { an.Name, an.Version.Major, an.Version.Minor, an.Version.Build });
            sb.AppendLine("Created by " + appName);
            Clipboard.SetText(sb.ToString());
        }
       
    }
}
