using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// A message box whose text can be selected and copied (it may hold a link to the rules).
    /// </summary>
    public class FrmMessageBox : Form
    {
        private TextBox txtMessage;
        private Button btnOK;

        public FrmMessageBox(string message, string caption)
        {
            InitializeComponent();
            this.Text = caption;
            txtMessage.Text = (message ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            txtMessage.SelectionStart = 0;
        }

        private void InitializeComponent()
        {
            this.txtMessage = new TextBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMessage.BackColor = SystemColors.Window;
            this.txtMessage.Location = new Point(12, 12);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = ScrollBars.Vertical;
            this.txtMessage.Size = new Size(396, 150);
            this.txtMessage.TabStop = false;
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(333, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(420, 205);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
