using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net.DXC
{
    /// <summary>
    /// Settings > Network: the address the messages go to (normally the subnet's broadcast
    /// address), the UDP port the stations share, and this program's station ID.
    /// </summary>
    public class FrmNetwork : Form
    {
        public DXLNet NetConfig => new DXLNet
        {
            IPAddress = txtIPAddress.Text.Trim(),
            Port = nudPort.Value.ToString(),
            StationID = txtStationID.Text.Trim()
        };

        public FrmNetwork(DXLNet netConfig)
        {
            InitializeComponent();
            txtIPAddress.Text = netConfig.IPAddress;
            nudPort.Value = int.TryParse(netConfig.Port, out int port) && port >= 1 && port <= 65535 ? port : 9888;
            txtStationID.Text = netConfig.StationID;
        }

        /// <summary>
        /// The network is started with these values at once: an address that is none keeps the dialog open.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (!System.Net.IPAddress.TryParse(txtIPAddress.Text.Trim(), out _) || txtStationID.Text.Trim() == "")
                MessageBox.Show("Please enter an IP address and a station ID.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            else
                DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Label lbIPAddress;
        private TextBox txtIPAddress;
        private Label lbPort;
        private NumericUpDown nudPort;
        private Label lbStationID;
        private TextBox txtStationID;
        private Button btnOK;
        private Button btnCancel;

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
            this.lbIPAddress = new Label();
            this.txtIPAddress = new TextBox();
            this.lbPort = new Label();
            this.nudPort = new NumericUpDown();
            this.lbStationID = new Label();
            this.txtStationID = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((ISupportInitialize)(this.nudPort)).BeginInit();
            this.SuspendLayout();
            // 
            // lbIPAddress
            // 
            this.lbIPAddress.AutoSize = true;
            this.lbIPAddress.Location = new Point(12, 15);
            this.lbIPAddress.Name = "lbIPAddress";
            this.lbIPAddress.Text = "IP address:";
            // 
            // txtIPAddress
            // 
            this.txtIPAddress.Location = new Point(80, 12);
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.Size = new Size(150, 20);
            this.txtIPAddress.TabIndex = 0;
            // 
            // lbPort
            // 
            this.lbPort.AutoSize = true;
            this.lbPort.Location = new Point(12, 41);
            this.lbPort.Name = "lbPort";
            this.lbPort.Text = "Port:";
            // 
            // nudPort
            // 
            this.nudPort.Location = new Point(80, 38);
            this.nudPort.Maximum = new decimal(65535);
            this.nudPort.Minimum = new decimal(1);
            this.nudPort.Name = "nudPort";
            this.nudPort.Size = new Size(80, 20);
            this.nudPort.TabIndex = 1;
            // 
            // lbStationID
            // 
            this.lbStationID.AutoSize = true;
            this.lbStationID.Location = new Point(12, 67);
            this.lbStationID.Name = "lbStationID";
            this.lbStationID.Text = "Station ID:";
            // 
            // txtStationID
            // 
            this.txtStationID.CharacterCasing = CharacterCasing.Upper;
            this.txtStationID.Location = new Point(80, 64);
            this.txtStationID.MaxLength = 15;
            this.txtStationID.Name = "txtStationID";
            this.txtStationID.Size = new Size(150, 20);
            this.txtStationID.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(74, 97);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.BtnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(155, 97);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FrmNetwork
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(242, 132);
            this.Controls.Add(this.lbIPAddress);
            this.Controls.Add(this.txtIPAddress);
            this.Controls.Add(this.lbPort);
            this.Controls.Add(this.nudPort);
            this.Controls.Add(this.lbStationID);
            this.Controls.Add(this.txtStationID);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNetwork";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Network";
            ((ISupportInitialize)(this.nudPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
