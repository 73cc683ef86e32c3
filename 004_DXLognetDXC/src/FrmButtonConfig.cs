using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net.DXC
{
    /// <summary>
    /// Right click on a command button: its label and the command it sends to the cluster.
    /// </summary>
    public class FrmButtonConfig : Form
    {
        public string ButtonLabel => txtLabel.Text;
        public string ButtonCommand => txtCommand.Text;

        public FrmButtonConfig(string buttonLabel, string buttonCommand)
        {
            InitializeComponent();
            txtLabel.Text = buttonLabel;
            txtCommand.Text = buttonCommand;
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Label lbLabel;
        private TextBox txtLabel;
        private Label lbCommand;
        private TextBox txtCommand;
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
            this.lbLabel = new Label();
            this.txtLabel = new TextBox();
            this.lbCommand = new Label();
            this.txtCommand = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lbLabel
            // 
            this.lbLabel.AutoSize = true;
            this.lbLabel.Location = new Point(12, 15);
            this.lbLabel.Name = "lbLabel";
            this.lbLabel.Text = "Label:";
            // 
            // txtLabel
            // 
            this.txtLabel.Location = new Point(80, 12);
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new Size(230, 20);
            this.txtLabel.TabIndex = 0;
            // 
            // lbCommand
            // 
            this.lbCommand.AutoSize = true;
            this.lbCommand.Location = new Point(12, 41);
            this.lbCommand.Name = "lbCommand";
            this.lbCommand.Text = "Command:";
            // 
            // txtCommand
            // 
            this.txtCommand.Location = new Point(80, 38);
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.Size = new Size(230, 20);
            this.txtCommand.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(154, 71);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(235, 71);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FrmButtonConfig
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(322, 106);
            this.Controls.Add(this.lbLabel);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.lbCommand);
            this.Controls.Add(this.txtCommand);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmButtonConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Command button";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
