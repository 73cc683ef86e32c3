using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Edits a function-key message together with the two lines of the active SO2R scenario for
    /// that key (primary and secondary radio). The edited texts are in MessageText1,
    /// MessageTextSC1 and MessageTextSC2 after OK.
    /// </summary>
    public class FrmAdvancedCWMessage : Form
    {
        public string MessageText1 = string.Empty;
        public string MessageTextSC1 = string.Empty;
        public string MessageTextSC2 = string.Empty;

        private bool _focusOnScenario;
        private Label lbMessage;
        private Label lbSC1;
        private Label lbSC2;
        private TextBox txtMessage;
        private TextBox txtSC1;
        private TextBox txtSC2;
        private Button btnOK;
        private Button btnCancel;

        public FrmAdvancedCWMessage(string messageID, string messageText, string scenarioPrimary, string scenarioSecondary, int radioNumber, bool focusOnScenarioLine)
        {
            InitializeComponent();
            this.Text = string.Format("Message {0} (radio {1})", messageID, radioNumber);
            lbMessage.Text = messageID + ":";
            MessageText1 = messageText ?? string.Empty;
            MessageTextSC1 = scenarioPrimary ?? string.Empty;
            MessageTextSC2 = scenarioSecondary ?? string.Empty;
            txtMessage.Text = MessageText1;
            txtSC1.Text = MessageTextSC1;
            txtSC2.Text = MessageTextSC2;
            _focusOnScenario = focusOnScenarioLine;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            TextBox t = _focusOnScenario ? txtSC1 : txtMessage;
            t.Focus();
            t.SelectionStart = t.Text.Length;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            MessageText1 = txtMessage.Text;
            MessageTextSC1 = txtSC1.Text;
            MessageTextSC2 = txtSC2.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lbMessage = new Label();
            this.lbSC1 = new Label();
            this.lbSC2 = new Label();
            this.txtMessage = new TextBox();
            this.txtSC1 = new TextBox();
            this.txtSC2 = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            Label[] labels = { lbMessage, lbSC1, lbSC2 };
            TextBox[] boxes = { txtMessage, txtSC1, txtSC2 };
            string[] names = { "Message", "Scenario 1", "Scenario 2" };
            for (int i = 0; i < 3; i++)
            {
                labels[i].AutoSize = true;
                labels[i].Location = new Point(12, 15 + i * 28);
                labels[i].Name = "lb" + i;
                labels[i].Text = names[i] + ":";
                boxes[i].CharacterCasing = CharacterCasing.Upper;
                boxes[i].Location = new Point(90, 12 + i * 28);
                boxes[i].Name = "txt" + i;
                boxes[i].Size = new Size(400, 20);
                boxes[i].TabIndex = i;
            }
            this.btnOK.Location = new Point(334, 96);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(415, 96);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(502, 131);
            this.Controls.AddRange(labels);
            this.Controls.AddRange(boxes);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAdvancedCWMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
