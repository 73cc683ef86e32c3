/*
 * Prompts for a pass frequency, starting the text box at the radio frequency and the label at any
 * active pass frequency, both written with one decimal in en-US format. On OK the text is parsed
 * into the public PassFrequency field and checked against the band passed in, using the contest's
 * GetBandFromFreq. A failed check shows an error and keeps the dialog open. Escape cancels and
 * Enter clicks OK, so callers read PassFrequency only after DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace DXLog.net
{
    public class FrmPassFrequency : Form
    {
        private ContestData _cdata;
        private FrmMain _mainForm;

        private System.Windows.Forms.TextBox txtFrequency;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblPassFreq;
        /// <summary>
        /// Result for the caller; 0 when the box was left empty or holds zero.
        /// </summary>
        public double PassFrequency = 0;
        /// <summary>
        /// Band the entry must fall in; "ANY" accepts every band except "??".
        /// </summary>
        private string passFrBand = string.Empty;

        private System.ComponentModel.IContainer components = null;

        public FrmPassFrequency()
        {
            InitializeComponent();
        }

        public FrmPassFrequency(FrmMain mainForm, ContestData cdata, string frBand, double activePassFrequency, double radioFrequency)
        {
            this._cdata = cdata;
            this._mainForm = mainForm;
            this.passFrBand = frBand;
            InitializeComponent();
            // en-US formatting always uses '.' as the decimal point, matching the parse in
            // btnOK_Click on any system culture.
            this.txtFrequency.Text = radioFrequency.ToString("0.0", CultureInfo.GetCultureInfo("en-US"));
            // Zero means no active pass frequency, so the label keeps its resource text.
            if (activePassFrequency != 0)
            {
                this.lblPassFreq.Text = activePassFrequency.ToString("0.0", CultureInfo.GetCultureInfo("en-US"));
            }
            
        }

        private void FrmPassFrequency_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    // KeyPreview lets the form see keys first; suppressing stops the text box also
                    // handling them.
                    e.SuppressKeyPress = true;
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    break;
                case Keys.Enter:
                    e.SuppressKeyPress = true;
                    this.btnOK.PerformClick();
                    break;
                default:
                    break;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.txtFrequency.Text == string.Empty)
            {
                this.PassFrequency = 0;
            }
            else
            {
                // With NumberStyles.Any and en-US, "14,025.5" parses as 14025.5 because the comma
                // is read as a group separator.
                if (!double.TryParse(this.txtFrequency.Text, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out this.PassFrequency))
                {
                    MessageBox.Show(this._mainForm.GetRes("INVALID_FREQUENCY"), this._mainForm.GetRes("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.txtFrequency.Focus();
                    return;
                }
                string frBand = this._cdata.activeContest.GetBandFromFreq(new decimal(this.PassFrequency));
                // An entry of 0 skips the band check and is accepted like an empty box.
                if ((frBand == "??" || (this.passFrBand != "ANY" && frBand != this.passFrBand)) && this.PassFrequency != 0)
                {
                    MessageBox.Show(this._mainForm.GetRes("INVALID_FREQUENCY"), this._mainForm.GetRes("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.txtFrequency.Focus();
                    return;
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPassFrequency));
            this.txtFrequency = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblPassFreq = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtFrequency
            // 
            resources.ApplyResources(this.txtFrequency, "txtFrequency");
            this.txtFrequency.Name = "txtFrequency";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblPassFreq
            // 
            resources.ApplyResources(this.lblPassFreq, "lblPassFreq");
            this.lblPassFreq.Name = "lblPassFreq";
            // 
            // FrmPassFrequency
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPassFreq);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtFrequency);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "FrmPassFrequency";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmPassFrequency_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
