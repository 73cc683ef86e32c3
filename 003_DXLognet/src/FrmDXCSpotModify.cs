using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Corrects the callsign of a cluster spot; NewCallsign holds it after OK.
    /// </summary>
    public class FrmDXCSpotModify : Form
    {
        public string NewCallsign = string.Empty;

        private Label lbCallsign;
        private TextBox txtCallsign;
        private Button btnOK;
        private Button btnCancel;

        public FrmDXCSpotModify(string callsign)
        {
            InitializeComponent();
            NewCallsign = callsign ?? string.Empty;
            txtCallsign.Text = NewCallsign;
            txtCallsign.SelectAll();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty callsign is no spot: the dialog stays open.
            if (txtCallsign.Text.Trim() == string.Empty)
            {
                txtCallsign.Focus();
                return;
            }
            NewCallsign = txtCallsign.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lbCallsign = new Label();
            this.txtCallsign = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lbCallsign.AutoSize = true;
            this.lbCallsign.Location = new Point(12, 15);
            this.lbCallsign.Name = "lbCallsign";
            this.lbCallsign.Text = "Callsign:";
            this.txtCallsign.CharacterCasing = CharacterCasing.Upper;
            this.txtCallsign.Location = new Point(70, 12);
            this.txtCallsign.Name = "txtCallsign";
            this.txtCallsign.Size = new Size(160, 20);
            this.txtCallsign.TabIndex = 0;
            this.btnOK.Location = new Point(74, 44);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(155, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(242, 78);
            this.Controls.AddRange(new Control[] { this.lbCallsign, this.txtCallsign, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDXCSpotModify";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Modify spot";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
