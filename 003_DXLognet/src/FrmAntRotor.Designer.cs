namespace DXLog.net
{
    partial class FrmAntRotor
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
            this.sevenSegmentArray1 = new DmitryBrant.CustomControls.SevenSegmentArray();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.turnAntennaToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.turnAntennaSPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.turnAntennaLPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // sevenSegmentArray1
            // 
            this.sevenSegmentArray1.ArrayCount = 3;
            this.sevenSegmentArray1.ColorBackground = System.Drawing.Color.Gainsboro;
            this.sevenSegmentArray1.ColorDark = System.Drawing.Color.LightGray;
            this.sevenSegmentArray1.ColorLight = System.Drawing.Color.Green;
            this.sevenSegmentArray1.DecimalShow = true;
            this.sevenSegmentArray1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sevenSegmentArray1.ElementPadding = new System.Windows.Forms.Padding(3);
            this.sevenSegmentArray1.ElementWidth = 14;
            this.sevenSegmentArray1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.sevenSegmentArray1.ItalicFactor = 0F;
            this.sevenSegmentArray1.Location = new System.Drawing.Point(0, 0);
            this.sevenSegmentArray1.Name = "sevenSegmentArray1";
            this.sevenSegmentArray1.Padding = new System.Windows.Forms.Padding(2);
            this.sevenSegmentArray1.Size = new System.Drawing.Size(134, 52);
            this.sevenSegmentArray1.TabIndex = 2;
            this.sevenSegmentArray1.TabStop = false;
            this.sevenSegmentArray1.Value = "120";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.turnAntennaToToolStripMenuItem,
            this.turnAntennaSPToolStripMenuItem,
            this.turnAntennaLPToolStripMenuItem,
            this.toolStripMenuItem1});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(161, 76);
            // 
            // turnAntennaToToolStripMenuItem
            // 
            this.turnAntennaToToolStripMenuItem.Name = "turnAntennaToToolStripMenuItem";
            this.turnAntennaToToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.turnAntennaToToolStripMenuItem.Text = "Turn antenna to";
            // 
            // turnAntennaSPToolStripMenuItem
            // 
            this.turnAntennaSPToolStripMenuItem.Name = "turnAntennaSPToolStripMenuItem";
            this.turnAntennaSPToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.turnAntennaSPToolStripMenuItem.Text = "Turn antenna SP";
            this.turnAntennaSPToolStripMenuItem.Click += new System.EventHandler(this.turnAntennaSPToolStripMenuItem_Click);
            // 
            // turnAntennaLPToolStripMenuItem
            // 
            this.turnAntennaLPToolStripMenuItem.Name = "turnAntennaLPToolStripMenuItem";
            this.turnAntennaLPToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.turnAntennaLPToolStripMenuItem.Text = "Turn antenna LP";
            this.turnAntennaLPToolStripMenuItem.Click += new System.EventHandler(this.turnAntennaLPToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(157, 6);
            // 
            // FrmAntRotor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(134, 52);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.sevenSegmentArray1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmAntRotor";
            this.Text = "Antenna rotator";
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DmitryBrant.CustomControls.SevenSegmentArray sevenSegmentArray1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem turnAntennaToToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem turnAntennaSPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem turnAntennaLPToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    }
}
