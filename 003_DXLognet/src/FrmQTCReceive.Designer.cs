namespace DXLog.net
{
    partial class FrmQTCReceive
    {
        private System.Windows.Forms.Label lbQTC1;
        private System.Windows.Forms.TextBox txtGRNum1;
        private System.Windows.Forms.TextBox txtQTCTime1;
        private System.Windows.Forms.TextBox txtQTCCall1;
        private System.Windows.Forms.TextBox txtQTCSerial1;
        private System.Windows.Forms.Label lbGrNum;
        private System.Windows.Forms.Label lbTime;
        private System.Windows.Forms.Label lbCall;
        private System.Windows.Forms.Label lbSerial;
        private System.Windows.Forms.TextBox txtQTCSerial2;
        private System.Windows.Forms.TextBox txtQTCCall2;
        private System.Windows.Forms.TextBox txtQTCTime2;
        private System.Windows.Forms.TextBox txtGRNum2;
        private System.Windows.Forms.Label lbQTC2;
        private System.Windows.Forms.TextBox txtQTCSerial3;
        private System.Windows.Forms.TextBox txtQTCCall3;
        private System.Windows.Forms.TextBox txtQTCTime3;
        private System.Windows.Forms.TextBox txtGRNum3;
        private System.Windows.Forms.Label lbQTC3;
        private System.Windows.Forms.TextBox txtQTCSerial4;
        private System.Windows.Forms.TextBox txtQTCCall4;
        private System.Windows.Forms.TextBox txtQTCTime4;
        private System.Windows.Forms.TextBox txtGRNum4;
        private System.Windows.Forms.Label lbQTC4;
        private System.Windows.Forms.TextBox txtQTCSerial5;
        private System.Windows.Forms.TextBox txtQTCCall5;
        private System.Windows.Forms.TextBox txtQTCTime5;
        private System.Windows.Forms.TextBox txtGRNum5;
        private System.Windows.Forms.Label lbQTC5;
        private System.Windows.Forms.TextBox txtQTCSerial6;
        private System.Windows.Forms.TextBox txtQTCCall6;
        private System.Windows.Forms.TextBox txtQTCTime6;
        private System.Windows.Forms.TextBox txtGRNum6;
        private System.Windows.Forms.Label lbQTC6;
        private System.Windows.Forms.TextBox txtQTCSerial7;
        private System.Windows.Forms.TextBox txtQTCCall7;
        private System.Windows.Forms.TextBox txtQTCTime7;
        private System.Windows.Forms.TextBox txtGRNum7;
        private System.Windows.Forms.Label lbQTC7;
        private System.Windows.Forms.TextBox txtQTCSerial8;
        private System.Windows.Forms.TextBox txtQTCCall8;
        private System.Windows.Forms.TextBox txtQTCTime8;
        private System.Windows.Forms.TextBox txtGRNum8;
        private System.Windows.Forms.Label lbQTC8;
        private System.Windows.Forms.TextBox txtQTCSerial9;
        private System.Windows.Forms.TextBox txtQTCCall9;
        private System.Windows.Forms.TextBox txtQTCTime9;
        private System.Windows.Forms.TextBox txtGRNum9;
        private System.Windows.Forms.Label lbQTC9;
        private System.Windows.Forms.TextBox txtQTCSerial10;
        private System.Windows.Forms.TextBox txtQTCCall10;
        private System.Windows.Forms.TextBox txtQTCTime10;
        private System.Windows.Forms.TextBox txtGRNum10;
        private System.Windows.Forms.Label lbQTC10;
        private System.Windows.Forms.Button btnF1;
        private System.Windows.Forms.Button btnF2;
        private System.Windows.Forms.Button btnF5;
        private System.Windows.Forms.Button btnF6;
        private System.Windows.Forms.Button btnF7;
        private System.Windows.Forms.Button btnF8;
        private System.Windows.Forms.Button btnF10;
        private System.Windows.Forms.Button btnCR;
        private System.Windows.Forms.Button btnTU;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnIns;
        private System.Windows.Forms.Button btnF4;
        private System.Windows.Forms.Button btnF9;
        private System.Windows.Forms.GroupBox gbCallsign;
        private System.Windows.Forms.Label lbCallsign;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmQTCReceive));
            this.lbQTC1 = new System.Windows.Forms.Label();
            this.txtGRNum1 = new System.Windows.Forms.TextBox();
            this.txtQTCCall1 = new System.Windows.Forms.TextBox();
            this.lbGrNum = new System.Windows.Forms.Label();
            this.lbTime = new System.Windows.Forms.Label();
            this.lbCall = new System.Windows.Forms.Label();
            this.lbSerial = new System.Windows.Forms.Label();
            this.txtQTCCall2 = new System.Windows.Forms.TextBox();
            this.txtGRNum2 = new System.Windows.Forms.TextBox();
            this.lbQTC2 = new System.Windows.Forms.Label();
            this.txtQTCCall3 = new System.Windows.Forms.TextBox();
            this.txtGRNum3 = new System.Windows.Forms.TextBox();
            this.lbQTC3 = new System.Windows.Forms.Label();
            this.txtQTCCall4 = new System.Windows.Forms.TextBox();
            this.txtGRNum4 = new System.Windows.Forms.TextBox();
            this.lbQTC4 = new System.Windows.Forms.Label();
            this.txtQTCCall5 = new System.Windows.Forms.TextBox();
            this.txtGRNum5 = new System.Windows.Forms.TextBox();
            this.lbQTC5 = new System.Windows.Forms.Label();
            this.txtQTCCall6 = new System.Windows.Forms.TextBox();
            this.txtGRNum6 = new System.Windows.Forms.TextBox();
            this.lbQTC6 = new System.Windows.Forms.Label();
            this.txtQTCCall7 = new System.Windows.Forms.TextBox();
            this.txtGRNum7 = new System.Windows.Forms.TextBox();
            this.lbQTC7 = new System.Windows.Forms.Label();
            this.txtQTCCall8 = new System.Windows.Forms.TextBox();
            this.txtGRNum8 = new System.Windows.Forms.TextBox();
            this.lbQTC8 = new System.Windows.Forms.Label();
            this.txtQTCCall9 = new System.Windows.Forms.TextBox();
            this.txtGRNum9 = new System.Windows.Forms.TextBox();
            this.lbQTC9 = new System.Windows.Forms.Label();
            this.txtQTCCall10 = new System.Windows.Forms.TextBox();
            this.txtGRNum10 = new System.Windows.Forms.TextBox();
            this.lbQTC10 = new System.Windows.Forms.Label();
            this.btnF1 = new System.Windows.Forms.Button();
            this.btnF2 = new System.Windows.Forms.Button();
            this.btnF5 = new System.Windows.Forms.Button();
            this.btnF6 = new System.Windows.Forms.Button();
            this.btnF7 = new System.Windows.Forms.Button();
            this.btnF8 = new System.Windows.Forms.Button();
            this.btnF10 = new System.Windows.Forms.Button();
            this.btnCR = new System.Windows.Forms.Button();
            this.btnTU = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.txtQTCSerial10 = new System.Windows.Forms.TextBox();
            this.txtQTCTime10 = new System.Windows.Forms.TextBox();
            this.txtQTCSerial9 = new System.Windows.Forms.TextBox();
            this.txtQTCTime9 = new System.Windows.Forms.TextBox();
            this.txtQTCSerial8 = new System.Windows.Forms.TextBox();
            this.txtQTCTime8 = new System.Windows.Forms.TextBox();
            this.txtQTCSerial7 = new System.Windows.Forms.TextBox();
            this.txtQTCTime7 = new System.Windows.Forms.TextBox();
            this.txtQTCSerial6 = new System.Windows.Forms.TextBox();
            this.txtQTCTime6 = new System.Windows.Forms.TextBox();
            this.txtQTCSerial5 = new System.Windows.Forms.TextBox();
            this.txtQTCTime5 = new System.Windows.Forms.TextBox();
            this.txtQTCSerial4 = new System.Windows.Forms.TextBox();
            this.txtQTCTime4 = new System.Windows.Forms.TextBox();
            this.txtQTCSerial3 = new System.Windows.Forms.TextBox();
            this.txtQTCTime3 = new System.Windows.Forms.TextBox();
            this.txtQTCSerial2 = new System.Windows.Forms.TextBox();
            this.txtQTCTime2 = new System.Windows.Forms.TextBox();
            this.txtQTCSerial1 = new System.Windows.Forms.TextBox();
            this.txtQTCTime1 = new System.Windows.Forms.TextBox();
            this.btnIns = new System.Windows.Forms.Button();
            this.btnF4 = new System.Windows.Forms.Button();
            this.btnF9 = new System.Windows.Forms.Button();
            this.gbCallsign = new System.Windows.Forms.GroupBox();
            this.lbCallsign = new System.Windows.Forms.Label();
            this.gbCallsign.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbQTC1
            // 
            resources.ApplyResources(this.lbQTC1, "lbQTC1");
            this.lbQTC1.Name = "lbQTC1";
            // 
            // txtGRNum1
            // 
            resources.ApplyResources(this.txtGRNum1, "txtGRNum1");
            this.txtGRNum1.Name = "txtGRNum1";
            this.txtGRNum1.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // txtQTCCall1
            // 
            this.txtQTCCall1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall1, "txtQTCCall1");
            this.txtQTCCall1.Name = "txtQTCCall1";
            this.txtQTCCall1.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall1.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // lbGrNum
            // 
            resources.ApplyResources(this.lbGrNum, "lbGrNum");
            this.lbGrNum.Name = "lbGrNum";
            // 
            // lbTime
            // 
            resources.ApplyResources(this.lbTime, "lbTime");
            this.lbTime.Name = "lbTime";
            // 
            // lbCall
            // 
            resources.ApplyResources(this.lbCall, "lbCall");
            this.lbCall.Name = "lbCall";
            // 
            // lbSerial
            // 
            resources.ApplyResources(this.lbSerial, "lbSerial");
            this.lbSerial.Name = "lbSerial";
            // 
            // txtQTCCall2
            // 
            this.txtQTCCall2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall2, "txtQTCCall2");
            this.txtQTCCall2.Name = "txtQTCCall2";
            this.txtQTCCall2.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall2.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // txtGRNum2
            // 
            resources.ApplyResources(this.txtGRNum2, "txtGRNum2");
            this.txtGRNum2.Name = "txtGRNum2";
            this.txtGRNum2.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // lbQTC2
            // 
            resources.ApplyResources(this.lbQTC2, "lbQTC2");
            this.lbQTC2.Name = "lbQTC2";
            // 
            // txtQTCCall3
            // 
            this.txtQTCCall3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall3, "txtQTCCall3");
            this.txtQTCCall3.Name = "txtQTCCall3";
            this.txtQTCCall3.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall3.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // txtGRNum3
            // 
            resources.ApplyResources(this.txtGRNum3, "txtGRNum3");
            this.txtGRNum3.Name = "txtGRNum3";
            this.txtGRNum3.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // lbQTC3
            // 
            resources.ApplyResources(this.lbQTC3, "lbQTC3");
            this.lbQTC3.Name = "lbQTC3";
            // 
            // txtQTCCall4
            // 
            this.txtQTCCall4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall4, "txtQTCCall4");
            this.txtQTCCall4.Name = "txtQTCCall4";
            this.txtQTCCall4.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall4.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // txtGRNum4
            // 
            resources.ApplyResources(this.txtGRNum4, "txtGRNum4");
            this.txtGRNum4.Name = "txtGRNum4";
            this.txtGRNum4.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // lbQTC4
            // 
            resources.ApplyResources(this.lbQTC4, "lbQTC4");
            this.lbQTC4.Name = "lbQTC4";
            // 
            // txtQTCCall5
            // 
            this.txtQTCCall5.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall5, "txtQTCCall5");
            this.txtQTCCall5.Name = "txtQTCCall5";
            this.txtQTCCall5.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall5.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // txtGRNum5
            // 
            resources.ApplyResources(this.txtGRNum5, "txtGRNum5");
            this.txtGRNum5.Name = "txtGRNum5";
            this.txtGRNum5.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // lbQTC5
            // 
            resources.ApplyResources(this.lbQTC5, "lbQTC5");
            this.lbQTC5.Name = "lbQTC5";
            // 
            // txtQTCCall6
            // 
            this.txtQTCCall6.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall6, "txtQTCCall6");
            this.txtQTCCall6.Name = "txtQTCCall6";
            this.txtQTCCall6.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall6.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // txtGRNum6
            // 
            resources.ApplyResources(this.txtGRNum6, "txtGRNum6");
            this.txtGRNum6.Name = "txtGRNum6";
            this.txtGRNum6.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // lbQTC6
            // 
            resources.ApplyResources(this.lbQTC6, "lbQTC6");
            this.lbQTC6.Name = "lbQTC6";
            // 
            // txtQTCCall7
            // 
            this.txtQTCCall7.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall7, "txtQTCCall7");
            this.txtQTCCall7.Name = "txtQTCCall7";
            this.txtQTCCall7.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall7.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // txtGRNum7
            // 
            resources.ApplyResources(this.txtGRNum7, "txtGRNum7");
            this.txtGRNum7.Name = "txtGRNum7";
            this.txtGRNum7.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // lbQTC7
            // 
            resources.ApplyResources(this.lbQTC7, "lbQTC7");
            this.lbQTC7.Name = "lbQTC7";
            // 
            // txtQTCCall8
            // 
            this.txtQTCCall8.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall8, "txtQTCCall8");
            this.txtQTCCall8.Name = "txtQTCCall8";
            this.txtQTCCall8.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall8.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // txtGRNum8
            // 
            resources.ApplyResources(this.txtGRNum8, "txtGRNum8");
            this.txtGRNum8.Name = "txtGRNum8";
            this.txtGRNum8.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // lbQTC8
            // 
            resources.ApplyResources(this.lbQTC8, "lbQTC8");
            this.lbQTC8.Name = "lbQTC8";
            // 
            // txtQTCCall9
            // 
            this.txtQTCCall9.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall9, "txtQTCCall9");
            this.txtQTCCall9.Name = "txtQTCCall9";
            this.txtQTCCall9.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall9.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // txtGRNum9
            // 
            resources.ApplyResources(this.txtGRNum9, "txtGRNum9");
            this.txtGRNum9.Name = "txtGRNum9";
            this.txtGRNum9.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum9.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // lbQTC9
            // 
            resources.ApplyResources(this.lbQTC9, "lbQTC9");
            this.lbQTC9.Name = "lbQTC9";
            // 
            // txtQTCCall10
            // 
            this.txtQTCCall10.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtQTCCall10, "txtQTCCall10");
            this.txtQTCCall10.Name = "txtQTCCall10";
            this.txtQTCCall10.TextChanged += new System.EventHandler(this.Callsign_TextChanged);
            this.txtQTCCall10.Enter += new System.EventHandler(this.txtBox_Enter);
            // 
            // txtGRNum10
            // 
            resources.ApplyResources(this.txtGRNum10, "txtGRNum10");
            this.txtGRNum10.Name = "txtGRNum10";
            this.txtGRNum10.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtGRNum10.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmGRNum_KeyPress);
            // 
            // lbQTC10
            // 
            resources.ApplyResources(this.lbQTC10, "lbQTC10");
            this.lbQTC10.Name = "lbQTC10";
            // 
            // btnF1
            // 
            resources.ApplyResources(this.btnF1, "btnF1");
            this.btnF1.Name = "btnF1";
            this.btnF1.TabStop = false;
            this.btnF1.UseVisualStyleBackColor = true;
            this.btnF1.Click += new System.EventHandler(this.btnF1_Click);
            // 
            // btnF2
            // 
            resources.ApplyResources(this.btnF2, "btnF2");
            this.btnF2.Name = "btnF2";
            this.btnF2.TabStop = false;
            this.btnF2.UseVisualStyleBackColor = true;
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            // 
            // btnF5
            // 
            resources.ApplyResources(this.btnF5, "btnF5");
            this.btnF5.Name = "btnF5";
            this.btnF5.TabStop = false;
            this.btnF5.UseVisualStyleBackColor = true;
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // btnF6
            // 
            resources.ApplyResources(this.btnF6, "btnF6");
            this.btnF6.Name = "btnF6";
            this.btnF6.TabStop = false;
            this.btnF6.UseVisualStyleBackColor = true;
            this.btnF6.Click += new System.EventHandler(this.btnF6_Click);
            // 
            // btnF7
            // 
            resources.ApplyResources(this.btnF7, "btnF7");
            this.btnF7.Name = "btnF7";
            this.btnF7.TabStop = false;
            this.btnF7.UseVisualStyleBackColor = true;
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // btnF8
            // 
            resources.ApplyResources(this.btnF8, "btnF8");
            this.btnF8.Name = "btnF8";
            this.btnF8.TabStop = false;
            this.btnF8.UseVisualStyleBackColor = true;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // btnF10
            // 
            resources.ApplyResources(this.btnF10, "btnF10");
            this.btnF10.Name = "btnF10";
            this.btnF10.TabStop = false;
            this.btnF10.UseVisualStyleBackColor = true;
            this.btnF10.Click += new System.EventHandler(this.btnF10_Click);
            // 
            // btnCR
            // 
            resources.ApplyResources(this.btnCR, "btnCR");
            this.btnCR.Name = "btnCR";
            this.btnCR.TabStop = false;
            this.btnCR.UseVisualStyleBackColor = true;
            this.btnCR.Click += new System.EventHandler(this.btnCR_Click);
            // 
            // btnTU
            // 
            resources.ApplyResources(this.btnTU, "btnTU");
            this.btnTU.Name = "btnTU";
            this.btnTU.TabStop = false;
            this.btnTU.UseVisualStyleBackColor = true;
            this.btnTU.Click += new System.EventHandler(this.btnTU_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.TabStop = false;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtQTCSerial10
            // 
            resources.ApplyResources(this.txtQTCSerial10, "txtQTCSerial10");
            this.txtQTCSerial10.Name = "txtQTCSerial10";
            this.txtQTCSerial10.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial10.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime10
            // 
            resources.ApplyResources(this.txtQTCTime10, "txtQTCTime10");
            this.txtQTCTime10.Name = "txtQTCTime10";
            this.txtQTCTime10.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime10.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // txtQTCSerial9
            // 
            resources.ApplyResources(this.txtQTCSerial9, "txtQTCSerial9");
            this.txtQTCSerial9.Name = "txtQTCSerial9";
            this.txtQTCSerial9.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial9.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime9
            // 
            resources.ApplyResources(this.txtQTCTime9, "txtQTCTime9");
            this.txtQTCTime9.Name = "txtQTCTime9";
            this.txtQTCTime9.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime9.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // txtQTCSerial8
            // 
            resources.ApplyResources(this.txtQTCSerial8, "txtQTCSerial8");
            this.txtQTCSerial8.Name = "txtQTCSerial8";
            this.txtQTCSerial8.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime8
            // 
            resources.ApplyResources(this.txtQTCTime8, "txtQTCTime8");
            this.txtQTCTime8.Name = "txtQTCTime8";
            this.txtQTCTime8.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // txtQTCSerial7
            // 
            resources.ApplyResources(this.txtQTCSerial7, "txtQTCSerial7");
            this.txtQTCSerial7.Name = "txtQTCSerial7";
            this.txtQTCSerial7.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime7
            // 
            resources.ApplyResources(this.txtQTCTime7, "txtQTCTime7");
            this.txtQTCTime7.Name = "txtQTCTime7";
            this.txtQTCTime7.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // txtQTCSerial6
            // 
            resources.ApplyResources(this.txtQTCSerial6, "txtQTCSerial6");
            this.txtQTCSerial6.Name = "txtQTCSerial6";
            this.txtQTCSerial6.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime6
            // 
            resources.ApplyResources(this.txtQTCTime6, "txtQTCTime6");
            this.txtQTCTime6.Name = "txtQTCTime6";
            this.txtQTCTime6.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // txtQTCSerial5
            // 
            resources.ApplyResources(this.txtQTCSerial5, "txtQTCSerial5");
            this.txtQTCSerial5.Name = "txtQTCSerial5";
            this.txtQTCSerial5.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime5
            // 
            resources.ApplyResources(this.txtQTCTime5, "txtQTCTime5");
            this.txtQTCTime5.Name = "txtQTCTime5";
            this.txtQTCTime5.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // txtQTCSerial4
            // 
            resources.ApplyResources(this.txtQTCSerial4, "txtQTCSerial4");
            this.txtQTCSerial4.Name = "txtQTCSerial4";
            this.txtQTCSerial4.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime4
            // 
            resources.ApplyResources(this.txtQTCTime4, "txtQTCTime4");
            this.txtQTCTime4.Name = "txtQTCTime4";
            this.txtQTCTime4.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // txtQTCSerial3
            // 
            resources.ApplyResources(this.txtQTCSerial3, "txtQTCSerial3");
            this.txtQTCSerial3.Name = "txtQTCSerial3";
            this.txtQTCSerial3.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime3
            // 
            resources.ApplyResources(this.txtQTCTime3, "txtQTCTime3");
            this.txtQTCTime3.Name = "txtQTCTime3";
            this.txtQTCTime3.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // txtQTCSerial2
            // 
            resources.ApplyResources(this.txtQTCSerial2, "txtQTCSerial2");
            this.txtQTCSerial2.Name = "txtQTCSerial2";
            this.txtQTCSerial2.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime2
            // 
            resources.ApplyResources(this.txtQTCTime2, "txtQTCTime2");
            this.txtQTCTime2.Name = "txtQTCTime2";
            this.txtQTCTime2.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // txtQTCSerial1
            // 
            resources.ApplyResources(this.txtQTCSerial1, "txtQTCSerial1");
            this.txtQTCSerial1.Name = "txtQTCSerial1";
            this.txtQTCSerial1.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCSerial1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCSerial_KeyPress);
            // 
            // txtQTCTime1
            // 
            resources.ApplyResources(this.txtQTCTime1, "txtQTCTime1");
            this.txtQTCTime1.Name = "txtQTCTime1";
            this.txtQTCTime1.Enter += new System.EventHandler(this.txtBox_Enter);
            this.txtQTCTime1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmQTCTime_KeyPress);
            // 
            // btnIns
            // 
            resources.ApplyResources(this.btnIns, "btnIns");
            this.btnIns.Name = "btnIns";
            this.btnIns.TabStop = false;
            this.btnIns.UseVisualStyleBackColor = true;
            this.btnIns.Click += new System.EventHandler(this.btnIns_Click);
            // 
            // btnF4
            // 
            resources.ApplyResources(this.btnF4, "btnF4");
            this.btnF4.Name = "btnF4";
            this.btnF4.TabStop = false;
            this.btnF4.UseVisualStyleBackColor = true;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnF9
            // 
            resources.ApplyResources(this.btnF9, "btnF9");
            this.btnF9.Name = "btnF9";
            this.btnF9.TabStop = false;
            this.btnF9.UseVisualStyleBackColor = true;
            this.btnF9.Click += new System.EventHandler(this.btnF9_Click);
            // 
            // gbCallsign
            // 
            this.gbCallsign.Controls.Add(this.lbCallsign);
            resources.ApplyResources(this.gbCallsign, "gbCallsign");
            this.gbCallsign.Name = "gbCallsign";
            this.gbCallsign.TabStop = false;
            // 
            // lbCallsign
            // 
            resources.ApplyResources(this.lbCallsign, "lbCallsign");
            this.lbCallsign.Name = "lbCallsign";
            // 
            // FrmQTCReceive
            // 
            this.AcceptButton = this.btnCR;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbCallsign);
            this.Controls.Add(this.btnF9);
            this.Controls.Add(this.btnF4);
            this.Controls.Add(this.btnIns);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnTU);
            this.Controls.Add(this.btnCR);
            this.Controls.Add(this.btnF10);
            this.Controls.Add(this.btnF8);
            this.Controls.Add(this.btnF7);
            this.Controls.Add(this.btnF6);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.btnF2);
            this.Controls.Add(this.btnF1);
            this.Controls.Add(this.txtQTCSerial10);
            this.Controls.Add(this.txtQTCCall10);
            this.Controls.Add(this.txtQTCTime10);
            this.Controls.Add(this.txtGRNum10);
            this.Controls.Add(this.lbQTC10);
            this.Controls.Add(this.txtQTCSerial9);
            this.Controls.Add(this.txtQTCCall9);
            this.Controls.Add(this.txtQTCTime9);
            this.Controls.Add(this.txtGRNum9);
            this.Controls.Add(this.lbQTC9);
            this.Controls.Add(this.txtQTCSerial8);
            this.Controls.Add(this.txtQTCCall8);
            this.Controls.Add(this.txtQTCTime8);
            this.Controls.Add(this.txtGRNum8);
            this.Controls.Add(this.lbQTC8);
            this.Controls.Add(this.txtQTCSerial7);
            this.Controls.Add(this.txtQTCCall7);
            this.Controls.Add(this.txtQTCTime7);
            this.Controls.Add(this.txtGRNum7);
            this.Controls.Add(this.lbQTC7);
            this.Controls.Add(this.txtQTCSerial6);
            this.Controls.Add(this.txtQTCCall6);
            this.Controls.Add(this.txtQTCTime6);
            this.Controls.Add(this.txtGRNum6);
            this.Controls.Add(this.lbQTC6);
            this.Controls.Add(this.txtQTCSerial5);
            this.Controls.Add(this.txtQTCCall5);
            this.Controls.Add(this.txtQTCTime5);
            this.Controls.Add(this.txtGRNum5);
            this.Controls.Add(this.lbQTC5);
            this.Controls.Add(this.txtQTCSerial4);
            this.Controls.Add(this.txtQTCCall4);
            this.Controls.Add(this.txtQTCTime4);
            this.Controls.Add(this.txtGRNum4);
            this.Controls.Add(this.lbQTC4);
            this.Controls.Add(this.txtQTCSerial3);
            this.Controls.Add(this.txtQTCCall3);
            this.Controls.Add(this.txtQTCTime3);
            this.Controls.Add(this.txtGRNum3);
            this.Controls.Add(this.lbQTC3);
            this.Controls.Add(this.txtQTCSerial2);
            this.Controls.Add(this.txtQTCCall2);
            this.Controls.Add(this.txtQTCTime2);
            this.Controls.Add(this.txtGRNum2);
            this.Controls.Add(this.lbQTC2);
            this.Controls.Add(this.lbSerial);
            this.Controls.Add(this.lbCall);
            this.Controls.Add(this.lbTime);
            this.Controls.Add(this.lbGrNum);
            this.Controls.Add(this.txtQTCSerial1);
            this.Controls.Add(this.txtQTCCall1);
            this.Controls.Add(this.txtQTCTime1);
            this.Controls.Add(this.txtGRNum1);
            this.Controls.Add(this.lbQTC1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "FrmQTCReceive";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmQTCReceive_FormClosing);
            this.Load += new System.EventHandler(this.FrmQTCReceive_Load);
            this.Shown += new System.EventHandler(this.FrmQTC_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmQTC_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmQTCReceive_KeyUp);
            this.gbCallsign.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
