namespace DXLog.net
{
    partial class UCQSO
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.lbStn = new System.Windows.Forms.Label();
            this.lbAz = new System.Windows.Forms.Label();
            this.lbMult = new System.Windows.Forms.Label();
            this.lbPts = new System.Windows.Forms.Label();
            this.lbBand = new System.Windows.Forms.Label();
            this.lbIDQSO = new System.Windows.Forms.Label();
            this.lbPeriod = new System.Windows.Forms.Label();
            this.lbMode = new System.Windows.Forms.Label();
            this.txtRecInfo3 = new DXLog.net.KTBox(this.components);
            this.txtRecInfo2 = new DXLog.net.KTBox(this.components);
            this.txtUTC = new DXLog.net.KMaskEdit(this.components);
            this.txtRecInfo = new DXLog.net.KTBox(this.components);
            this.txtRcvd = new DXLog.net.KTBox(this.components);
            this.txtNr = new DXLog.net.KTBox(this.components);
            this.txtSent = new DXLog.net.KTBox(this.components);
            this.txtCallSign = new DXLog.net.KTBox(this.components);
            this.lbFreq = new System.Windows.Forms.Label();
            this.lbOperator = new System.Windows.Forms.Label();
            this.lbDate = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbStn
            // 
            this.lbStn.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbStn.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbStn.ForeColor = System.Drawing.Color.Black;
            this.lbStn.Location = new System.Drawing.Point(1025, 0);
            this.lbStn.Name = "lbStn";
            this.lbStn.Size = new System.Drawing.Size(36, 19);
            this.lbStn.TabIndex = 12;
            this.lbStn.Text = "R";
            this.lbStn.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbAz
            // 
            this.lbAz.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbAz.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbAz.ForeColor = System.Drawing.Color.Black;
            this.lbAz.Location = new System.Drawing.Point(988, 0);
            this.lbAz.Name = "lbAz";
            this.lbAz.Size = new System.Drawing.Size(36, 19);
            this.lbAz.TabIndex = 11;
            this.lbAz.Text = "360";
            this.lbAz.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbMult
            // 
            this.lbMult.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbMult.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbMult.ForeColor = System.Drawing.Color.Black;
            this.lbMult.Location = new System.Drawing.Point(930, 0);
            this.lbMult.Name = "lbMult";
            this.lbMult.Size = new System.Drawing.Size(58, 19);
            this.lbMult.TabIndex = 10;
            this.lbMult.Text = "0E1";
            // 
            // lbPts
            // 
            this.lbPts.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbPts.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbPts.ForeColor = System.Drawing.Color.Black;
            this.lbPts.Location = new System.Drawing.Point(896, 0);
            this.lbPts.Name = "lbPts";
            this.lbPts.Size = new System.Drawing.Size(32, 19);
            this.lbPts.TabIndex = 9;
            this.lbPts.Text = "1";
            this.lbPts.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbBand
            // 
            this.lbBand.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbBand.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbBand.ForeColor = System.Drawing.Color.Black;
            this.lbBand.Location = new System.Drawing.Point(119, 0);
            this.lbBand.Name = "lbBand";
            this.lbBand.Size = new System.Drawing.Size(43, 19);
            this.lbBand.TabIndex = 2;
            this.lbBand.Text = "20";
            this.lbBand.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbIDQSO
            // 
            this.lbIDQSO.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbIDQSO.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbIDQSO.ForeColor = System.Drawing.Color.Black;
            this.lbIDQSO.Location = new System.Drawing.Point(3, 0);
            this.lbIDQSO.Name = "lbIDQSO";
            this.lbIDQSO.Size = new System.Drawing.Size(52, 19);
            this.lbIDQSO.TabIndex = 1;
            this.lbIDQSO.Text = "12345";
            this.lbIDQSO.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbPeriod
            // 
            this.lbPeriod.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbPeriod.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbPeriod.ForeColor = System.Drawing.Color.Black;
            this.lbPeriod.Location = new System.Drawing.Point(207, 0);
            this.lbPeriod.Name = "lbPeriod";
            this.lbPeriod.Size = new System.Drawing.Size(23, 19);
            this.lbPeriod.TabIndex = 13;
            this.lbPeriod.Text = "1";
            // 
            // lbMode
            // 
            this.lbMode.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbMode.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbMode.ForeColor = System.Drawing.Color.Black;
            this.lbMode.Location = new System.Drawing.Point(164, 0);
            this.lbMode.Name = "lbMode";
            this.lbMode.Size = new System.Drawing.Size(43, 19);
            this.lbMode.TabIndex = 14;
            this.lbMode.Text = "CW";
            this.lbMode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtRecInfo3
            // 
            this.txtRecInfo3.BackColor = System.Drawing.Color.LightSeaGreen;
            this.txtRecInfo3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRecInfo3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtRecInfo3.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtRecInfo3.CWCutNumbersAllowed = false;
            this.txtRecInfo3.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtRecInfo3.Is3rdLetterAllowed = false;
            this.txtRecInfo3.IsDotAllowed = false;
            this.txtRecInfo3.IsSlashAllowed = false;
            this.txtRecInfo3.LastCaretPosition = -1;
            this.txtRecInfo3.Location = new System.Drawing.Point(819, 0);
            this.txtRecInfo3.MaxLength = 15;
            this.txtRecInfo3.Name = "txtRecInfo3";
            this.txtRecInfo3.NumericOnly = false;
            this.txtRecInfo3.OverWriteMode = true;
            this.txtRecInfo3.ShiftSecondary = false;
            this.txtRecInfo3.Size = new System.Drawing.Size(65, 17);
            this.txtRecInfo3.TabIndex = 16;
            this.txtRecInfo3.TabStop = false;
            this.txtRecInfo3.Text = "JN76WA";
            this.txtRecInfo3.KeyCommandEvent += new DXLog.net.KTBox.KeyCommand(this.txtRecInfo3_KeyCommandEvent);
            this.txtRecInfo3.TextChanged += new System.EventHandler(this.txtRecInfo3_TextChanged);
            this.txtRecInfo3.Enter += new System.EventHandler(this.txtRecInfo3_Enter);
            this.txtRecInfo3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRecInfo3_KeyDown);
            // 
            // txtRecInfo2
            // 
            this.txtRecInfo2.BackColor = System.Drawing.Color.LightSeaGreen;
            this.txtRecInfo2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRecInfo2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtRecInfo2.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtRecInfo2.CWCutNumbersAllowed = false;
            this.txtRecInfo2.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtRecInfo2.Is3rdLetterAllowed = false;
            this.txtRecInfo2.IsDotAllowed = false;
            this.txtRecInfo2.IsSlashAllowed = false;
            this.txtRecInfo2.LastCaretPosition = -1;
            this.txtRecInfo2.Location = new System.Drawing.Point(748, 0);
            this.txtRecInfo2.MaxLength = 15;
            this.txtRecInfo2.Name = "txtRecInfo2";
            this.txtRecInfo2.NumericOnly = false;
            this.txtRecInfo2.OverWriteMode = true;
            this.txtRecInfo2.ShiftSecondary = false;
            this.txtRecInfo2.Size = new System.Drawing.Size(65, 17);
            this.txtRecInfo2.TabIndex = 15;
            this.txtRecInfo2.TabStop = false;
            this.txtRecInfo2.Text = "JN76WA";
            this.txtRecInfo2.KeyCommandEvent += new DXLog.net.KTBox.KeyCommand(this.txtRecInfo2_KeyCommandEvent);
            this.txtRecInfo2.TextChanged += new System.EventHandler(this.txtRecInfo2_TextChanged);
            this.txtRecInfo2.Enter += new System.EventHandler(this.txtRecInfo2_Enter);
            this.txtRecInfo2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRecInfo2_KeyDown);
            // 
            // txtUTC
            // 
            this.txtUTC.AllowPromptAsInput = false;
            this.txtUTC.BackColor = System.Drawing.Color.LightSeaGreen;
            this.txtUTC.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUTC.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtUTC.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtUTC.Location = new System.Drawing.Point(335, 0);
            this.txtUTC.Mask = "00:00";
            this.txtUTC.Name = "txtUTC";
            this.txtUTC.PromptChar = ' ';
            this.txtUTC.Size = new System.Drawing.Size(41, 17);
            this.txtUTC.TabIndex = 3;
            this.txtUTC.TabStop = false;
            this.txtUTC.Text = "2359";
            this.txtUTC.KeyCommandEvent += new DXLog.net.KMaskEdit.KeyCommand(this.txtUTC_KeyCommandEvent);
            this.txtUTC.TextChanged += new System.EventHandler(this.txtUTC_TextChanged);
            this.txtUTC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtUTC_KeyDown);
            this.txtUTC.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtUTC_PreviewKeyDown);
            // 
            // txtRecInfo
            // 
            this.txtRecInfo.BackColor = System.Drawing.Color.LightSeaGreen;
            this.txtRecInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRecInfo.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtRecInfo.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtRecInfo.CWCutNumbersAllowed = false;
            this.txtRecInfo.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtRecInfo.Is3rdLetterAllowed = false;
            this.txtRecInfo.IsDotAllowed = false;
            this.txtRecInfo.IsSlashAllowed = false;
            this.txtRecInfo.LastCaretPosition = -1;
            this.txtRecInfo.Location = new System.Drawing.Point(677, 0);
            this.txtRecInfo.MaxLength = 15;
            this.txtRecInfo.Name = "txtRecInfo";
            this.txtRecInfo.NumericOnly = false;
            this.txtRecInfo.OverWriteMode = true;
            this.txtRecInfo.ShiftSecondary = false;
            this.txtRecInfo.Size = new System.Drawing.Size(65, 17);
            this.txtRecInfo.TabIndex = 8;
            this.txtRecInfo.TabStop = false;
            this.txtRecInfo.Text = "JN76WA";
            this.txtRecInfo.KeyCommandEvent += new DXLog.net.KTBox.KeyCommand(this.txtRecInfo_KeyCommandEvent);
            this.txtRecInfo.TextChanged += new System.EventHandler(this.txtRecInfo_TextChanged);
            this.txtRecInfo.Enter += new System.EventHandler(this.txtRecInfo_Enter);
            this.txtRecInfo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRecInfo_KeyDown);
            // 
            // txtRcvd
            // 
            this.txtRcvd.BackColor = System.Drawing.Color.LightSeaGreen;
            this.txtRcvd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtRcvd.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtRcvd.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtRcvd.CWCutNumbersAllowed = false;
            this.txtRcvd.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtRcvd.Is3rdLetterAllowed = false;
            this.txtRcvd.IsDotAllowed = false;
            this.txtRcvd.IsSlashAllowed = false;
            this.txtRcvd.LastCaretPosition = -1;
            this.txtRcvd.Location = new System.Drawing.Point(600, 0);
            this.txtRcvd.MaxLength = 14;
            this.txtRcvd.Name = "txtRcvd";
            this.txtRcvd.NumericOnly = true;
            this.txtRcvd.OverWriteMode = true;
            this.txtRcvd.ShiftSecondary = false;
            this.txtRcvd.Size = new System.Drawing.Size(76, 17);
            this.txtRcvd.TabIndex = 7;
            this.txtRcvd.TabStop = false;
            this.txtRcvd.Text = "599 00001";
            this.txtRcvd.KeyCommandEvent += new DXLog.net.KTBox.KeyCommand(this.txtRcvd_KeyCommandEvent);
            this.txtRcvd.TextChanged += new System.EventHandler(this.txtRcvd_TextChanged);
            this.txtRcvd.Enter += new System.EventHandler(this.txtRcvd_Enter);
            this.txtRcvd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRcvd_KeyDown);
            this.txtRcvd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRcvd_KeyPress);
            this.txtRcvd.Leave += new System.EventHandler(this.txtRcvd_Leave);
            // 
            // txtNr
            // 
            this.txtNr.BackColor = System.Drawing.Color.LightSeaGreen;
            this.txtNr.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNr.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtNr.CWCutNumbersAllowed = false;
            this.txtNr.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtNr.Is3rdLetterAllowed = false;
            this.txtNr.IsDotAllowed = false;
            this.txtNr.IsSlashAllowed = false;
            this.txtNr.LastCaretPosition = -1;
            this.txtNr.Location = new System.Drawing.Point(549, 0);
            this.txtNr.MaxLength = 5;
            this.txtNr.Name = "txtNr";
            this.txtNr.NumericOnly = true;
            this.txtNr.OverWriteMode = false;
            this.txtNr.ShiftSecondary = false;
            this.txtNr.Size = new System.Drawing.Size(41, 17);
            this.txtNr.TabIndex = 6;
            this.txtNr.TabStop = false;
            this.txtNr.Text = "001";
            this.txtNr.KeyCommandEvent += new DXLog.net.KTBox.KeyCommand(this.txtNr_KeyCommandEvent);
            this.txtNr.TextChanged += new System.EventHandler(this.txtNr_TextChanged);
            this.txtNr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNr_KeyDown);
            // 
            // txtSent
            // 
            this.txtSent.BackColor = System.Drawing.Color.LightSeaGreen;
            this.txtSent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSent.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtSent.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtSent.CWCutNumbersAllowed = false;
            this.txtSent.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtSent.Is3rdLetterAllowed = false;
            this.txtSent.IsDotAllowed = false;
            this.txtSent.IsSlashAllowed = false;
            this.txtSent.LastCaretPosition = -1;
            this.txtSent.Location = new System.Drawing.Point(508, 0);
            this.txtSent.MaxLength = 3;
            this.txtSent.Name = "txtSent";
            this.txtSent.NumericOnly = true;
            this.txtSent.OverWriteMode = false;
            this.txtSent.ShiftSecondary = false;
            this.txtSent.Size = new System.Drawing.Size(27, 17);
            this.txtSent.TabIndex = 5;
            this.txtSent.TabStop = false;
            this.txtSent.Text = "599";
            this.txtSent.KeyCommandEvent += new DXLog.net.KTBox.KeyCommand(this.txtSent_KeyCommandEvent);
            this.txtSent.TextChanged += new System.EventHandler(this.txtSent_TextChanged);
            this.txtSent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSent_KeyDown);
            this.txtSent.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSent_KeyPress);
            // 
            // txtCallSign
            // 
            this.txtCallSign.BackColor = System.Drawing.Color.LightSeaGreen;
            this.txtCallSign.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCallSign.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtCallSign.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtCallSign.CWCutNumbersAllowed = false;
            this.txtCallSign.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.txtCallSign.Is3rdLetterAllowed = false;
            this.txtCallSign.IsDotAllowed = true;
            this.txtCallSign.IsSlashAllowed = false;
            this.txtCallSign.LastCaretPosition = -1;
            this.txtCallSign.Location = new System.Drawing.Point(383, 0);
            this.txtCallSign.MaxLength = 13;
            this.txtCallSign.Name = "txtCallSign";
            this.txtCallSign.NumericOnly = false;
            this.txtCallSign.OverWriteMode = false;
            this.txtCallSign.ShiftSecondary = false;
            this.txtCallSign.Size = new System.Drawing.Size(125, 17);
            this.txtCallSign.TabIndex = 4;
            this.txtCallSign.TabStop = false;
            this.txtCallSign.Text = "0E1ABC/ZZ9ZZ";
            this.txtCallSign.KeyCommandEvent += new DXLog.net.KTBox.KeyCommand(this.txtCallSign_KeyCommandEvent);
            this.txtCallSign.TextChanged += new System.EventHandler(this.txtCallSign_TextChanged);
            this.txtCallSign.Enter += new System.EventHandler(this.txtCallSign_Enter);
            this.txtCallSign.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCallSign_KeyDown);
            this.txtCallSign.Leave += new System.EventHandler(this.txtCallSign_Leave);
            // 
            // lbFreq
            // 
            this.lbFreq.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbFreq.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbFreq.ForeColor = System.Drawing.Color.Black;
            this.lbFreq.Location = new System.Drawing.Point(55, 0);
            this.lbFreq.Name = "lbFreq";
            this.lbFreq.Size = new System.Drawing.Size(64, 19);
            this.lbFreq.TabIndex = 17;
            this.lbFreq.Text = "3515.0";
            this.lbFreq.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbOperator
            // 
            this.lbOperator.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbOperator.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbOperator.ForeColor = System.Drawing.Color.Black;
            this.lbOperator.Location = new System.Drawing.Point(1061, 0);
            this.lbOperator.Name = "lbOperator";
            this.lbOperator.Size = new System.Drawing.Size(82, 19);
            this.lbOperator.TabIndex = 18;
            this.lbOperator.Text = "R";
            // 
            // lbDate
            // 
            this.lbDate.BackColor = System.Drawing.Color.LightSeaGreen;
            this.lbDate.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbDate.ForeColor = System.Drawing.Color.Black;
            this.lbDate.Location = new System.Drawing.Point(236, 0);
            this.lbDate.Name = "lbDate";
            this.lbDate.Size = new System.Drawing.Size(93, 19);
            this.lbDate.TabIndex = 19;
            this.lbDate.Text = "31.12.2999";
            // 
            // UCQSO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSeaGreen;
            this.Controls.Add(this.lbDate);
            this.Controls.Add(this.lbOperator);
            this.Controls.Add(this.lbFreq);
            this.Controls.Add(this.txtRecInfo3);
            this.Controls.Add(this.txtRecInfo2);
            this.Controls.Add(this.lbMode);
            this.Controls.Add(this.lbPeriod);
            this.Controls.Add(this.txtUTC);
            this.Controls.Add(this.lbStn);
            this.Controls.Add(this.lbAz);
            this.Controls.Add(this.lbMult);
            this.Controls.Add(this.lbPts);
            this.Controls.Add(this.txtRecInfo);
            this.Controls.Add(this.txtRcvd);
            this.Controls.Add(this.txtNr);
            this.Controls.Add(this.txtSent);
            this.Controls.Add(this.lbBand);
            this.Controls.Add(this.lbIDQSO);
            this.Controls.Add(this.txtCallSign);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UCQSO";
            this.Size = new System.Drawing.Size(1152, 18);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbStn;
        private System.Windows.Forms.Label lbAz;
        private System.Windows.Forms.Label lbMult;
        private System.Windows.Forms.Label lbPts;
        private System.Windows.Forms.Label lbBand;
        private System.Windows.Forms.Label lbIDQSO;
        private KTBox txtCallSign;
        private KTBox txtRecInfo;
        private KTBox txtRcvd;
        private KTBox txtNr;
        private KTBox txtSent;
        private KMaskEdit txtUTC;
        private System.Windows.Forms.Label lbPeriod;
        private System.Windows.Forms.Label lbMode;
        private KTBox txtRecInfo2;
        private KTBox txtRecInfo3;
        private System.Windows.Forms.Label lbFreq;
        private System.Windows.Forms.Label lbOperator;
        private System.Windows.Forms.Label lbDate;
    }
}
