namespace DXLog.net
{
    partial class UCQSOHeader
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbPeriod = new System.Windows.Forms.Label();
            this.lbBand = new System.Windows.Forms.Label();
            this.lbStn = new System.Windows.Forms.Label();
            this.lbAz = new System.Windows.Forms.Label();
            this.lbMult = new System.Windows.Forms.Label();
            this.lbPts = new System.Windows.Forms.Label();
            this.lbRecInfo = new System.Windows.Forms.Label();
            this.lbNr = new System.Windows.Forms.Label();
            this.lbRcvd = new System.Windows.Forms.Label();
            this.lbSent = new System.Windows.Forms.Label();
            this.lbCallsign = new System.Windows.Forms.Label();
            this.lbUTC = new System.Windows.Forms.Label();
            this.lbQSO = new System.Windows.Forms.Label();
            this.lbMode = new System.Windows.Forms.Label();
            this.lbRecInfo2 = new System.Windows.Forms.Label();
            this.lbRecInfo3 = new System.Windows.Forms.Label();
            this.lbFreq = new System.Windows.Forms.Label();
            this.lbOperator = new System.Windows.Forms.Label();
            this.lbDate = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbPeriod
            // 
            this.lbPeriod.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbPeriod.ForeColor = System.Drawing.Color.Yellow;
            this.lbPeriod.Location = new System.Drawing.Point(207, 0);
            this.lbPeriod.Margin = new System.Windows.Forms.Padding(0);
            this.lbPeriod.Name = "lbPeriod";
            this.lbPeriod.Size = new System.Drawing.Size(23, 18);
            this.lbPeriod.TabIndex = 37;
            this.lbPeriod.Text = "P";
            // 
            // lbBand
            // 
            this.lbBand.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbBand.ForeColor = System.Drawing.Color.Yellow;
            this.lbBand.Location = new System.Drawing.Point(119, 0);
            this.lbBand.Margin = new System.Windows.Forms.Padding(0);
            this.lbBand.Name = "lbBand";
            this.lbBand.Size = new System.Drawing.Size(43, 18);
            this.lbBand.TabIndex = 36;
            this.lbBand.Text = "Band";
            // 
            // lbStn
            // 
            this.lbStn.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbStn.ForeColor = System.Drawing.Color.Yellow;
            this.lbStn.Location = new System.Drawing.Point(937, 0);
            this.lbStn.Margin = new System.Windows.Forms.Padding(0);
            this.lbStn.Name = "lbStn";
            this.lbStn.Size = new System.Drawing.Size(36, 18);
            this.lbStn.TabIndex = 35;
            this.lbStn.Text = "Stn";
            this.lbStn.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbAz
            // 
            this.lbAz.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbAz.ForeColor = System.Drawing.Color.Yellow;
            this.lbAz.Location = new System.Drawing.Point(900, 0);
            this.lbAz.Margin = new System.Windows.Forms.Padding(0);
            this.lbAz.Name = "lbAz";
            this.lbAz.Size = new System.Drawing.Size(36, 18);
            this.lbAz.TabIndex = 34;
            this.lbAz.Text = "Az.";
            this.lbAz.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbMult
            // 
            this.lbMult.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbMult.ForeColor = System.Drawing.Color.Yellow;
            this.lbMult.Location = new System.Drawing.Point(842, 0);
            this.lbMult.Margin = new System.Windows.Forms.Padding(0);
            this.lbMult.Name = "lbMult";
            this.lbMult.Size = new System.Drawing.Size(58, 18);
            this.lbMult.TabIndex = 33;
            this.lbMult.Text = "Mult";
            // 
            // lbPts
            // 
            this.lbPts.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbPts.ForeColor = System.Drawing.Color.Yellow;
            this.lbPts.Location = new System.Drawing.Point(808, 0);
            this.lbPts.Margin = new System.Windows.Forms.Padding(0);
            this.lbPts.Name = "lbPts";
            this.lbPts.Size = new System.Drawing.Size(32, 18);
            this.lbPts.TabIndex = 32;
            this.lbPts.Text = "Pts";
            this.lbPts.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbRecInfo
            // 
            this.lbRecInfo.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbRecInfo.ForeColor = System.Drawing.Color.Yellow;
            this.lbRecInfo.Location = new System.Drawing.Point(613, 0);
            this.lbRecInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lbRecInfo.Name = "lbRecInfo";
            this.lbRecInfo.Size = new System.Drawing.Size(65, 18);
            this.lbRecInfo.TabIndex = 31;
            this.lbRecInfo.Text = "Loc";
            // 
            // lbNr
            // 
            this.lbNr.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbNr.ForeColor = System.Drawing.Color.Yellow;
            this.lbNr.Location = new System.Drawing.Point(485, 0);
            this.lbNr.Margin = new System.Windows.Forms.Padding(0);
            this.lbNr.Name = "lbNr";
            this.lbNr.Size = new System.Drawing.Size(41, 18);
            this.lbNr.TabIndex = 30;
            this.lbNr.Text = "Nr";
            // 
            // lbRcvd
            // 
            this.lbRcvd.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbRcvd.ForeColor = System.Drawing.Color.Yellow;
            this.lbRcvd.Location = new System.Drawing.Point(536, 0);
            this.lbRcvd.Margin = new System.Windows.Forms.Padding(0);
            this.lbRcvd.Name = "lbRcvd";
            this.lbRcvd.Size = new System.Drawing.Size(76, 18);
            this.lbRcvd.TabIndex = 29;
            this.lbRcvd.Text = "Rcvd";
            // 
            // lbSent
            // 
            this.lbSent.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbSent.ForeColor = System.Drawing.Color.Yellow;
            this.lbSent.Location = new System.Drawing.Point(444, 0);
            this.lbSent.Margin = new System.Windows.Forms.Padding(0);
            this.lbSent.Name = "lbSent";
            this.lbSent.Size = new System.Drawing.Size(40, 18);
            this.lbSent.TabIndex = 28;
            this.lbSent.Text = "Sent";
            // 
            // lbCallsign
            // 
            this.lbCallsign.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbCallsign.ForeColor = System.Drawing.Color.Yellow;
            this.lbCallsign.Location = new System.Drawing.Point(319, 0);
            this.lbCallsign.Margin = new System.Windows.Forms.Padding(0);
            this.lbCallsign.Name = "lbCallsign";
            this.lbCallsign.Size = new System.Drawing.Size(125, 18);
            this.lbCallsign.TabIndex = 27;
            this.lbCallsign.Text = "Callsign";
            // 
            // lbUTC
            // 
            this.lbUTC.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbUTC.ForeColor = System.Drawing.Color.Yellow;
            this.lbUTC.Location = new System.Drawing.Point(271, 0);
            this.lbUTC.Margin = new System.Windows.Forms.Padding(0);
            this.lbUTC.Name = "lbUTC";
            this.lbUTC.Size = new System.Drawing.Size(41, 18);
            this.lbUTC.TabIndex = 26;
            this.lbUTC.Text = "Time";
            // 
            // lbQSO
            // 
            this.lbQSO.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbQSO.ForeColor = System.Drawing.Color.Yellow;
            this.lbQSO.Location = new System.Drawing.Point(3, 0);
            this.lbQSO.Margin = new System.Windows.Forms.Padding(0);
            this.lbQSO.Name = "lbQSO";
            this.lbQSO.Size = new System.Drawing.Size(52, 18);
            this.lbQSO.TabIndex = 25;
            this.lbQSO.Text = "QSO";
            this.lbQSO.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbMode
            // 
            this.lbMode.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbMode.ForeColor = System.Drawing.Color.Yellow;
            this.lbMode.Location = new System.Drawing.Point(164, 0);
            this.lbMode.Margin = new System.Windows.Forms.Padding(0);
            this.lbMode.Name = "lbMode";
            this.lbMode.Size = new System.Drawing.Size(43, 18);
            this.lbMode.TabIndex = 38;
            this.lbMode.Text = "Mode";
            this.lbMode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbRecInfo2
            // 
            this.lbRecInfo2.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbRecInfo2.ForeColor = System.Drawing.Color.Yellow;
            this.lbRecInfo2.Location = new System.Drawing.Point(678, 0);
            this.lbRecInfo2.Margin = new System.Windows.Forms.Padding(0);
            this.lbRecInfo2.Name = "lbRecInfo2";
            this.lbRecInfo2.Size = new System.Drawing.Size(65, 18);
            this.lbRecInfo2.TabIndex = 39;
            this.lbRecInfo2.Text = "Loc";
            // 
            // lbRecInfo3
            // 
            this.lbRecInfo3.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbRecInfo3.ForeColor = System.Drawing.Color.Yellow;
            this.lbRecInfo3.Location = new System.Drawing.Point(743, 0);
            this.lbRecInfo3.Margin = new System.Windows.Forms.Padding(0);
            this.lbRecInfo3.Name = "lbRecInfo3";
            this.lbRecInfo3.Size = new System.Drawing.Size(65, 18);
            this.lbRecInfo3.TabIndex = 40;
            this.lbRecInfo3.Text = "Loc";
            // 
            // lbFreq
            // 
            this.lbFreq.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbFreq.ForeColor = System.Drawing.Color.Yellow;
            this.lbFreq.Location = new System.Drawing.Point(55, 0);
            this.lbFreq.Margin = new System.Windows.Forms.Padding(0);
            this.lbFreq.Name = "lbFreq";
            this.lbFreq.Size = new System.Drawing.Size(64, 18);
            this.lbFreq.TabIndex = 41;
            this.lbFreq.Text = "Freq";
            this.lbFreq.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbOperator
            // 
            this.lbOperator.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbOperator.ForeColor = System.Drawing.Color.Yellow;
            this.lbOperator.Location = new System.Drawing.Point(973, 0);
            this.lbOperator.Margin = new System.Windows.Forms.Padding(0);
            this.lbOperator.Name = "lbOperator";
            this.lbOperator.Size = new System.Drawing.Size(82, 18);
            this.lbOperator.TabIndex = 42;
            this.lbOperator.Text = "Operator";
            this.lbOperator.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbDate
            // 
            this.lbDate.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbDate.ForeColor = System.Drawing.Color.Yellow;
            this.lbDate.Location = new System.Drawing.Point(230, 0);
            this.lbDate.Margin = new System.Windows.Forms.Padding(0);
            this.lbDate.Name = "lbDate";
            this.lbDate.Size = new System.Drawing.Size(41, 18);
            this.lbDate.TabIndex = 43;
            this.lbDate.Text = "Date";
            // 
            // UCQSOHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSeaGreen;
            this.Controls.Add(this.lbDate);
            this.Controls.Add(this.lbOperator);
            this.Controls.Add(this.lbFreq);
            this.Controls.Add(this.lbRecInfo3);
            this.Controls.Add(this.lbRecInfo2);
            this.Controls.Add(this.lbMode);
            this.Controls.Add(this.lbPeriod);
            this.Controls.Add(this.lbBand);
            this.Controls.Add(this.lbStn);
            this.Controls.Add(this.lbAz);
            this.Controls.Add(this.lbMult);
            this.Controls.Add(this.lbPts);
            this.Controls.Add(this.lbRecInfo);
            this.Controls.Add(this.lbNr);
            this.Controls.Add(this.lbRcvd);
            this.Controls.Add(this.lbSent);
            this.Controls.Add(this.lbCallsign);
            this.Controls.Add(this.lbUTC);
            this.Controls.Add(this.lbQSO);
            this.Name = "UCQSOHeader";
            this.Size = new System.Drawing.Size(1095, 18);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbPeriod;
        private System.Windows.Forms.Label lbBand;
        private System.Windows.Forms.Label lbStn;
        private System.Windows.Forms.Label lbAz;
        private System.Windows.Forms.Label lbMult;
        private System.Windows.Forms.Label lbPts;
        private System.Windows.Forms.Label lbRecInfo;
        private System.Windows.Forms.Label lbNr;
        private System.Windows.Forms.Label lbRcvd;
        private System.Windows.Forms.Label lbSent;
        private System.Windows.Forms.Label lbCallsign;
        private System.Windows.Forms.Label lbUTC;
        private System.Windows.Forms.Label lbQSO;
        private System.Windows.Forms.Label lbMode;
        private System.Windows.Forms.Label lbRecInfo2;
        private System.Windows.Forms.Label lbRecInfo3;
        private System.Windows.Forms.Label lbFreq;
        private System.Windows.Forms.Label lbOperator;
        private System.Windows.Forms.Label lbDate;
    }
}
