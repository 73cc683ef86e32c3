/*
 * Charts how many valid QSOs each operator logged, either as one total series or as one series per
 * contest band, and lets the user copy the chart as a PNG image or as a bordered text table.
 * UpdateData sends the work to the UI thread, where UpdateDataInternal groups the QSOs, rebuilds
 * the chart series and then calls InitializeLayout to color and style them. InitializeLayout also
 * subscribes once to the main form's NewQSOSaved event, so each saved QSO triggers a rebuild, and
 * the form-closed handler unsubscribes. The text export reads its rows back from the chart series,
 * so it reflects the most recent rebuild.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace DXLog.net
{
    public class FrmOperatorStatistics : KForm
    {
        /// <summary>
        /// Both fonts are replaced in InitializeLayout from the FormLayout settings; these values
        /// apply only until the first layout pass.
        /// </summary>
        private Font _normalFont = new Font("Courier New", 10, FontStyle.Regular);
        private Font _boldFont = new Font("Courier New", 10, FontStyle.Bold);
        /// <summary>
        /// Source of the QSO list and station header; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private readonly ContestData _contestData;
        /// <summary>
        /// Resolved lazily in InitializeLayout and kept so that FormClosed can remove the same
        /// event handler it added.
        /// </summary>
        private FrmMain _frmMain;
        /// <summary>
        /// Supplies the localized BAND and OPERATOR strings used for the legend title and the text
        /// table headers.
        /// </summary>
        private readonly ComponentResourceManager _resources = new ComponentResourceManager(typeof(Strings.DXLStrings));
        public FrmOperatorStatistics()
        {
            InitializeComponent();
        }
        public FrmOperatorStatistics(ContestData contestData)
        {
            InitializeComponent();
            _contestData = contestData;
            // ColorSetTypes and DefaultColors line up by position, 17 names against 17 colors, so
            // for example Grid at index 2 pairs with White and Band1 at index 3 pairs with Yellow.
            ColorSetTypes = new string[] { "Background", "Font", "Grid", "Band1", "Band2", "Band3", "Band4", "Band5", "Band6", "Band7", "Band8", "Band9", "Band10", "Band11", "Band12", "Label Background", "Label" };
            DefaultColors = new Color[] { Color.MediumBlue, Color.White, Color.White, Color.Yellow, Color.Orange, Color.DeepSkyBlue, Color.DeepPink, Color.Red, Color.Magenta, Color.Purple, Color.Aqua, Color.SlateBlue, Color.LawnGreen, Color.ForestGreen, Color.PowderBlue, Color.MediumBlue, Color.Yellow };
            this.FormLayoutChangeEvent += new FormLayoutChange(Handle_FormLayoutChangeEvent);
            // Adding a ToolStripItem to another strip removes it from its current owner, so the
            // count drops on each pass and the loop ends once every item has moved to the form's
            // own menu.
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
            // Fills the chart as soon as the form is built, which also runs the first layout pass.
            UpdateData();
        }

        private void Handle_FormLayoutChangeEvent()
        {
            this.InitializeLayout();
        }
        /// <summary>
        /// Data can change off the UI thread, and chart and label controls must only be touched on
        /// the thread that created them.
        /// </summary>
        private void UpdateData()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateDataInternal));
            }
            else
            {
                UpdateDataInternal();
            }
        }
        /// <summary>
        /// Rebuilds fonts and colors from the current layout settings and is called after every
        /// data rebuild, so that newly created series pick up their band colors.
        /// </summary>
        public override void InitializeLayout()
        {
            // Applies the layout with the fonts currently in use; it runs again below after the
            // fonts have been rebuilt from FormLayout.
            InitializeLayout(this._normalFont);
            if (FormLayout.FontName.Contains("Courier"))
            {
                _normalFont = new Font(FormLayout.FontName, (float)FormLayout.FontSize, FontStyle.Regular);
                _boldFont = new Font(FormLayout.FontName, (float)FormLayout.FontSize, FontStyle.Bold);
            }
            else
            {
                _normalFont = Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
                _boldFont = Helper.GetSpecialFont(FontStyle.Bold, FormLayout.FontSize);
            }
            InitializeLayout(this._normalFont);

            lblNoData.BackColor = getColorByType("Background");
            lblNoData.ForeColor = getColorByType("Label");
            lblNoData.Font = _boldFont;

            operatorStatisticsChart.BackColor = getColorByType("Background");
            // Series are colored by position, so the first series gets Band1, the second Band2,
            // and so on, in the order the bands were added.
            for (int k = 0; k < operatorStatisticsChart.Series.Count; k++)
            {
                var series = operatorStatisticsChart.Series[k];
                series.IsValueShownAsLabel = true;
                series.LabelFormat = "#";
                series.LabelBackColor = getColorByType("Label Background");
                series.LabelForeColor = getColorByType("Label");
                series.Color = getColorByType($"Band{k+1}");
            }
            operatorStatisticsChart.Legends[0].Title = _resources.GetString("BAND");
            operatorStatisticsChart.Legends[0].TitleForeColor = this.getColorByType("Grid");
            // The legend is shown only in by-band mode, because the single ALL series needs no
            // key.
            operatorStatisticsChart.Legends[0].Enabled = byBandToolStripMenuItem.Checked;
            operatorStatisticsChart.Legends[0].BackColor = this.getColorByType("Background");
            operatorStatisticsChart.Legends[0].ForeColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].BackColor = this.getColorByType("Background");

            operatorStatisticsChart.ChartAreas[0].AxisX.LabelStyle.ForeColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            operatorStatisticsChart.ChartAreas[0].AxisX.MajorGrid.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX.MajorTickMark.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX.MinorGrid.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX.MinorTickMark.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX.LabelStyle.Font = _normalFont;

            operatorStatisticsChart.ChartAreas[0].AxisX2.LabelStyle.ForeColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX2.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX2.MajorGrid.Enabled = false;
            operatorStatisticsChart.ChartAreas[0].AxisX2.MajorGrid.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX2.MajorTickMark.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX2.MinorGrid.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX2.MinorTickMark.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisX2.LabelStyle.Font = _normalFont;

            operatorStatisticsChart.ChartAreas[0].AxisY.LabelStyle.ForeColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY.MajorGrid.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY.MajorTickMark.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY.MinorGrid.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY.MinorTickMark.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY.LabelStyle.Font = _normalFont;

            operatorStatisticsChart.ChartAreas[0].AxisY2.LabelStyle.ForeColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY2.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY2.MajorGrid.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY2.MajorTickMark.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY2.MinorGrid.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY2.MinorTickMark.LineColor = this.getColorByType("Grid");
            operatorStatisticsChart.ChartAreas[0].AxisY2.LabelStyle.Font = _normalFont;

            // The null check ensures the handler is attached only once, even though this method
            // runs on every rebuild.
            if (_frmMain is null)
            {
                // The owner is taken from ParentForm when the form is embedded, and from Owner
                // otherwise.
                _frmMain = (FrmMain)(ParentForm ?? this.Owner);

                if (_frmMain != null)
                {
                    _frmMain.NewQSOSaved += MainForm_NewQSOSaved;
                }
            }
        }

        /// <summary>
        /// May be raised from any thread; UpdateData handles the marshalling.
        /// </summary>
        private void MainForm_NewQSOSaved(DXQSO newQso)
        {
            UpdateData();
        }

        /// <summary>
        /// Builds a fixed-width table with one row per nonzero chart point. The grouped QSO data is
        /// used only to size the operator and count columns; the row values come from the chart
        /// series.
        /// </summary>
        private string GenerateText()
        {
            var qsosByOperator =
                    _contestData.QSOList.Where(qso => !qso.InvalidQSO)
                    .GroupBy(qso =>
                    {
                        var callsign = string.IsNullOrEmpty(qso.Operator) ? _contestData.dalHeader.Callsign : qso.Operator;
                        // In total mode every group gets band 0, so each operator forms a single
                        // group and its count is that operator's total.
                        var band = byBandToolStripMenuItem.Checked ? Convert.ToInt16(qso.Band) : 0;
                        return new { Callsign = callsign, Band = band };
                    })
                    .OrderBy(newGroup => newGroup.Key.Callsign)
                    .ToDictionary(g => g.Key, g => g.ToList());
            // Check the maximum length of the strings in each property

            var xlen = operatorStatisticsChart.Series.Select(x => x.Name.Length).DefaultIfEmpty(0).Max();
            var x1len = qsosByOperator.Keys.Select(x => x.Callsign.Length).DefaultIfEmpty(0).Max();
            // Widths are measured on the N0-formatted text, so 1234 counts as the 5 characters of
            // "1,234".
            var x2len = qsosByOperator.Values.Select(x => x.Count.ToString("N0").Length).DefaultIfEmpty(0).Max();

            var headers = new string[] { _resources.GetString("BAND"), _resources.GetString("OPERATOR"), "# QSO" };

            var sb = new StringBuilder();
            // Each column is as wide as its longest value or its header, whichever is wider.
            int[] columnWidths = { Math.Max(xlen, headers[0].Length), Math.Max(x1len, headers[1].Length), Math.Max(x2len, headers[2].Length) };

            // The border row matches the cell width: "|-" plus width+1 dashes equals "| " plus
            // width characters plus " ". For example, a width of 4 gives 7 characters either way.
            var line = new StringBuilder();
            for (int i = 0; i < headers.Length; i++)
            {
                line.Append("|-");
                line.Append('-', columnWidths[i] + 1);
            }
            line.AppendLine("|");
            sb.Append(line);
            for (int i = 0; i < headers.Length; i++)
            {
                sb.Append("| ");
                sb.Append(headers[i].PadRight(columnWidths[i]));
                sb.Append(" ");
            }
            sb.AppendLine("|");
            sb.Append(line);

            // Each series forms one block of rows closed by a border line. Series with no points,
            // or with only zero values, are skipped completely.
            foreach (var row in operatorStatisticsChart.Series)
            {
                // Operators absent from a band were added as zero points, so they are skipped here
                // instead of producing empty rows.
                if (row.Points.Count == 0 || row.Points.All(x => x.YValues[0] == 0))
                {
                    continue;
                }

                foreach (var point in row.Points)
                {
                    if (point.YValues[0] == 0)
                    {
                        continue;
                    }

                    sb.Append("| ");
                    // The counts are right-aligned with PadLeft so that the digits line up, while
                    // the band and operator names are left-aligned.
                    sb.Append(row.Name == "0" ? "ALL".PadRight(columnWidths[0]) : row.Name.PadRight(columnWidths[0]));
                    sb.Append(" | ");
                    sb.Append(point.AxisLabel.PadRight(columnWidths[1]));
                    sb.Append(" | ");
                    sb.Append(point.YValues[0].ToString("N0").PadLeft(columnWidths[2]));
                    sb.AppendLine(" |");
                }

                sb.Append(line);

            }
            return sb.ToString();
        }

        private void copyAsTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(GenerateText());
        }

        /// <summary>
        /// Renders the chart as it currently appears into a PNG stream and places that bitmap on
        /// the clipboard.
        /// </summary>
        private void copyAsImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Save the chart image to the memory stream
                operatorStatisticsChart.SaveImage(ms, ChartImageFormat.Png);
                // Rewinds the stream after SaveImage left it at the end; without this,
                // Image.FromStream would read no data.
                ms.Position = 0;

                // Load the image from the memory stream and copy it to the clipboard
                Image image = Image.FromStream(ms);
                Clipboard.SetImage(image);
            }
        }

        /// <summary>
        /// CheckOnClick toggles Checked before Click is raised, so the rebuild sees the new mode.
        /// </summary>
        private void byBandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// Unsubscribes so that the main form stops calling into this closed form when later QSOs
        /// are saved.
        /// </summary>
        private void FrmOperatorStatistics_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_frmMain != null)
            {
                _frmMain.NewQSOSaved -= MainForm_NewQSOSaved;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOperatorStatistics));
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.operatorStatisticsChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.lblNoData = new System.Windows.Forms.Label();
            this.copyAsImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAsTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.byBandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.operatorStatisticsChart)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // chartArea1
            // 
            chartArea1.Name = "ChartArea1";
            this.operatorStatisticsChart.ChartAreas.Add(chartArea1);
            resources.ApplyResources(this.operatorStatisticsChart, "operatorStatisticsChart");
            legend1.Name = "Legend1";
            this.operatorStatisticsChart.Legends.Add(legend1);
            this.operatorStatisticsChart.Name = "operatorStatisticsChart";
            this.operatorStatisticsChart.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.Fire;
            // 
            // lblNoData
            // 
            resources.ApplyResources(this.lblNoData, "lblNoData");
            this.lblNoData.Name = "lblNoData";
            // 
            // copyAsImageToolStripMenuItem
            // 
            this.copyAsImageToolStripMenuItem.Name = "copyAsImageToolStripMenuItem";
            resources.ApplyResources(this.copyAsImageToolStripMenuItem, "copyAsImageToolStripMenuItem");
            this.copyAsImageToolStripMenuItem.Click += new System.EventHandler(this.copyAsImageToolStripMenuItem_Click);
            // 
            // copyAsTextToolStripMenuItem
            // 
            this.copyAsTextToolStripMenuItem.Name = "copyAsTextToolStripMenuItem";
            resources.ApplyResources(this.copyAsTextToolStripMenuItem, "copyAsTextToolStripMenuItem");
            this.copyAsTextToolStripMenuItem.Click += new System.EventHandler(this.copyAsTextToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyAsImageToolStripMenuItem,
            this.copyAsTextToolStripMenuItem,
            this.toolStripSeparator1,
            this.byBandToolStripMenuItem,
            this.toolStripMenuItem1});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // byBandToolStripMenuItem
            // 
            this.byBandToolStripMenuItem.CheckOnClick = true;
            this.byBandToolStripMenuItem.Name = "byBandToolStripMenuItem";
            resources.ApplyResources(this.byBandToolStripMenuItem, "byBandToolStripMenuItem");
            this.byBandToolStripMenuItem.Click += new System.EventHandler(this.byBandToolStripMenuItem_Click);
            // 
            // FrmOperatorStatistics
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.lblNoData);
            this.Controls.Add(this.operatorStatisticsChart);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmOperatorStatistics";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmOperatorStatistics_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.operatorStatisticsChart)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.DataVisualization.Charting.Chart operatorStatisticsChart;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblNoData;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem copyAsTextToolStripMenuItem;
        private ToolStripMenuItem copyAsImageToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        /// <summary>
        /// Its Checked state switches grouping, series creation, legend visibility and the text
        /// export between per-band and total mode.
        /// </summary>
        private ToolStripMenuItem byBandToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Groups valid QSOs by operator and by band, or by operator alone in total mode. It then
        /// creates one chart series per band holding one point per operator, and scales the Y axis
        /// to fit.
        /// </summary>
        private void UpdateDataInternal()
        {
            // QSOs with an empty Operator are credited to the station callsign from the log
            // header.
            var ss = _contestData.QSOList.Where(qso => !qso.InvalidQSO)
                         .GroupBy(qso => new
                         {
                             Callsign = string.IsNullOrEmpty(qso.Operator) ? this._contestData.dalHeader.Callsign : qso.Operator,
                             Band = this.byBandToolStripMenuItem.Checked? qso.Band : "ALL"
                         })
                         .OrderBy(newGroup => newGroup.Key.Callsign)
                         .ToDictionary(g => g.Key, g => g.ToList());
            // When there are no valid QSOs, the label is shown and the method returns before
            // clearing the chart, so the series from the previous rebuild stay in place.
            lblNoData.Visible = ss.Keys.Count == 0;
            if (lblNoData.Visible) return;
            // The sorted, distinct operator list fixes the X order, and every series gets a point
            // for each operator, including zero points.
            var callsigns = ss.Keys.Select(x => x.Callsign).Distinct().OrderBy(x => x).ToArray();

            // Clear existing series from the chart
            operatorStatisticsChart.Series.Clear();

            // In by-band mode the series come from the contest's band list, so QSOs on a band
            // missing from that list are not charted.
            var bands = byBandToolStripMenuItem.Checked ? _contestData.activeContest.cdata.Bands : new[] { "ALL" };
            
            // Create a series for each band
            foreach (var band in bands)
            {
                operatorStatisticsChart.Series.Add(band);

                // Add data points for each operator
                foreach (var op in callsigns)
                {
                    // Sums the sizes of the groups that match this operator and band. In total
                    // mode there is one "ALL" group per operator, so the sum is that operator's
                    // total.
                    var v = (from kvp in ss
                            where (kvp.Key.Band == band || band == "ALL") && (kvp.Key.Callsign == op)
                            select kvp.Value).Sum(x => x.Count);
                    operatorStatisticsChart.Series[band].Points?
                        .AddXY(op, v);
                }
            }

            // Set chart properties
            var maxVal = ss.Values.Any() ? ss.Values.Max(x => x.Count) : 0; // Max value from our data
            // Below 5 the Y axis shows a mark at every integer; otherwise an interval of 0 leaves
            // the spacing to the chart.
            operatorStatisticsChart.ChartAreas[0].AxisY.Interval = maxVal < 5 ? 1 : 0;
            // Rounds the largest group count up to a multiple of 5, so 12 becomes 15 and 3 becomes
            // 5.
            operatorStatisticsChart.ChartAreas[0].AxisY.Maximum = (int)(Math.Ceiling(maxVal / 5d) * 5); // Round max value up to a multiple of 5
            operatorStatisticsChart.ChartAreas[0].AxisX.Interval = 1;
            // Runs after the series are rebuilt, because clearing and re-adding series drops the
            // label and color settings applied earlier.
            InitializeLayout();

        }
    }
}
