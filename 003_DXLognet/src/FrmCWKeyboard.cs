using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Keyboard sending: in CW each typed character goes to the keyer at once; in the digital
    /// modes the line goes to the radio's MMVARI window on Enter. Esc stops sending and closes.
    /// </summary>
    public class FrmCWKeyboard : Form
    {
        private FrmMain _mainForm;
        private string _mode;
        private int _radioNumber;
        private bool _remapKeys;
        private TextBox txtSent;
        private TextBox txtInput;

        public FrmCWKeyboard(FrmMain mainForm, string mode, int radioNumber, bool remapKeys)
        {
            _mainForm = mainForm;
            _mode = mode ?? "CW";
            _radioNumber = radioNumber;
            _remapKeys = remapKeys;
            InitializeComponent();
            this.Text = string.Format("Keyboard {0} - radio {1} (Esc closes)", _mode, _radioNumber);
        }

        private bool IsCW
        {
            get { return _mode == "CW"; }
        }

        private void Send(string text)
        {
            if (text == string.Empty) return;
            if (IsCW)
                _mainForm.SendCW("KEYBOARD", text, _radioNumber, false);
            else
                _mainForm.SendDigiMsg("KEYBOARD", _mainForm.GetMMVARIForm(_radioNumber), text, true);
            txtSent.AppendText(text);
        }

        private void txtInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!IsCW || char.IsControl(e.KeyChar)) return;
            Send(char.ToUpperInvariant(e.KeyChar).ToString());
            e.Handled = true;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Escape:
                    _mainForm.EscStopKeying();
                    this.Close();
                    return true;
                case Keys.Return:
                    if (!IsCW)
                    {
                        Send(txtInput.Text + " ");
                        txtInput.Clear();
                    }
                    else
                    {
                        Send(" ");
                    }
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void InitializeComponent()
        {
            this.txtSent = new TextBox();
            this.txtInput = new TextBox();
            this.SuspendLayout();
            this.txtSent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSent.Location = new Point(12, 12);
            this.txtSent.Name = "txtSent";
            this.txtSent.ReadOnly = true;
            this.txtSent.Size = new Size(420, 20);
            this.txtSent.TabStop = false;
            this.txtInput.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtInput.CharacterCasing = CharacterCasing.Upper;
            this.txtInput.Location = new Point(12, 40);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new Size(420, 20);
            this.txtInput.TabIndex = 0;
            this.txtInput.KeyPress += new KeyPressEventHandler(this.txtInput_KeyPress);
            this.ClientSize = new Size(444, 72);
            this.Controls.Add(this.txtSent);
            this.Controls.Add(this.txtInput);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCWKeyboard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
