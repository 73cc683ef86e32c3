namespace DXLog.net.Forms
{
    partial class FrmSpectrumColors
    {
		private System.Windows.Forms.Panel pnWaterfallColors;
		private System.Windows.Forms.Button btnWaterfallColor1;
		private System.Windows.Forms.Button btnWaterfallColor2;
		private System.Windows.Forms.Button btnWaterfallColor3;
		private System.Windows.Forms.Button btnWaterfallColor4;
		private System.Windows.Forms.Button btnWaterfallColor5;
		private System.Windows.Forms.Button btnWaterfallColor6;
		private System.Windows.Forms.Button btnWaterfallColor7;
		private System.Windows.Forms.Button btnWaterfallColor8;
		private System.Windows.Forms.Button btnWaterfallColor9;
		private System.Windows.Forms.GroupBox gbWaterfall;
		private System.Windows.Forms.Label lbWaterfallColors;
		private System.Windows.Forms.ComboBox cbWaterfallColors;
		private System.Windows.Forms.Button btnWaterfallDefaults;
		private System.Windows.Forms.GroupBox gbAmplitudeBelow;
		private System.Windows.Forms.Label lbAmplitudeBelowOutline;
		private System.Windows.Forms.Button btnAmplitudeBelowOutline;
		private System.Windows.Forms.Label lbAmplitudeBelowFill;
		private System.Windows.Forms.Button btnAmplitudeBelowFill;
        private System.Windows.Forms.Button btnWaterfallReverse;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.GroupBox gbAmplitudeAbove;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Label lbAmplitudeAboveOutline;
		private System.Windows.Forms.Button btnAmplitudeAboveOutline;
		private System.Windows.Forms.Label lbAmplitudeAboveFill;
		private System.Windows.Forms.Button btnAmplitudeAboveFill;
		private System.Windows.Forms.Label lbThresholdLine;
		private System.Windows.Forms.Button btnThreshold;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gbSlider;
		private System.Windows.Forms.Button btnActive;
		private System.Windows.Forms.Label lbActive;
		private System.Windows.Forms.Button btnInactive;
		private System.Windows.Forms.Label lbInactive;
		private System.Windows.Forms.Label lbBarElapsed;
		private System.Windows.Forms.Button btnBarElapsed;
		private System.Windows.Forms.Label lbBarInner;
		private System.Windows.Forms.Button btnBarInner;
		private System.Windows.Forms.Label lbInUse;
		private System.Windows.Forms.Button btnInUse;
		private System.Windows.Forms.Label lbAvailable;
		private System.Windows.Forms.Button btnAvailable;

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
			this.pnWaterfallColors = new System.Windows.Forms.Panel();
			this.btnWaterfallColor1 = new System.Windows.Forms.Button();
			this.btnWaterfallColor2 = new System.Windows.Forms.Button();
			this.btnWaterfallColor3 = new System.Windows.Forms.Button();
			this.btnWaterfallColor4 = new System.Windows.Forms.Button();
			this.btnWaterfallColor5 = new System.Windows.Forms.Button();
			this.btnWaterfallColor6 = new System.Windows.Forms.Button();
			this.btnWaterfallColor7 = new System.Windows.Forms.Button();
			this.btnWaterfallColor8 = new System.Windows.Forms.Button();
			this.btnWaterfallColor9 = new System.Windows.Forms.Button();
			this.gbWaterfall = new System.Windows.Forms.GroupBox();
			this.btnWaterfallReverse = new System.Windows.Forms.Button();
			this.lbWaterfallColors = new System.Windows.Forms.Label();
			this.cbWaterfallColors = new System.Windows.Forms.ComboBox();
			this.btnWaterfallDefaults = new System.Windows.Forms.Button();
			this.gbAmplitudeBelow = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.button2 = new System.Windows.Forms.Button();
			this.lbAmplitudeBelowOutline = new System.Windows.Forms.Label();
			this.btnAmplitudeBelowOutline = new System.Windows.Forms.Button();
			this.lbAmplitudeBelowFill = new System.Windows.Forms.Label();
			this.btnAmplitudeBelowFill = new System.Windows.Forms.Button();
			this.gbAmplitudeAbove = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.button3 = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.button4 = new System.Windows.Forms.Button();
			this.lbAmplitudeAboveOutline = new System.Windows.Forms.Label();
			this.btnAmplitudeAboveOutline = new System.Windows.Forms.Button();
			this.lbAmplitudeAboveFill = new System.Windows.Forms.Label();
			this.btnAmplitudeAboveFill = new System.Windows.Forms.Button();
			this.lbThresholdLine = new System.Windows.Forms.Label();
			this.btnThreshold = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbSlider = new System.Windows.Forms.GroupBox();
			this.btnActive = new System.Windows.Forms.Button();
			this.lbActive = new System.Windows.Forms.Label();
			this.btnInactive = new System.Windows.Forms.Button();
			this.lbInactive = new System.Windows.Forms.Label();
			this.lbBarElapsed = new System.Windows.Forms.Label();
			this.btnBarElapsed = new System.Windows.Forms.Button();
			this.lbBarInner = new System.Windows.Forms.Label();
			this.btnBarInner = new System.Windows.Forms.Button();
			this.lbInUse = new System.Windows.Forms.Label();
			this.btnInUse = new System.Windows.Forms.Button();
			this.lbAvailable = new System.Windows.Forms.Label();
			this.btnAvailable = new System.Windows.Forms.Button();
			this.gbWaterfall.SuspendLayout();
			this.gbAmplitudeBelow.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.gbAmplitudeAbove.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.gbSlider.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnWaterfallColors
			// 
			this.pnWaterfallColors.Location = new System.Drawing.Point(24, 29);
			this.pnWaterfallColors.Margin = new System.Windows.Forms.Padding(0);
			this.pnWaterfallColors.Name = "pnWaterfallColors";
			this.pnWaterfallColors.Size = new System.Drawing.Size(512, 30);
			this.pnWaterfallColors.TabIndex = 0;
			this.pnWaterfallColors.Paint += new System.Windows.Forms.PaintEventHandler(this.WaterfallColors_paint);
			// 
			// btnWaterfallColor1
			// 
			this.btnWaterfallColor1.Location = new System.Drawing.Point(24, 85);
			this.btnWaterfallColor1.Name = "btnWaterfallColor1";
			this.btnWaterfallColor1.Size = new System.Drawing.Size(23, 23);
			this.btnWaterfallColor1.TabIndex = 1;
			this.btnWaterfallColor1.UseVisualStyleBackColor = true;
			this.btnWaterfallColor1.Click += new System.EventHandler(this.btnWaterfallColor_Click);
			// 
			// btnWaterfallColor2
			// 
			this.btnWaterfallColor2.Location = new System.Drawing.Point(85, 85);
			this.btnWaterfallColor2.Name = "btnWaterfallColor2";
			this.btnWaterfallColor2.Size = new System.Drawing.Size(23, 23);
			this.btnWaterfallColor2.TabIndex = 2;
			this.btnWaterfallColor2.UseVisualStyleBackColor = true;
			this.btnWaterfallColor2.Click += new System.EventHandler(this.btnWaterfallColor_Click);
			// 
			// btnWaterfallColor3
			// 
			this.btnWaterfallColor3.Location = new System.Drawing.Point(146, 85);
			this.btnWaterfallColor3.Name = "btnWaterfallColor3";
			this.btnWaterfallColor3.Size = new System.Drawing.Size(23, 23);
			this.btnWaterfallColor3.TabIndex = 3;
			this.btnWaterfallColor3.UseVisualStyleBackColor = true;
			this.btnWaterfallColor3.Click += new System.EventHandler(this.btnWaterfallColor_Click);
			// 
			// btnWaterfallColor4
			// 
			this.btnWaterfallColor4.Location = new System.Drawing.Point(207, 85);
			this.btnWaterfallColor4.Name = "btnWaterfallColor4";
			this.btnWaterfallColor4.Size = new System.Drawing.Size(23, 23);
			this.btnWaterfallColor4.TabIndex = 4;
			this.btnWaterfallColor4.UseVisualStyleBackColor = true;
			this.btnWaterfallColor4.Click += new System.EventHandler(this.btnWaterfallColor_Click);
			// 
			// btnWaterfallColor5
			// 
			this.btnWaterfallColor5.Location = new System.Drawing.Point(268, 85);
			this.btnWaterfallColor5.Name = "btnWaterfallColor5";
			this.btnWaterfallColor5.Size = new System.Drawing.Size(23, 23);
			this.btnWaterfallColor5.TabIndex = 5;
			this.btnWaterfallColor5.UseVisualStyleBackColor = true;
			this.btnWaterfallColor5.Click += new System.EventHandler(this.btnWaterfallColor_Click);
			// 
			// btnWaterfallColor6
			// 
			this.btnWaterfallColor6.Location = new System.Drawing.Point(329, 85);
			this.btnWaterfallColor6.Name = "btnWaterfallColor6";
			this.btnWaterfallColor6.Size = new System.Drawing.Size(23, 23);
			this.btnWaterfallColor6.TabIndex = 6;
			this.btnWaterfallColor6.UseVisualStyleBackColor = true;
			this.btnWaterfallColor6.Click += new System.EventHandler(this.btnWaterfallColor_Click);
			// 
			// btnWaterfallColor7
			// 
			this.btnWaterfallColor7.Location = new System.Drawing.Point(390, 85);
			this.btnWaterfallColor7.Name = "btnWaterfallColor7";
			this.btnWaterfallColor7.Size = new System.Drawing.Size(23, 23);
			this.btnWaterfallColor7.TabIndex = 7;
			this.btnWaterfallColor7.UseVisualStyleBackColor = true;
			this.btnWaterfallColor7.Click += new System.EventHandler(this.btnWaterfallColor_Click);
			// 
			// btnWaterfallColor8
			// 
			this.btnWaterfallColor8.Location = new System.Drawing.Point(460, 85);
			this.btnWaterfallColor8.Name = "btnWaterfallColor8";
			this.btnWaterfallColor8.Size = new System.Drawing.Size(23, 23);
			this.btnWaterfallColor8.TabIndex = 8;
			this.btnWaterfallColor8.UseVisualStyleBackColor = true;
			this.btnWaterfallColor8.Click += new System.EventHandler(this.btnWaterfallColor_Click);
			// 
			// btnWaterfallColor9
			// 
			this.btnWaterfallColor9.Location = new System.Drawing.Point(512, 85);
			this.btnWaterfallColor9.Name = "btnWaterfallColor9";
			this.btnWaterfallColor9.Size = new System.Drawing.Size(23, 23);
			this.btnWaterfallColor9.TabIndex = 9;
			this.btnWaterfallColor9.UseVisualStyleBackColor = true;
			this.btnWaterfallColor9.Click += new System.EventHandler(this.btnWaterfallColor_Click);
			// 
			// gbWaterfall
			// 
			this.gbWaterfall.Controls.Add(this.btnWaterfallReverse);
			this.gbWaterfall.Controls.Add(this.lbWaterfallColors);
			this.gbWaterfall.Controls.Add(this.cbWaterfallColors);
			this.gbWaterfall.Controls.Add(this.btnWaterfallDefaults);
			this.gbWaterfall.Controls.Add(this.pnWaterfallColors);
			this.gbWaterfall.Controls.Add(this.btnWaterfallColor9);
			this.gbWaterfall.Controls.Add(this.btnWaterfallColor1);
			this.gbWaterfall.Controls.Add(this.btnWaterfallColor8);
			this.gbWaterfall.Controls.Add(this.btnWaterfallColor2);
			this.gbWaterfall.Controls.Add(this.btnWaterfallColor7);
			this.gbWaterfall.Controls.Add(this.btnWaterfallColor3);
			this.gbWaterfall.Controls.Add(this.btnWaterfallColor6);
			this.gbWaterfall.Controls.Add(this.btnWaterfallColor4);
			this.gbWaterfall.Controls.Add(this.btnWaterfallColor5);
			this.gbWaterfall.Location = new System.Drawing.Point(27, 24);
			this.gbWaterfall.Name = "gbWaterfall";
			this.gbWaterfall.Size = new System.Drawing.Size(559, 168);
			this.gbWaterfall.TabIndex = 10;
			this.gbWaterfall.TabStop = false;
			this.gbWaterfall.Text = "Waterfall";
			// 
			// btnWaterfallReverse
			// 
			this.btnWaterfallReverse.Location = new System.Drawing.Point(224, 126);
			this.btnWaterfallReverse.Name = "btnWaterfallReverse";
			this.btnWaterfallReverse.Size = new System.Drawing.Size(75, 23);
			this.btnWaterfallReverse.TabIndex = 13;
			this.btnWaterfallReverse.Text = "Reverse";
			this.btnWaterfallReverse.UseVisualStyleBackColor = true;
			this.btnWaterfallReverse.Click += new System.EventHandler(this.btnWaterfallReverse_Click);
			// 
			// lbWaterfallColors
			// 
			this.lbWaterfallColors.AutoSize = true;
			this.lbWaterfallColors.Location = new System.Drawing.Point(21, 131);
			this.lbWaterfallColors.Name = "lbWaterfallColors";
			this.lbWaterfallColors.Size = new System.Drawing.Size(36, 13);
			this.lbWaterfallColors.TabIndex = 12;
			this.lbWaterfallColors.Text = "Colors";
			// 
			// cbWaterfallColors
			// 
			this.cbWaterfallColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbWaterfallColors.FormattingEnabled = true;
			this.cbWaterfallColors.Location = new System.Drawing.Point(63, 128);
			this.cbWaterfallColors.MaxDropDownItems = 9;
			this.cbWaterfallColors.Name = "cbWaterfallColors";
			this.cbWaterfallColors.Size = new System.Drawing.Size(44, 21);
			this.cbWaterfallColors.TabIndex = 11;
			this.cbWaterfallColors.SelectedIndexChanged += new System.EventHandler(this.cbWaterfallColors_SelectedIndexChanged);
			// 
			// btnWaterfallDefaults
			// 
			this.btnWaterfallDefaults.Location = new System.Drawing.Point(133, 126);
			this.btnWaterfallDefaults.Name = "btnWaterfallDefaults";
			this.btnWaterfallDefaults.Size = new System.Drawing.Size(75, 23);
			this.btnWaterfallDefaults.TabIndex = 10;
			this.btnWaterfallDefaults.Text = "Defaults";
			this.btnWaterfallDefaults.UseVisualStyleBackColor = true;
			this.btnWaterfallDefaults.Click += new System.EventHandler(this.btnWaterfallDefaults_Click);
			// 
			// gbAmplitudeBelow
			// 
			this.gbAmplitudeBelow.Controls.Add(this.groupBox1);
			this.gbAmplitudeBelow.Controls.Add(this.lbAmplitudeBelowOutline);
			this.gbAmplitudeBelow.Controls.Add(this.btnAmplitudeBelowOutline);
			this.gbAmplitudeBelow.Controls.Add(this.lbAmplitudeBelowFill);
			this.gbAmplitudeBelow.Controls.Add(this.btnAmplitudeBelowFill);
			this.gbAmplitudeBelow.Location = new System.Drawing.Point(27, 212);
			this.gbAmplitudeBelow.Name = "gbAmplitudeBelow";
			this.gbAmplitudeBelow.Size = new System.Drawing.Size(230, 69);
			this.gbAmplitudeBelow.TabIndex = 11;
			this.gbAmplitudeBelow.TabStop = false;
			this.gbAmplitudeBelow.Text = "Amplitude Below Threshold";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.button2);
			this.groupBox1.Location = new System.Drawing.Point(255, -1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(230, 69);
			this.groupBox1.TabIndex = 16;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Amplitude Below Threshold";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(112, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 14;
			this.label1.Text = "Outline";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(161, 27);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(23, 23);
			this.button1.TabIndex = 15;
			this.button1.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(32, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(19, 13);
			this.label2.TabIndex = 13;
			this.label2.Text = "Fill";
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(63, 27);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(23, 23);
			this.button2.TabIndex = 13;
			this.button2.UseVisualStyleBackColor = true;
			// 
			// lbAmplitudeBelowOutline
			// 
			this.lbAmplitudeBelowOutline.AutoSize = true;
			this.lbAmplitudeBelowOutline.Location = new System.Drawing.Point(112, 32);
			this.lbAmplitudeBelowOutline.Name = "lbAmplitudeBelowOutline";
			this.lbAmplitudeBelowOutline.Size = new System.Drawing.Size(40, 13);
			this.lbAmplitudeBelowOutline.TabIndex = 14;
			this.lbAmplitudeBelowOutline.Text = "Outline";
			// 
			// btnAmplitudeBelowOutline
			// 
			this.btnAmplitudeBelowOutline.Location = new System.Drawing.Point(161, 27);
			this.btnAmplitudeBelowOutline.Name = "btnAmplitudeBelowOutline";
			this.btnAmplitudeBelowOutline.Size = new System.Drawing.Size(23, 23);
			this.btnAmplitudeBelowOutline.TabIndex = 15;
			this.btnAmplitudeBelowOutline.UseVisualStyleBackColor = true;
			this.btnAmplitudeBelowOutline.Click += new System.EventHandler(this.btnAmplitudeBelowOutline_Click);
			// 
			// lbAmplitudeBelowFill
			// 
			this.lbAmplitudeBelowFill.AutoSize = true;
			this.lbAmplitudeBelowFill.Location = new System.Drawing.Point(32, 32);
			this.lbAmplitudeBelowFill.Name = "lbAmplitudeBelowFill";
			this.lbAmplitudeBelowFill.Size = new System.Drawing.Size(19, 13);
			this.lbAmplitudeBelowFill.TabIndex = 13;
			this.lbAmplitudeBelowFill.Text = "Fill";
			// 
			// btnAmplitudeBelowFill
			// 
			this.btnAmplitudeBelowFill.Location = new System.Drawing.Point(63, 27);
			this.btnAmplitudeBelowFill.Name = "btnAmplitudeBelowFill";
			this.btnAmplitudeBelowFill.Size = new System.Drawing.Size(23, 23);
			this.btnAmplitudeBelowFill.TabIndex = 13;
			this.btnAmplitudeBelowFill.UseVisualStyleBackColor = true;
			this.btnAmplitudeBelowFill.Click += new System.EventHandler(this.btnAmplitudeBelowFill_Click);
			// 
			// gbAmplitudeAbove
			// 
			this.gbAmplitudeAbove.Controls.Add(this.label5);
			this.gbAmplitudeAbove.Controls.Add(this.groupBox3);
			this.gbAmplitudeAbove.Controls.Add(this.lbAmplitudeAboveOutline);
			this.gbAmplitudeAbove.Controls.Add(this.btnAmplitudeAboveOutline);
			this.gbAmplitudeAbove.Controls.Add(this.lbAmplitudeAboveFill);
			this.gbAmplitudeAbove.Controls.Add(this.btnAmplitudeAboveFill);
			this.gbAmplitudeAbove.Location = new System.Drawing.Point(268, 212);
			this.gbAmplitudeAbove.Name = "gbAmplitudeAbove";
			this.gbAmplitudeAbove.Size = new System.Drawing.Size(230, 69);
			this.gbAmplitudeAbove.TabIndex = 14;
			this.gbAmplitudeAbove.TabStop = false;
			this.gbAmplitudeAbove.Text = "Amplitude Above Threshold";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(106, 99);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(19, 13);
			this.label5.TabIndex = 17;
			this.label5.Text = "Fill";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.button3);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.button4);
			this.groupBox3.Location = new System.Drawing.Point(255, -1);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(230, 69);
			this.groupBox3.TabIndex = 16;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Amplitude Below Threshold";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(112, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 13);
			this.label3.TabIndex = 14;
			this.label3.Text = "Outline";
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(161, 27);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(23, 23);
			this.button3.TabIndex = 15;
			this.button3.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(32, 32);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(19, 13);
			this.label4.TabIndex = 13;
			this.label4.Text = "Fill";
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(63, 27);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(23, 23);
			this.button4.TabIndex = 13;
			this.button4.UseVisualStyleBackColor = true;
			// 
			// lbAmplitudeAboveOutline
			// 
			this.lbAmplitudeAboveOutline.AutoSize = true;
			this.lbAmplitudeAboveOutline.Location = new System.Drawing.Point(112, 32);
			this.lbAmplitudeAboveOutline.Name = "lbAmplitudeAboveOutline";
			this.lbAmplitudeAboveOutline.Size = new System.Drawing.Size(40, 13);
			this.lbAmplitudeAboveOutline.TabIndex = 14;
			this.lbAmplitudeAboveOutline.Text = "Outline";
			// 
			// btnAmplitudeAboveOutline
			// 
			this.btnAmplitudeAboveOutline.Location = new System.Drawing.Point(161, 27);
			this.btnAmplitudeAboveOutline.Name = "btnAmplitudeAboveOutline";
			this.btnAmplitudeAboveOutline.Size = new System.Drawing.Size(23, 23);
			this.btnAmplitudeAboveOutline.TabIndex = 15;
			this.btnAmplitudeAboveOutline.UseVisualStyleBackColor = true;
			this.btnAmplitudeAboveOutline.Click += new System.EventHandler(this.btnAmplitudeAboveOutline_Click);
			// 
			// lbAmplitudeAboveFill
			// 
			this.lbAmplitudeAboveFill.AutoSize = true;
			this.lbAmplitudeAboveFill.Location = new System.Drawing.Point(32, 32);
			this.lbAmplitudeAboveFill.Name = "lbAmplitudeAboveFill";
			this.lbAmplitudeAboveFill.Size = new System.Drawing.Size(19, 13);
			this.lbAmplitudeAboveFill.TabIndex = 13;
			this.lbAmplitudeAboveFill.Text = "Fill";
			// 
			// btnAmplitudeAboveFill
			// 
			this.btnAmplitudeAboveFill.Location = new System.Drawing.Point(63, 27);
			this.btnAmplitudeAboveFill.Name = "btnAmplitudeAboveFill";
			this.btnAmplitudeAboveFill.Size = new System.Drawing.Size(23, 23);
			this.btnAmplitudeAboveFill.TabIndex = 13;
			this.btnAmplitudeAboveFill.UseVisualStyleBackColor = true;
			this.btnAmplitudeAboveFill.Click += new System.EventHandler(this.btnAmplitudeAboveFill_Click);
			// 
			// lbThresholdLine
			// 
			this.lbThresholdLine.AutoSize = true;
			this.lbThresholdLine.Location = new System.Drawing.Point(30, 412);
			this.lbThresholdLine.Name = "lbThresholdLine";
			this.lbThresholdLine.Size = new System.Drawing.Size(73, 13);
			this.lbThresholdLine.TabIndex = 15;
			this.lbThresholdLine.Text = "Threshold line";
			// 
			// btnThreshold
			// 
			this.btnThreshold.Location = new System.Drawing.Point(109, 407);
			this.btnThreshold.Name = "btnThreshold";
			this.btnThreshold.Size = new System.Drawing.Size(23, 23);
			this.btnThreshold.TabIndex = 16;
			this.btnThreshold.UseVisualStyleBackColor = true;
			this.btnThreshold.Click += new System.EventHandler(this.btnThreshold_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(90, 467);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 12;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(203, 467);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// gbSlider
			// 
			this.gbSlider.Controls.Add(this.btnActive);
			this.gbSlider.Controls.Add(this.lbActive);
			this.gbSlider.Controls.Add(this.btnInactive);
			this.gbSlider.Controls.Add(this.lbInactive);
			this.gbSlider.Controls.Add(this.lbBarElapsed);
			this.gbSlider.Controls.Add(this.btnBarElapsed);
			this.gbSlider.Controls.Add(this.lbBarInner);
			this.gbSlider.Controls.Add(this.btnBarInner);
			this.gbSlider.Location = new System.Drawing.Point(27, 301);
			this.gbSlider.Name = "gbSlider";
			this.gbSlider.Size = new System.Drawing.Size(535, 77);
			this.gbSlider.TabIndex = 17;
			this.gbSlider.TabStop = false;
			this.gbSlider.Text = "Slider";
			// 
			// btnActive
			// 
			this.btnActive.Location = new System.Drawing.Point(411, 27);
			this.btnActive.Name = "btnActive";
			this.btnActive.Size = new System.Drawing.Size(23, 23);
			this.btnActive.TabIndex = 19;
			this.btnActive.UseVisualStyleBackColor = true;
			this.btnActive.Click += new System.EventHandler(this.btnActive_Click);
			// 
			// lbActive
			// 
			this.lbActive.AutoSize = true;
			this.lbActive.Location = new System.Drawing.Point(365, 32);
			this.lbActive.Name = "lbActive";
			this.lbActive.Size = new System.Drawing.Size(37, 13);
			this.lbActive.TabIndex = 18;
			this.lbActive.Text = "Active";
			// 
			// btnInactive
			// 
			this.btnInactive.Location = new System.Drawing.Point(318, 27);
			this.btnInactive.Name = "btnInactive";
			this.btnInactive.Size = new System.Drawing.Size(23, 23);
			this.btnInactive.TabIndex = 17;
			this.btnInactive.UseVisualStyleBackColor = true;
			this.btnInactive.Click += new System.EventHandler(this.btnInactive_Click);
			// 
			// lbInactive
			// 
			this.lbInactive.AutoSize = true;
			this.lbInactive.Location = new System.Drawing.Point(265, 32);
			this.lbInactive.Name = "lbInactive";
			this.lbInactive.Size = new System.Drawing.Size(45, 13);
			this.lbInactive.TabIndex = 16;
			this.lbInactive.Text = "Inactive";
			// 
			// lbBarElapsed
			// 
			this.lbBarElapsed.AutoSize = true;
			this.lbBarElapsed.Location = new System.Drawing.Point(32, 32);
			this.lbBarElapsed.Name = "lbBarElapsed";
			this.lbBarElapsed.Size = new System.Drawing.Size(54, 13);
			this.lbBarElapsed.TabIndex = 14;
			this.lbBarElapsed.Text = "Bar below";
			// 
			// btnBarElapsed
			// 
			this.btnBarElapsed.Location = new System.Drawing.Point(99, 27);
			this.btnBarElapsed.Name = "btnBarElapsed";
			this.btnBarElapsed.Size = new System.Drawing.Size(23, 23);
			this.btnBarElapsed.TabIndex = 15;
			this.btnBarElapsed.UseVisualStyleBackColor = true;
			this.btnBarElapsed.Click += new System.EventHandler(this.btnBarElapsed_Click);
			// 
			// lbBarInner
			// 
			this.lbBarInner.AutoSize = true;
			this.lbBarInner.Location = new System.Drawing.Point(154, 32);
			this.lbBarInner.Name = "lbBarInner";
			this.lbBarInner.Size = new System.Drawing.Size(56, 13);
			this.lbBarInner.TabIndex = 13;
			this.lbBarInner.Text = "Bar above";
			// 
			// btnBarInner
			// 
			this.btnBarInner.Location = new System.Drawing.Point(216, 27);
			this.btnBarInner.Name = "btnBarInner";
			this.btnBarInner.Size = new System.Drawing.Size(23, 23);
			this.btnBarInner.TabIndex = 13;
			this.btnBarInner.UseVisualStyleBackColor = true;
			this.btnBarInner.Click += new System.EventHandler(this.btnBarInner_Click);
			// 
			// lbInUse
			// 
			this.lbInUse.AutoSize = true;
			this.lbInUse.Location = new System.Drawing.Point(170, 412);
			this.lbInUse.Name = "lbInUse";
			this.lbInUse.Size = new System.Drawing.Size(36, 13);
			this.lbInUse.TabIndex = 16;
			this.lbInUse.Text = "In use";
			// 
			// btnInUse
			// 
			this.btnInUse.Location = new System.Drawing.Point(212, 407);
			this.btnInUse.Name = "btnInUse";
			this.btnInUse.Size = new System.Drawing.Size(23, 23);
			this.btnInUse.TabIndex = 17;
			this.btnInUse.UseVisualStyleBackColor = true;
			this.btnInUse.Click += new System.EventHandler(this.btnInUse_Click);
			// 
			// lbAvailable
			// 
			this.lbAvailable.AutoSize = true;
			this.lbAvailable.Location = new System.Drawing.Point(269, 412);
			this.lbAvailable.Name = "lbAvailable";
			this.lbAvailable.Size = new System.Drawing.Size(50, 13);
			this.lbAvailable.TabIndex = 18;
			this.lbAvailable.Text = "Available";
			// 
			// btnAvailable
			// 
			this.btnAvailable.Location = new System.Drawing.Point(331, 407);
			this.btnAvailable.Name = "btnAvailable";
			this.btnAvailable.Size = new System.Drawing.Size(23, 23);
			this.btnAvailable.TabIndex = 19;
			this.btnAvailable.UseVisualStyleBackColor = true;
			this.btnAvailable.Click += new System.EventHandler(this.btnAvailable_Click);
			// 
			// FrmSpectrumColors
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(610, 512);
			this.Controls.Add(this.btnAvailable);
			this.Controls.Add(this.gbSlider);
			this.Controls.Add(this.lbAvailable);
			this.Controls.Add(this.btnInUse);
			this.Controls.Add(this.lbInUse);
			this.Controls.Add(this.btnThreshold);
			this.Controls.Add(this.lbThresholdLine);
			this.Controls.Add(this.gbAmplitudeAbove);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.gbAmplitudeBelow);
			this.Controls.Add(this.gbWaterfall);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FrmSpectrumColors";
			this.Text = "Spectrum Colors";
			this.gbWaterfall.ResumeLayout(false);
			this.gbWaterfall.PerformLayout();
			this.gbAmplitudeBelow.ResumeLayout(false);
			this.gbAmplitudeBelow.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.gbAmplitudeAbove.ResumeLayout(false);
			this.gbAmplitudeAbove.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.gbSlider.ResumeLayout(false);
			this.gbSlider.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
    }
}
