namespace DralaZa.SpectrumSource
{
    partial class FrmSpectrumTest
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbDXLogAGCon = new System.Windows.Forms.CheckBox();
            this.tbAGCMean = new System.Windows.Forms.TrackBar();
            this.tbAGCSdev = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.meanValue = new System.Windows.Forms.Label();
            this.sdevValue = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.grdBValue = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbgrdB = new System.Windows.Forms.TrackBar();
            this.cbDeviceAGCon = new System.Windows.Forms.CheckBox();
            this.mean2sdevValue = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tbMean2Sdev = new System.Windows.Forms.TrackBar();
            this.udStdDev = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tbAGCMean)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAGCSdev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbgrdB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMean2Sdev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udStdDev)).BeginInit();
            this.SuspendLayout();
            // 
            // cbDXLogAGCon
            // 
            this.cbDXLogAGCon.AutoSize = true;
            this.cbDXLogAGCon.Location = new System.Drawing.Point(80, 190);
            this.cbDXLogAGCon.Name = "cbDXLogAGCon";
            this.cbDXLogAGCon.Size = new System.Drawing.Size(99, 17);
            this.cbDXLogAGCon.TabIndex = 0;
            this.cbDXLogAGCon.Text = "DXLog AGC on";
            this.cbDXLogAGCon.UseVisualStyleBackColor = true;
            this.cbDXLogAGCon.CheckedChanged += new System.EventHandler(this.cbDXLogAGCOnCheckChanged);
            // 
            // tbAGCMean
            // 
            this.tbAGCMean.LargeChange = 1;
            this.tbAGCMean.Location = new System.Drawing.Point(12, 31);
            this.tbAGCMean.Maximum = 128;
            this.tbAGCMean.Minimum = -128;
            this.tbAGCMean.Name = "tbAGCMean";
            this.tbAGCMean.Size = new System.Drawing.Size(242, 45);
            this.tbAGCMean.TabIndex = 1;
            this.tbAGCMean.Scroll += new System.EventHandler(this.tbAGCMeanScrollHandler);
            // 
            // tbAGCSdev
            // 
            this.tbAGCSdev.LargeChange = 1;
            this.tbAGCSdev.Location = new System.Drawing.Point(5, 88);
            this.tbAGCSdev.Maximum = 128;
            this.tbAGCSdev.Name = "tbAGCSdev";
            this.tbAGCSdev.Size = new System.Drawing.Size(242, 45);
            this.tbAGCSdev.TabIndex = 2;
            this.tbAGCSdev.Value = 64;
            this.tbAGCSdev.Scroll += new System.EventHandler(this.tbAGCSDevScrollHandler);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(85, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Mean";
            // 
            // meanValue
            // 
            this.meanValue.AutoSize = true;
            this.meanValue.Location = new System.Drawing.Point(138, 15);
            this.meanValue.Name = "meanValue";
            this.meanValue.Size = new System.Drawing.Size(13, 13);
            this.meanValue.TabIndex = 4;
            this.meanValue.Text = "0";
            // 
            // sdevValue
            // 
            this.sdevValue.AutoSize = true;
            this.sdevValue.Location = new System.Drawing.Point(125, 72);
            this.sdevValue.Name = "sdevValue";
            this.sdevValue.Size = new System.Drawing.Size(19, 13);
            this.sdevValue.TabIndex = 6;
            this.sdevValue.Text = "64";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(85, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "SDev";
            // 
            // grdBValue
            // 
            this.grdBValue.AutoSize = true;
            this.grdBValue.Location = new System.Drawing.Point(132, 270);
            this.grdBValue.Name = "grdBValue";
            this.grdBValue.Size = new System.Drawing.Size(19, 13);
            this.grdBValue.TabIndex = 9;
            this.grdBValue.Text = "30";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(92, 270);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "grdB";
            // 
            // tbgrdB
            // 
            this.tbgrdB.LargeChange = 8;
            this.tbgrdB.Location = new System.Drawing.Point(12, 286);
            this.tbgrdB.Maximum = 59;
            this.tbgrdB.Minimum = 20;
            this.tbgrdB.Name = "tbgrdB";
            this.tbgrdB.Size = new System.Drawing.Size(242, 45);
            this.tbgrdB.SmallChange = 8;
            this.tbgrdB.TabIndex = 7;
            this.tbgrdB.Value = 30;
            this.tbgrdB.Scroll += new System.EventHandler(this.tbgrdBScrollHandler);
            // 
            // cbDeviceAGCon
            // 
            this.cbDeviceAGCon.AutoSize = true;
            this.cbDeviceAGCon.Location = new System.Drawing.Point(79, 337);
            this.cbDeviceAGCon.Name = "cbDeviceAGCon";
            this.cbDeviceAGCon.Size = new System.Drawing.Size(100, 17);
            this.cbDeviceAGCon.TabIndex = 10;
            this.cbDeviceAGCon.Text = "Device AGC on";
            this.cbDeviceAGCon.UseVisualStyleBackColor = true;
            this.cbDeviceAGCon.CheckedChanged += new System.EventHandler(this.cbDeviceAGCOnCheckChanged);
            // 
            // mean2sdevValue
            // 
            this.mean2sdevValue.AutoSize = true;
            this.mean2sdevValue.Location = new System.Drawing.Point(149, 123);
            this.mean2sdevValue.Name = "mean2sdevValue";
            this.mean2sdevValue.Size = new System.Drawing.Size(22, 13);
            this.mean2sdevValue.TabIndex = 13;
            this.mean2sdevValue.Text = "1.0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(57, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Mean to Sdev";
            // 
            // tbMean2Sdev
            // 
            this.tbMean2Sdev.LargeChange = 1;
            this.tbMean2Sdev.Location = new System.Drawing.Point(6, 139);
            this.tbMean2Sdev.Maximum = 40;
            this.tbMean2Sdev.Name = "tbMean2Sdev";
            this.tbMean2Sdev.Size = new System.Drawing.Size(242, 45);
            this.tbMean2Sdev.TabIndex = 11;
            this.tbMean2Sdev.Value = 10;
            this.tbMean2Sdev.Scroll += new System.EventHandler(this.tbMean2SdevScrollHandler);
            // 
            // udStdDev
            // 
            this.udStdDev.Increment = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.udStdDev.Location = new System.Drawing.Point(141, 228);
            this.udStdDev.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.udStdDev.Name = "udStdDev";
            this.udStdDev.Size = new System.Drawing.Size(40, 20);
            this.udStdDev.TabIndex = 14;
            this.udStdDev.Value = new decimal(new int[] {
            48,
            0,
            0,
            0});
            this.udStdDev.ValueChanged += new System.EventHandler(this.udStdDevChangedHandler);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(64, 230);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "AGC std dev";
            // 
            // FrmSpectrumTest
            // 
            this.ClientSize = new System.Drawing.Size(260, 361);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.udStdDev);
            this.Controls.Add(this.mean2sdevValue);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbMean2Sdev);
            this.Controls.Add(this.cbDeviceAGCon);
            this.Controls.Add(this.grdBValue);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbgrdB);
            this.Controls.Add(this.sdevValue);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.meanValue);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbAGCSdev);
            this.Controls.Add(this.tbAGCMean);
            this.Controls.Add(this.cbDXLogAGCon);
            this.Location = new System.Drawing.Point(1000, 600);
            this.Name = "FrmSpectrumTest";
            this.Text = "FrmSpectrumTestParams";
            ((System.ComponentModel.ISupportInitialize)(this.tbAGCMean)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAGCSdev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbgrdB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMean2Sdev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udStdDev)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox cbDXLogAGCon;
        private System.Windows.Forms.TrackBar tbAGCMean;
        private System.Windows.Forms.TrackBar tbAGCSdev;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label meanValue;
        private System.Windows.Forms.Label sdevValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label grdBValue;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TrackBar tbgrdB;
        private System.Windows.Forms.CheckBox cbDeviceAGCon;
        private System.Windows.Forms.Label mean2sdevValue;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TrackBar tbMean2Sdev;
        private System.Windows.Forms.NumericUpDown udStdDev;
        private System.Windows.Forms.Label label2;
    }
}
