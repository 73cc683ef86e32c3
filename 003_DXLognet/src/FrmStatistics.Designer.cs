namespace DXLog.net
{
    partial class FrmStatistics
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.flp1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lbCallsign = new System.Windows.Forms.Label();
            this.lbBandMode = new System.Windows.Forms.Label();
            this.lbDisplayType = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.flp2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lbTCallsign = new System.Windows.Forms.Label();
            this.lbTBandMode = new System.Windows.Forms.Label();
            this.lbTDisplayType = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.flp3 = new System.Windows.Forms.FlowLayoutPanel();
            this.lbCCallsign = new System.Windows.Forms.Label();
            this.lbCBandMode = new System.Windows.Forms.Label();
            this.lbCDisplayType = new System.Windows.Forms.Label();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyAsImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAsTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsDisplayedData = new System.Windows.Forms.ToolStripMenuItem();
            this.ddQSOWithDupes = new System.Windows.Forms.ToolStripMenuItem();
            this.ddQSOWithoutDupes = new System.Windows.Forms.ToolStripMenuItem();
            this.ddDupes = new System.Windows.Forms.ToolStripMenuItem();
            this.ddQSOQTCWDupes = new System.Windows.Forms.ToolStripMenuItem();
            this.ddQSOQTCWODupes = new System.Windows.Forms.ToolStripMenuItem();
            this.ddQTC = new System.Windows.Forms.ToolStripMenuItem();
            this.ddMultipliers = new System.Windows.Forms.ToolStripMenuItem();
            this.ddQSOPoints = new System.Windows.Forms.ToolStripMenuItem();
            this.ddPoints = new System.Windows.Forms.ToolStripMenuItem();
            this.ddAvgPointsPerQSO = new System.Windows.Forms.ToolStripMenuItem();
            this.ddKilometers = new System.Windows.Forms.ToolStripMenuItem();
            this.ddAvgKmPerQSO = new System.Windows.Forms.ToolStripMenuItem();
            this.ddStationType = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBand = new System.Windows.Forms.ToolStripMenuItem();
            this.bandAllTotal = new System.Windows.Forms.ToolStripMenuItem();
            this.bandAllDetailed = new System.Windows.Forms.ToolStripMenuItem();
            this.bandCurrent = new System.Windows.Forms.ToolStripMenuItem();
            this.bandAccordingQSO = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMode = new System.Windows.Forms.ToolStripMenuItem();
            this.modeAllTotal = new System.Windows.Forms.ToolStripMenuItem();
            this.modeAllDetailed = new System.Windows.Forms.ToolStripMenuItem();
            this.modeCurrent = new System.Windows.Forms.ToolStripMenuItem();
            this.modeAccordingQSO = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.dispByTime = new System.Windows.Forms.ToolStripMenuItem();
            this.dispOverall = new System.Windows.Forms.ToolStripMenuItem();
            this.dispOverallDifference = new System.Windows.Forms.ToolStripMenuItem();
            this.dispHourlyComparison = new System.Windows.Forms.ToolStripMenuItem();
            this.dispPercDiffPerHour = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.loadATargetsFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportATargetsFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.flp1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.flp2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.flp3.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(412, 289);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Black;
            this.tabPage1.Controls.Add(this.flp1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(404, 263);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Log";
            // 
            // flp1
            // 
            this.flp1.BackColor = System.Drawing.Color.Transparent;
            this.flp1.Controls.Add(this.lbCallsign);
            this.flp1.Controls.Add(this.lbBandMode);
            this.flp1.Controls.Add(this.lbDisplayType);
            this.flp1.Location = new System.Drawing.Point(0, 0);
            this.flp1.Margin = new System.Windows.Forms.Padding(0);
            this.flp1.Name = "flp1";
            this.flp1.Size = new System.Drawing.Size(404, 263);
            this.flp1.TabIndex = 0;
            // 
            // lbCallsign
            // 
            this.lbCallsign.BackColor = System.Drawing.Color.Transparent;
            this.lbCallsign.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbCallsign.ForeColor = System.Drawing.Color.Turquoise;
            this.lbCallsign.Location = new System.Drawing.Point(0, 3);
            this.lbCallsign.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lbCallsign.Name = "lbCallsign";
            this.lbCallsign.Size = new System.Drawing.Size(404, 13);
            this.lbCallsign.TabIndex = 3;
            this.lbCallsign.Text = "N0CALL";
            this.lbCallsign.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbBandMode
            // 
            this.lbBandMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbBandMode.ForeColor = System.Drawing.Color.Turquoise;
            this.lbBandMode.Location = new System.Drawing.Point(0, 19);
            this.lbBandMode.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lbBandMode.Name = "lbBandMode";
            this.lbBandMode.Size = new System.Drawing.Size(404, 14);
            this.lbBandMode.TabIndex = 1;
            this.lbBandMode.Text = "All bands - All modes";
            this.lbBandMode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDisplayType
            // 
            this.lbDisplayType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbDisplayType.ForeColor = System.Drawing.Color.Turquoise;
            this.lbDisplayType.Location = new System.Drawing.Point(0, 36);
            this.lbDisplayType.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lbDisplayType.Name = "lbDisplayType";
            this.lbDisplayType.Size = new System.Drawing.Size(404, 14);
            this.lbDisplayType.TabIndex = 2;
            this.lbDisplayType.Text = "QSOs (with dupes) - By time";
            this.lbDisplayType.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Black;
            this.tabPage2.Controls.Add(this.flp2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(404, 263);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Targets";
            // 
            // flp2
            // 
            this.flp2.BackColor = System.Drawing.Color.Transparent;
            this.flp2.Controls.Add(this.lbTCallsign);
            this.flp2.Controls.Add(this.lbTBandMode);
            this.flp2.Controls.Add(this.lbTDisplayType);
            this.flp2.Location = new System.Drawing.Point(0, 0);
            this.flp2.Margin = new System.Windows.Forms.Padding(0);
            this.flp2.Name = "flp2";
            this.flp2.Size = new System.Drawing.Size(404, 263);
            this.flp2.TabIndex = 1;
            // 
            // lbTCallsign
            // 
            this.lbTCallsign.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbTCallsign.ForeColor = System.Drawing.Color.Turquoise;
            this.lbTCallsign.Location = new System.Drawing.Point(0, 3);
            this.lbTCallsign.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lbTCallsign.Name = "lbTCallsign";
            this.lbTCallsign.Size = new System.Drawing.Size(404, 14);
            this.lbTCallsign.TabIndex = 0;
            this.lbTCallsign.Text = "N0CALL - Targets tracking";
            this.lbTCallsign.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbTBandMode
            // 
            this.lbTBandMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbTBandMode.ForeColor = System.Drawing.Color.Turquoise;
            this.lbTBandMode.Location = new System.Drawing.Point(0, 20);
            this.lbTBandMode.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lbTBandMode.Name = "lbTBandMode";
            this.lbTBandMode.Size = new System.Drawing.Size(404, 14);
            this.lbTBandMode.TabIndex = 1;
            this.lbTBandMode.Text = "All bands - All modes";
            this.lbTBandMode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbTDisplayType
            // 
            this.lbTDisplayType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbTDisplayType.ForeColor = System.Drawing.Color.Turquoise;
            this.lbTDisplayType.Location = new System.Drawing.Point(0, 37);
            this.lbTDisplayType.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lbTDisplayType.Name = "lbTDisplayType";
            this.lbTDisplayType.Size = new System.Drawing.Size(404, 14);
            this.lbTDisplayType.TabIndex = 2;
            this.lbTDisplayType.Text = "QSOs (with dupes) - Overall difference";
            this.lbTDisplayType.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.Black;
            this.tabPage3.Controls.Add(this.flp3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(404, 263);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Continents";
            // 
            // flp3
            // 
            this.flp3.BackColor = System.Drawing.Color.Transparent;
            this.flp3.Controls.Add(this.lbCCallsign);
            this.flp3.Controls.Add(this.lbCBandMode);
            this.flp3.Controls.Add(this.lbCDisplayType);
            this.flp3.Location = new System.Drawing.Point(0, 0);
            this.flp3.Margin = new System.Windows.Forms.Padding(0);
            this.flp3.Name = "flp3";
            this.flp3.Size = new System.Drawing.Size(404, 263);
            this.flp3.TabIndex = 2;
            // 
            // lbCCallsign
            // 
            this.lbCCallsign.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbCCallsign.ForeColor = System.Drawing.Color.Turquoise;
            this.lbCCallsign.Location = new System.Drawing.Point(0, 3);
            this.lbCCallsign.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lbCCallsign.Name = "lbCCallsign";
            this.lbCCallsign.Size = new System.Drawing.Size(404, 14);
            this.lbCCallsign.TabIndex = 0;
            this.lbCCallsign.Text = "N0CALL - Continents";
            this.lbCCallsign.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbCBandMode
            // 
            this.lbCBandMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbCBandMode.ForeColor = System.Drawing.Color.Turquoise;
            this.lbCBandMode.Location = new System.Drawing.Point(0, 20);
            this.lbCBandMode.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lbCBandMode.Name = "lbCBandMode";
            this.lbCBandMode.Size = new System.Drawing.Size(404, 14);
            this.lbCBandMode.TabIndex = 1;
            this.lbCBandMode.Text = "All bands - All modes";
            this.lbCBandMode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbCDisplayType
            // 
            this.lbCDisplayType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbCDisplayType.ForeColor = System.Drawing.Color.Turquoise;
            this.lbCDisplayType.Location = new System.Drawing.Point(0, 37);
            this.lbCDisplayType.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.lbCDisplayType.Name = "lbCDisplayType";
            this.lbCDisplayType.Size = new System.Drawing.Size(404, 14);
            this.lbCDisplayType.TabIndex = 2;
            this.lbCDisplayType.Text = "QSOs (with dupes)";
            this.lbCDisplayType.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyAsImageToolStripMenuItem,
            this.copyAsTextToolStripMenuItem,
            this.toolStripMenuItem1,
            this.tsDisplayedData,
            this.tsBand,
            this.tsMode,
            this.tsDisplay,
            this.defaultOptionsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.loadATargetsFileToolStripMenuItem,
            this.exportATargetsFileToolStripMenuItem,
            this.toolStripMenuItem3});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(171, 220);
            this.contextMenuStrip2.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip2_Opening);
            // 
            // copyAsImageToolStripMenuItem
            // 
            this.copyAsImageToolStripMenuItem.Name = "copyAsImageToolStripMenuItem";
            this.copyAsImageToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.copyAsImageToolStripMenuItem.Text = "Copy as image";
            this.copyAsImageToolStripMenuItem.Click += new System.EventHandler(this.copyAsImageToolStripMenuItem_Click);
            // 
            // copyAsTextToolStripMenuItem
            // 
            this.copyAsTextToolStripMenuItem.Name = "copyAsTextToolStripMenuItem";
            this.copyAsTextToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.copyAsTextToolStripMenuItem.Text = "Copy as text";
            this.copyAsTextToolStripMenuItem.Click += new System.EventHandler(this.copyAsTextToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(167, 6);
            // 
            // tsDisplayedData
            // 
            this.tsDisplayedData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ddQSOWithDupes,
            this.ddQSOWithoutDupes,
            this.ddDupes,
            this.ddQSOQTCWDupes,
            this.ddQSOQTCWODupes,
            this.ddQTC,
            this.ddMultipliers,
            this.ddQSOPoints,
            this.ddPoints,
            this.ddAvgPointsPerQSO,
            this.ddKilometers,
            this.ddAvgKmPerQSO,
            this.ddStationType});
            this.tsDisplayedData.Name = "tsDisplayedData";
            this.tsDisplayedData.Size = new System.Drawing.Size(170, 22);
            this.tsDisplayedData.Text = "Displayed data";
            // 
            // ddQSOWithDupes
            // 
            this.ddQSOWithDupes.Name = "ddQSOWithDupes";
            this.ddQSOWithDupes.Size = new System.Drawing.Size(192, 22);
            this.ddQSOWithDupes.Text = "QSO with dupes";
            this.ddQSOWithDupes.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddQSOWithoutDupes
            // 
            this.ddQSOWithoutDupes.Name = "ddQSOWithoutDupes";
            this.ddQSOWithoutDupes.Size = new System.Drawing.Size(192, 22);
            this.ddQSOWithoutDupes.Text = "QSO without dupes";
            this.ddQSOWithoutDupes.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddDupes
            // 
            this.ddDupes.Name = "ddDupes";
            this.ddDupes.Size = new System.Drawing.Size(192, 22);
            this.ddDupes.Text = "Dupes";
            this.ddDupes.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddQSOQTCWDupes
            // 
            this.ddQSOQTCWDupes.Name = "ddQSOQTCWDupes";
            this.ddQSOQTCWDupes.Size = new System.Drawing.Size(192, 22);
            this.ddQSOQTCWDupes.Text = "QSO + QTC w/ dupes";
            this.ddQSOQTCWDupes.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddQSOQTCWODupes
            // 
            this.ddQSOQTCWODupes.Name = "ddQSOQTCWODupes";
            this.ddQSOQTCWODupes.Size = new System.Drawing.Size(192, 22);
            this.ddQSOQTCWODupes.Text = "QSO + QTC w/o dupes";
            this.ddQSOQTCWODupes.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddQTC
            // 
            this.ddQTC.Name = "ddQTC";
            this.ddQTC.Size = new System.Drawing.Size(192, 22);
            this.ddQTC.Text = "QTC";
            this.ddQTC.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddMultipliers
            // 
            this.ddMultipliers.Name = "ddMultipliers";
            this.ddMultipliers.Size = new System.Drawing.Size(192, 22);
            this.ddMultipliers.Text = "Multipliers";
            this.ddMultipliers.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddQSOPoints
            // 
            this.ddQSOPoints.Name = "ddQSOPoints";
            this.ddQSOPoints.Size = new System.Drawing.Size(192, 22);
            this.ddQSOPoints.Text = "QSO points";
            this.ddQSOPoints.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddPoints
            // 
            this.ddPoints.Name = "ddPoints";
            this.ddPoints.Size = new System.Drawing.Size(192, 22);
            this.ddPoints.Text = "Points";
            this.ddPoints.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddAvgPointsPerQSO
            // 
            this.ddAvgPointsPerQSO.Name = "ddAvgPointsPerQSO";
            this.ddAvgPointsPerQSO.Size = new System.Drawing.Size(192, 22);
            this.ddAvgPointsPerQSO.Text = "Avg. points per QSO";
            this.ddAvgPointsPerQSO.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddKilometers
            // 
            this.ddKilometers.Name = "ddKilometers";
            this.ddKilometers.Size = new System.Drawing.Size(192, 22);
            this.ddKilometers.Text = "Kilometers";
            this.ddKilometers.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddAvgKmPerQSO
            // 
            this.ddAvgKmPerQSO.Name = "ddAvgKmPerQSO";
            this.ddAvgKmPerQSO.Size = new System.Drawing.Size(192, 22);
            this.ddAvgKmPerQSO.Text = "Avg. km per QSO";
            this.ddAvgKmPerQSO.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // ddStationType
            // 
            this.ddStationType.Name = "ddStationType";
            this.ddStationType.Size = new System.Drawing.Size(192, 22);
            this.ddStationType.Text = "Station type";
            this.ddStationType.Click += new System.EventHandler(this.ddSubItem_Click);
            // 
            // tsBand
            // 
            this.tsBand.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bandAllTotal,
            this.bandAllDetailed,
            this.bandCurrent,
            this.bandAccordingQSO,
            this.toolStripMenuItem5});
            this.tsBand.Name = "tsBand";
            this.tsBand.Size = new System.Drawing.Size(170, 22);
            this.tsBand.Text = "Band";
            // 
            // bandAllTotal
            // 
            this.bandAllTotal.Name = "bandAllTotal";
            this.bandAllTotal.Size = new System.Drawing.Size(170, 22);
            this.bandAllTotal.Text = "All (total)";
            this.bandAllTotal.Click += new System.EventHandler(this.bandSubItem_Click);
            // 
            // bandAllDetailed
            // 
            this.bandAllDetailed.Name = "bandAllDetailed";
            this.bandAllDetailed.Size = new System.Drawing.Size(170, 22);
            this.bandAllDetailed.Text = "All (detailed)";
            this.bandAllDetailed.Click += new System.EventHandler(this.bandSubItem_Click);
            // 
            // bandCurrent
            // 
            this.bandCurrent.Name = "bandCurrent";
            this.bandCurrent.Size = new System.Drawing.Size(170, 22);
            this.bandCurrent.Text = "Current";
            this.bandCurrent.Click += new System.EventHandler(this.bandSubItem_Click);
            // 
            // bandAccordingQSO
            // 
            this.bandAccordingQSO.Name = "bandAccordingQSO";
            this.bandAccordingQSO.Size = new System.Drawing.Size(170, 22);
            this.bandAccordingQSO.Text = "According to QSO";
            this.bandAccordingQSO.Click += new System.EventHandler(this.bandSubItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(167, 6);
            // 
            // tsMode
            // 
            this.tsMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modeAllTotal,
            this.modeAllDetailed,
            this.modeCurrent,
            this.modeAccordingQSO,
            this.toolStripMenuItem6});
            this.tsMode.Name = "tsMode";
            this.tsMode.Size = new System.Drawing.Size(170, 22);
            this.tsMode.Text = "Mode";
            // 
            // modeAllTotal
            // 
            this.modeAllTotal.Name = "modeAllTotal";
            this.modeAllTotal.Size = new System.Drawing.Size(170, 22);
            this.modeAllTotal.Text = "All (total)";
            this.modeAllTotal.Click += new System.EventHandler(this.modeSubItem_Click);
            // 
            // modeAllDetailed
            // 
            this.modeAllDetailed.Name = "modeAllDetailed";
            this.modeAllDetailed.Size = new System.Drawing.Size(170, 22);
            this.modeAllDetailed.Text = "All (detailed)";
            this.modeAllDetailed.Click += new System.EventHandler(this.modeSubItem_Click);
            // 
            // modeCurrent
            // 
            this.modeCurrent.Name = "modeCurrent";
            this.modeCurrent.Size = new System.Drawing.Size(170, 22);
            this.modeCurrent.Text = "Current";
            this.modeCurrent.Click += new System.EventHandler(this.modeSubItem_Click);
            // 
            // modeAccordingQSO
            // 
            this.modeAccordingQSO.Name = "modeAccordingQSO";
            this.modeAccordingQSO.Size = new System.Drawing.Size(170, 22);
            this.modeAccordingQSO.Text = "According to QSO";
            this.modeAccordingQSO.Click += new System.EventHandler(this.modeSubItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(167, 6);
            // 
            // tsDisplay
            // 
            this.tsDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dispByTime,
            this.dispOverall,
            this.dispOverallDifference,
            this.dispHourlyComparison,
            this.dispPercDiffPerHour});
            this.tsDisplay.Name = "tsDisplay";
            this.tsDisplay.Size = new System.Drawing.Size(170, 22);
            this.tsDisplay.Text = "Display";
            // 
            // dispByTime
            // 
            this.dispByTime.Name = "dispByTime";
            this.dispByTime.Size = new System.Drawing.Size(176, 22);
            this.dispByTime.Text = "By time";
            this.dispByTime.Click += new System.EventHandler(this.displaySubItem_Click);
            // 
            // dispOverall
            // 
            this.dispOverall.Name = "dispOverall";
            this.dispOverall.Size = new System.Drawing.Size(176, 22);
            this.dispOverall.Text = "Overall";
            this.dispOverall.Click += new System.EventHandler(this.displaySubItem_Click);
            // 
            // dispOverallDifference
            // 
            this.dispOverallDifference.Name = "dispOverallDifference";
            this.dispOverallDifference.Size = new System.Drawing.Size(176, 22);
            this.dispOverallDifference.Text = "Overall difference";
            this.dispOverallDifference.Click += new System.EventHandler(this.displaySubItem_Click);
            // 
            // dispHourlyComparison
            // 
            this.dispHourlyComparison.Name = "dispHourlyComparison";
            this.dispHourlyComparison.Size = new System.Drawing.Size(176, 22);
            this.dispHourlyComparison.Text = "Hourly comparison";
            this.dispHourlyComparison.Click += new System.EventHandler(this.displaySubItem_Click);
            // 
            // dispPercDiffPerHour
            // 
            this.dispPercDiffPerHour.Name = "dispPercDiffPerHour";
            this.dispPercDiffPerHour.Size = new System.Drawing.Size(176, 22);
            this.dispPercDiffPerHour.Text = "% diff per hour";
            this.dispPercDiffPerHour.Click += new System.EventHandler(this.displaySubItem_Click);
            // 
            // defaultOptionsToolStripMenuItem
            // 
            this.defaultOptionsToolStripMenuItem.Name = "defaultOptionsToolStripMenuItem";
            this.defaultOptionsToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.defaultOptionsToolStripMenuItem.Text = "Default options";
            this.defaultOptionsToolStripMenuItem.Click += new System.EventHandler(this.defaultOptionsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(167, 6);
            // 
            // loadATargetsFileToolStripMenuItem
            // 
            this.loadATargetsFileToolStripMenuItem.Name = "loadATargetsFileToolStripMenuItem";
            this.loadATargetsFileToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.loadATargetsFileToolStripMenuItem.Text = "Load a targets file";
            this.loadATargetsFileToolStripMenuItem.Click += new System.EventHandler(this.loadATargetsFileToolStripMenuItem_Click);
            // 
            // exportATargetsFileToolStripMenuItem
            // 
            this.exportATargetsFileToolStripMenuItem.Name = "exportATargetsFileToolStripMenuItem";
            this.exportATargetsFileToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.exportATargetsFileToolStripMenuItem.Text = "Export a target file";
            this.exportATargetsFileToolStripMenuItem.Click += new System.EventHandler(this.exportATargetsFileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(167, 6);
            // 
            // FrmStatistics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(412, 289);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(298, 227);
            this.Name = "FrmStatistics";
            this.Text = "Contest statistics";
            this.Resize += new System.EventHandler(this.FrmStatistics_Resize);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.flp1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.flp2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.flp3.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.FlowLayoutPanel flp1;
        private System.Windows.Forms.Label lbBandMode;
        private System.Windows.Forms.Label lbDisplayType;
        private System.Windows.Forms.FlowLayoutPanel flp2;
        private System.Windows.Forms.Label lbTCallsign;
        private System.Windows.Forms.Label lbTBandMode;
        private System.Windows.Forms.Label lbTDisplayType;
        private System.Windows.Forms.Label lbCallsign;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem copyAsImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyAsTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsDisplayedData;
        private System.Windows.Forms.ToolStripMenuItem tsBand;
        private System.Windows.Forms.ToolStripMenuItem tsMode;
        private System.Windows.Forms.ToolStripMenuItem tsDisplay;
        private System.Windows.Forms.ToolStripMenuItem defaultOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem loadATargetsFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportATargetsFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem ddQSOWithDupes;
        private System.Windows.Forms.ToolStripMenuItem ddQSOWithoutDupes;
        private System.Windows.Forms.ToolStripMenuItem ddDupes;
        private System.Windows.Forms.ToolStripMenuItem ddQSOQTCWDupes;
        private System.Windows.Forms.ToolStripMenuItem ddQSOQTCWODupes;
        private System.Windows.Forms.ToolStripMenuItem ddQTC;
        private System.Windows.Forms.ToolStripMenuItem ddMultipliers;
        private System.Windows.Forms.ToolStripMenuItem ddQSOPoints;
        private System.Windows.Forms.ToolStripMenuItem ddPoints;
        private System.Windows.Forms.ToolStripMenuItem ddAvgPointsPerQSO;
        private System.Windows.Forms.ToolStripMenuItem ddKilometers;
        private System.Windows.Forms.ToolStripMenuItem ddAvgKmPerQSO;
        private System.Windows.Forms.ToolStripMenuItem bandAllTotal;
        private System.Windows.Forms.ToolStripMenuItem bandAllDetailed;
        private System.Windows.Forms.ToolStripMenuItem bandCurrent;
        private System.Windows.Forms.ToolStripMenuItem bandAccordingQSO;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem modeAllTotal;
        private System.Windows.Forms.ToolStripMenuItem modeAllDetailed;
        private System.Windows.Forms.ToolStripMenuItem modeCurrent;
        private System.Windows.Forms.ToolStripMenuItem modeAccordingQSO;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem dispByTime;
        private System.Windows.Forms.ToolStripMenuItem dispOverall;
        private System.Windows.Forms.ToolStripMenuItem dispOverallDifference;
        private System.Windows.Forms.ToolStripMenuItem dispHourlyComparison;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.FlowLayoutPanel flp3;
        private System.Windows.Forms.Label lbCCallsign;
        private System.Windows.Forms.Label lbCBandMode;
        private System.Windows.Forms.Label lbCDisplayType;
        private System.Windows.Forms.ToolStripMenuItem ddStationType;
        private System.Windows.Forms.ToolStripMenuItem dispPercDiffPerHour;
    }
}
