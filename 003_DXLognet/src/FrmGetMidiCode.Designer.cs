namespace DXLog.net
{
    partial class FrmGetMidiCode
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lbMsg;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblDeviceName;
        private System.Windows.Forms.Label lblMidiMessageType;
        private System.Windows.Forms.Label lblChannel;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.Label lblVelocity;
        private System.Windows.Forms.Label lblVelocityValue;
        private System.Windows.Forms.Label lblNoteValue;
        private System.Windows.Forms.Label lblChannelValue;
        private System.Windows.Forms.Label lblMidiMessageTypeValue;
        private System.Windows.Forms.Label lblDeviceNameValue;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblControllerValue;
        private System.Windows.Forms.Label lblController;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGetMidiCode));
            this.lbMsg = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblDeviceName = new System.Windows.Forms.Label();
            this.lblMidiMessageType = new System.Windows.Forms.Label();
            this.lblChannel = new System.Windows.Forms.Label();
            this.lblNote = new System.Windows.Forms.Label();
            this.lblVelocity = new System.Windows.Forms.Label();
            this.lblVelocityValue = new System.Windows.Forms.Label();
            this.lblNoteValue = new System.Windows.Forms.Label();
            this.lblChannelValue = new System.Windows.Forms.Label();
            this.lblMidiMessageTypeValue = new System.Windows.Forms.Label();
            this.lblDeviceNameValue = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblControllerValue = new System.Windows.Forms.Label();
            this.lblController = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbMsg
            // 
            resources.ApplyResources(this.lbMsg, "lbMsg");
            this.lbMsg.Name = "lbMsg";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.CausesValidation = false;
            this.btnOK.Name = "btnOK";
            this.btnOK.TabStop = false;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblDeviceName
            // 
            resources.ApplyResources(this.lblDeviceName, "lblDeviceName");
            this.lblDeviceName.Name = "lblDeviceName";
            // 
            // lblMidiMessageType
            // 
            resources.ApplyResources(this.lblMidiMessageType, "lblMidiMessageType");
            this.lblMidiMessageType.Name = "lblMidiMessageType";
            // 
            // lblChannel
            // 
            resources.ApplyResources(this.lblChannel, "lblChannel");
            this.lblChannel.Name = "lblChannel";
            // 
            // lblNote
            // 
            resources.ApplyResources(this.lblNote, "lblNote");
            this.lblNote.Name = "lblNote";
            // 
            // lblVelocity
            // 
            resources.ApplyResources(this.lblVelocity, "lblVelocity");
            this.lblVelocity.Name = "lblVelocity";
            // 
            // lblVelocityValue
            // 
            resources.ApplyResources(this.lblVelocityValue, "lblVelocityValue");
            this.lblVelocityValue.Name = "lblVelocityValue";
            // 
            // lblNoteValue
            // 
            resources.ApplyResources(this.lblNoteValue, "lblNoteValue");
            this.lblNoteValue.Name = "lblNoteValue";
            // 
            // lblChannelValue
            // 
            resources.ApplyResources(this.lblChannelValue, "lblChannelValue");
            this.lblChannelValue.Name = "lblChannelValue";
            // 
            // lblMidiMessageTypeValue
            // 
            resources.ApplyResources(this.lblMidiMessageTypeValue, "lblMidiMessageTypeValue");
            this.lblMidiMessageTypeValue.Name = "lblMidiMessageTypeValue";
            // 
            // lblDeviceNameValue
            // 
            resources.ApplyResources(this.lblDeviceNameValue, "lblDeviceNameValue");
            this.lblDeviceNameValue.Name = "lblDeviceNameValue";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabStop = false;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblControllerValue
            // 
            resources.ApplyResources(this.lblControllerValue, "lblControllerValue");
            this.lblControllerValue.Name = "lblControllerValue";
            // 
            // lblController
            // 
            resources.ApplyResources(this.lblController, "lblController");
            this.lblController.Name = "lblController";
            // 
            // FrmGetMidiCode
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lblControllerValue);
            this.Controls.Add(this.lblController);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblVelocityValue);
            this.Controls.Add(this.lblNoteValue);
            this.Controls.Add(this.lblChannelValue);
            this.Controls.Add(this.lblMidiMessageTypeValue);
            this.Controls.Add(this.lblDeviceNameValue);
            this.Controls.Add(this.lblVelocity);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.lblChannel);
            this.Controls.Add(this.lblMidiMessageType);
            this.Controls.Add(this.lblDeviceName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmGetMidiCode";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
