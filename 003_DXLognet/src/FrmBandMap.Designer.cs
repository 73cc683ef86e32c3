namespace DXLog.net
{
    partial class FrmBandMap
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panelA = new System.Windows.Forms.Panel();
            this.lbFreqA = new System.Windows.Forms.Label();
            this.panelB = new System.Windows.Forms.Panel();
            this.lbFreqB = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageBandmap = new System.Windows.Forms.TabPage();
            this.kPanelTabPageBandMap = new DXLog.net.Controls.KPanel();
            this.pnMovingClineHandleTop = new System.Windows.Forms.Panel();
            this.pnMovingClineHandleBottom = new System.Windows.Forms.Panel();
            this.divBandmap = new System.Windows.Forms.Label();
            this.lbSpots1 = new System.Windows.Forms.Label();
            this.lbNewSpots1 = new System.Windows.Forms.Label();
            this.lbMult11 = new System.Windows.Forms.Label();
            this.lbMult12 = new System.Windows.Forms.Label();
            this.lbMult13 = new System.Windows.Forms.Label();
            this.lbPoints1 = new System.Windows.Forms.Label();
            this.lbInfo11 = new System.Windows.Forms.Label();
            this.lbInfo12 = new System.Windows.Forms.Label();
            this.tabPageList = new System.Windows.Forms.TabPage();
            this.kGridViewTabPageList = new DXLog.net.KGridView();
            this.colSymbol = new System.Windows.Forms.DataGridViewImageColumn();
            this.colFrequency = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCallsign = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.divBandmapList = new System.Windows.Forms.Label();
            this.lbSpots2 = new System.Windows.Forms.Label();
            this.lbNewSpots2 = new System.Windows.Forms.Label();
            this.lbMult21 = new System.Windows.Forms.Label();
            this.lbMult22 = new System.Windows.Forms.Label();
            this.lbMult23 = new System.Windows.Forms.Label();
            this.lbPoints2 = new System.Windows.Forms.Label();
            this.lbInfo21 = new System.Windows.Forms.Label();
            this.lbInfo22 = new System.Windows.Forms.Label();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spectrumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableMovingWaterfallamplitudeDividerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useHighPerformanceBufferToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frequencyFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sevenSegmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lCDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sanSerifToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerMarker = new System.Windows.Forms.Timer(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageBandmap.SuspendLayout();
            this.tabPageList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kGridViewTabPageList)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.panelA);
            this.flowLayoutPanel1.Controls.Add(this.panelB);
            this.flowLayoutPanel1.Controls.Add(this.tabControl1);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.WrapContents = false;
            this.flowLayoutPanel1.Resize += new System.EventHandler(this.flowLayoutPanel1_Resize);
            // 
            // panelA, panelB: the frequencies of VFO A and B; a click makes that VFO active
            // 
            this.panelA.Controls.Add(this.lbFreqA);
            this.panelA.Name = "panelA";
            this.panelA.Size = new System.Drawing.Size(230, 28);
            this.lbFreqA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbFreqA.Name = "lbFreqA";
            this.lbFreqA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbFreqA.Click += new System.EventHandler(this.lbFreqA_Click);
            this.panelB.Controls.Add(this.lbFreqB);
            this.panelB.Name = "panelB";
            this.panelB.Size = new System.Drawing.Size(230, 28);
            this.panelB.Visible = false;
            this.lbFreqB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbFreqB.Name = "lbFreqB";
            this.lbFreqB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbFreqB.Click += new System.EventHandler(this.lbFreqB_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageBandmap);
            this.tabControl1.Controls.Add(this.tabPageList);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(230, 500);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageBandmap
            // 
            this.tabPageBandmap.Controls.Add(this.pnMovingClineHandleTop);
            this.tabPageBandmap.Controls.Add(this.pnMovingClineHandleBottom);
            this.tabPageBandmap.Controls.Add(this.kPanelTabPageBandMap);
            this.tabPageBandmap.Controls.Add(this.lbSpots1);
            this.tabPageBandmap.Controls.Add(this.lbNewSpots1);
            this.tabPageBandmap.Controls.Add(this.lbMult11);
            this.tabPageBandmap.Controls.Add(this.lbMult12);
            this.tabPageBandmap.Controls.Add(this.lbMult13);
            this.tabPageBandmap.Controls.Add(this.lbInfo11);
            this.tabPageBandmap.Controls.Add(this.lbInfo12);
            this.tabPageBandmap.Controls.Add(this.lbPoints1);
            this.tabPageBandmap.Controls.Add(this.divBandmap);
            this.tabPageBandmap.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageBandmap.Name = "tabPageBandmap";
            this.tabPageBandmap.Text = "Band map";
            // 
            // kPanelTabPageBandMap
            // 
            this.kPanelTabPageBandMap.Location = new System.Drawing.Point(0, 0);
            this.kPanelTabPageBandMap.Name = "kPanelTabPageBandMap";
            this.kPanelTabPageBandMap.Paint += new System.Windows.Forms.PaintEventHandler(this.kPanelTabPageBandMap_Paint);
            this.kPanelTabPageBandMap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.kPanelTabPageBandMap_MouseDown);
            // 
            // pnMovingClineHandleTop, pnMovingClineHandleBottom: the grips of the waterfall/amplitude divider
            // 
            this.pnMovingClineHandleTop.Enabled = false;
            this.pnMovingClineHandleTop.Name = "pnMovingClineHandleTop";
            this.pnMovingClineHandleTop.Size = new System.Drawing.Size(11, 11);
            this.pnMovingClineHandleTop.Visible = false;
            this.pnMovingClineHandleTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnMovingClineHandle_MouseDown);
            this.pnMovingClineHandleTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnMovingClineHandle_MouseMove);
            this.pnMovingClineHandleTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnMovingClineHandle_MouseUp);
            this.pnMovingClineHandleBottom.Enabled = false;
            this.pnMovingClineHandleBottom.Name = "pnMovingClineHandleBottom";
            this.pnMovingClineHandleBottom.Size = new System.Drawing.Size(11, 11);
            this.pnMovingClineHandleBottom.Visible = false;
            this.pnMovingClineHandleBottom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnMovingClineHandle_MouseDown);
            this.pnMovingClineHandleBottom.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnMovingClineHandle_MouseMove);
            this.pnMovingClineHandleBottom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnMovingClineHandle_MouseUp);
            // 
            // footer of the band map page: counters and info lines
            // 
            this.divBandmap.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.divBandmap.Name = "divBandmap";
            this.divBandmap.Size = new System.Drawing.Size(230, 2);
            this.lbSpots1.AutoSize = true;
            this.lbSpots1.Name = "lbSpots1";
            this.lbNewSpots1.AutoSize = true;
            this.lbNewSpots1.Name = "lbNewSpots1";
            this.lbMult11.AutoSize = true;
            this.lbMult11.Name = "lbMult11";
            this.lbMult12.AutoSize = true;
            this.lbMult12.Name = "lbMult12";
            this.lbMult13.AutoSize = true;
            this.lbMult13.Name = "lbMult13";
            this.lbPoints1.Name = "lbPoints1";
            this.lbPoints1.Size = new System.Drawing.Size(230, 15);
            this.lbPoints1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbInfo11.Name = "lbInfo11";
            this.lbInfo11.Size = new System.Drawing.Size(230, 15);
            this.lbInfo11.Visible = false;
            this.lbInfo12.Name = "lbInfo12";
            this.lbInfo12.Size = new System.Drawing.Size(230, 15);
            this.lbInfo12.Visible = false;
            // 
            // tabPageList
            // 
            this.tabPageList.Controls.Add(this.kGridViewTabPageList);
            this.tabPageList.Controls.Add(this.lbSpots2);
            this.tabPageList.Controls.Add(this.lbNewSpots2);
            this.tabPageList.Controls.Add(this.lbMult21);
            this.tabPageList.Controls.Add(this.lbMult22);
            this.tabPageList.Controls.Add(this.lbMult23);
            this.tabPageList.Controls.Add(this.lbInfo21);
            this.tabPageList.Controls.Add(this.lbInfo22);
            this.tabPageList.Controls.Add(this.lbPoints2);
            this.tabPageList.Controls.Add(this.divBandmapList);
            this.tabPageList.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageList.Name = "tabPageList";
            this.tabPageList.Text = "List";
            // 
            // kGridViewTabPageList
            // 
            this.kGridViewTabPageList.AllowUserToAddRows = false;
            this.kGridViewTabPageList.AllowUserToDeleteRows = false;
            this.kGridViewTabPageList.AllowUserToResizeRows = false;
            this.kGridViewTabPageList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.kGridViewTabPageList.ColumnHeadersVisible = false;
            this.kGridViewTabPageList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSymbol,
            this.colFrequency,
            this.colCallsign});
            this.kGridViewTabPageList.Location = new System.Drawing.Point(0, 0);
            this.kGridViewTabPageList.MultiSelect = false;
            this.kGridViewTabPageList.Name = "kGridViewTabPageList";
            this.kGridViewTabPageList.ReadOnly = true;
            this.kGridViewTabPageList.RowHeadersVisible = false;
            this.kGridViewTabPageList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.kGridViewTabPageList.MouseDoubleClickAllowed = true;
            this.kGridViewTabPageList.MouseDoubleClickedEvent += new DXLog.net.KGridView.MouseDCEvent(this.kGridViewTabPageList_MouseDoubleClickedEvent);
            this.colSymbol.Name = "colSymbol";
            this.colFrequency.Name = "colFrequency";
            this.colFrequency.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colCallsign.Name = "colCallsign";
            this.divBandmapList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.divBandmapList.Name = "divBandmapList";
            this.divBandmapList.Size = new System.Drawing.Size(230, 2);
            this.lbSpots2.AutoSize = true;
            this.lbSpots2.Name = "lbSpots2";
            this.lbNewSpots2.AutoSize = true;
            this.lbNewSpots2.Name = "lbNewSpots2";
            this.lbMult21.AutoSize = true;
            this.lbMult21.Name = "lbMult21";
            this.lbMult22.AutoSize = true;
            this.lbMult22.Name = "lbMult22";
            this.lbMult23.AutoSize = true;
            this.lbMult23.Name = "lbMult23";
            this.lbPoints2.Name = "lbPoints2";
            this.lbPoints2.Size = new System.Drawing.Size(230, 15);
            this.lbPoints2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbInfo21.Name = "lbInfo21";
            this.lbInfo21.Size = new System.Drawing.Size(230, 15);
            this.lbInfo21.Visible = false;
            this.lbInfo22.Name = "lbInfo22";
            this.lbInfo22.Size = new System.Drawing.Size(230, 15);
            this.lbInfo22.Visible = false;
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripMenuItem,
            this.spectrumToolStripMenuItem,
            this.enableMovingWaterfallamplitudeDividerToolStripMenuItem,
            this.useHighPerformanceBufferToolStripMenuItem,
            this.frequencyFontToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Text = "Properties...";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            this.spectrumToolStripMenuItem.Name = "spectrumToolStripMenuItem";
            this.spectrumToolStripMenuItem.Text = "Spectrum";
            this.spectrumToolStripMenuItem.Click += new System.EventHandler(this.spectrumToolStripMenuItem_Click);
            this.enableMovingWaterfallamplitudeDividerToolStripMenuItem.Name = "enableMovingWaterfallamplitudeDividerToolStripMenuItem";
            this.enableMovingWaterfallamplitudeDividerToolStripMenuItem.Text = "Move waterfall/amplitude divider";
            this.enableMovingWaterfallamplitudeDividerToolStripMenuItem.Click += new System.EventHandler(this.enableMovingWaterfallamplitudeDividerToolStripMenuItem_Click);
            this.useHighPerformanceBufferToolStripMenuItem.Name = "useHighPerformanceBufferToolStripMenuItem";
            this.useHighPerformanceBufferToolStripMenuItem.Text = "Use high performance buffer";
            this.useHighPerformanceBufferToolStripMenuItem.Click += new System.EventHandler(this.useHighPerformanceBufferToolStripMenuItem_Click);
            this.frequencyFontToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sevenSegmentToolStripMenuItem,
            this.lCDToolStripMenuItem,
            this.sanSerifToolStripMenuItem});
            this.frequencyFontToolStripMenuItem.Name = "frequencyFontToolStripMenuItem";
            this.frequencyFontToolStripMenuItem.Text = "Frequency font";
            this.sevenSegmentToolStripMenuItem.Name = "sevenSegmentToolStripMenuItem";
            this.sevenSegmentToolStripMenuItem.Text = "Seven segment";
            this.sevenSegmentToolStripMenuItem.Click += new System.EventHandler(this.sevenSegmentToolStripMenuItem_Click);
            this.lCDToolStripMenuItem.Name = "lCDToolStripMenuItem";
            this.lCDToolStripMenuItem.Text = "LCD";
            this.lCDToolStripMenuItem.Click += new System.EventHandler(this.lCDToolStripMenuItem_Click);
            this.sanSerifToolStripMenuItem.Name = "sanSerifToolStripMenuItem";
            this.sanSerifToolStripMenuItem.Text = "Sans serif";
            this.sanSerifToolStripMenuItem.Click += new System.EventHandler(this.sanSerifToolStripMenuItem_Click);
            // 
            // timerMarker: follows the radio's frequency
            // 
            this.timerMarker.Interval = 300;
            this.timerMarker.Tick += new System.EventHandler(this.timerMarker_Tick);
            // 
            // FrmBandMap
            // 
            this.ClientSize = new System.Drawing.Size(240, 600);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "FrmBandMap";
            this.Text = "Band map";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageBandmap.ResumeLayout(false);
            this.tabPageBandmap.PerformLayout();
            this.tabPageList.ResumeLayout(false);
            this.tabPageList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kGridViewTabPageList)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panelA;
        private System.Windows.Forms.Label lbFreqA;
        private System.Windows.Forms.Panel panelB;
        private System.Windows.Forms.Label lbFreqB;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageBandmap;
        private System.Windows.Forms.Label divBandmap;
        private System.Windows.Forms.Label lbSpots1;
        private System.Windows.Forms.Label lbNewSpots1;
        private System.Windows.Forms.Label lbMult11;
        private System.Windows.Forms.Label lbMult12;
        private System.Windows.Forms.Label lbMult13;
        private System.Windows.Forms.Label lbPoints1;
        private System.Windows.Forms.Label lbInfo11;
        private System.Windows.Forms.Label lbInfo12;
        private System.Windows.Forms.TabPage tabPageList;
        private DXLog.net.KGridView kGridViewTabPageList;
        private System.Windows.Forms.DataGridViewImageColumn colSymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFrequency;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCallsign;
        private System.Windows.Forms.Label divBandmapList;
        private System.Windows.Forms.Label lbSpots2;
        private System.Windows.Forms.Label lbNewSpots2;
        private System.Windows.Forms.Label lbMult21;
        private System.Windows.Forms.Label lbMult22;
        private System.Windows.Forms.Label lbMult23;
        private System.Windows.Forms.Label lbPoints2;
        private System.Windows.Forms.Label lbInfo21;
        private System.Windows.Forms.Label lbInfo22;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frequencyFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sevenSegmentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lCDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sanSerifToolStripMenuItem;
        private System.Windows.Forms.Timer timerMarker;
    }
}
