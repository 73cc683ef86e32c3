using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Asks for the split (transmit) frequency of the focused radio in kHz. SelectedFrequency is
    /// the value after OK; 0 (or an empty box) means split off.
    /// </summary>
    public class FrmSplitFrequency : Form
    {
        public decimal SelectedFrequency = 0;

        private FrmMain _mainForm;
        private Label lbFrequency;
        private TextBox txtFrequency;
        private Button btnOK;
        private Button btnCancel;

        public FrmSplitFrequency(FrmMain mainForm)
        {
            _mainForm = mainForm;
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string text = txtFrequency.Text.Trim().Replace(',', '.');
            decimal freq = 0;
            if (text != string.Empty && (!decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out freq) || freq < 0))
            {
                MessageBox.Show(_mainForm?.GetRes("INVALID_FREQUENCY") ?? "Invalid frequency.", _mainForm?.GetRes("ERROR_TITLE") ?? "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtFrequency.Focus();
                txtFrequency.SelectAll();
                return;
            }
            SelectedFrequency = freq;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lbFrequency = new Label();
            this.txtFrequency = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lbFrequency.AutoSize = true;
            this.lbFrequency.Location = new Point(12, 15);
            this.lbFrequency.Name = "lbFrequency";
            this.lbFrequency.Text = "Split frequency (kHz, 0 = off):";
            this.txtFrequency.Location = new Point(175, 12);
            this.txtFrequency.Name = "txtFrequency";
            this.txtFrequency.Size = new Size(90, 20);
            this.txtFrequency.TabIndex = 0;
            this.btnOK.Location = new Point(109, 44);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(190, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(277, 78);
            this.Controls.AddRange(new Control[] { this.lbFrequency, this.txtFrequency, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSplitFrequency";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Split";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
