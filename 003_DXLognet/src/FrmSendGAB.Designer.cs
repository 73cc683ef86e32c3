using System;
using DXLComm;

namespace DXLog.net
{
    public class FrmSendGAB : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ComboBox cmbDest;

        private System.Windows.Forms.TextBox txtMsg;

        private System.Windows.Forms.Button btnSend;

        public string MessageDestination = string.Empty;

        public string MessageText = string.Empty;

        private System.ComponentModel.IContainer components = null;

        public FrmSendGAB(string myStationID, System.Collections.Generic.Dictionary<string, DXLComm.NetStatusInfo> networkList, System.Collections.Generic.List<NetworkGAB> currentList, string destStation)
        {
            InitializeComponent();
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>
            {
                "ALL"
            };
            if (networkList != null)
            {
                foreach (DXLComm.NetStatusInfo netStatusInfo in networkList.Values)
                {
                    if (netStatusInfo.StationID != myStationID && !list.Contains(netStatusInfo.StationID))
                    {
                        list.Add(netStatusInfo.StationID);
                    }
                }
            }
            foreach (NetworkGAB networkGAB in currentList)
            {
                if (!list.Contains(networkGAB.MsgSender))
                {
                    list.Add(networkGAB.MsgSender);
                }
            }
            cmbDest.Items.AddRange(list.ToArray());
            if (destStation != string.Empty && cmbDest.Items.Contains(destStation))
            {
                cmbDest.Text = destStation;
            }
            else
            {
                cmbDest.Text = "ALL";
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            base.DialogResult = System.Windows.Forms.DialogResult.OK;
            MessageDestination = cmbDest.Text;
            MessageText = txtMsg.Text;
            base.Close();
        }

        private void FrmSendGAB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            System.Windows.Forms.Keys keyCode = e.KeyCode;
            if (keyCode == System.Windows.Forms.Keys.Escape)
            {
                e.SuppressKeyPress = true;
                base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                base.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSendGAB));
            cmbDest = new System.Windows.Forms.ComboBox();
            txtMsg = new System.Windows.Forms.TextBox();
            btnSend = new System.Windows.Forms.Button();
            SuspendLayout();
            cmbDest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbDest.FormattingEnabled = true;
            resources.ApplyResources(cmbDest, "cmbDest");
            cmbDest.Name = "cmbDest";
            resources.ApplyResources(txtMsg, "txtMsg");
            txtMsg.Name = "txtMsg";
            resources.ApplyResources(btnSend, "btnSend");
            btnSend.Name = "btnSend";
            btnSend.UseVisualStyleBackColor = true;
            btnSend.Click += new System.EventHandler(btnSend_Click);
            base.AcceptButton = btnSend;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnSend);
            Controls.Add(txtMsg);
            Controls.Add(cmbDest);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            KeyPreview = true;
            Name = "FrmSendGAB";
            ShowInTaskbar = false;
            KeyDown += new System.Windows.Forms.KeyEventHandler(FrmSendGAB_KeyDown);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
