/*
 * A dialog that edits the antenna server settings. The full constructor fills the controls from
 * the current values. OK checks the input and copies it into the public fields, which the caller
 * reads once the dialog returns DialogResult.OK. The configuration group can only be edited while
 * the enable box is ticked.
 */
using System;
using System.Windows.Forms;

namespace DXLog.net {
    public partial class FrmAntennaServer : Form {
        public FrmAntennaServer() {
            InitializeComponent();
        }
        public FrmAntennaServer(bool enabled,string ip,int r1id,int r1rxid, int r2id, int r2rxid, int ilockpin) {
            InitializeComponent();
            this.chkEnable.Checked = enabled;
            this.txtIPAddress.Text = ip;
            this.txtR1ID.Text = r1id.ToString();
            this.txtR2ID.Text = r2id.ToString();
            this.txtR1RXID.Text = r1rxid.ToString();
            this.txtR2RXID.Text = r2rxid.ToString();
            this.txtILockPin.Text = ilockpin.ToString();
            gbConfig.Enabled = this.chkEnable.Checked;
        }
        /// <summary>
        /// These fields keep their default values until OK succeeds.
        /// </summary>
        public bool IsEnabled = false;
        public string IPAddress = "";
        public int R1ID = 1;
        public int R2ID = 2;
        public int R1RXID = 3;
        public int R2RXID = 4;
        public int ILOCKPin = 1;


        private void chkEnable_CheckedChanged(object sender,EventArgs e) {
            gbConfig.Enabled = chkEnable.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e) {
            IsEnabled = this.chkEnable.Checked;
            // The address is only checked for a colon between host and port, and only when the
            // server is enabled. When it is disabled, the text is stored as it is.
            if (IsEnabled && !txtIPAddress.Text.Contains(":")) {
                MessageBox.Show("Invalid ip address or port!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                txtIPAddress.Focus();
            } else {
                IPAddress = this.txtIPAddress.Text;
                // The numbers are parsed in this order. On the first failure, a message is shown,
                // focus moves to that box and the dialog stays open. The fields parsed before it
                // keep their new values, and TryParse sets the failed field to 0.
                if (!int.TryParse(this.txtR1ID.Text,out R1ID)) {
                    MessageBox.Show("Invalid radio 1 ID!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    txtR1ID.Focus();
                    return;
                }
                if (!int.TryParse(this.txtR1RXID.Text, out R1RXID)) {
                    MessageBox.Show("Invalid radio 1 rx ID!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtR1RXID.Focus();
                    return;
                }


                if (!int.TryParse(this.txtR2ID.Text, out R2ID)) {
                    MessageBox.Show("Invalid radio 2 ID!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    txtR2ID.Focus();
                    return;
                }
                if (!int.TryParse(this.txtR2RXID.Text, out R2RXID)) {
                    MessageBox.Show("Invalid radio 2 rx ID!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtR2RXID.Focus();
                    return;
                }
                if (!int.TryParse(this.txtILockPin.Text, out ILOCKPin)) {
                    MessageBox.Show("Invalid ILOCK PIN ID!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtILockPin.Focus();
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
        }
        private void btnCancel_Click(object sender, EventArgs e) {
            // The Cancel button's DialogResult is also set in the designer, so this matches what
            // the form does by default.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
