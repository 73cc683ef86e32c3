using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net.DXC
{
    /// <summary>
    /// Settings > User data: the callsign the clusters are logged in with.
    /// </summary>
    public class FrmUserData : Form
    {
        public string Callsign => txtCallsign.Text.Trim();

        public FrmUserData(string callsign)
        {
            InitializeComponent();
            txtCallsign.Text = callsign;
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Label lbCallsign;
        private TextBox txtCallsign;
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
            this.lbCallsign = new Label();
            this.txtCallsign = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lbCallsign
            // 
            this.lbCallsign.AutoSize = true;
            this.lbCallsign.Location = new Point(12, 15);
            this.lbCallsign.Name = "lbCallsign";
            this.lbCallsign.Text = "Callsign:";
            // 
            // txtCallsign
            // 
            this.txtCallsign.CharacterCasing = CharacterCasing.Upper;
            this.txtCallsign.Location = new Point(80, 12);
            this.txtCallsign.Name = "txtCallsign";
            this.txtCallsign.Size = new Size(150, 20);
            this.txtCallsign.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(74, 45);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(155, 45);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FrmUserData
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(242, 80);
            this.Controls.Add(this.lbCallsign);
            this.Controls.Add(this.txtCallsign);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmUserData";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "User data";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
