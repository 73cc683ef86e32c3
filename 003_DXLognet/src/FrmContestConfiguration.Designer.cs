namespace DXLog.net
    {
    partial class FrmContestConfiguration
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmContestConfiguration));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtState = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtITU = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCQ = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtDXCC = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtExchange = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtGrid = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCallsign = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkCertificate = new System.Windows.Forms.CheckBox();
            this.txtAddressState = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.txtAddressZip = new System.Windows.Forms.TextBox();
            this.txtAddressCity = new System.Windows.Forms.TextBox();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtClub = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtAddressCountry = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtAddress2 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtAddress1 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbUnassistedWarning = new System.Windows.Forms.Label();
            this.lbPeriod = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.cmbStation = new System.Windows.Forms.ComboBox();
            this.txtOPName = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtPower = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtOperators = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbClass = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.cmbOverlay = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.cmbMode = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.cmbCategory = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cmbContest = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnTips = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtState);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtITU);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtCQ);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtDXCC);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtExchange);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtGrid);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtCallsign);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtState
            // 
            this.txtState.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtState, "txtState");
            this.txtState.Name = "txtState";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // txtITU
            // 
            this.txtITU.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtITU, "txtITU");
            this.txtITU.Name = "txtITU";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtCQ
            // 
            this.txtCQ.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtCQ, "txtCQ");
            this.txtCQ.Name = "txtCQ";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtDXCC
            // 
            resources.ApplyResources(this.txtDXCC, "txtDXCC");
            this.txtDXCC.Name = "txtDXCC";
            this.txtDXCC.Leave += new System.EventHandler(this.txtDXCC_Leave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtExchange
            // 
            this.txtExchange.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtExchange, "txtExchange");
            this.txtExchange.Name = "txtExchange";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtGrid
            // 
            this.txtGrid.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtGrid, "txtGrid");
            this.txtGrid.Name = "txtGrid";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtCallsign
            // 
            this.txtCallsign.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtCallsign, "txtCallsign");
            this.txtCallsign.Name = "txtCallsign";
            this.txtCallsign.Leave += new System.EventHandler(this.txtCallsign_Leave);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkCertificate
            // 
            resources.ApplyResources(this.chkCertificate, "chkCertificate");
            this.chkCertificate.Name = "chkCertificate";
            this.chkCertificate.UseVisualStyleBackColor = true;
            // 
            // txtAddressState
            // 
            resources.ApplyResources(this.txtAddressState, "txtAddressState");
            this.txtAddressState.Name = "txtAddressState";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // txtAddressZip
            // 
            resources.ApplyResources(this.txtAddressZip, "txtAddressZip");
            this.txtAddressZip.Name = "txtAddressZip";
            // 
            // txtAddressCity
            // 
            resources.ApplyResources(this.txtAddressCity, "txtAddressCity");
            this.txtAddressCity.Name = "txtAddressCity";
            // 
            // txtEmail
            // 
            this.txtEmail.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            resources.ApplyResources(this.txtEmail, "txtEmail");
            this.txtEmail.Name = "txtEmail";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // txtClub
            // 
            resources.ApplyResources(this.txtClub, "txtClub");
            this.txtClub.Name = "txtClub";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // txtAddressCountry
            // 
            resources.ApplyResources(this.txtAddressCountry, "txtAddressCountry");
            this.txtAddressCountry.Name = "txtAddressCountry";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // txtAddress2
            // 
            resources.ApplyResources(this.txtAddress2, "txtAddress2");
            this.txtAddress2.Name = "txtAddress2";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // txtAddress1
            // 
            resources.ApplyResources(this.txtAddress1, "txtAddress1");
            this.txtAddress1.Name = "txtAddress1";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lbUnassistedWarning);
            this.groupBox2.Controls.Add(this.lbPeriod);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.cmbStation);
            this.groupBox2.Controls.Add(this.txtOPName);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.txtPower);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.txtOperators);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.cmbClass);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.cmbOverlay);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.cmbMode);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.cmbCategory);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.cmbContest);
            this.groupBox2.Controls.Add(this.label13);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lbUnassistedWarning
            // 
            resources.ApplyResources(this.lbUnassistedWarning, "lbUnassistedWarning");
            this.lbUnassistedWarning.ForeColor = System.Drawing.Color.Red;
            this.lbUnassistedWarning.Name = "lbUnassistedWarning";
            // 
            // lbPeriod
            // 
            resources.ApplyResources(this.lbPeriod, "lbPeriod");
            this.lbPeriod.ForeColor = System.Drawing.Color.Red;
            this.lbPeriod.Name = "lbPeriod";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // cmbStation
            // 
            this.cmbStation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbStation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStation.FormattingEnabled = true;
            resources.ApplyResources(this.cmbStation, "cmbStation");
            this.cmbStation.Name = "cmbStation";
            this.cmbStation.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbStation_DrawItem);
            // 
            // txtOPName
            // 
            this.txtOPName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtOPName, "txtOPName");
            this.txtOPName.Name = "txtOPName";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // txtPower
            // 
            this.txtPower.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtPower, "txtPower");
            this.txtPower.Name = "txtPower";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // txtOperators
            // 
            this.txtOperators.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtOperators, "txtOperators");
            this.txtOperators.Name = "txtOperators";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // cmbClass
            // 
            this.cmbClass.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbClass.FormattingEnabled = true;
            resources.ApplyResources(this.cmbClass, "cmbClass");
            this.cmbClass.Name = "cmbClass";
            this.cmbClass.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbClass_DrawItem);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // cmbOverlay
            // 
            this.cmbOverlay.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbOverlay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOverlay.FormattingEnabled = true;
            resources.ApplyResources(this.cmbOverlay, "cmbOverlay");
            this.cmbOverlay.Name = "cmbOverlay";
            this.cmbOverlay.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbOverlay_DrawItem);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // cmbMode
            // 
            this.cmbMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode.FormattingEnabled = true;
            resources.ApplyResources(this.cmbMode, "cmbMode");
            this.cmbMode.Name = "cmbMode";
            this.cmbMode.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbMode_DrawItem);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // cmbCategory
            // 
            this.cmbCategory.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCategory.FormattingEnabled = true;
            resources.ApplyResources(this.cmbCategory, "cmbCategory");
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbCategory_DrawItem);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // cmbContest
            // 
            this.cmbContest.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbContest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbContest.FormattingEnabled = true;
            resources.ApplyResources(this.cmbContest, "cmbContest");
            this.cmbContest.Name = "cmbContest";
            this.cmbContest.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbContest_DrawItem);
            this.cmbContest.SelectedIndexChanged += new System.EventHandler(this.cmbContest_SelectedIndexChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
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
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtAddress2);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.chkCertificate);
            this.groupBox3.Controls.Add(this.txtAddress1);
            this.groupBox3.Controls.Add(this.txtClub);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.txtAddressState);
            this.groupBox3.Controls.Add(this.txtName);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label24);
            this.groupBox3.Controls.Add(this.txtAddressCountry);
            this.groupBox3.Controls.Add(this.label25);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.label23);
            this.groupBox3.Controls.Add(this.label21);
            this.groupBox3.Controls.Add(this.txtAddressZip);
            this.groupBox3.Controls.Add(this.txtEmail);
            this.groupBox3.Controls.Add(this.txtAddressCity);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // btnTips
            // 
            resources.ApplyResources(this.btnTips, "btnTips");
            this.btnTips.Name = "btnTips";
            this.btnTips.UseVisualStyleBackColor = true;
            this.btnTips.Click += new System.EventHandler(this.btnTips_Click);
            // 
            // FrmContestConfiguration
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnTips);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmContestConfiguration";
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtClub;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtAddressCountry;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtAddress2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtAddress1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtState;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtITU;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtCQ;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtDXCC;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtExchange;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtGrid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCallsign;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtPower;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtOperators;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cmbClass;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cmbOverlay;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox cmbMode;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cmbCategory;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cmbContest;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtOPName;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.ComboBox cmbStation;
        private System.Windows.Forms.Label lbPeriod;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtAddressZip;
        private System.Windows.Forms.TextBox txtAddressCity;
        private System.Windows.Forms.TextBox txtAddressState;
        private System.Windows.Forms.CheckBox chkCertificate;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lbUnassistedWarning;
        private System.Windows.Forms.Button btnTips;
        }
    }
