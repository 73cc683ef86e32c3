using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net.DXC
{
    /// <summary>
    /// "Track station": the station ID (as set in that station's network settings) whose status
    /// retunes the tab's skimmer; empty for none.
    /// </summary>
    public class FrmStation : Form
    {
        public string StationID => txtStationID.Text.Trim();

        public FrmStation(string stationID)
        {
            InitializeComponent();
            txtStationID.Text = stationID;
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Label lbStationID;
        private TextBox txtStationID;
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
            this.lbStationID = new Label();
            this.txtStationID = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lbStationID
            // 
            this.lbStationID.AutoSize = true;
            this.lbStationID.Location = new Point(12, 15);
            this.lbStationID.Name = "lbStationID";
            this.lbStationID.Text = "Station ID:";
            // 
            // txtStationID
            // 
            this.txtStationID.CharacterCasing = CharacterCasing.Upper;
            this.txtStationID.Location = new Point(80, 12);
            this.txtStationID.MaxLength = 15;
            this.txtStationID.Name = "txtStationID";
            this.txtStationID.Size = new Size(150, 20);
            this.txtStationID.TabIndex = 0;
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
            // FrmStation
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(242, 80);
            this.Controls.Add(this.lbStationID);
            this.Controls.Add(this.txtStationID);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmStation";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Track station";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
