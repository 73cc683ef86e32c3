namespace DXLog.net {
    partial class FrmAntennaServer {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbConfig = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtR2RXID = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtR1RXID = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtILockPin = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtR2ID = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtR1ID = new System.Windows.Forms.TextBox();
            this.lbIPAddress = new System.Windows.Forms.Label();
            this.txtIPAddress = new System.Windows.Forms.TextBox();
            this.gbConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkEnable
            // 
            this.chkEnable.AutoSize = true;
            this.chkEnable.Location = new System.Drawing.Point(13, 13);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(207, 17);
            this.chkEnable.TabIndex = 0;
            this.chkEnable.Text = "Enable antenna server communication";
            this.chkEnable.UseVisualStyleBackColor = true;
            this.chkEnable.CheckedChanged += new System.EventHandler(this.chkEnable_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(46, 225);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(145, 225);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbConfig
            // 
            this.gbConfig.Controls.Add(this.label5);
            this.gbConfig.Controls.Add(this.txtR2RXID);
            this.gbConfig.Controls.Add(this.label4);
            this.gbConfig.Controls.Add(this.txtR1RXID);
            this.gbConfig.Controls.Add(this.label3);
            this.gbConfig.Controls.Add(this.txtILockPin);
            this.gbConfig.Controls.Add(this.label2);
            this.gbConfig.Controls.Add(this.txtR2ID);
            this.gbConfig.Controls.Add(this.label1);
            this.gbConfig.Controls.Add(this.txtR1ID);
            this.gbConfig.Controls.Add(this.lbIPAddress);
            this.gbConfig.Controls.Add(this.txtIPAddress);
            this.gbConfig.Location = new System.Drawing.Point(12, 36);
            this.gbConfig.Name = "gbConfig";
            this.gbConfig.Size = new System.Drawing.Size(240, 183);
            this.gbConfig.TabIndex = 9;
            this.gbConfig.TabStop = false;
            this.gbConfig.Text = "Configuration";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(5, 126);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 20;
            this.label5.Text = "Radio 2 RX ID";
            // 
            // txtR2RXID
            // 
            this.txtR2RXID.Location = new System.Drawing.Point(87, 123);
            this.txtR2RXID.Name = "txtR2RXID";
            this.txtR2RXID.Size = new System.Drawing.Size(141, 20);
            this.txtR2RXID.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 74);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "Radio 1 RX ID";
            // 
            // txtR1RXID
            // 
            this.txtR1RXID.Location = new System.Drawing.Point(87, 71);
            this.txtR1RXID.Name = "txtR1RXID";
            this.txtR1RXID.Size = new System.Drawing.Size(141, 20);
            this.txtR1RXID.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 152);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "ILOCK pin";
            // 
            // txtILockPin
            // 
            this.txtILockPin.Location = new System.Drawing.Point(87, 149);
            this.txtILockPin.Name = "txtILockPin";
            this.txtILockPin.Size = new System.Drawing.Size(141, 20);
            this.txtILockPin.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Radio 2 ID";
            // 
            // txtR2ID
            // 
            this.txtR2ID.Location = new System.Drawing.Point(87, 97);
            this.txtR2ID.Name = "txtR2ID";
            this.txtR2ID.Size = new System.Drawing.Size(141, 20);
            this.txtR2ID.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Radio 1 ID";
            // 
            // txtR1ID
            // 
            this.txtR1ID.Location = new System.Drawing.Point(87, 45);
            this.txtR1ID.Name = "txtR1ID";
            this.txtR1ID.Size = new System.Drawing.Size(141, 20);
            this.txtR1ID.TabIndex = 2;
            // 
            // lbIPAddress
            // 
            this.lbIPAddress.AutoSize = true;
            this.lbIPAddress.Location = new System.Drawing.Point(4, 22);
            this.lbIPAddress.Name = "lbIPAddress";
            this.lbIPAddress.Size = new System.Drawing.Size(73, 13);
            this.lbIPAddress.TabIndex = 10;
            this.lbIPAddress.Text = "IP adress:Port";
            // 
            // txtIPAddress
            // 
            this.txtIPAddress.Location = new System.Drawing.Point(87, 19);
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.Size = new System.Drawing.Size(141, 20);
            this.txtIPAddress.TabIndex = 1;
            // 
            // FrmAntennaServer
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(274, 260);
            this.Controls.Add(this.gbConfig);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkEnable);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmAntennaServer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Antenna server configuration";
            this.gbConfig.ResumeLayout(false);
            this.gbConfig.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkEnable;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gbConfig;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtR2ID;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtR1ID;
        private System.Windows.Forms.Label lbIPAddress;
        private System.Windows.Forms.TextBox txtIPAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtILockPin;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtR2RXID;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtR1RXID;
    }
}
