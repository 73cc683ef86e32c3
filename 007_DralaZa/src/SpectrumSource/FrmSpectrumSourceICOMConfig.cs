/*
 * Edits the ICOM spectrum settings in the shared radio configuration table: the CENTER or SCROLL-F
 * display mode, whether the width follows the bandmap zoom or stays fixed, the fixed width, the
 * edge set and automatic REF level. The constructor fills both combo boxes, loads the stored
 * values through GetValue and enables the controls to match the mode. The CheckedChanged handlers
 * keep that pairing current as the user clicks: checking either mode clears the other, and the two
 * width boxes mirror each other. OK writes every value back with SetValue and closes, while Cancel
 * closes through its DialogResult without writing.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace DralaZa.SpectrumSource
{
    public class FrmSpectrumSourceICOMConfig : FrmSpectrumSourceConfig
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkChangeBandwidth;
        private System.Windows.Forms.GroupBox gbSpectrumDisplayControl;
        private System.Windows.Forms.CheckBox chkFixedMode;
        private System.Windows.Forms.CheckBox chkCenteredMode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkFixedBandwidth;
        private System.Windows.Forms.ComboBox cmbBandwidth;
        private System.Windows.Forms.ComboBox cmbEdgeset;
        private System.Windows.Forms.CheckBox chkAutoRefLevel;


        public FrmSpectrumSourceICOMConfig(Hashtable radioConfig, CATCommon radio, int vfo)
            : base()
        {
            InitializeComponent();
            RadioConfig = radioConfig;
            Vfo = vfo;
            // These assignments run after InitializeComponent has wired the handlers, so they fire
            // them; if both modes were stored as true, setting FixedMode unchecks CenteredMode,
            // leaving fixed mode in effect.
            chkCenteredMode.Checked = GetValue("Spectrum_ICOM_CenteredMode", false);
            chkFixedMode.Checked = GetValue("Spectrum_ICOM_FixedMode", false);
            // Edge sets 1 to 4 are added as boxed ints, so the int returned by GetValue selects
            // the matching item by value.
            for (int i = 1; i < 5; i++)
            {
                cmbEdgeset.Items.Add(i);
            }
            cmbEdgeset.SelectedItem = GetValue("Spectrum_ICOM_Edgeset", 4);
            chkAutoRefLevel.Checked = GetValue("Spectrum_ICOM_AutoRefLevel", false);
            int[] values = { 5, 10, 20, 25, 50, 100, 200 };
            for (int i = 0; i < values.Length; i++)
            {
                cmbBandwidth.Items.Add(values[i]);
            }

            cmbBandwidth.SelectedItem = GetValue("Spectrum_ICOM_Bandwidth", 25);
            chkChangeBandwidth.Checked = GetValue("Spectrum_ICOM_ChangeBandwidth", true);
            // Follow-zoom firing its handler has already set this box to the same inverse value,
            // so this assignment raises no further change event.
            chkFixedBandwidth.Checked = !chkChangeBandwidth.Checked;
            // Centered mode turns the width controls off and the edge set and REF level on, fixed
            // mode turns everything on, and neither mode turns everything off; the two mode
            // handlers apply the same table.
            if (chkCenteredMode.Checked)
            {
                chkChangeBandwidth.Enabled = false;
                chkFixedBandwidth.Enabled = false;
                cmbBandwidth.Enabled = false;
                cmbEdgeset.Enabled = true;
                chkAutoRefLevel.Enabled = true;
            }
            else if (chkFixedMode.Checked)
            {
                chkChangeBandwidth.Enabled = true;
                chkFixedBandwidth.Enabled = true;
                cmbBandwidth.Enabled = true;
                cmbEdgeset.Enabled = true;
                chkAutoRefLevel.Enabled = true;
            }
            else
            {
                chkChangeBandwidth.Enabled = false;
                chkFixedBandwidth.Enabled = false;
                cmbBandwidth.Enabled = false;
                cmbEdgeset.Enabled = false;
                chkAutoRefLevel.Enabled = false;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            SetValue("Spectrum_ICOM_CenteredMode", chkCenteredMode.Checked);
            SetValue("Spectrum_ICOM_FixedMode", chkFixedMode.Checked);
            SetValue("Spectrum_ICOM_ChangeBandwidth", chkChangeBandwidth.Checked);
            // Edge set and width are stored as the text of the selected number, e.g. 25 becomes
            // "25", while the other settings are stored as bools.
            SetValue("Spectrum_ICOM_Edgeset", cmbEdgeset.SelectedItem.ToString());
            SetValue("Spectrum_ICOM_Bandwidth", cmbBandwidth.SelectedItem.ToString());
            SetValue("Spectrum_ICOM_AutoRefLevel", chkAutoRefLevel.Checked);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Checking CENTER clears SCROLL-F, whose handler then sees CENTER still checked and
        /// changes nothing, before the centered enable states are applied; unchecking CENTER
        /// disables everything only when SCROLL-F is also off.
        /// </summary>
        private void chkCenteredMode_CheckedChanged(object sender, EventArgs e)
        {
            if (chkCenteredMode.Checked)
            {
                chkFixedMode.Checked = false;
                chkChangeBandwidth.Enabled = false;
                chkFixedBandwidth.Enabled = false;
                cmbBandwidth.Enabled = false;
                cmbEdgeset.Enabled = true;
                chkAutoRefLevel.Enabled = true;
            }
            if (!chkCenteredMode.Checked && !chkFixedMode.Checked)
            {
                chkChangeBandwidth.Enabled = false;
                chkFixedBandwidth.Enabled = false;
                cmbBandwidth.Enabled = false;
                cmbEdgeset.Enabled = false;
                chkAutoRefLevel.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors the centered handler: checking SCROLL-F clears CENTER and enables every width,
        /// edge-set and REF control.
        /// </summary>
        private void chkFixedMode_CheckedChanged(object sender, EventArgs e)
        {
            if (chkFixedMode.Checked)
            {
                chkCenteredMode.Checked = false;
                chkChangeBandwidth.Enabled = true;
                chkFixedBandwidth.Enabled = true;
                cmbBandwidth.Enabled = true;
                cmbEdgeset.Enabled = true;
                chkAutoRefLevel.Enabled = true;
            }
            if (!chkCenteredMode.Checked && !chkFixedMode.Checked)
            {
                chkChangeBandwidth.Enabled = false;
                chkFixedBandwidth.Enabled = false;
                cmbBandwidth.Enabled = false;
                cmbEdgeset.Enabled = false;
                chkAutoRefLevel.Enabled = false;
            }
        }

        /// <summary>
        /// Setting the partner fires its handler, which writes back the value this box already has,
        /// so the pair settles after one round; e.g. unchecking follow-zoom checks fixed width,
        /// whose handler sets follow-zoom to false again without raising a new event.
        /// </summary>
        private void chkChangeBandwidth_CheckedChanged(object sender, EventArgs e)
        {
            chkFixedBandwidth.Checked = !chkChangeBandwidth.Checked;
        }

        private void chkFixedBandwidth_CheckedChanged(object sender, EventArgs e)
        {
            chkChangeBandwidth.Checked = !chkFixedBandwidth.Checked;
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
            this.chkAutoRefLevel = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkFixedBandwidth = new System.Windows.Forms.CheckBox();
            this.cmbBandwidth = new System.Windows.Forms.ComboBox();
            this.chkFixedMode = new System.Windows.Forms.CheckBox();
            this.chkCenteredMode = new System.Windows.Forms.CheckBox();
            this.chkChangeBandwidth = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbEdgeset = new System.Windows.Forms.ComboBox();
            this.gbSpectrumDisplayControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(15, 169);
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
            this.btnCancel.Location = new System.Drawing.Point(127, 169);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbSpectrumDisplayControl
            // 
            this.gbSpectrumDisplayControl.Controls.Add(this.chkAutoRefLevel);
            this.gbSpectrumDisplayControl.Controls.Add(this.label1);
            this.gbSpectrumDisplayControl.Controls.Add(this.chkFixedBandwidth);
            this.gbSpectrumDisplayControl.Controls.Add(this.cmbBandwidth);
            this.gbSpectrumDisplayControl.Controls.Add(this.chkFixedMode);
            this.gbSpectrumDisplayControl.Controls.Add(this.chkCenteredMode);
            this.gbSpectrumDisplayControl.Controls.Add(this.chkChangeBandwidth);
            this.gbSpectrumDisplayControl.Location = new System.Drawing.Point(12, 12);
            this.gbSpectrumDisplayControl.Name = "gbSpectrumDisplayControl";
            this.gbSpectrumDisplayControl.Size = new System.Drawing.Size(371, 115);
            this.gbSpectrumDisplayControl.TabIndex = 6;
            this.gbSpectrumDisplayControl.TabStop = false;
            this.gbSpectrumDisplayControl.Text = "Spectrum display control";
            // 
            // chkAutoRefLevel
            // 
            this.chkAutoRefLevel.AutoSize = true;
            this.chkAutoRefLevel.Location = new System.Drawing.Point(217, 84);
            this.chkAutoRefLevel.Name = "chkAutoRefLevel";
            this.chkAutoRefLevel.Size = new System.Drawing.Size(128, 17);
            this.chkAutoRefLevel.TabIndex = 10;
            this.chkAutoRefLevel.Text = "Auto-adjust REF level";
            this.chkAutoRefLevel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(160, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "kHz";
            // 
            // chkFixedBandwidth
            // 
            this.chkFixedBandwidth.AutoSize = true;
            this.chkFixedBandwidth.Location = new System.Drawing.Point(16, 84);
            this.chkFixedBandwidth.Name = "chkFixedBandwidth";
            this.chkFixedBandwidth.Size = new System.Drawing.Size(79, 17);
            this.chkFixedBandwidth.TabIndex = 8;
            this.chkFixedBandwidth.Text = "Fixed width";
            this.chkFixedBandwidth.UseVisualStyleBackColor = true;
            this.chkFixedBandwidth.CheckedChanged += new System.EventHandler(this.chkFixedBandwidth_CheckedChanged);
            // 
            // cmbBandwidth
            // 
            this.cmbBandwidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBandwidth.Location = new System.Drawing.Point(96, 81);
            this.cmbBandwidth.Name = "cmbBandwidth";
            this.cmbBandwidth.Size = new System.Drawing.Size(59, 21);
            this.cmbBandwidth.TabIndex = 7;
            // 
            // chkFixedMode
            // 
            this.chkFixedMode.AutoSize = true;
            this.chkFixedMode.Location = new System.Drawing.Point(16, 19);
            this.chkFixedMode.Name = "chkFixedMode";
            this.chkFixedMode.Size = new System.Drawing.Size(142, 17);
            this.chkFixedMode.TabIndex = 5;
            this.chkFixedMode.Text = "Force SCROLL-F display";
            this.chkFixedMode.UseVisualStyleBackColor = true;
            this.chkFixedMode.CheckedChanged += new System.EventHandler(this.chkFixedMode_CheckedChanged);
            // 
            // chkCenteredMode
            // 
            this.chkCenteredMode.AutoSize = true;
            this.chkCenteredMode.Location = new System.Drawing.Point(217, 19);
            this.chkCenteredMode.Name = "chkCenteredMode";
            this.chkCenteredMode.Size = new System.Drawing.Size(135, 17);
            this.chkCenteredMode.TabIndex = 4;
            this.chkCenteredMode.Text = "Force CENTER display";
            this.chkCenteredMode.UseVisualStyleBackColor = true;
            this.chkCenteredMode.CheckedChanged += new System.EventHandler(this.chkCenteredMode_CheckedChanged);
            // 
            // chkChangeBandwidth
            // 
            this.chkChangeBandwidth.AutoSize = true;
            this.chkChangeBandwidth.Location = new System.Drawing.Point(16, 51);
            this.chkChangeBandwidth.Name = "chkChangeBandwidth";
            this.chkChangeBandwidth.Size = new System.Drawing.Size(164, 17);
            this.chkChangeBandwidth.TabIndex = 2;
            this.chkChangeBandwidth.Text = "Width follows bandmap zoom";
            this.chkChangeBandwidth.UseVisualStyleBackColor = true;
            this.chkChangeBandwidth.CheckedChanged += new System.EventHandler(this.chkChangeBandwidth_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(24, 136);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Use edge set";
            // 
            // cmbEdgeset
            // 
            this.cmbEdgeset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEdgeset.FormattingEnabled = true;
            this.cmbEdgeset.Location = new System.Drawing.Point(100, 133);
            this.cmbEdgeset.Name = "cmbEdgeset";
            this.cmbEdgeset.Size = new System.Drawing.Size(49, 21);
            this.cmbEdgeset.TabIndex = 6;
            // 
            // FrmSpectrumSourceICOMConfig
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(404, 206);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.gbSpectrumDisplayControl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cmbEdgeset);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSpectrumSourceICOMConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ICOM CI-V Spectrum Configuration";
            this.gbSpectrumDisplayControl.ResumeLayout(false);
            this.gbSpectrumDisplayControl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Disposes the designer container when disposing is true, then defers to the base form.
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
