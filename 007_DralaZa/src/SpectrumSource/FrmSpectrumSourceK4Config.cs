/*
 * Edits the K4 spectrum settings in the shared radio configuration table: whether the bandwidth
 * and the center frequency are changed, and the spectrum frame rate. The constructor reads the
 * three values through GetValue, OK stores them with SetValue and closes the form, and Cancel
 * closes it through its DialogResult without writing.
 */
using System.Windows.Forms;
using System.Collections;

namespace DralaZa.SpectrumSource
{
    public class FrmSpectrumSourceK4Config : FrmSpectrumSourceConfig
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkChangeBandwidth;
        private System.Windows.Forms.CheckBox chkChangeFrequency;
        private System.Windows.Forms.NumericUpDown nbFramesPerSecond;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbSpectrumDisplayControl;

        public FrmSpectrumSourceK4Config(Hashtable radioConfig, CATCommon radio, int vfo)
            : base()
        {
            InitializeComponent();
            RadioConfig = radioConfig;
            Vfo = vfo;
            chkChangeBandwidth.Checked = GetValue("Spectrum_K4_ChangeBandwidth", true);
            chkChangeFrequency.Checked = GetValue("Spectrum_K4_ChangeFrequency", false);
            // The spinner accepts only 1 to 30, as set in InitializeComponent, so a stored rate
            // outside that range makes the Value setter throw.
            nbFramesPerSecond.Value = GetValue("Spectrum_K4_FPS", 15);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            SetValue("Spectrum_K4_ChangeBandwidth", chkChangeBandwidth.Checked);
            SetValue("Spectrum_K4_ChangeFrequency", chkChangeFrequency.Checked);
            // The rate is stored as an int rather than the spinner's decimal.
            SetValue("Spectrum_K4_FPS", (int)nbFramesPerSecond.Value);
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {

        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbSpectrumDisplayControl = new System.Windows.Forms.GroupBox();
            this.chkChangeFrequency = new System.Windows.Forms.CheckBox();
            this.chkChangeBandwidth = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.nbFramesPerSecond = new System.Windows.Forms.NumericUpDown();
            this.gbSpectrumDisplayControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nbFramesPerSecond)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(30, 161);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(142, 161);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbSpectrumDisplayControl
            // 
            this.gbSpectrumDisplayControl.Controls.Add(this.chkChangeFrequency);
            this.gbSpectrumDisplayControl.Controls.Add(this.chkChangeBandwidth);
            this.gbSpectrumDisplayControl.Location = new System.Drawing.Point(24, 20);
            this.gbSpectrumDisplayControl.Name = "gbSpectrumDisplayControl";
            this.gbSpectrumDisplayControl.Size = new System.Drawing.Size(192, 89);
            this.gbSpectrumDisplayControl.TabIndex = 6;
            this.gbSpectrumDisplayControl.TabStop = false;
            this.gbSpectrumDisplayControl.Text = "Spectrum display control";
            // 
            // chkChangeFrequency
            // 
            this.chkChangeFrequency.AutoSize = true;
            this.chkChangeFrequency.Location = new System.Drawing.Point(16, 60);
            this.chkChangeFrequency.Name = "chkChangeFrequency";
            this.chkChangeFrequency.Size = new System.Drawing.Size(146, 17);
            this.chkChangeFrequency.TabIndex = 3;
            this.chkChangeFrequency.Text = "Change center frequency";
            this.chkChangeFrequency.UseVisualStyleBackColor = true;
            // 
            // chkChangeBandwidth
            // 
            this.chkChangeBandwidth.AutoSize = true;
            this.chkChangeBandwidth.Location = new System.Drawing.Point(16, 27);
            this.chkChangeBandwidth.Name = "chkChangeBandwidth";
            this.chkChangeBandwidth.Size = new System.Drawing.Size(115, 17);
            this.chkChangeBandwidth.TabIndex = 2;
            this.chkChangeBandwidth.Text = "Change bandwidth";
            this.chkChangeBandwidth.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(47, 124);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Frames per second";
            // 
            // nbFramesPerSecond
            // 
            this.nbFramesPerSecond.Location = new System.Drawing.Point(150, 122);
            this.nbFramesPerSecond.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nbFramesPerSecond.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nbFramesPerSecond.Name = "nbFramesPerSecond";
            this.nbFramesPerSecond.Size = new System.Drawing.Size(36, 20);
            this.nbFramesPerSecond.TabIndex = 4;
            this.nbFramesPerSecond.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // FrmSpectrumSourceK4Config
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(254, 205);
            this.Controls.Add(this.gbSpectrumDisplayControl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nbFramesPerSecond);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSpectrumSourceK4Config";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "K4 Spectrum Configuration";
            this.gbSpectrumDisplayControl.ResumeLayout(false);
            this.gbSpectrumDisplayControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nbFramesPerSecond)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
    }
}
