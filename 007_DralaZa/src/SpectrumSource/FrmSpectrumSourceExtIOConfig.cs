/*
 * Edits the ExtIO spectrum settings kept in the shared radio configuration table: the path of an
 * ExtIO DLL and whether the device listens to RF or to the radio's IF. The constructor loads both
 * values through the base class's GetValue, the browse button fills the text box from a file
 * dialog, and the OK handler writes both back with SetValue. Because the OK button carries
 * DialogResult.OK, the dialog closes after its handler runs, while Cancel closes it without
 * writing anything.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace DralaZa.SpectrumSource
{
    public class FrmSpectrumSourceExtIOConfig : FrmSpectrumSourceConfig
    {
        /// <summary>
        /// Holds the last browsed path, or null after a cancelled browse; the OK handler saves the
        /// text box rather than this field, so cancelling a browse leaves the shown path in place.
        /// </summary>
        private string ExtIODLLFilename;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton rbListenRF;
        private System.Windows.Forms.RadioButton rbListenIF;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button bnChooseExtIODLLFile;
        private System.Windows.Forms.TextBox tbExtIODLLFilename;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCANCEL;

        public FrmSpectrumSourceExtIOConfig()
        {
            InitializeComponent();
        }

        public FrmSpectrumSourceExtIOConfig(Hashtable radioConfig, CATCommon radio, int vfo)
            : base()
        {
            InitializeComponent();
            RadioConfig = radioConfig;
            Vfo = vfo;
            tbExtIODLLFilename.Text = GetValue("Spectrum_ExtIO_DLLFilename", "");
            // IF listening is offered only when a radio is given and reports IF output; otherwise
            // the stored choice is ignored, RF is forced on and the IF button is disabled.
            if (radio != null && radio.HasIFOut())
            {
                rbListenRF.Checked = GetValue("Spectrum_ExtIO_ListenRF", true);
                rbListenIF.Checked = !rbListenRF.Checked;
            }
            else
            {
                rbListenRF.Checked = true;
                rbListenIF.Checked = false;
                rbListenIF.Enabled = false;
            }
        }

        private void bnChooseExtIOdllFile_Click(object sender, System.EventArgs e)
        {
            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                // nb DLLs typically will be in CYRETEC +'s ExtIOdll folder, but guess!!
                openFileDialog1.InitialDirectory = @"c:\Program Files (x86)\CYRETEC Logger+\EXTIOdlls";
                openFileDialog1.Filter = "DLL files (*.dll)|*.dll|All files (*.*)|*.*";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.RestoreDirectory = true;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    tbExtIODLLFilename.Text = ExtIODLLFilename = openFileDialog1.FileName;
                    tbExtIODLLFilename.SelectionStart = tbExtIODLLFilename.Text.Length - 1;
                }
                else
                {
                    ExtIODLLFilename = null;
                }
            }
        }

        private void rbListenRF_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        private void rbListenIF_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the path and the RF button are stored; IF listening is implied by the RF value
            // being false.
            try
            {
                // ExtIO configuration
                SetValue("Spectrum_ExtIO_DLLFilename", tbExtIODLLFilename.Text);

                // listen configuration
                SetValue("Spectrum_ExtIO_ListenRF", rbListenRF.Checked);
            }
            catch (Exception ex)
            {
                // On any failure the exception text is shown, and the SpectrumSource held by the
                // base class is disposed and set to null.
                MessageBox.Show(this, "Error configuring SSpectrumSourceExtIO:\n" + ex, "Configuration error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SpectrumSource?.Dispose();
                SpectrumSource = null;
            }
        }

        private void btnCANCEL_Click(object sender, EventArgs e)
        {

        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbListenRF = new System.Windows.Forms.RadioButton();
            this.rbListenIF = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.bnChooseExtIODLLFile = new System.Windows.Forms.Button();
            this.tbExtIODLLFilename = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCANCEL = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbListenRF
            // 
            this.rbListenRF.AutoSize = true;
            this.rbListenRF.Checked = true;
            this.rbListenRF.Location = new System.Drawing.Point(14, 84);
            this.rbListenRF.Margin = new System.Windows.Forms.Padding(2);
            this.rbListenRF.Name = "rbListenRF";
            this.rbListenRF.Size = new System.Drawing.Size(120, 17);
            this.rbListenRF.TabIndex = 36;
            this.rbListenRF.TabStop = true;
            this.rbListenRF.Text = "Device listens to RF";
            this.rbListenRF.UseVisualStyleBackColor = true;
            this.rbListenRF.Click += new System.EventHandler(this.rbListenRF_CheckedChanged);
            // 
            // rbListenIF
            // 
            this.rbListenIF.AutoSize = true;
            this.rbListenIF.Location = new System.Drawing.Point(14, 58);
            this.rbListenIF.Margin = new System.Windows.Forms.Padding(2);
            this.rbListenIF.Name = "rbListenIF";
            this.rbListenIF.Size = new System.Drawing.Size(141, 17);
            this.rbListenIF.TabIndex = 34;
            this.rbListenIF.Text = "Device listens to radio IF";
            this.rbListenIF.UseVisualStyleBackColor = true;
            this.rbListenIF.CheckedChanged += new System.EventHandler(this.rbListenIF_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 14);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 13);
            this.label6.TabIndex = 46;
            this.label6.Text = "ExtIO DLL:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bnChooseExtIODLLFile
            // 
            this.bnChooseExtIODLLFile.AutoSize = true;
            this.bnChooseExtIODLLFile.Location = new System.Drawing.Point(262, 11);
            this.bnChooseExtIODLLFile.Margin = new System.Windows.Forms.Padding(2);
            this.bnChooseExtIODLLFile.Name = "bnChooseExtIODLLFile";
            this.bnChooseExtIODLLFile.Size = new System.Drawing.Size(60, 23);
            this.bnChooseExtIODLLFile.TabIndex = 30;
            this.bnChooseExtIODLLFile.TabStop = false;
            this.bnChooseExtIODLLFile.Text = "browse...";
            this.bnChooseExtIODLLFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bnChooseExtIODLLFile.UseVisualStyleBackColor = true;
            this.bnChooseExtIODLLFile.Click += new System.EventHandler(this.bnChooseExtIOdllFile_Click);
            // 
            // tbExtIODLLFilename
            // 
            this.tbExtIODLLFilename.Location = new System.Drawing.Point(71, 12);
            this.tbExtIODLLFilename.Margin = new System.Windows.Forms.Padding(2);
            this.tbExtIODLLFilename.Name = "tbExtIODLLFilename";
            this.tbExtIODLLFilename.Size = new System.Drawing.Size(189, 20);
            this.tbExtIODLLFilename.TabIndex = 31;
            this.tbExtIODLLFilename.TabStop = false;
            this.tbExtIODLLFilename.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnOK
            // 
            this.btnOK.AutoSize = true;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnOK.Location = new System.Drawing.Point(74, 122);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(81, 27);
            this.btnOK.TabIndex = 102;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCANCEL
            // 
            this.btnCANCEL.AutoSize = true;
            this.btnCANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCANCEL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnCANCEL.Location = new System.Drawing.Point(191, 122);
            this.btnCANCEL.Margin = new System.Windows.Forms.Padding(2);
            this.btnCANCEL.Name = "btnCANCEL";
            this.btnCANCEL.Size = new System.Drawing.Size(72, 27);
            this.btnCANCEL.TabIndex = 103;
            this.btnCANCEL.Text = "Cancel";
            this.btnCANCEL.UseVisualStyleBackColor = true;
            this.btnCANCEL.Click += new System.EventHandler(this.btnCANCEL_Click);
            // 
            // FrmSpectrumSourceExtIOConfig
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCANCEL;
            this.ClientSize = new System.Drawing.Size(340, 174);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.rbListenRF);
            this.Controls.Add(this.btnCANCEL);
            this.Controls.Add(this.rbListenIF);
            this.Controls.Add(this.bnChooseExtIODLLFile);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbExtIODLLFilename);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSpectrumSourceExtIOConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ExtIO Configuration";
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
