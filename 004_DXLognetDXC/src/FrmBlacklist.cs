using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net.DXC
{
    /// <summary>
    /// Settings > Blacklisting: spots of these calls, or from these spotters, are not forwarded.
    /// Calls are separated by spaces; * stands for any characters, ? for one.
    /// </summary>
    public class FrmBlacklist : Form
    {
        public bool Blacklist => chkBlacklist.Checked;
        public string Calls => Words(txtCalls.Text);
        public string Spotters => Words(txtSpotters.Text);

        public FrmBlacklist(bool blacklist, string calls, string spotters)
        {
            InitializeComponent();
            chkBlacklist.Checked = blacklist;
            txtCalls.Text = calls;
            txtSpotters.Text = spotters;
        }

        private static string Words(string text)
        {
            return string.Join(" ", text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private CheckBox chkBlacklist;
        private Label lbCalls;
        private TextBox txtCalls;
        private Label lbSpotters;
        private TextBox txtSpotters;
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
            this.chkBlacklist = new CheckBox();
            this.lbCalls = new Label();
            this.txtCalls = new TextBox();
            this.lbSpotters = new Label();
            this.txtSpotters = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // chkBlacklist
            // 
            this.chkBlacklist.AutoSize = true;
            this.chkBlacklist.Location = new Point(12, 12);
            this.chkBlacklist.Name = "chkBlacklist";
            this.chkBlacklist.TabIndex = 0;
            this.chkBlacklist.Text = "Blacklisting enabled";
            this.chkBlacklist.UseVisualStyleBackColor = true;
            // 
            // lbCalls
            // 
            this.lbCalls.AutoSize = true;
            this.lbCalls.Location = new Point(12, 40);
            this.lbCalls.Name = "lbCalls";
            this.lbCalls.Text = "Calls (e.g. K1ABC DL*):";
            // 
            // txtCalls
            // 
            this.txtCalls.CharacterCasing = CharacterCasing.Upper;
            this.txtCalls.Location = new Point(12, 56);
            this.txtCalls.Multiline = true;
            this.txtCalls.Name = "txtCalls";
            this.txtCalls.Size = new Size(360, 60);
            this.txtCalls.TabIndex = 1;
            // 
            // lbSpotters
            // 
            this.lbSpotters.AutoSize = true;
            this.lbSpotters.Location = new Point(12, 124);
            this.lbSpotters.Name = "lbSpotters";
            this.lbSpotters.Text = "Spotters (e.g. OH2??? W1AW):";
            // 
            // txtSpotters
            // 
            this.txtSpotters.CharacterCasing = CharacterCasing.Upper;
            this.txtSpotters.Location = new Point(12, 140);
            this.txtSpotters.Multiline = true;
            this.txtSpotters.Name = "txtSpotters";
            this.txtSpotters.Size = new Size(360, 60);
            this.txtSpotters.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(216, 212);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 212);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FrmBlacklist
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(384, 247);
            this.Controls.Add(this.chkBlacklist);
            this.Controls.Add(this.lbCalls);
            this.Controls.Add(this.txtCalls);
            this.Controls.Add(this.lbSpotters);
            this.Controls.Add(this.txtSpotters);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBlacklist";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Blacklisting";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
