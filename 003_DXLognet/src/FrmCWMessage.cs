using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Edits the text of one function-key message (F1..F7, INS, PLUS). MessageText holds the edited
    /// text after OK.
    /// </summary>
    public class FrmCWMessage : Form
    {
        public string MessageText = string.Empty;

        private Label lbMessage;
        private TextBox txtMessage;
        private Button btnOK;
        private Button btnCancel;

        public FrmCWMessage(string messageID, string messageText)
        {
            InitializeComponent();
            this.Text = "Message " + messageID;
            lbMessage.Text = messageID + ":";
            MessageText = messageText ?? string.Empty;
            txtMessage.Text = MessageText;
            txtMessage.SelectionStart = txtMessage.Text.Length;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            MessageText = txtMessage.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lbMessage = new Label();
            this.txtMessage = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lbMessage.AutoSize = true;
            this.lbMessage.Location = new Point(12, 15);
            this.lbMessage.Name = "lbMessage";
            this.txtMessage.CharacterCasing = CharacterCasing.Upper;
            this.txtMessage.Location = new Point(60, 12);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new Size(400, 20);
            this.txtMessage.TabIndex = 0;
            this.btnOK.Location = new Point(304, 44);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(385, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(472, 78);
            this.Controls.AddRange(new Control[] { this.lbMessage, this.txtMessage, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCWMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
