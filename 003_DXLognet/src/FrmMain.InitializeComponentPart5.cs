/*
 * Finishes the main window's setup: help menu items, the image toolbar, the status strip and form
 * events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using DXLog.net;
using DXLog.net.Properties;
using Utilities;

namespace DXLog.net
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Ends by resuming layout on the menus, toolbar, status strip and form.
		/// </summary>
		private void InitializeComponentPart5()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
			this.useGoogleToSearchForSupportToolStripMenuItem.Click += new System.EventHandler(this.useGoogleToSearchForSupportToolStripMenuItem_Click);
			this.usePerplexityAIToSearchForSupportToolStripMenuItem.Name = "usePerplexityAIToSearchForSupportToolStripMenuItem";
			resources.ApplyResources(this.usePerplexityAIToSearchForSupportToolStripMenuItem, "usePerplexityAIToSearchForSupportToolStripMenuItem");
			this.usePerplexityAIToSearchForSupportToolStripMenuItem.Click += new System.EventHandler(this.usePerplexityAIToSearchForSupportToolStripMenuItem_Click);
			this.scorescomToolStripMenuItem.Name = "scorescomToolStripMenuItem";
			resources.ApplyResources(this.scorescomToolStripMenuItem, "scorescomToolStripMenuItem");
			this.scorescomToolStripMenuItem.Click += new System.EventHandler(this.scorescomToolStripMenuItem_Click);
			this.sepHelpContestToolStrip.Name = "sepHelpContestToolStrip";
			resources.ApplyResources(this.sepHelpContestToolStrip, "sepHelpContestToolStrip");
			this.helpCommandsToolStripMenuItem.Name = "helpCommandsToolStripMenuItem";
			resources.ApplyResources(this.helpCommandsToolStripMenuItem, "helpCommandsToolStripMenuItem");
			this.helpCommandsToolStripMenuItem.Click += new System.EventHandler(this.helpCommandsToolStripMenuItem_Click);
			this.toolStripMenuItem41.Name = "toolStripMenuItem41";
			resources.ApplyResources(this.toolStripMenuItem41, "toolStripMenuItem41");
			this.contestInformationToolStripMenuItem.Name = "contestInformationToolStripMenuItem";
			resources.ApplyResources(this.contestInformationToolStripMenuItem, "contestInformationToolStripMenuItem");
			this.contestInformationToolStripMenuItem.Click += new System.EventHandler(this.contestInformationToolStripMenuItem_Click);
			this.contestRulesToolStripMenuItem.Name = "contestRulesToolStripMenuItem";
			resources.ApplyResources(this.contestRulesToolStripMenuItem, "contestRulesToolStripMenuItem");
			this.contestRulesToolStripMenuItem.Click += new System.EventHandler(this.contestRulesToolStripMenuItem_Click);
			this.contestWebToolStripMenuItem.Name = "contestWebToolStripMenuItem";
			resources.ApplyResources(this.contestWebToolStripMenuItem, "contestWebToolStripMenuItem");
			this.contestWebToolStripMenuItem.Click += new System.EventHandler(this.contestWebToolStripMenuItem_Click);
			resources.ApplyResources(this.mainToolbar, "mainToolbar");
			this.mainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.mainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNew,
            this.tsbOpen,
            this.tsbClose,
            this.tsbSep1,
            this.tsbBandDown,
            this.tsbBandUp,
            this.tsbCWKeyboard,
            this.tsbSep2,
            this.tsbGabMessage,
            this.tsbNote,
            this.tsbDXCTalk,
            this.tsbSpot,
            this.tsbSep3,
			this.tsbCheckMultipliers,
            this.tsbSummary,
			this.tsbPartials,
            this.tsbNPlusOne,
            this.tsbStatus,
            this.tsbSkeds,
            this.tsbRate,
            this.tsbStatistics,
            this.tsbGab,
            this.tsbWorldMap,
            this.tsbDXCluster,
            this.tsbDXCAnn,
            this.tsbSep4,
            this.tsbRadio1,
            this.tsbRadio2,
            this.tsbSplit,
            this.tsbGrabFocus});
			this.mainToolbar.Name = "mainToolbar";

			this.mainToolbar.Paint += new PaintEventHandler(this.mainToolbar_Paint);

			this.tsbNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbNew.Image = global::DXLog.net.Properties.Resources.ico_new;
			resources.ApplyResources(this.tsbNew, "tsbNew");
			this.tsbNew.Name = "tsbNew";
			this.tsbNew.Click += new System.EventHandler(this.tsbNew_Click);
			this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbOpen, "tsbOpen");
			this.tsbOpen.Name = "tsbOpen";
			this.tsbOpen.Click += new System.EventHandler(this.tsbOpen_Click);
			this.tsbClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbClose.Image = global::DXLog.net.Properties.Resources.ico_close;
			resources.ApplyResources(this.tsbClose, "tsbClose");
			this.tsbClose.Name = "tsbClose";
			this.tsbClose.Click += new System.EventHandler(this.tsbClose_Click);
			this.tsbSep1.Name = "tsbSep1";
			resources.ApplyResources(this.tsbSep1, "tsbSep1");
			this.tsbBandDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbBandDown.Image = global::DXLog.net.Properties.Resources.ico_down;
			resources.ApplyResources(this.tsbBandDown, "tsbBandDown");
			this.tsbBandDown.Name = "tsbBandDown";
			this.tsbBandDown.Click += new System.EventHandler(this.tsbBandDown_Click);
			this.tsbBandUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbBandUp.Image = global::DXLog.net.Properties.Resources.ico_up;
			resources.ApplyResources(this.tsbBandUp, "tsbBandUp");
			this.tsbBandUp.Name = "tsbBandUp";
			this.tsbBandUp.Click += new System.EventHandler(this.tsbBandUp_Click);
			this.tsbCWKeyboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbCWKeyboard.Image = global::DXLog.net.Properties.Resources.ico_keyboard;
			resources.ApplyResources(this.tsbCWKeyboard, "tsbCWKeyboard");
			this.tsbCWKeyboard.Name = "tsbCWKeyboard";
			this.tsbCWKeyboard.Click += new System.EventHandler(this.tsbCWKeyboard_Click);
			this.tsbSep2.Name = "tsbSep2";
			resources.ApplyResources(this.tsbSep2, "tsbSep2");
			this.tsbGabMessage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbGabMessage, "tsbGabMessage");
			this.tsbGabMessage.Name = "tsbGabMessage";
			this.tsbGabMessage.Click += new System.EventHandler(this.tsbGabMessage_Click);
			this.tsbNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbNote, "tsbNote");
			this.tsbNote.Name = "tsbNote";
			this.tsbNote.Click += new System.EventHandler(this.tsbNote_Click);
			this.tsbDXCTalk.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDXCTalk.Image = global::DXLog.net.Properties.Resources.ico_dxctalk;
			resources.ApplyResources(this.tsbDXCTalk, "tsbDXCTalk");
			this.tsbDXCTalk.Name = "tsbDXCTalk";
			this.tsbDXCTalk.Click += new System.EventHandler(this.tsbDXCTalk_Click);
			this.tsbSpot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSpot.Image = global::DXLog.net.Properties.Resources.ico_spot;
			resources.ApplyResources(this.tsbSpot, "tsbSpot");
			this.tsbSpot.Name = "tsbSpot";
			this.tsbSpot.Click += new System.EventHandler(this.tsbSpot_Click);
			this.tsbSep3.Name = "tsbSep3";
			resources.ApplyResources(this.tsbSep3, "tsbSep3");
			this.tsbCheckMultipliers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbCheckMultipliers.Image = global::DXLog.net.Properties.Resources.ico_checkmult;
			resources.ApplyResources(this.tsbCheckMultipliers, "tsbCheckMultipliers");
			this.tsbCheckMultipliers.Name = "tsbCheckMultipliers";
			this.tsbCheckMultipliers.Click += new System.EventHandler(this.tsbCheckMultipliers_Click);
			this.tsbSummary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbSummary, "tsbSummary");
			this.tsbSummary.Name = "tsbSummary";
			this.tsbSummary.Click += new System.EventHandler(this.tsbSummary_Click);
			this.tsbPartials.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbPartials.Image = global::DXLog.net.Properties.Resources.ico_partials;
			resources.ApplyResources(this.tsbPartials, "tsbPartials");
			this.tsbPartials.Name = "tsbPartials";
			this.tsbPartials.Click += new System.EventHandler(this.tsbPartials_Click);
			this.tsbNPlusOne.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbNPlusOne.Image = global::DXLog.net.Properties.Resources.ico_n1;
			resources.ApplyResources(this.tsbNPlusOne, "tsbNPlusOne");
			this.tsbNPlusOne.Name = "tsbNPlusOne";
			this.tsbNPlusOne.Click += new System.EventHandler(this.tsbNPlusOne_Click);
			this.tsbStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStatus.Image = global::DXLog.net.Properties.Resources.ico_status;
			resources.ApplyResources(this.tsbStatus, "tsbStatus");
			this.tsbStatus.Name = "tsbStatus";
			this.tsbStatus.Click += new System.EventHandler(this.tsbStatus_Click);
			this.tsbSkeds.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSkeds.Image = global::DXLog.net.Properties.Resources.ico_skeds;
			resources.ApplyResources(this.tsbSkeds, "tsbSkeds");
			this.tsbSkeds.Name = "tsbSkeds";
			this.tsbSkeds.Click += new System.EventHandler(this.tsbSkeds_Click);
			this.tsbRate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbRate.Image = global::DXLog.net.Properties.Resources.ico_rate;
			resources.ApplyResources(this.tsbRate, "tsbRate");
			this.tsbRate.Name = "tsbRate";
			this.tsbRate.Click += new System.EventHandler(this.tsbRate_Click);
			this.tsbStatistics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStatistics.Image = global::DXLog.net.Properties.Resources.ico_statistics;
			resources.ApplyResources(this.tsbStatistics, "tsbStatistics");
			this.tsbStatistics.Name = "tsbStatistics";
			this.tsbStatistics.Click += new System.EventHandler(this.tsbStatistics_Click);
			this.tsbGab.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbGab.Image = global::DXLog.net.Properties.Resources.ico_gabwindow;
			resources.ApplyResources(this.tsbGab, "tsbGab");
			this.tsbGab.Name = "tsbGab";
			this.tsbGab.Click += new System.EventHandler(this.tsbGab_Click);
			this.tsbWorldMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbWorldMap.Image = global::DXLog.net.Properties.Resources.ico_worldmap;
			resources.ApplyResources(this.tsbWorldMap, "tsbWorldMap");
			this.tsbWorldMap.Name = "tsbWorldMap";
			this.tsbWorldMap.Click += new System.EventHandler(this.tsbWorldMap_Click);
			this.tsbDXCluster.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDXCluster.Image = global::DXLog.net.Properties.Resources.ico_dxcluster;
			resources.ApplyResources(this.tsbDXCluster, "tsbDXCluster");
			this.tsbDXCluster.Name = "tsbDXCluster";
			this.tsbDXCluster.Click += new System.EventHandler(this.tsbDXCluster_Click);
			this.tsbDXCAnn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDXCAnn.Image = global::DXLog.net.Properties.Resources.ico_dxcann;
			resources.ApplyResources(this.tsbDXCAnn, "tsbDXCAnn");
			this.tsbDXCAnn.Name = "tsbDXCAnn";
			this.tsbDXCAnn.Click += new System.EventHandler(this.tsbDXCAnn_Click);
			this.tsbSep4.Name = "tsbSep4";
			resources.ApplyResources(this.tsbSep4, "tsbSep4");
			this.tsbRadio1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbRadio1.Image = global::DXLog.net.Properties.Resources.radio1;
			resources.ApplyResources(this.tsbRadio1, "tsbRadio1");
			this.tsbRadio1.Name = "tsbRadio1";
			this.tsbRadio1.Click += new System.EventHandler(this.tsbRadio1_Click);
			this.tsbRadio2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbRadio2.Image = global::DXLog.net.Properties.Resources.radio2;
			resources.ApplyResources(this.tsbRadio2, "tsbRadio2");
			this.tsbRadio2.Name = "tsbRadio2";
			this.tsbRadio2.Click += new System.EventHandler(this.tsbRadio2_Click);
			this.tsbSplit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSplit.Image = global::DXLog.net.Properties.Resources.ico_split;
			resources.ApplyResources(this.tsbSplit, "tsbSplit");
			this.tsbSplit.Name = "tsbSplit";
			this.tsbSplit.Click += new System.EventHandler(this.tsbSplit_Click);
			this.tsbGrabFocus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbGrabFocus.Image = global::DXLog.net.Properties.Resources.grab_focus;
			resources.ApplyResources(this.tsbGrabFocus, "tsbGrabFocus");
			this.tsbGrabFocus.Name = "tsbGrabFocus";
			this.tsbGrabFocus.Click += new System.EventHandler(this.tsbGrabFocus_Click);
			this.mdiClientController.AutoScroll = false;
			this.mdiClientController.BackColor = System.Drawing.Color.LightSeaGreen;
			this.mdiClientController.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.mdiClientController.ParentForm = this;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mainStatusLabel1});
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.ProgressColor = System.Drawing.Color.ForestGreen;
			this.statusStrip1.ProgressShade = System.Drawing.Color.LightGreen;
			this.mainStatusLabel1.BackColor = System.Drawing.Color.Transparent;
			this.mainStatusLabel1.Name = "mainStatusLabel1";
			resources.ApplyResources(this.mainStatusLabel1, "mainStatusLabel1");
			this.mainStatusLabel1.Spring = true;
			this.showQSOsAllBandsToolStripMenuItem.Name = "showQSOsAllBandsToolStripMenuItem";
			resources.ApplyResources(this.showQSOsAllBandsToolStripMenuItem, "showQSOsAllBandsToolStripMenuItem");
			this.showQSOsAllBandsToolStripMenuItem.Click += new System.EventHandler(this.showQSOsAllBandsToolStripMenuItem_Click);
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mainToolbar);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.IsMdiContainer = true;
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "FrmMain";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
			this.Load += new System.EventHandler(this.FrmMain_Load);
			this.Shown += new System.EventHandler(this.FrmMain_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyDown);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.mainToolbar.ResumeLayout(false);
			this.mainToolbar.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
