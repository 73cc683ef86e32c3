namespace DXLog.net
{
    partial class FrmSP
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSP));
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.rowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRows1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRows2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRows3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRows4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRows5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRows6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRows7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRows8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripRows9 = new System.Windows.Forms.ToolStripMenuItem();
            this.addToBandmapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearEntryAfterAddingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lbM1 = new System.Windows.Forms.Label();
            this.lbF1 = new System.Windows.Forms.Label();
            this.lb1 = new System.Windows.Forms.Label();
            this.lbM2 = new System.Windows.Forms.Label();
            this.lbF2 = new System.Windows.Forms.Label();
            this.lb2 = new System.Windows.Forms.Label();
            this.lbM3 = new System.Windows.Forms.Label();
            this.lbF3 = new System.Windows.Forms.Label();
            this.lb3 = new System.Windows.Forms.Label();
            this.lbM4 = new System.Windows.Forms.Label();
            this.lbF4 = new System.Windows.Forms.Label();
            this.lb4 = new System.Windows.Forms.Label();
            this.lbM5 = new System.Windows.Forms.Label();
            this.lbF5 = new System.Windows.Forms.Label();
            this.lb5 = new System.Windows.Forms.Label();
            this.lbM6 = new System.Windows.Forms.Label();
            this.lbF6 = new System.Windows.Forms.Label();
            this.lb6 = new System.Windows.Forms.Label();
            this.lbM7 = new System.Windows.Forms.Label();
            this.lbF7 = new System.Windows.Forms.Label();
            this.lb7 = new System.Windows.Forms.Label();
            this.lbM8 = new System.Windows.Forms.Label();
            this.lbF8 = new System.Windows.Forms.Label();
            this.lb8 = new System.Windows.Forms.Label();
            this.lbM9 = new System.Windows.Forms.Label();
            this.lbF9 = new System.Windows.Forms.Label();
            this.lb9 = new System.Windows.Forms.Label();
            this.contextMenuStrip2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteAllToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem1,
            this.rowsToolStripMenuItem,
            this.addToBandmapToolStripMenuItem,
            this.clearEntryAfterAddingToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            // 
            // deleteAllToolStripMenuItem
            // 
            this.deleteAllToolStripMenuItem.Name = "deleteAllToolStripMenuItem";
            resources.ApplyResources(this.deleteAllToolStripMenuItem, "deleteAllToolStripMenuItem");
            this.deleteAllToolStripMenuItem.Click += new System.EventHandler(this.deleteAllToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // rowsToolStripMenuItem
            // 
            this.rowsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripRows1,
            this.toolStripRows2,
            this.toolStripRows3,
            this.toolStripRows4,
            this.toolStripRows5,
            this.toolStripRows6,
            this.toolStripRows7,
            this.toolStripRows8,
            this.toolStripRows9});
            this.rowsToolStripMenuItem.Name = "rowsToolStripMenuItem";
            resources.ApplyResources(this.rowsToolStripMenuItem, "rowsToolStripMenuItem");
            // 
            // toolStripRows1
            // 
            this.toolStripRows1.Name = "toolStripRows1";
            resources.ApplyResources(this.toolStripRows1, "toolStripRows1");
            this.toolStripRows1.Click += new System.EventHandler(this.toolStripRows_Click);
            // 
            // toolStripRows2
            // 
            this.toolStripRows2.Name = "toolStripRows2";
            resources.ApplyResources(this.toolStripRows2, "toolStripRows2");
            this.toolStripRows2.Click += new System.EventHandler(this.toolStripRows_Click);
            // 
            // toolStripRows3
            // 
            this.toolStripRows3.Name = "toolStripRows3";
            resources.ApplyResources(this.toolStripRows3, "toolStripRows3");
            this.toolStripRows3.Click += new System.EventHandler(this.toolStripRows_Click);
            // 
            // toolStripRows4
            // 
            this.toolStripRows4.Name = "toolStripRows4";
            resources.ApplyResources(this.toolStripRows4, "toolStripRows4");
            this.toolStripRows4.Click += new System.EventHandler(this.toolStripRows_Click);
            // 
            // toolStripRows5
            // 
            this.toolStripRows5.Name = "toolStripRows5";
            resources.ApplyResources(this.toolStripRows5, "toolStripRows5");
            this.toolStripRows5.Click += new System.EventHandler(this.toolStripRows_Click);
            // 
            // toolStripRows6
            // 
            this.toolStripRows6.Name = "toolStripRows6";
            resources.ApplyResources(this.toolStripRows6, "toolStripRows6");
            this.toolStripRows6.Click += new System.EventHandler(this.toolStripRows_Click);
            // 
            // toolStripRows7
            // 
            this.toolStripRows7.Name = "toolStripRows7";
            resources.ApplyResources(this.toolStripRows7, "toolStripRows7");
            this.toolStripRows7.Click += new System.EventHandler(this.toolStripRows_Click);
            // 
            // toolStripRows8
            // 
            this.toolStripRows8.Name = "toolStripRows8";
            resources.ApplyResources(this.toolStripRows8, "toolStripRows8");
            this.toolStripRows8.Click += new System.EventHandler(this.toolStripRows_Click);
            // 
            // toolStripRows9
            // 
            this.toolStripRows9.Name = "toolStripRows9";
            resources.ApplyResources(this.toolStripRows9, "toolStripRows9");
            this.toolStripRows9.Click += new System.EventHandler(this.toolStripRows_Click);
            // 
            // addToBandmapToolStripMenuItem
            // 
            this.addToBandmapToolStripMenuItem.Name = "addToBandmapToolStripMenuItem";
            resources.ApplyResources(this.addToBandmapToolStripMenuItem, "addToBandmapToolStripMenuItem");
            this.addToBandmapToolStripMenuItem.Click += new System.EventHandler(this.addToBandmapToolStripMenuItem_Click);
            // 
            // clearEntryAfterAddingToolStripMenuItem
            // 
            this.clearEntryAfterAddingToolStripMenuItem.Name = "clearEntryAfterAddingToolStripMenuItem";
            resources.ApplyResources(this.clearEntryAfterAddingToolStripMenuItem, "clearEntryAfterAddingToolStripMenuItem");
            this.clearEntryAfterAddingToolStripMenuItem.Click += new System.EventHandler(this.clearEntryAfterAddingToolStripMenuItem_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lbM1);
            this.flowLayoutPanel1.Controls.Add(this.lbF1);
            this.flowLayoutPanel1.Controls.Add(this.lb1);
            this.flowLayoutPanel1.Controls.Add(this.lbM2);
            this.flowLayoutPanel1.Controls.Add(this.lbF2);
            this.flowLayoutPanel1.Controls.Add(this.lb2);
            this.flowLayoutPanel1.Controls.Add(this.lbM3);
            this.flowLayoutPanel1.Controls.Add(this.lbF3);
            this.flowLayoutPanel1.Controls.Add(this.lb3);
            this.flowLayoutPanel1.Controls.Add(this.lbM4);
            this.flowLayoutPanel1.Controls.Add(this.lbF4);
            this.flowLayoutPanel1.Controls.Add(this.lb4);
            this.flowLayoutPanel1.Controls.Add(this.lbM5);
            this.flowLayoutPanel1.Controls.Add(this.lbF5);
            this.flowLayoutPanel1.Controls.Add(this.lb5);
            this.flowLayoutPanel1.Controls.Add(this.lbM6);
            this.flowLayoutPanel1.Controls.Add(this.lbF6);
            this.flowLayoutPanel1.Controls.Add(this.lb6);
            this.flowLayoutPanel1.Controls.Add(this.lbM7);
            this.flowLayoutPanel1.Controls.Add(this.lbF7);
            this.flowLayoutPanel1.Controls.Add(this.lb7);
            this.flowLayoutPanel1.Controls.Add(this.lbM8);
            this.flowLayoutPanel1.Controls.Add(this.lbF8);
            this.flowLayoutPanel1.Controls.Add(this.lb8);
            this.flowLayoutPanel1.Controls.Add(this.lbM9);
            this.flowLayoutPanel1.Controls.Add(this.lbF9);
            this.flowLayoutPanel1.Controls.Add(this.lb9);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lbM1
            // 
            resources.ApplyResources(this.lbM1, "lbM1");
            this.lbM1.Name = "lbM1";
            this.lbM1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbF1
            // 
            resources.ApplyResources(this.lbF1, "lbF1");
            this.lbF1.Name = "lbF1";
            this.lbF1.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbF1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lb1
            // 
            resources.ApplyResources(this.lb1, "lb1");
            this.lb1.Name = "lb1";
            this.lb1.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbM2
            // 
            resources.ApplyResources(this.lbM2, "lbM2");
            this.lbM2.Name = "lbM2";
            this.lbM2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbF2
            // 
            resources.ApplyResources(this.lbF2, "lbF2");
            this.lbF2.Name = "lbF2";
            this.lbF2.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbF2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lb2
            // 
            resources.ApplyResources(this.lb2, "lb2");
            this.lb2.Name = "lb2";
            this.lb2.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbM3
            // 
            resources.ApplyResources(this.lbM3, "lbM3");
            this.lbM3.Name = "lbM3";
            this.lbM3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbF3
            // 
            resources.ApplyResources(this.lbF3, "lbF3");
            this.lbF3.Name = "lbF3";
            this.lbF3.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbF3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lb3
            // 
            resources.ApplyResources(this.lb3, "lb3");
            this.lb3.Name = "lb3";
            this.lb3.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbM4
            // 
            resources.ApplyResources(this.lbM4, "lbM4");
            this.lbM4.Name = "lbM4";
            this.lbM4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbF4
            // 
            resources.ApplyResources(this.lbF4, "lbF4");
            this.lbF4.Name = "lbF4";
            this.lbF4.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbF4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lb4
            // 
            resources.ApplyResources(this.lb4, "lb4");
            this.lb4.Name = "lb4";
            this.lb4.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbM5
            // 
            resources.ApplyResources(this.lbM5, "lbM5");
            this.lbM5.Name = "lbM5";
            this.lbM5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbF5
            // 
            resources.ApplyResources(this.lbF5, "lbF5");
            this.lbF5.Name = "lbF5";
            this.lbF5.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbF5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lb5
            // 
            resources.ApplyResources(this.lb5, "lb5");
            this.lb5.Name = "lb5";
            this.lb5.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbM6
            // 
            resources.ApplyResources(this.lbM6, "lbM6");
            this.lbM6.Name = "lbM6";
            this.lbM6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbF6
            // 
            resources.ApplyResources(this.lbF6, "lbF6");
            this.lbF6.Name = "lbF6";
            this.lbF6.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbF6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lb6
            // 
            resources.ApplyResources(this.lb6, "lb6");
            this.lb6.Name = "lb6";
            this.lb6.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbM7
            // 
            resources.ApplyResources(this.lbM7, "lbM7");
            this.lbM7.Name = "lbM7";
            this.lbM7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbF7
            // 
            resources.ApplyResources(this.lbF7, "lbF7");
            this.lbF7.Name = "lbF7";
            this.lbF7.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbF7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lb7
            // 
            resources.ApplyResources(this.lb7, "lb7");
            this.lb7.Name = "lb7";
            this.lb7.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbM8
            // 
            resources.ApplyResources(this.lbM8, "lbM8");
            this.lbM8.Name = "lbM8";
            this.lbM8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbF8
            // 
            resources.ApplyResources(this.lbF8, "lbF8");
            this.lbF8.Name = "lbF8";
            this.lbF8.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbF8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lb8
            // 
            resources.ApplyResources(this.lb8, "lb8");
            this.lb8.Name = "lb8";
            this.lb8.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbM9
            // 
            resources.ApplyResources(this.lbM9, "lbM9");
            this.lbM9.Name = "lbM9";
            this.lbM9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbF9
            // 
            resources.ApplyResources(this.lbF9, "lbF9");
            this.lbF9.Name = "lbF9";
            this.lbF9.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbF9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lb9
            // 
            resources.ApplyResources(this.lb9, "lb9");
            this.lb9.Name = "lb9";
            this.lb9.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // FrmSP
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSP";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            this.contextMenuStrip2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem deleteAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lbM1;
        private System.Windows.Forms.Label lbF1;
        private System.Windows.Forms.Label lbM2;
        private System.Windows.Forms.Label lb2;
        private System.Windows.Forms.Label lbM3;
        private System.Windows.Forms.Label lb3;
        private System.Windows.Forms.Label lbM4;
        private System.Windows.Forms.Label lb4;
        private System.Windows.Forms.Label lbM5;
        private System.Windows.Forms.Label lb5;
        private System.Windows.Forms.Label lbM6;
        private System.Windows.Forms.Label lb6;
        private System.Windows.Forms.Label lbM7;
        private System.Windows.Forms.Label lb7;
        private System.Windows.Forms.Label lbM8;
        private System.Windows.Forms.Label lb8;
        private System.Windows.Forms.Label lbM9;
        private System.Windows.Forms.Label lb9;
        private System.Windows.Forms.Label lb1;
        private System.Windows.Forms.Label lbF2;
        private System.Windows.Forms.Label lbF3;
        private System.Windows.Forms.Label lbF4;
        private System.Windows.Forms.Label lbF5;
        private System.Windows.Forms.Label lbF6;
        private System.Windows.Forms.Label lbF7;
        private System.Windows.Forms.Label lbF8;
        private System.Windows.Forms.Label lbF9;
        private System.Windows.Forms.ToolStripMenuItem rowsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripRows1;
        private System.Windows.Forms.ToolStripMenuItem toolStripRows2;
        private System.Windows.Forms.ToolStripMenuItem toolStripRows3;
        private System.Windows.Forms.ToolStripMenuItem toolStripRows4;
        private System.Windows.Forms.ToolStripMenuItem toolStripRows5;
        private System.Windows.Forms.ToolStripMenuItem toolStripRows6;
        private System.Windows.Forms.ToolStripMenuItem toolStripRows7;
        private System.Windows.Forms.ToolStripMenuItem toolStripRows8;
        private System.Windows.Forms.ToolStripMenuItem toolStripRows9;
        private System.Windows.Forms.ToolStripMenuItem addToBandmapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearEntryAfterAddingToolStripMenuItem;
    }
}
