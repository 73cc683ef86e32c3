using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Resources;
using System.ComponentModel;
using BrightIdeasSoftware;

namespace DXLog.net
{
    partial class FrmGAB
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGAB));
            this.objectListView1 = new BrightIdeasSoftware.ObjectListView();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveHistoryToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.flashOnNewMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.timerHide = new System.Windows.Forms.Timer(this.components);
            this.timerFlash = new System.Windows.Forms.Timer(this.components);
            this.stickyGabFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // objectListView1
            // 
            this.objectListView1.AllColumns.Add(this.olvColumn1);
            this.objectListView1.BackColor = System.Drawing.Color.Black;
            this.objectListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1});
            resources.ApplyResources(this.objectListView1, "objectListView1");
            this.objectListView1.ForeColor = System.Drawing.Color.White;
            this.objectListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.objectListView1.HideSelection = false;
            this.objectListView1.Name = "objectListView1";
            this.objectListView1.OwnerDraw = true;
            this.objectListView1.SelectAllOnControlA = false;
            this.objectListView1.SelectColumnsMenuStaysOpen = false;
            this.objectListView1.SelectColumnsOnRightClick = false;
            this.objectListView1.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.None;
            this.objectListView1.ShowFilterMenuOnRightClick = false;
            this.objectListView1.ShowGroups = false;
            this.objectListView1.ShowHeaderInAllViews = false;
            this.objectListView1.ShowSortIndicators = false;
            this.objectListView1.UseCompatibleStateImageBehavior = false;
            this.objectListView1.View = System.Windows.Forms.View.Tile;
            this.objectListView1.Click += new System.EventHandler(this.objectListView1_Click);
            // 
            // olvColumn1
            // 
            this.olvColumn1.CellPadding = null;
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveHistoryToFileToolStripMenuItem,
            this.clearHistoryToolStripMenuItem,
            this.toolStripMenuItem1,
            this.flashOnNewMessageToolStripMenuItem,
            this.stickyGabFlashToolStripMenuItem,
            this.toolStripMenuItem2});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            // 
            // saveHistoryToFileToolStripMenuItem
            // 
            this.saveHistoryToFileToolStripMenuItem.Name = "saveHistoryToFileToolStripMenuItem";
            resources.ApplyResources(this.saveHistoryToFileToolStripMenuItem, "saveHistoryToFileToolStripMenuItem");
            this.saveHistoryToFileToolStripMenuItem.Click += new System.EventHandler(this.saveHistoryToFileToolStripMenuItem_Click);
            // 
            // clearHistoryToolStripMenuItem
            // 
            this.clearHistoryToolStripMenuItem.Name = "clearHistoryToolStripMenuItem";
            resources.ApplyResources(this.clearHistoryToolStripMenuItem, "clearHistoryToolStripMenuItem");
            this.clearHistoryToolStripMenuItem.Click += new System.EventHandler(this.clearHistoryToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // flashOnNewMessageToolStripMenuItem
            // 
            this.flashOnNewMessageToolStripMenuItem.Name = "flashOnNewMessageToolStripMenuItem";
            resources.ApplyResources(this.flashOnNewMessageToolStripMenuItem, "flashOnNewMessageToolStripMenuItem");
            this.flashOnNewMessageToolStripMenuItem.Click += new System.EventHandler(this.flashOnNewMessageToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // timerHide
            // 
            this.timerHide.Interval = 15000;
            this.timerHide.Tick += new System.EventHandler(this.timerHide_Tick);
            // 
            // timerFlash
            // 
            this.timerFlash.Interval = 300;
            this.timerFlash.Tick += new System.EventHandler(this.timerFlash_Tick);
            // 
            // stickyGabFlashToolStripMenuItem
            // 
            this.stickyGabFlashToolStripMenuItem.Name = "stickyFlashOnNewMessageToolStripMenuItem";
            resources.ApplyResources(this.stickyGabFlashToolStripMenuItem, "stickyFlashOnNewMessageToolStripMenuItem");
            this.stickyGabFlashToolStripMenuItem.Click += new System.EventHandler(this.stickyFlashOnNewMessageToolStripMenuItem_Click);
            // 
            // FrmGAB
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.objectListView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmGAB";
            this.Resize += new System.EventHandler(this.FrmGAB_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.objectListView1)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ObjectListView objectListView1;
        private OLVColumn olvColumn1;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem saveHistoryToFileToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem clearHistoryToolStripMenuItem;
        private System.Windows.Forms.Timer timerHide;
        private System.Windows.Forms.Timer timerFlash;
        private ToolStripMenuItem flashOnNewMessageToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem stickyGabFlashToolStripMenuItem;
    }
}
