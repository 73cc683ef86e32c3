namespace DXLog.net
{
    partial class FrmRTTYConfig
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRTTYConfig));
            this.label1 = new System.Windows.Forms.Label();
            this.btnBrowseRadio1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnBrowseRadio2 = new System.Windows.Forms.Button();
            this.chkMMTTYOnTop = new System.Windows.Forms.CheckBox();
            this.chkMMTTYOnlyFFT = new System.Windows.Forms.CheckBox();
            this.gbMMTTY = new System.Windows.Forms.GroupBox();
            this.txtMMTTYRadio2Path = new System.Windows.Forms.TextBox();
            this.txtMMTTYRadio1Path = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txt2ToneRadio1Path = new System.Windows.Forms.TextBox();
            this.btn2ToneBrowseRadio1 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txt2ToneRadio2Path = new System.Windows.Forms.TextBox();
            this.btn2ToneBrowseRadio2 = new System.Windows.Forms.Button();
            this.chk2ToneOnTop = new System.Windows.Forms.CheckBox();
            this.gb2Tone = new System.Windows.Forms.GroupBox();
            this.gbR1Secondary = new System.Windows.Forms.GroupBox();
            this.rbR1Secondary2Tone = new System.Windows.Forms.RadioButton();
            this.rbR1SecondaryMMTTY = new System.Windows.Forms.RadioButton();
            this.rbR1SecondaryMMVARI = new System.Windows.Forms.RadioButton();
            this.gbR1Primary = new System.Windows.Forms.GroupBox();
            this.rbR1Primary2Tone = new System.Windows.Forms.RadioButton();
            this.rbR1PrimaryMMTTY = new System.Windows.Forms.RadioButton();
            this.rbR1PrimaryMMVARI = new System.Windows.Forms.RadioButton();
            this.gbR2Primary = new System.Windows.Forms.GroupBox();
            this.rbR2Primary2Tone = new System.Windows.Forms.RadioButton();
            this.rbR2PrimaryMMTTY = new System.Windows.Forms.RadioButton();
            this.rbR2PrimaryMMVARI = new System.Windows.Forms.RadioButton();
            this.rbR2Secondary = new System.Windows.Forms.GroupBox();
            this.rbR2Secondary2Tone = new System.Windows.Forms.RadioButton();
            this.rbR2SecondaryMMTTY = new System.Windows.Forms.RadioButton();
            this.rbR2SecondaryMMVARI = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtGRITTY2Port = new System.Windows.Forms.TextBox();
            this.lbGRITTYP2 = new System.Windows.Forms.Label();
            this.chkGRITTYR2 = new System.Windows.Forms.CheckBox();
            this.txtGRITTY1Port = new System.Windows.Forms.TextBox();
            this.lbGRITTYP1 = new System.Windows.Forms.Label();
            this.chkGRITTYR1 = new System.Windows.Forms.CheckBox();
            this.gbMMVARIEXTFSK = new System.Windows.Forms.GroupBox();
            this.btnMMVARIEXTFSKBrowseRadio2 = new System.Windows.Forms.Button();
            this.txtMMVARIEXTFSKRadio2Path = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnMMVARIEXTFSKBrowseRadio1 = new System.Windows.Forms.Button();
            this.txtMMVARIEXTFSKRadio1Path = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.gbMMTTY.SuspendLayout();
            this.gb2Tone.SuspendLayout();
            this.gbR1Secondary.SuspendLayout();
            this.gbR1Primary.SuspendLayout();
            this.gbR2Primary.SuspendLayout();
            this.rbR2Secondary.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbMMVARIEXTFSK.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnBrowseRadio1
            // 
            resources.ApplyResources(this.btnBrowseRadio1, "btnBrowseRadio1");
            this.btnBrowseRadio1.Name = "btnBrowseRadio1";
            this.btnBrowseRadio1.UseVisualStyleBackColor = true;
            this.btnBrowseRadio1.Click += new System.EventHandler(this.btnBrowseRadio1_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnBrowseRadio2
            // 
            resources.ApplyResources(this.btnBrowseRadio2, "btnBrowseRadio2");
            this.btnBrowseRadio2.Name = "btnBrowseRadio2";
            this.btnBrowseRadio2.UseVisualStyleBackColor = true;
            this.btnBrowseRadio2.Click += new System.EventHandler(this.btnBrowseRadio2_Click);
            // 
            // chkMMTTYOnTop
            // 
            resources.ApplyResources(this.chkMMTTYOnTop, "chkMMTTYOnTop");
            this.chkMMTTYOnTop.Name = "chkMMTTYOnTop";
            this.chkMMTTYOnTop.UseVisualStyleBackColor = true;
            // 
            // chkMMTTYOnlyFFT
            // 
            resources.ApplyResources(this.chkMMTTYOnlyFFT, "chkMMTTYOnlyFFT");
            this.chkMMTTYOnlyFFT.Name = "chkMMTTYOnlyFFT";
            this.chkMMTTYOnlyFFT.UseVisualStyleBackColor = true;
            // 
            // gbMMTTY
            // 
            this.gbMMTTY.Controls.Add(this.txtMMTTYRadio2Path);
            this.gbMMTTY.Controls.Add(this.txtMMTTYRadio1Path);
            this.gbMMTTY.Controls.Add(this.chkMMTTYOnlyFFT);
            this.gbMMTTY.Controls.Add(this.chkMMTTYOnTop);
            this.gbMMTTY.Controls.Add(this.btnBrowseRadio2);
            this.gbMMTTY.Controls.Add(this.label2);
            this.gbMMTTY.Controls.Add(this.btnBrowseRadio1);
            this.gbMMTTY.Controls.Add(this.label1);
            resources.ApplyResources(this.gbMMTTY, "gbMMTTY");
            this.gbMMTTY.Name = "gbMMTTY";
            this.gbMMTTY.TabStop = false;
            // 
            // txtMMTTYRadio2Path
            // 
            resources.ApplyResources(this.txtMMTTYRadio2Path, "txtMMTTYRadio2Path");
            this.txtMMTTYRadio2Path.Name = "txtMMTTYRadio2Path";
            // 
            // txtMMTTYRadio1Path
            // 
            resources.ApplyResources(this.txtMMTTYRadio1Path, "txtMMTTYRadio1Path");
            this.txtMMTTYRadio1Path.Name = "txtMMTTYRadio1Path";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txt2ToneRadio1Path
            // 
            resources.ApplyResources(this.txt2ToneRadio1Path, "txt2ToneRadio1Path");
            this.txt2ToneRadio1Path.Name = "txt2ToneRadio1Path";
            // 
            // btn2ToneBrowseRadio1
            // 
            resources.ApplyResources(this.btn2ToneBrowseRadio1, "btn2ToneBrowseRadio1");
            this.btn2ToneBrowseRadio1.Name = "btn2ToneBrowseRadio1";
            this.btn2ToneBrowseRadio1.UseVisualStyleBackColor = true;
            this.btn2ToneBrowseRadio1.Click += new System.EventHandler(this.btn2ToneBrowseRadio1_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txt2ToneRadio2Path
            // 
            resources.ApplyResources(this.txt2ToneRadio2Path, "txt2ToneRadio2Path");
            this.txt2ToneRadio2Path.Name = "txt2ToneRadio2Path";
            // 
            // btn2ToneBrowseRadio2
            // 
            resources.ApplyResources(this.btn2ToneBrowseRadio2, "btn2ToneBrowseRadio2");
            this.btn2ToneBrowseRadio2.Name = "btn2ToneBrowseRadio2";
            this.btn2ToneBrowseRadio2.UseVisualStyleBackColor = true;
            this.btn2ToneBrowseRadio2.Click += new System.EventHandler(this.btn2ToneBrowseRadio2_Click);
            // 
            // chk2ToneOnTop
            // 
            resources.ApplyResources(this.chk2ToneOnTop, "chk2ToneOnTop");
            this.chk2ToneOnTop.Name = "chk2ToneOnTop";
            this.chk2ToneOnTop.UseVisualStyleBackColor = true;
            // 
            // gb2Tone
            // 
            this.gb2Tone.Controls.Add(this.btn2ToneBrowseRadio2);
            this.gb2Tone.Controls.Add(this.txt2ToneRadio2Path);
            this.gb2Tone.Controls.Add(this.label3);
            this.gb2Tone.Controls.Add(this.btn2ToneBrowseRadio1);
            this.gb2Tone.Controls.Add(this.txt2ToneRadio1Path);
            this.gb2Tone.Controls.Add(this.label4);
            this.gb2Tone.Controls.Add(this.chk2ToneOnTop);
            resources.ApplyResources(this.gb2Tone, "gb2Tone");
            this.gb2Tone.Name = "gb2Tone";
            this.gb2Tone.TabStop = false;
            // 
            // gbR1Secondary
            // 
            this.gbR1Secondary.Controls.Add(this.rbR1Secondary2Tone);
            this.gbR1Secondary.Controls.Add(this.rbR1SecondaryMMTTY);
            this.gbR1Secondary.Controls.Add(this.rbR1SecondaryMMVARI);
            resources.ApplyResources(this.gbR1Secondary, "gbR1Secondary");
            this.gbR1Secondary.Name = "gbR1Secondary";
            this.gbR1Secondary.TabStop = false;
            // 
            // rbR1Secondary2Tone
            // 
            resources.ApplyResources(this.rbR1Secondary2Tone, "rbR1Secondary2Tone");
            this.rbR1Secondary2Tone.Name = "rbR1Secondary2Tone";
            this.rbR1Secondary2Tone.TabStop = true;
            this.rbR1Secondary2Tone.UseVisualStyleBackColor = true;
            this.rbR1Secondary2Tone.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // rbR1SecondaryMMTTY
            // 
            resources.ApplyResources(this.rbR1SecondaryMMTTY, "rbR1SecondaryMMTTY");
            this.rbR1SecondaryMMTTY.Name = "rbR1SecondaryMMTTY";
            this.rbR1SecondaryMMTTY.TabStop = true;
            this.rbR1SecondaryMMTTY.UseVisualStyleBackColor = true;
            this.rbR1SecondaryMMTTY.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // rbR1SecondaryMMVARI
            // 
            resources.ApplyResources(this.rbR1SecondaryMMVARI, "rbR1SecondaryMMVARI");
            this.rbR1SecondaryMMVARI.Name = "rbR1SecondaryMMVARI";
            this.rbR1SecondaryMMVARI.TabStop = true;
            this.rbR1SecondaryMMVARI.UseVisualStyleBackColor = true;
            this.rbR1SecondaryMMVARI.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // gbR1Primary
            // 
            this.gbR1Primary.Controls.Add(this.rbR1Primary2Tone);
            this.gbR1Primary.Controls.Add(this.rbR1PrimaryMMTTY);
            this.gbR1Primary.Controls.Add(this.rbR1PrimaryMMVARI);
            resources.ApplyResources(this.gbR1Primary, "gbR1Primary");
            this.gbR1Primary.Name = "gbR1Primary";
            this.gbR1Primary.TabStop = false;
            // 
            // rbR1Primary2Tone
            // 
            resources.ApplyResources(this.rbR1Primary2Tone, "rbR1Primary2Tone");
            this.rbR1Primary2Tone.Name = "rbR1Primary2Tone";
            this.rbR1Primary2Tone.TabStop = true;
            this.rbR1Primary2Tone.UseVisualStyleBackColor = true;
            this.rbR1Primary2Tone.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // rbR1PrimaryMMTTY
            // 
            resources.ApplyResources(this.rbR1PrimaryMMTTY, "rbR1PrimaryMMTTY");
            this.rbR1PrimaryMMTTY.Name = "rbR1PrimaryMMTTY";
            this.rbR1PrimaryMMTTY.TabStop = true;
            this.rbR1PrimaryMMTTY.UseVisualStyleBackColor = true;
            this.rbR1PrimaryMMTTY.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // rbR1PrimaryMMVARI
            // 
            resources.ApplyResources(this.rbR1PrimaryMMVARI, "rbR1PrimaryMMVARI");
            this.rbR1PrimaryMMVARI.Name = "rbR1PrimaryMMVARI";
            this.rbR1PrimaryMMVARI.TabStop = true;
            this.rbR1PrimaryMMVARI.UseVisualStyleBackColor = true;
            this.rbR1PrimaryMMVARI.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // gbR2Primary
            // 
            this.gbR2Primary.Controls.Add(this.rbR2Primary2Tone);
            this.gbR2Primary.Controls.Add(this.rbR2PrimaryMMTTY);
            this.gbR2Primary.Controls.Add(this.rbR2PrimaryMMVARI);
            resources.ApplyResources(this.gbR2Primary, "gbR2Primary");
            this.gbR2Primary.Name = "gbR2Primary";
            this.gbR2Primary.TabStop = false;
            // 
            // rbR2Primary2Tone
            // 
            resources.ApplyResources(this.rbR2Primary2Tone, "rbR2Primary2Tone");
            this.rbR2Primary2Tone.Name = "rbR2Primary2Tone";
            this.rbR2Primary2Tone.TabStop = true;
            this.rbR2Primary2Tone.UseVisualStyleBackColor = true;
            this.rbR2Primary2Tone.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // rbR2PrimaryMMTTY
            // 
            resources.ApplyResources(this.rbR2PrimaryMMTTY, "rbR2PrimaryMMTTY");
            this.rbR2PrimaryMMTTY.Name = "rbR2PrimaryMMTTY";
            this.rbR2PrimaryMMTTY.TabStop = true;
            this.rbR2PrimaryMMTTY.UseVisualStyleBackColor = true;
            this.rbR2PrimaryMMTTY.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // rbR2PrimaryMMVARI
            // 
            resources.ApplyResources(this.rbR2PrimaryMMVARI, "rbR2PrimaryMMVARI");
            this.rbR2PrimaryMMVARI.Name = "rbR2PrimaryMMVARI";
            this.rbR2PrimaryMMVARI.TabStop = true;
            this.rbR2PrimaryMMVARI.UseVisualStyleBackColor = true;
            this.rbR2PrimaryMMVARI.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // rbR2Secondary
            // 
            this.rbR2Secondary.Controls.Add(this.rbR2Secondary2Tone);
            this.rbR2Secondary.Controls.Add(this.rbR2SecondaryMMTTY);
            this.rbR2Secondary.Controls.Add(this.rbR2SecondaryMMVARI);
            resources.ApplyResources(this.rbR2Secondary, "rbR2Secondary");
            this.rbR2Secondary.Name = "rbR2Secondary";
            this.rbR2Secondary.TabStop = false;
            // 
            // rbR2Secondary2Tone
            // 
            resources.ApplyResources(this.rbR2Secondary2Tone, "rbR2Secondary2Tone");
            this.rbR2Secondary2Tone.Name = "rbR2Secondary2Tone";
            this.rbR2Secondary2Tone.TabStop = true;
            this.rbR2Secondary2Tone.UseVisualStyleBackColor = true;
            this.rbR2Secondary2Tone.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // rbR2SecondaryMMTTY
            // 
            resources.ApplyResources(this.rbR2SecondaryMMTTY, "rbR2SecondaryMMTTY");
            this.rbR2SecondaryMMTTY.Name = "rbR2SecondaryMMTTY";
            this.rbR2SecondaryMMTTY.TabStop = true;
            this.rbR2SecondaryMMTTY.UseVisualStyleBackColor = true;
            this.rbR2SecondaryMMTTY.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // rbR2SecondaryMMVARI
            // 
            resources.ApplyResources(this.rbR2SecondaryMMVARI, "rbR2SecondaryMMVARI");
            this.rbR2SecondaryMMVARI.Name = "rbR2SecondaryMMVARI";
            this.rbR2SecondaryMMVARI.TabStop = true;
            this.rbR2SecondaryMMVARI.UseVisualStyleBackColor = true;
            this.rbR2SecondaryMMVARI.CheckedChanged += new System.EventHandler(this.rbDecoder_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtGRITTY2Port);
            this.groupBox1.Controls.Add(this.lbGRITTYP2);
            this.groupBox1.Controls.Add(this.chkGRITTYR2);
            this.groupBox1.Controls.Add(this.txtGRITTY1Port);
            this.groupBox1.Controls.Add(this.lbGRITTYP1);
            this.groupBox1.Controls.Add(this.chkGRITTYR1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtGRITTY2Port
            // 
            resources.ApplyResources(this.txtGRITTY2Port, "txtGRITTY2Port");
            this.txtGRITTY2Port.Name = "txtGRITTY2Port";
            // 
            // lbGRITTYP2
            // 
            resources.ApplyResources(this.lbGRITTYP2, "lbGRITTYP2");
            this.lbGRITTYP2.Name = "lbGRITTYP2";
            // 
            // chkGRITTYR2
            // 
            resources.ApplyResources(this.chkGRITTYR2, "chkGRITTYR2");
            this.chkGRITTYR2.Name = "chkGRITTYR2";
            this.chkGRITTYR2.UseVisualStyleBackColor = true;
            this.chkGRITTYR2.CheckedChanged += new System.EventHandler(this.chkGRITTYR2_CheckedChanged);
            // 
            // txtGRITTY1Port
            // 
            resources.ApplyResources(this.txtGRITTY1Port, "txtGRITTY1Port");
            this.txtGRITTY1Port.Name = "txtGRITTY1Port";
            // 
            // lbGRITTYP1
            // 
            resources.ApplyResources(this.lbGRITTYP1, "lbGRITTYP1");
            this.lbGRITTYP1.Name = "lbGRITTYP1";
            // 
            // chkGRITTYR1
            // 
            resources.ApplyResources(this.chkGRITTYR1, "chkGRITTYR1");
            this.chkGRITTYR1.Name = "chkGRITTYR1";
            this.chkGRITTYR1.UseVisualStyleBackColor = true;
            this.chkGRITTYR1.CheckedChanged += new System.EventHandler(this.chkGRITTYR1_CheckedChanged);
            // 
            // gbMMVARIEXTFSK
            // 
            this.gbMMVARIEXTFSK.Controls.Add(this.btnMMVARIEXTFSKBrowseRadio2);
            this.gbMMVARIEXTFSK.Controls.Add(this.txtMMVARIEXTFSKRadio2Path);
            this.gbMMVARIEXTFSK.Controls.Add(this.label5);
            this.gbMMVARIEXTFSK.Controls.Add(this.btnMMVARIEXTFSKBrowseRadio1);
            this.gbMMVARIEXTFSK.Controls.Add(this.txtMMVARIEXTFSKRadio1Path);
            this.gbMMVARIEXTFSK.Controls.Add(this.label6);
            resources.ApplyResources(this.gbMMVARIEXTFSK, "gbMMVARIEXTFSK");
            this.gbMMVARIEXTFSK.Name = "gbMMVARIEXTFSK";
            this.gbMMVARIEXTFSK.TabStop = false;
            // 
            // btnMMVARIEXTFSKBrowseRadio2
            // 
            resources.ApplyResources(this.btnMMVARIEXTFSKBrowseRadio2, "btnMMVARIEXTFSKBrowseRadio2");
            this.btnMMVARIEXTFSKBrowseRadio2.Name = "btnMMVARIEXTFSKBrowseRadio2";
            this.btnMMVARIEXTFSKBrowseRadio2.UseVisualStyleBackColor = true;
            this.btnMMVARIEXTFSKBrowseRadio2.Click += new System.EventHandler(this.btnMMVARIEXTFSKBrowseRadio2_Click);
            // 
            // txtMMVARIEXTFSKRadio2Path
            // 
            resources.ApplyResources(this.txtMMVARIEXTFSKRadio2Path, "txtMMVARIEXTFSKRadio2Path");
            this.txtMMVARIEXTFSKRadio2Path.Name = "txtMMVARIEXTFSKRadio2Path";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // btnMMVARIEXTFSKBrowseRadio1
            // 
            resources.ApplyResources(this.btnMMVARIEXTFSKBrowseRadio1, "btnMMVARIEXTFSKBrowseRadio1");
            this.btnMMVARIEXTFSKBrowseRadio1.Name = "btnMMVARIEXTFSKBrowseRadio1";
            this.btnMMVARIEXTFSKBrowseRadio1.UseVisualStyleBackColor = true;
            this.btnMMVARIEXTFSKBrowseRadio1.Click += new System.EventHandler(this.btnMMVARIEXTFSKBrowseRadio1_Click);
            // 
            // txtMMVARIEXTFSKRadio1Path
            // 
            resources.ApplyResources(this.txtMMVARIEXTFSKRadio1Path, "txtMMVARIEXTFSKRadio1Path");
            this.txtMMVARIEXTFSKRadio1Path.Name = "txtMMVARIEXTFSKRadio1Path";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // FrmRTTYConfig
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.gbMMVARIEXTFSK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbR2Primary);
            this.Controls.Add(this.rbR2Secondary);
            this.Controls.Add(this.gbR1Primary);
            this.Controls.Add(this.gbR1Secondary);
            this.Controls.Add(this.gb2Tone);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbMMTTY);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmRTTYConfig";
            this.gbMMTTY.ResumeLayout(false);
            this.gbMMTTY.PerformLayout();
            this.gb2Tone.ResumeLayout(false);
            this.gb2Tone.PerformLayout();
            this.gbR1Secondary.ResumeLayout(false);
            this.gbR1Secondary.PerformLayout();
            this.gbR1Primary.ResumeLayout(false);
            this.gbR1Primary.PerformLayout();
            this.gbR2Primary.ResumeLayout(false);
            this.gbR2Primary.PerformLayout();
            this.rbR2Secondary.ResumeLayout(false);
            this.rbR2Secondary.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbMMVARIEXTFSK.ResumeLayout(false);
            this.gbMMVARIEXTFSK.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnBrowseRadio1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnBrowseRadio2;
        private System.Windows.Forms.CheckBox chkMMTTYOnTop;
        private System.Windows.Forms.CheckBox chkMMTTYOnlyFFT;
        private System.Windows.Forms.GroupBox gbMMTTY;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txt2ToneRadio1Path;
        private System.Windows.Forms.Button btn2ToneBrowseRadio1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txt2ToneRadio2Path;
        private System.Windows.Forms.Button btn2ToneBrowseRadio2;
        private System.Windows.Forms.CheckBox chk2ToneOnTop;
        private System.Windows.Forms.GroupBox gb2Tone;
        private System.Windows.Forms.GroupBox gbR1Secondary;
        private System.Windows.Forms.RadioButton rbR1Secondary2Tone;
        private System.Windows.Forms.RadioButton rbR1SecondaryMMTTY;
        private System.Windows.Forms.RadioButton rbR1SecondaryMMVARI;
        private System.Windows.Forms.GroupBox gbR1Primary;
        private System.Windows.Forms.RadioButton rbR1Primary2Tone;
        private System.Windows.Forms.RadioButton rbR1PrimaryMMTTY;
        private System.Windows.Forms.RadioButton rbR1PrimaryMMVARI;
        private System.Windows.Forms.GroupBox gbR2Primary;
        private System.Windows.Forms.RadioButton rbR2Primary2Tone;
        private System.Windows.Forms.RadioButton rbR2PrimaryMMTTY;
        private System.Windows.Forms.RadioButton rbR2PrimaryMMVARI;
        private System.Windows.Forms.GroupBox rbR2Secondary;
        private System.Windows.Forms.RadioButton rbR2Secondary2Tone;
        private System.Windows.Forms.RadioButton rbR2SecondaryMMTTY;
        private System.Windows.Forms.RadioButton rbR2SecondaryMMVARI;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtGRITTY2Port;
        private System.Windows.Forms.Label lbGRITTYP2;
        private System.Windows.Forms.CheckBox chkGRITTYR2;
        private System.Windows.Forms.TextBox txtGRITTY1Port;
        private System.Windows.Forms.Label lbGRITTYP1;
        private System.Windows.Forms.CheckBox chkGRITTYR1;
        private System.Windows.Forms.GroupBox gbMMVARIEXTFSK;
        private System.Windows.Forms.Button btnMMVARIEXTFSKBrowseRadio2;
        private System.Windows.Forms.TextBox txtMMVARIEXTFSKRadio2Path;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnMMVARIEXTFSKBrowseRadio1;
        private System.Windows.Forms.TextBox txtMMVARIEXTFSKRadio1Path;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtMMTTYRadio2Path;
        private System.Windows.Forms.TextBox txtMMTTYRadio1Path;
    }
}
