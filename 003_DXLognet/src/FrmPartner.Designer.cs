namespace DXLog.net
{
    partial class FrmPartner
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPartner));
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.noBandmodeFilteringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grabDeletesOnPartnerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.realTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.realTimeEnabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendToFirstSlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendToSecondSlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendToThirdSlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asRunnerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayOneSlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayTwoSlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayThreeSlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lbReal1 = new System.Windows.Forms.Label();
            this.lbReal2 = new System.Windows.Forms.Label();
            this.lbReal3 = new System.Windows.Forms.Label();
            this.lbSeparator = new System.Windows.Forms.Label();
            this.lbM1 = new System.Windows.Forms.Label();
            this.lb1 = new System.Windows.Forms.Label();
            this.lbM2 = new System.Windows.Forms.Label();
            this.lb2 = new System.Windows.Forms.Label();
            this.lbM3 = new System.Windows.Forms.Label();
            this.lb3 = new System.Windows.Forms.Label();
            this.lbM4 = new System.Windows.Forms.Label();
            this.lb4 = new System.Windows.Forms.Label();
            this.lbM5 = new System.Windows.Forms.Label();
            this.lb5 = new System.Windows.Forms.Label();
            this.lbM6 = new System.Windows.Forms.Label();
            this.lb6 = new System.Windows.Forms.Label();
            this.lbM7 = new System.Windows.Forms.Label();
            this.lb7 = new System.Windows.Forms.Label();
            this.lbM8 = new System.Windows.Forms.Label();
            this.lb8 = new System.Windows.Forms.Label();
            this.lbM9 = new System.Windows.Forms.Label();
            this.lb9 = new System.Windows.Forms.Label();
            this.alwaysSendDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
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
            this.noBandmodeFilteringToolStripMenuItem,
            this.grabDeletesOnPartnerToolStripMenuItem,
            this.toolStripMenuItem2,
            this.realTimeToolStripMenuItem,
            this.toolStripMenuItem3});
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
            // noBandmodeFilteringToolStripMenuItem
            // 
            this.noBandmodeFilteringToolStripMenuItem.Name = "noBandmodeFilteringToolStripMenuItem";
            resources.ApplyResources(this.noBandmodeFilteringToolStripMenuItem, "noBandmodeFilteringToolStripMenuItem");
            this.noBandmodeFilteringToolStripMenuItem.Click += new System.EventHandler(this.noBandmodeFilteringToolStripMenuItem_Click);
            // 
            // grabDeletesOnPartnerToolStripMenuItem
            // 
            this.grabDeletesOnPartnerToolStripMenuItem.Name = "grabDeletesOnPartnerToolStripMenuItem";
            resources.ApplyResources(this.grabDeletesOnPartnerToolStripMenuItem, "grabDeletesOnPartnerToolStripMenuItem");
            this.grabDeletesOnPartnerToolStripMenuItem.Click += new System.EventHandler(this.grabDeletesOnPartnerToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // realTimeToolStripMenuItem
            // 
            this.realTimeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.realTimeEnabledToolStripMenuItem,
            this.asSupportToolStripMenuItem,
            this.asRunnerToolStripMenuItem,
            this.alwaysSendDataToolStripMenuItem});
            this.realTimeToolStripMenuItem.Name = "realTimeToolStripMenuItem";
            resources.ApplyResources(this.realTimeToolStripMenuItem, "realTimeToolStripMenuItem");
            // 
            // realTimeEnabledToolStripMenuItem
            // 
            this.realTimeEnabledToolStripMenuItem.Name = "realTimeEnabledToolStripMenuItem";
            resources.ApplyResources(this.realTimeEnabledToolStripMenuItem, "realTimeEnabledToolStripMenuItem");
            this.realTimeEnabledToolStripMenuItem.Click += new System.EventHandler(this.realTimeEnabledToolStripMenuItem_Click);
            // 
            // asSupportToolStripMenuItem
            // 
            this.asSupportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendToFirstSlotToolStripMenuItem,
            this.sendToSecondSlotToolStripMenuItem,
            this.sendToThirdSlotToolStripMenuItem});
            this.asSupportToolStripMenuItem.Name = "asSupportToolStripMenuItem";
            resources.ApplyResources(this.asSupportToolStripMenuItem, "asSupportToolStripMenuItem");
            // 
            // sendToFirstSlotToolStripMenuItem
            // 
            this.sendToFirstSlotToolStripMenuItem.Name = "sendToFirstSlotToolStripMenuItem";
            resources.ApplyResources(this.sendToFirstSlotToolStripMenuItem, "sendToFirstSlotToolStripMenuItem");
            this.sendToFirstSlotToolStripMenuItem.Click += new System.EventHandler(this.sendToSlot_Click);
            // 
            // sendToSecondSlotToolStripMenuItem
            // 
            this.sendToSecondSlotToolStripMenuItem.Name = "sendToSecondSlotToolStripMenuItem";
            resources.ApplyResources(this.sendToSecondSlotToolStripMenuItem, "sendToSecondSlotToolStripMenuItem");
            this.sendToSecondSlotToolStripMenuItem.Click += new System.EventHandler(this.sendToSlot_Click);
            // 
            // sendToThirdSlotToolStripMenuItem
            // 
            this.sendToThirdSlotToolStripMenuItem.Name = "sendToThirdSlotToolStripMenuItem";
            resources.ApplyResources(this.sendToThirdSlotToolStripMenuItem, "sendToThirdSlotToolStripMenuItem");
            this.sendToThirdSlotToolStripMenuItem.Click += new System.EventHandler(this.sendToSlot_Click);
            // 
            // asRunnerToolStripMenuItem
            // 
            this.asRunnerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.displayOneSlotToolStripMenuItem,
            this.displayTwoSlotsToolStripMenuItem,
            this.displayThreeSlotsToolStripMenuItem});
            this.asRunnerToolStripMenuItem.Name = "asRunnerToolStripMenuItem";
            resources.ApplyResources(this.asRunnerToolStripMenuItem, "asRunnerToolStripMenuItem");
            // 
            // displayOneSlotToolStripMenuItem
            // 
            this.displayOneSlotToolStripMenuItem.Name = "displayOneSlotToolStripMenuItem";
            resources.ApplyResources(this.displayOneSlotToolStripMenuItem, "displayOneSlotToolStripMenuItem");
            this.displayOneSlotToolStripMenuItem.Click += new System.EventHandler(this.displaySlot_Click);
            // 
            // displayTwoSlotsToolStripMenuItem
            // 
            this.displayTwoSlotsToolStripMenuItem.Name = "displayTwoSlotsToolStripMenuItem";
            resources.ApplyResources(this.displayTwoSlotsToolStripMenuItem, "displayTwoSlotsToolStripMenuItem");
            this.displayTwoSlotsToolStripMenuItem.Click += new System.EventHandler(this.displaySlot_Click);
            // 
            // displayThreeSlotsToolStripMenuItem
            // 
            this.displayThreeSlotsToolStripMenuItem.Name = "displayThreeSlotsToolStripMenuItem";
            resources.ApplyResources(this.displayThreeSlotsToolStripMenuItem, "displayThreeSlotsToolStripMenuItem");
            this.displayThreeSlotsToolStripMenuItem.Click += new System.EventHandler(this.displaySlot_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lbReal1);
            this.flowLayoutPanel1.Controls.Add(this.lbReal2);
            this.flowLayoutPanel1.Controls.Add(this.lbReal3);
            this.flowLayoutPanel1.Controls.Add(this.lbSeparator);
            this.flowLayoutPanel1.Controls.Add(this.lbM1);
            this.flowLayoutPanel1.Controls.Add(this.lb1);
            this.flowLayoutPanel1.Controls.Add(this.lbM2);
            this.flowLayoutPanel1.Controls.Add(this.lb2);
            this.flowLayoutPanel1.Controls.Add(this.lbM3);
            this.flowLayoutPanel1.Controls.Add(this.lb3);
            this.flowLayoutPanel1.Controls.Add(this.lbM4);
            this.flowLayoutPanel1.Controls.Add(this.lb4);
            this.flowLayoutPanel1.Controls.Add(this.lbM5);
            this.flowLayoutPanel1.Controls.Add(this.lb5);
            this.flowLayoutPanel1.Controls.Add(this.lbM6);
            this.flowLayoutPanel1.Controls.Add(this.lb6);
            this.flowLayoutPanel1.Controls.Add(this.lbM7);
            this.flowLayoutPanel1.Controls.Add(this.lb7);
            this.flowLayoutPanel1.Controls.Add(this.lbM8);
            this.flowLayoutPanel1.Controls.Add(this.lb8);
            this.flowLayoutPanel1.Controls.Add(this.lbM9);
            this.flowLayoutPanel1.Controls.Add(this.lb9);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lbReal1
            // 
            resources.ApplyResources(this.lbReal1, "lbReal1");
            this.lbReal1.Name = "lbReal1";
            this.lbReal1.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbReal1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbReal2
            // 
            resources.ApplyResources(this.lbReal2, "lbReal2");
            this.lbReal2.Name = "lbReal2";
            this.lbReal2.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbReal2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbReal3
            // 
            resources.ApplyResources(this.lbReal3, "lbReal3");
            this.lbReal3.Name = "lbReal3";
            this.lbReal3.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lbReal3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // lbSeparator
            // 
            resources.ApplyResources(this.lbSeparator, "lbSeparator");
            this.lbSeparator.Name = "lbSeparator";
            this.lbSeparator.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            // 
            // lbM1
            // 
            resources.ApplyResources(this.lbM1, "lbM1");
            this.lbM1.Name = "lbM1";
            this.lbM1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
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
            // lb9
            // 
            resources.ApplyResources(this.lb9, "lb9");
            this.lb9.Name = "lb9";
            this.lb9.DoubleClick += new System.EventHandler(this.lbCallDoubleClick);
            this.lb9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_MouseDown);
            // 
            // alwaysSendDataToolStripMenuItem
            // 
            this.alwaysSendDataToolStripMenuItem.Name = "alwaysSendDataToolStripMenuItem";
            resources.ApplyResources(this.alwaysSendDataToolStripMenuItem, "alwaysSendDataToolStripMenuItem");
            this.alwaysSendDataToolStripMenuItem.Click += new System.EventHandler(this.alwaysSendDataToolStripMenuItem_Click);
            // 
            // FrmPartner
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPartner";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lb_Other_MouseDown);
            this.contextMenuStrip2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem deleteAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem noBandmodeFilteringToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem realTimeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem realTimeEnabledToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asSupportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendToFirstSlotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendToSecondSlotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendToThirdSlotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asRunnerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayOneSlotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayTwoSlotsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayThreeSlotsToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lbReal1;
        private System.Windows.Forms.Label lbReal2;
        private System.Windows.Forms.Label lbReal3;
        private System.Windows.Forms.Label lbSeparator;
        private System.Windows.Forms.Label lbM1;
        private System.Windows.Forms.Label lb1;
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
        private System.Windows.Forms.ToolStripMenuItem grabDeletesOnPartnerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alwaysSendDataToolStripMenuItem;
    }
}
