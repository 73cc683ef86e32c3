namespace DXLog.net
{
    partial class FrmQuickQSL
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmQuickQSL));
            this.gbTiming = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lbQSONum = new System.Windows.Forms.Label();
            this.numQSO = new System.Windows.Forms.NumericUpDown();
            this.lbQSO6 = new System.Windows.Forms.Label();
            this.numQSO6 = new System.Windows.Forms.NumericUpDown();
            this.lbSec6 = new System.Windows.Forms.Label();
            this.numTime6 = new System.Windows.Forms.NumericUpDown();
            this.numRate6 = new System.Windows.Forms.NumericUpDown();
            this.lbQSO5 = new System.Windows.Forms.Label();
            this.numQSO5 = new System.Windows.Forms.NumericUpDown();
            this.lbSec5 = new System.Windows.Forms.Label();
            this.numTime5 = new System.Windows.Forms.NumericUpDown();
            this.numRate5 = new System.Windows.Forms.NumericUpDown();
            this.lbQSO4 = new System.Windows.Forms.Label();
            this.numQSO4 = new System.Windows.Forms.NumericUpDown();
            this.lbSec4 = new System.Windows.Forms.Label();
            this.numTime4 = new System.Windows.Forms.NumericUpDown();
            this.numRate4 = new System.Windows.Forms.NumericUpDown();
            this.lbQSO3 = new System.Windows.Forms.Label();
            this.numQSO3 = new System.Windows.Forms.NumericUpDown();
            this.lbSec3 = new System.Windows.Forms.Label();
            this.numTime3 = new System.Windows.Forms.NumericUpDown();
            this.numRate3 = new System.Windows.Forms.NumericUpDown();
            this.lbQSO2 = new System.Windows.Forms.Label();
            this.numQSO2 = new System.Windows.Forms.NumericUpDown();
            this.lbSec2 = new System.Windows.Forms.Label();
            this.numTime2 = new System.Windows.Forms.NumericUpDown();
            this.numRate2 = new System.Windows.Forms.NumericUpDown();
            this.lbQSO1 = new System.Windows.Forms.Label();
            this.numQSO1 = new System.Windows.Forms.NumericUpDown();
            this.lbSec1 = new System.Windows.Forms.Label();
            this.numTime1 = new System.Windows.Forms.NumericUpDown();
            this.lbDefault = new System.Windows.Forms.Label();
            this.lbHead3 = new System.Windows.Forms.Label();
            this.lbHead2 = new System.Windows.Forms.Label();
            this.lbHead1 = new System.Windows.Forms.Label();
            this.chkEnableAdaptive = new System.Windows.Forms.CheckBox();
            this.gbMessages = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabCW = new System.Windows.Forms.TabPage();
            this.txtCWLong = new System.Windows.Forms.TextBox();
            this.lbCWLong = new System.Windows.Forms.Label();
            this.txtCWShort = new System.Windows.Forms.TextBox();
            this.lbCWShort = new System.Windows.Forms.Label();
            this.tabSSB = new System.Windows.Forms.TabPage();
            this.txtSSBLong = new System.Windows.Forms.TextBox();
            this.lbSSBLong = new System.Windows.Forms.Label();
            this.txtSSBShort = new System.Windows.Forms.TextBox();
            this.lbSSBShort = new System.Windows.Forms.Label();
            this.tabDigital = new System.Windows.Forms.TabPage();
            this.txtDigitalLong = new System.Windows.Forms.TextBox();
            this.lbDigitalLong = new System.Windows.Forms.Label();
            this.txtDigitalShort = new System.Windows.Forms.TextBox();
            this.lbDigitalShort = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkEnableFixed = new System.Windows.Forms.CheckBox();
            this.lbQSO0 = new System.Windows.Forms.Label();
            this.numQSO0 = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.gbTiming.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime1)).BeginInit();
            this.gbMessages.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabCW.SuspendLayout();
            this.tabSSB.SuspendLayout();
            this.tabDigital.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO0)).BeginInit();
            this.SuspendLayout();
            // 
            // gbTiming
            // 
            this.gbTiming.Controls.Add(this.label4);
            this.gbTiming.Controls.Add(this.lbQSONum);
            this.gbTiming.Controls.Add(this.numQSO);
            this.gbTiming.Controls.Add(this.lbQSO6);
            this.gbTiming.Controls.Add(this.numQSO6);
            this.gbTiming.Controls.Add(this.lbSec6);
            this.gbTiming.Controls.Add(this.numTime6);
            this.gbTiming.Controls.Add(this.numRate6);
            this.gbTiming.Controls.Add(this.lbQSO5);
            this.gbTiming.Controls.Add(this.numQSO5);
            this.gbTiming.Controls.Add(this.lbSec5);
            this.gbTiming.Controls.Add(this.numTime5);
            this.gbTiming.Controls.Add(this.numRate5);
            this.gbTiming.Controls.Add(this.lbQSO4);
            this.gbTiming.Controls.Add(this.numQSO4);
            this.gbTiming.Controls.Add(this.lbSec4);
            this.gbTiming.Controls.Add(this.numTime4);
            this.gbTiming.Controls.Add(this.numRate4);
            this.gbTiming.Controls.Add(this.lbQSO3);
            this.gbTiming.Controls.Add(this.numQSO3);
            this.gbTiming.Controls.Add(this.lbSec3);
            this.gbTiming.Controls.Add(this.numTime3);
            this.gbTiming.Controls.Add(this.numRate3);
            this.gbTiming.Controls.Add(this.lbQSO2);
            this.gbTiming.Controls.Add(this.numQSO2);
            this.gbTiming.Controls.Add(this.lbSec2);
            this.gbTiming.Controls.Add(this.numTime2);
            this.gbTiming.Controls.Add(this.numRate2);
            this.gbTiming.Controls.Add(this.lbQSO1);
            this.gbTiming.Controls.Add(this.numQSO1);
            this.gbTiming.Controls.Add(this.lbSec1);
            this.gbTiming.Controls.Add(this.numTime1);
            this.gbTiming.Controls.Add(this.lbDefault);
            this.gbTiming.Controls.Add(this.lbHead3);
            this.gbTiming.Controls.Add(this.lbHead2);
            this.gbTiming.Controls.Add(this.lbHead1);
            this.gbTiming.Controls.Add(this.chkEnableAdaptive);
            resources.ApplyResources(this.gbTiming, "gbTiming");
            this.gbTiming.Name = "gbTiming";
            this.gbTiming.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lbQSONum
            // 
            resources.ApplyResources(this.lbQSONum, "lbQSONum");
            this.lbQSONum.Name = "lbQSONum";
            // 
            // numQSO
            // 
            resources.ApplyResources(this.numQSO, "numQSO");
            this.numQSO.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numQSO.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.numQSO.Name = "numQSO";
            this.numQSO.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // lbQSO6
            // 
            resources.ApplyResources(this.lbQSO6, "lbQSO6");
            this.lbQSO6.Name = "lbQSO6";
            // 
            // numQSO6
            // 
            resources.ApplyResources(this.numQSO6, "numQSO6");
            this.numQSO6.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numQSO6.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numQSO6.Name = "numQSO6";
            this.numQSO6.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbSec6
            // 
            resources.ApplyResources(this.lbSec6, "lbSec6");
            this.lbSec6.Name = "lbSec6";
            // 
            // numTime6
            // 
            resources.ApplyResources(this.numTime6, "numTime6");
            this.numTime6.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.numTime6.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTime6.Name = "numTime6";
            this.numTime6.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numRate6
            // 
            this.numRate6.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            resources.ApplyResources(this.numRate6, "numRate6");
            this.numRate6.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numRate6.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numRate6.Name = "numRate6";
            this.numRate6.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lbQSO5
            // 
            resources.ApplyResources(this.lbQSO5, "lbQSO5");
            this.lbQSO5.Name = "lbQSO5";
            // 
            // numQSO5
            // 
            resources.ApplyResources(this.numQSO5, "numQSO5");
            this.numQSO5.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numQSO5.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numQSO5.Name = "numQSO5";
            this.numQSO5.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbSec5
            // 
            resources.ApplyResources(this.lbSec5, "lbSec5");
            this.lbSec5.Name = "lbSec5";
            // 
            // numTime5
            // 
            resources.ApplyResources(this.numTime5, "numTime5");
            this.numTime5.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.numTime5.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTime5.Name = "numTime5";
            this.numTime5.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numRate5
            // 
            this.numRate5.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            resources.ApplyResources(this.numRate5, "numRate5");
            this.numRate5.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numRate5.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numRate5.Name = "numRate5";
            this.numRate5.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lbQSO4
            // 
            resources.ApplyResources(this.lbQSO4, "lbQSO4");
            this.lbQSO4.Name = "lbQSO4";
            // 
            // numQSO4
            // 
            resources.ApplyResources(this.numQSO4, "numQSO4");
            this.numQSO4.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numQSO4.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numQSO4.Name = "numQSO4";
            this.numQSO4.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbSec4
            // 
            resources.ApplyResources(this.lbSec4, "lbSec4");
            this.lbSec4.Name = "lbSec4";
            // 
            // numTime4
            // 
            resources.ApplyResources(this.numTime4, "numTime4");
            this.numTime4.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.numTime4.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTime4.Name = "numTime4";
            this.numTime4.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numRate4
            // 
            this.numRate4.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            resources.ApplyResources(this.numRate4, "numRate4");
            this.numRate4.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numRate4.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numRate4.Name = "numRate4";
            this.numRate4.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lbQSO3
            // 
            resources.ApplyResources(this.lbQSO3, "lbQSO3");
            this.lbQSO3.Name = "lbQSO3";
            // 
            // numQSO3
            // 
            resources.ApplyResources(this.numQSO3, "numQSO3");
            this.numQSO3.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numQSO3.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numQSO3.Name = "numQSO3";
            this.numQSO3.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbSec3
            // 
            resources.ApplyResources(this.lbSec3, "lbSec3");
            this.lbSec3.Name = "lbSec3";
            // 
            // numTime3
            // 
            resources.ApplyResources(this.numTime3, "numTime3");
            this.numTime3.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.numTime3.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTime3.Name = "numTime3";
            this.numTime3.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numRate3
            // 
            this.numRate3.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            resources.ApplyResources(this.numRate3, "numRate3");
            this.numRate3.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numRate3.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numRate3.Name = "numRate3";
            this.numRate3.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lbQSO2
            // 
            resources.ApplyResources(this.lbQSO2, "lbQSO2");
            this.lbQSO2.Name = "lbQSO2";
            // 
            // numQSO2
            // 
            resources.ApplyResources(this.numQSO2, "numQSO2");
            this.numQSO2.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numQSO2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numQSO2.Name = "numQSO2";
            this.numQSO2.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbSec2
            // 
            resources.ApplyResources(this.lbSec2, "lbSec2");
            this.lbSec2.Name = "lbSec2";
            // 
            // numTime2
            // 
            resources.ApplyResources(this.numTime2, "numTime2");
            this.numTime2.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.numTime2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTime2.Name = "numTime2";
            this.numTime2.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numRate2
            // 
            this.numRate2.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            resources.ApplyResources(this.numRate2, "numRate2");
            this.numRate2.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numRate2.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numRate2.Name = "numRate2";
            this.numRate2.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lbQSO1
            // 
            resources.ApplyResources(this.lbQSO1, "lbQSO1");
            this.lbQSO1.Name = "lbQSO1";
            // 
            // numQSO1
            // 
            resources.ApplyResources(this.numQSO1, "numQSO1");
            this.numQSO1.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numQSO1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numQSO1.Name = "numQSO1";
            this.numQSO1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbSec1
            // 
            resources.ApplyResources(this.lbSec1, "lbSec1");
            this.lbSec1.Name = "lbSec1";
            // 
            // numTime1
            // 
            resources.ApplyResources(this.numTime1, "numTime1");
            this.numTime1.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.numTime1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTime1.Name = "numTime1";
            this.numTime1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbDefault
            // 
            resources.ApplyResources(this.lbDefault, "lbDefault");
            this.lbDefault.Name = "lbDefault";
            // 
            // lbHead3
            // 
            resources.ApplyResources(this.lbHead3, "lbHead3");
            this.lbHead3.Name = "lbHead3";
            // 
            // lbHead2
            // 
            resources.ApplyResources(this.lbHead2, "lbHead2");
            this.lbHead2.Name = "lbHead2";
            // 
            // lbHead1
            // 
            resources.ApplyResources(this.lbHead1, "lbHead1");
            this.lbHead1.Name = "lbHead1";
            // 
            // chkEnableAdaptive
            // 
            resources.ApplyResources(this.chkEnableAdaptive, "chkEnableAdaptive");
            this.chkEnableAdaptive.Name = "chkEnableAdaptive";
            this.chkEnableAdaptive.UseVisualStyleBackColor = true;
            this.chkEnableAdaptive.CheckedChanged += new System.EventHandler(this.chkEnableAdaptive_CheckedChanged);
            // 
            // gbMessages
            // 
            this.gbMessages.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.gbMessages, "gbMessages");
            this.gbMessages.Name = "gbMessages";
            this.gbMessages.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabCW);
            this.tabControl1.Controls.Add(this.tabSSB);
            this.tabControl1.Controls.Add(this.tabDigital);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabCW
            // 
            this.tabCW.Controls.Add(this.txtCWLong);
            this.tabCW.Controls.Add(this.lbCWLong);
            this.tabCW.Controls.Add(this.txtCWShort);
            this.tabCW.Controls.Add(this.lbCWShort);
            resources.ApplyResources(this.tabCW, "tabCW");
            this.tabCW.Name = "tabCW";
            this.tabCW.UseVisualStyleBackColor = true;
            // 
            // txtCWLong
            // 
            this.txtCWLong.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtCWLong, "txtCWLong");
            this.txtCWLong.Name = "txtCWLong";
            // 
            // lbCWLong
            // 
            resources.ApplyResources(this.lbCWLong, "lbCWLong");
            this.lbCWLong.Name = "lbCWLong";
            // 
            // txtCWShort
            // 
            this.txtCWShort.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtCWShort, "txtCWShort");
            this.txtCWShort.Name = "txtCWShort";
            // 
            // lbCWShort
            // 
            resources.ApplyResources(this.lbCWShort, "lbCWShort");
            this.lbCWShort.Name = "lbCWShort";
            // 
            // tabSSB
            // 
            this.tabSSB.Controls.Add(this.txtSSBLong);
            this.tabSSB.Controls.Add(this.lbSSBLong);
            this.tabSSB.Controls.Add(this.txtSSBShort);
            this.tabSSB.Controls.Add(this.lbSSBShort);
            resources.ApplyResources(this.tabSSB, "tabSSB");
            this.tabSSB.Name = "tabSSB";
            this.tabSSB.UseVisualStyleBackColor = true;
            // 
            // txtSSBLong
            // 
            this.txtSSBLong.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtSSBLong, "txtSSBLong");
            this.txtSSBLong.Name = "txtSSBLong";
            // 
            // lbSSBLong
            // 
            resources.ApplyResources(this.lbSSBLong, "lbSSBLong");
            this.lbSSBLong.Name = "lbSSBLong";
            // 
            // txtSSBShort
            // 
            this.txtSSBShort.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtSSBShort, "txtSSBShort");
            this.txtSSBShort.Name = "txtSSBShort";
            // 
            // lbSSBShort
            // 
            resources.ApplyResources(this.lbSSBShort, "lbSSBShort");
            this.lbSSBShort.Name = "lbSSBShort";
            // 
            // tabDigital
            // 
            this.tabDigital.Controls.Add(this.txtDigitalLong);
            this.tabDigital.Controls.Add(this.lbDigitalLong);
            this.tabDigital.Controls.Add(this.txtDigitalShort);
            this.tabDigital.Controls.Add(this.lbDigitalShort);
            resources.ApplyResources(this.tabDigital, "tabDigital");
            this.tabDigital.Name = "tabDigital";
            this.tabDigital.UseVisualStyleBackColor = true;
            // 
            // txtDigitalLong
            // 
            this.txtDigitalLong.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtDigitalLong, "txtDigitalLong");
            this.txtDigitalLong.Name = "txtDigitalLong";
            // 
            // lbDigitalLong
            // 
            resources.ApplyResources(this.lbDigitalLong, "lbDigitalLong");
            this.lbDigitalLong.Name = "lbDigitalLong";
            // 
            // txtDigitalShort
            // 
            this.txtDigitalShort.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtDigitalShort, "txtDigitalShort");
            this.txtDigitalShort.Name = "txtDigitalShort";
            // 
            // lbDigitalShort
            // 
            resources.ApplyResources(this.lbDigitalShort, "lbDigitalShort");
            this.lbDigitalShort.Name = "lbDigitalShort";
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
            // chkEnableFixed
            // 
            resources.ApplyResources(this.chkEnableFixed, "chkEnableFixed");
            this.chkEnableFixed.Name = "chkEnableFixed";
            this.chkEnableFixed.UseVisualStyleBackColor = true;
            this.chkEnableFixed.CheckedChanged += new System.EventHandler(this.chkEnableFixed_CheckedChanged);
            // 
            // lbQSO0
            // 
            resources.ApplyResources(this.lbQSO0, "lbQSO0");
            this.lbQSO0.Name = "lbQSO0";
            // 
            // numQSO0
            // 
            resources.ApplyResources(this.numQSO0, "numQSO0");
            this.numQSO0.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numQSO0.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numQSO0.Name = "numQSO0";
            this.numQSO0.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // FrmQuickQSL
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numQSO0);
            this.Controls.Add(this.lbQSO0);
            this.Controls.Add(this.chkEnableFixed);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbMessages);
            this.Controls.Add(this.gbTiming);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmQuickQSL";
            this.ShowInTaskbar = false;
            this.gbTiming.ResumeLayout(false);
            this.gbTiming.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTime1)).EndInit();
            this.gbMessages.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabCW.ResumeLayout(false);
            this.tabCW.PerformLayout();
            this.tabSSB.ResumeLayout(false);
            this.tabSSB.PerformLayout();
            this.tabDigital.ResumeLayout(false);
            this.tabDigital.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numQSO0)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox gbTiming;
        private System.Windows.Forms.Label lbQSONum;
        private System.Windows.Forms.NumericUpDown numQSO;
        private System.Windows.Forms.Label lbQSO6;
        private System.Windows.Forms.NumericUpDown numQSO6;
        private System.Windows.Forms.Label lbSec6;
        private System.Windows.Forms.NumericUpDown numTime6;
        private System.Windows.Forms.NumericUpDown numRate6;
        private System.Windows.Forms.Label lbQSO5;
        private System.Windows.Forms.NumericUpDown numQSO5;
        private System.Windows.Forms.Label lbSec5;
        private System.Windows.Forms.NumericUpDown numTime5;
        private System.Windows.Forms.NumericUpDown numRate5;
        private System.Windows.Forms.Label lbQSO4;
        private System.Windows.Forms.NumericUpDown numQSO4;
        private System.Windows.Forms.Label lbSec4;
        private System.Windows.Forms.NumericUpDown numTime4;
        private System.Windows.Forms.NumericUpDown numRate4;
        private System.Windows.Forms.Label lbQSO3;
        private System.Windows.Forms.NumericUpDown numQSO3;
        private System.Windows.Forms.Label lbSec3;
        private System.Windows.Forms.NumericUpDown numTime3;
        private System.Windows.Forms.NumericUpDown numRate3;
        private System.Windows.Forms.Label lbQSO2;
        private System.Windows.Forms.NumericUpDown numQSO2;
        private System.Windows.Forms.Label lbSec2;
        private System.Windows.Forms.NumericUpDown numTime2;
        private System.Windows.Forms.NumericUpDown numRate2;
        private System.Windows.Forms.Label lbQSO1;
        private System.Windows.Forms.NumericUpDown numQSO1;
        private System.Windows.Forms.Label lbSec1;
        private System.Windows.Forms.NumericUpDown numTime1;
        private System.Windows.Forms.Label lbDefault;
        private System.Windows.Forms.Label lbHead3;
        private System.Windows.Forms.Label lbHead2;
        private System.Windows.Forms.Label lbHead1;
        private System.Windows.Forms.CheckBox chkEnableAdaptive;
        private System.Windows.Forms.GroupBox gbMessages;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabCW;
        private System.Windows.Forms.TextBox txtCWLong;
        private System.Windows.Forms.Label lbCWLong;
        private System.Windows.Forms.TextBox txtCWShort;
        private System.Windows.Forms.Label lbCWShort;
        private System.Windows.Forms.TabPage tabSSB;
        private System.Windows.Forms.TextBox txtSSBLong;
        private System.Windows.Forms.Label lbSSBLong;
        private System.Windows.Forms.TextBox txtSSBShort;
        private System.Windows.Forms.Label lbSSBShort;
        private System.Windows.Forms.TabPage tabDigital;
        private System.Windows.Forms.TextBox txtDigitalLong;
        private System.Windows.Forms.Label lbDigitalLong;
        private System.Windows.Forms.TextBox txtDigitalShort;
        private System.Windows.Forms.Label lbDigitalShort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkEnableFixed;
        private System.Windows.Forms.Label lbQSO0;
        private System.Windows.Forms.NumericUpDown numQSO0;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
    }
}
