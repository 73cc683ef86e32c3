namespace DXLog.net
{
	partial class FrmCheckNPlusOne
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCheckNPlusOne));
			this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.inLogOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showDataFromPrefillDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.listView1 = new BrightIdeasSoftware.ObjectListView();
			this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStrip2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listView1)).BeginInit();
			this.SuspendLayout();
			// 
			// contextMenuStrip2
			// 
			this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.inLogOnlyToolStripMenuItem,
			this.showDataFromPrefillDatabaseToolStripMenuItem,
			this.toolStripMenuItem1});
			this.contextMenuStrip2.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
			// 
			// inLogOnlyToolStripMenuItem
			// 
			this.inLogOnlyToolStripMenuItem.Name = "inLogOnlyToolStripMenuItem";
			resources.ApplyResources(this.inLogOnlyToolStripMenuItem, "inLogOnlyToolStripMenuItem");
			this.inLogOnlyToolStripMenuItem.Click += new System.EventHandler(this.inLogOnlyToolStripMenuItem_Click);
			// 
			// showDataFromPrefillDatabaseToolStripMenuItem
			// 
			this.showDataFromPrefillDatabaseToolStripMenuItem.Name = "showDataFromPrefillDatabaseToolStripMenuItem";
			resources.ApplyResources(this.showDataFromPrefillDatabaseToolStripMenuItem, "showDataFromPrefillDatabaseToolStripMenuItem");
			this.showDataFromPrefillDatabaseToolStripMenuItem.Click += new System.EventHandler(this.showDataFromPrefillDatabaseToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// listView1
			// 
			this.listView1.AllColumns.Add(this.olvColumn1);
			this.listView1.BackColor = System.Drawing.Color.SteelBlue;
			this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.olvColumn1});
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.OwnerDraw = true;
			this.listView1.Scrollable = false;
			this.listView1.ShowGroups = false;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Tile;
			this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick);
			this.listView1.Resize += new System.EventHandler(this.listView1_Resize);
			// 
			// olvColumn1
			// 
			this.olvColumn1.AspectName = "Callsign";
			this.olvColumn1.CellPadding = null;
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// FrmCheckNPlusOne
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ContextMenuStrip = this.contextMenuStrip2;
			this.Controls.Add(this.listView1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmCheckNPlusOne";
			this.contextMenuStrip2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listView1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
		private System.Windows.Forms.ToolStripMenuItem inLogOnlyToolStripMenuItem;
		private BrightIdeasSoftware.ObjectListView listView1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private BrightIdeasSoftware.OLVColumn olvColumn1;
		private System.Windows.Forms.ToolStripMenuItem showDataFromPrefillDatabaseToolStripMenuItem;
	}
}
