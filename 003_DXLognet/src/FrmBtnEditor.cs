using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Edits one button of the digital-mode button grid: label, font size, bold, back and text
    /// colours, and whether the font style goes to all buttons. mmb is the edited copy; the
    /// caller takes it over after OK.
    /// </summary>
    public class FrmBtnEditor : Form
    {
        public DigiButton mmb;

        private Label lbLabel;
        private TextBox txtLabel;
        private Label lbFontSize;
        private NumericUpDown numFontSize;
        private CheckBox chkBold;
        private CheckBox chkApplyToAll;
        private Button btnBackColor;
        private Button btnTextColor;
        private Button btnPreview;
        private Button btnOK;
        private Button btnCancel;

        public FrmBtnEditor(DigiButton button)
        {
            mmb = button.Clone();
            InitializeComponent();
            this.Text = "Button " + mmb.LabelName;
            txtLabel.Text = mmb.LabelText;
            numFontSize.Value = Math.Max(numFontSize.Minimum, Math.Min(numFontSize.Maximum, (decimal)mmb.FontSize));
            chkBold.Checked = mmb.BoldFont;
            chkApplyToAll.Checked = mmb.ApplyFontStyleToAll;
            ShowPreview();
        }

        private void ShowPreview()
        {
            btnPreview.Text = txtLabel.Text;
            btnPreview.BackColor = mmb.BackColor;
            btnPreview.ForeColor = mmb.TextColor;
            btnPreview.Font = new Font(btnPreview.Font.FontFamily, (float)numFontSize.Value, chkBold.Checked ? FontStyle.Bold : FontStyle.Regular);
        }

        private Color PickColor(Color color)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = color;
                return cd.ShowDialog(this) == DialogResult.OK ? cd.Color : color;
            }
        }

        private void btnBackColor_Click(object sender, EventArgs e)
        {
            mmb.BackColor = PickColor(mmb.BackColor);
            ShowPreview();
        }

        private void btnTextColor_Click(object sender, EventArgs e)
        {
            mmb.TextColor = PickColor(mmb.TextColor);
            ShowPreview();
        }

        private void changed(object sender, EventArgs e)
        {
            ShowPreview();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            mmb.LabelText = txtLabel.Text;
            mmb.FontSize = (float)numFontSize.Value;
            mmb.BoldFont = chkBold.Checked;
            mmb.ApplyFontStyleToAll = chkApplyToAll.Checked;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lbLabel = new Label();
            this.txtLabel = new TextBox();
            this.lbFontSize = new Label();
            this.numFontSize = new NumericUpDown();
            this.chkBold = new CheckBox();
            this.chkApplyToAll = new CheckBox();
            this.btnBackColor = new Button();
            this.btnTextColor = new Button();
            this.btnPreview = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numFontSize)).BeginInit();
            this.SuspendLayout();
            this.lbLabel.AutoSize = true;
            this.lbLabel.Location = new Point(12, 15);
            this.lbLabel.Text = "Label:";
            this.txtLabel.Location = new Point(90, 12);
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new Size(160, 20);
            this.txtLabel.TabIndex = 0;
            this.txtLabel.TextChanged += new EventHandler(this.changed);
            this.lbFontSize.AutoSize = true;
            this.lbFontSize.Location = new Point(12, 43);
            this.lbFontSize.Text = "Font size:";
            this.numFontSize.DecimalPlaces = 2;
            this.numFontSize.Location = new Point(90, 40);
            this.numFontSize.Minimum = 6;
            this.numFontSize.Maximum = 24;
            this.numFontSize.Name = "numFontSize";
            this.numFontSize.Size = new Size(60, 20);
            this.numFontSize.TabIndex = 1;
            this.numFontSize.ValueChanged += new EventHandler(this.changed);
            this.chkBold.AutoSize = true;
            this.chkBold.Location = new Point(165, 41);
            this.chkBold.Name = "chkBold";
            this.chkBold.TabIndex = 2;
            this.chkBold.Text = "Bold";
            this.chkBold.CheckedChanged += new EventHandler(this.changed);
            this.btnBackColor.Location = new Point(12, 70);
            this.btnBackColor.Name = "btnBackColor";
            this.btnBackColor.Size = new Size(115, 23);
            this.btnBackColor.TabIndex = 3;
            this.btnBackColor.Text = "Back color...";
            this.btnBackColor.Click += new EventHandler(this.btnBackColor_Click);
            this.btnTextColor.Location = new Point(135, 70);
            this.btnTextColor.Name = "btnTextColor";
            this.btnTextColor.Size = new Size(115, 23);
            this.btnTextColor.TabIndex = 4;
            this.btnTextColor.Text = "Text color...";
            this.btnTextColor.Click += new EventHandler(this.btnTextColor_Click);
            this.chkApplyToAll.AutoSize = true;
            this.chkApplyToAll.Location = new Point(12, 102);
            this.chkApplyToAll.Name = "chkApplyToAll";
            this.chkApplyToAll.TabIndex = 5;
            this.chkApplyToAll.Text = "Apply font style to all buttons";
            this.btnPreview.Location = new Point(12, 130);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new Size(238, 30);
            this.btnPreview.TabStop = false;
            this.btnOK.Location = new Point(94, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(175, 170);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(262, 205);
            this.Controls.AddRange(new Control[] { lbLabel, txtLabel, lbFontSize, numFontSize, chkBold, btnBackColor, btnTextColor, chkApplyToAll, btnPreview, btnOK, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBtnEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.numFontSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
