/*
 * Shows a dialog for the SDRPlay spectrum source settings stored under Spectrum_SDRPlay_ keys: it
 * reads them with GetValue, lets the user edit them, and writes them back with SetValue only when
 * OK is clicked. The constructor that takes the config restores the device selection mode, device
 * type, serial number, RF/IF source and FFT AGC settings. UpdateConfig then enables only the
 * inputs that apply to the current choices, and the change handlers call it again so the enabled
 * state follows each edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DralaZa.SpectrumSource
{
    public class FrmSpectrumSourceSDRPlayServiceConfig : FrmSpectrumSourceConfig
    {
        #region Variables

        private System.ComponentModel.IContainer components;    
        private System.Windows.Forms.RadioButton rbListenRF;
        private System.Windows.Forms.RadioButton rbListenIF;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCANCEL;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListBox lbDeviceType;
        private GroupBox groupBox1;
        private RadioButton rbSerialNumber;
        private RadioButton rbDeviceType;
        private RadioButton rbFirstDevice;
        private TextBox tbSerialNumber;
        private GroupBox groupBox2;
        

        #endregion Variables

        #region Constructors

        public FrmSpectrumSourceSDRPlayServiceConfig()
        {
            InitializeComponent();
        }
        private GroupBox groupBox3;
        private CheckBox cbFFTAGCEnable;
        private Label lbFFTAGCDynamicRange;
        private NumericUpDown nudFFTAGCDynamicRange;

        /// <summary>
        /// RadioConfig and Vfo are assigned before any GetValue call, so they must stay at the top
        /// of the constructor.
        /// </summary>
        public FrmSpectrumSourceSDRPlayServiceConfig(Hashtable radioConfig, CATCommon radio, int vfo )
        {
            InitializeComponent();

            RadioConfig = radioConfig;
            Vfo = vfo;

            int defaultSelection = 0;
            SpectrumSourceSDRPlayService.DeviceSelectionType selectiontype = (SpectrumSourceSDRPlayService.DeviceSelectionType )GetValue("Spectrum_SDRPlay_SelectionType", defaultSelection);
            // If the stored value matches none of the three modes, all three buttons end up
            // unchecked, including the one the designer checked, and btnOK_Click then saves
            // FIRSTAVAILBLE.
            rbFirstDevice.Checked = (selectiontype == SpectrumSourceSDRPlayService.DeviceSelectionType.FIRSTAVAILBLE);
            rbDeviceType.Checked = (selectiontype == SpectrumSourceSDRPlayService.DeviceSelectionType.DEVICETYPE);
            rbSerialNumber.Checked = (selectiontype == SpectrumSourceSDRPlayService.DeviceSelectionType.SERIALNUMBER);

            // The CheckedChanged handlers call UpdateConfig only when a value actually changes, so
            // this call covers a loaded mode that equals the designer default.
            UpdateConfig();

            string name = GetValue("Spectrum_SDRPlay_SelectedSDR", "");
            // FindStringExact returns -1 for an empty or unknown name, and in that case no device
            // type is selected.
            int selectedIndex = lbDeviceType.FindStringExact(name);

            if (selectedIndex != -1)
                lbDeviceType.SetSelected(selectedIndex, true);

            tbSerialNumber.Text = GetValue("Spectrum_SDRPlay_SerialNumber", "");

            rbListenRF.Checked = GetValue("Spectrum_SDRPlay_ListenRF", true);
            // The opposite value is set explicitly so that both buttons agree with the loaded
            // flag.
            rbListenIF.Checked = !rbListenRF.Checked;

            cbFFTAGCEnable.Checked = GetValue("Spectrum_SDRPlay_FFTAGCEnable", true);
            // NumericUpDown throws when Value falls outside its Minimum and Maximum. No range is
            // set here, so the default 0 to 100 applies and a stored 150 would throw.
            nudFFTAGCDynamicRange.Value = (decimal)GetValue("Spectrum_SDRPlay_FFTAGCDynamicRange", 50);

        }

        #endregion Constructors

        #region Methods

        #region Event handlers

        private void rbListenRF_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rbListenIF_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler has written every
        /// value.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            SpectrumSourceSDRPlayService.DeviceSelectionType selectiontype;

            if (rbDeviceType.Checked)
                selectiontype = SpectrumSourceSDRPlayService.DeviceSelectionType.DEVICETYPE;
            else if (rbSerialNumber.Checked)
                selectiontype = SpectrumSourceSDRPlayService.DeviceSelectionType.SERIALNUMBER;
            else
                selectiontype = SpectrumSourceSDRPlayService.DeviceSelectionType.FIRSTAVAILBLE;

            SetValue("Spectrum_SDRPlay_SelectionType", (int)selectiontype);

            SetValue("Spectrum_SDRPlay_ListenRF", rbListenRF.Checked);

            // SelectedItem is null when nothing is selected, and the previously stored device name
            // is then left unchanged.
            object item = lbDeviceType.SelectedItem;
            if ( item != null)
                SetValue("Spectrum_SDRPlay_SelectedSDR", item.ToString());

            SetValue("Spectrum_SDRPlay_SerialNumber", tbSerialNumber.Text);

            SetValue("Spectrum_SDRPlay_FFTAGCEnable", cbFFTAGCEnable.Checked);
            // The control shows no decimal places by default, so the cast keeps the whole value,
            // for example 50 stays 50.
            SetValue("Spectrum_SDRPlay_FFTAGCDynamicRange", (int)nudFFTAGCDynamicRange.Value);
        }



        /// <summary>
        /// The button's DialogResult is Cancel, which closes the form without calling SetValue, so
        /// the stored settings remain as they were.
        /// </summary>
        private void btnCANCEL_Click(object sender, EventArgs e)
        {

        }

        private void lbDeviceType_ValueChanged(object sender, EventArgs e)
        {

        }


        #endregion Event handlers

        #region dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void rbFirstDevice_CheckedChanged(object sender, EventArgs e)
        {
            UpdateConfig();
        }


        private void rbDeviceType_CheckedChanged(object sender, EventArgs e)
        {
            UpdateConfig();
        }

        private void rbSerialNumber_CheckedChanged(object sender, EventArgs e)
        {
            UpdateConfig();
        }

        /// <summary>
        /// Each input is enabled only while its option is active. For example, with rbSerialNumber
        /// checked, the serial number box is enabled and the device list is disabled.
        /// </summary>
        private void UpdateConfig()
        {
            lbDeviceType.Enabled = rbDeviceType.Checked;
            tbSerialNumber.Enabled = rbSerialNumber.Checked;

            // The dynamic range label and spinner follow the AGC checkbox, whatever device mode is
            // chosen.
            lbFFTAGCDynamicRange.Enabled = cbFFTAGCEnable.Checked;
            nudFFTAGCDynamicRange.Enabled = cbFFTAGCEnable.Checked;

        }

        /// <summary>
        /// This is also raised when the constructor loads a value that differs from the designer
        /// default, which keeps the range controls in step.
        /// </summary>
        private void cbFFTAGCEnable_CheckChanged(object sender, EventArgs e)
        {
            UpdateConfig();
        }

        private void nudFFTAGCDynamicRange_ValueChanged(object sender, EventArgs e)
        {

        }


        #endregion dispose

        #endregion Methods

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbListenRF = new System.Windows.Forms.RadioButton();
            this.rbListenIF = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCANCEL = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lbDeviceType = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbSerialNumber = new System.Windows.Forms.TextBox();
            this.rbSerialNumber = new System.Windows.Forms.RadioButton();
            this.rbDeviceType = new System.Windows.Forms.RadioButton();
            this.rbFirstDevice = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbFFTAGCEnable = new System.Windows.Forms.CheckBox();
            this.nudFFTAGCDynamicRange = new System.Windows.Forms.NumericUpDown();
            this.lbFFTAGCDynamicRange = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFFTAGCDynamicRange)).BeginInit();
            this.SuspendLayout();
            // 
            // rbListenRF
            // 
            this.rbListenRF.AutoSize = true;
            this.rbListenRF.Checked = true;
            this.rbListenRF.Location = new System.Drawing.Point(24, 39);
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
            this.rbListenIF.Location = new System.Drawing.Point(24, 18);
            this.rbListenIF.Margin = new System.Windows.Forms.Padding(2);
            this.rbListenIF.Name = "rbListenIF";
            this.rbListenIF.Size = new System.Drawing.Size(141, 17);
            this.rbListenIF.TabIndex = 34;
            this.rbListenIF.Text = "Device listens to radio IF";
            this.rbListenIF.UseVisualStyleBackColor = true;
            this.rbListenIF.CheckedChanged += new System.EventHandler(this.rbListenIF_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.AutoSize = true;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnOK.Location = new System.Drawing.Point(66, 396);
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
            this.btnCANCEL.Location = new System.Drawing.Point(182, 396);
            this.btnCANCEL.Margin = new System.Windows.Forms.Padding(2);
            this.btnCANCEL.Name = "btnCANCEL";
            this.btnCANCEL.Size = new System.Drawing.Size(81, 27);
            this.btnCANCEL.TabIndex = 103;
            this.btnCANCEL.Text = "Cancel";
            this.btnCANCEL.UseVisualStyleBackColor = true;
            this.btnCANCEL.Click += new System.EventHandler(this.btnCANCEL_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(38, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(247, 13);
            this.label1.TabIndex = 104;
            this.label1.Text = "PREREQUISITE: install SDRPlay API 3.09  or later";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(37, 34);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(255, 13);
            this.label4.TabIndex = 105;
            this.label4.Text = "available from https://www.sdrplay.com/downloads/";
            // 
            // lbDeviceType
            // 
            this.lbDeviceType.FormattingEnabled = true;
            this.lbDeviceType.Items.AddRange(new object[] {
            "RSP1",
            "RSP1A",
            "RSP2",
            "RSPDuo"});
            this.lbDeviceType.Location = new System.Drawing.Point(111, 59);
            this.lbDeviceType.Margin = new System.Windows.Forms.Padding(2);
            this.lbDeviceType.Name = "lbDeviceType";
            this.lbDeviceType.Size = new System.Drawing.Size(81, 43);
            this.lbDeviceType.TabIndex = 107;
            this.lbDeviceType.SelectedValueChanged += new System.EventHandler(this.lbDeviceType_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbSerialNumber);
            this.groupBox1.Controls.Add(this.rbSerialNumber);
            this.groupBox1.Controls.Add(this.lbDeviceType);
            this.groupBox1.Controls.Add(this.rbDeviceType);
            this.groupBox1.Controls.Add(this.rbFirstDevice);
            this.groupBox1.Location = new System.Drawing.Point(16, 61);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(304, 155);
            this.groupBox1.TabIndex = 109;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select device";
            // 
            // tbSerialNumber
            // 
            this.tbSerialNumber.Location = new System.Drawing.Point(119, 119);
            this.tbSerialNumber.Margin = new System.Windows.Forms.Padding(2);
            this.tbSerialNumber.Name = "tbSerialNumber";
            this.tbSerialNumber.Size = new System.Drawing.Size(103, 20);
            this.tbSerialNumber.TabIndex = 108;
            // 
            // rbSerialNumber
            // 
            this.rbSerialNumber.AutoSize = true;
            this.rbSerialNumber.Location = new System.Drawing.Point(29, 120);
            this.rbSerialNumber.Margin = new System.Windows.Forms.Padding(2);
            this.rbSerialNumber.Name = "rbSerialNumber";
            this.rbSerialNumber.Size = new System.Drawing.Size(90, 17);
            this.rbSerialNumber.TabIndex = 2;
            this.rbSerialNumber.TabStop = true;
            this.rbSerialNumber.Text = "serial number:";
            this.rbSerialNumber.UseVisualStyleBackColor = true;
            this.rbSerialNumber.CheckedChanged += new System.EventHandler(this.rbSerialNumber_CheckedChanged);
            // 
            // rbDeviceType
            // 
            this.rbDeviceType.AutoSize = true;
            this.rbDeviceType.Location = new System.Drawing.Point(29, 73);
            this.rbDeviceType.Margin = new System.Windows.Forms.Padding(2);
            this.rbDeviceType.Name = "rbDeviceType";
            this.rbDeviceType.Size = new System.Drawing.Size(83, 17);
            this.rbDeviceType.TabIndex = 1;
            this.rbDeviceType.TabStop = true;
            this.rbDeviceType.Text = "device type:";
            this.rbDeviceType.UseVisualStyleBackColor = true;
            this.rbDeviceType.CheckedChanged += new System.EventHandler(this.rbDeviceType_CheckedChanged);
            // 
            // rbFirstDevice
            // 
            this.rbFirstDevice.AutoSize = true;
            this.rbFirstDevice.Checked = true;
            this.rbFirstDevice.Location = new System.Drawing.Point(29, 26);
            this.rbFirstDevice.Margin = new System.Windows.Forms.Padding(2);
            this.rbFirstDevice.Name = "rbFirstDevice";
            this.rbFirstDevice.Size = new System.Drawing.Size(121, 17);
            this.rbFirstDevice.TabIndex = 0;
            this.rbFirstDevice.TabStop = true;
            this.rbFirstDevice.Text = "first available device";
            this.rbFirstDevice.UseVisualStyleBackColor = true;
            this.rbFirstDevice.CheckedChanged += new System.EventHandler(this.rbFirstDevice_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbListenRF);
            this.groupBox2.Controls.Add(this.rbListenIF);
            this.groupBox2.Location = new System.Drawing.Point(21, 230);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(299, 68);
            this.groupBox2.TabIndex = 110;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "IF/RF source";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lbFFTAGCDynamicRange);
            this.groupBox3.Controls.Add(this.nudFFTAGCDynamicRange);
            this.groupBox3.Controls.Add(this.cbFFTAGCEnable);
            this.groupBox3.Location = new System.Drawing.Point(21, 318);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(299, 73);
            this.groupBox3.TabIndex = 111;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "FFT AGC";
            // 
            // cbFFTAGCEnable
            // 
            this.cbFFTAGCEnable.AutoSize = true;
            this.cbFFTAGCEnable.Checked = true;
            this.cbFFTAGCEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFFTAGCEnable.Location = new System.Drawing.Point(24, 33);
            this.cbFFTAGCEnable.Name = "cbFFTAGCEnable";
            this.cbFFTAGCEnable.Size = new System.Drawing.Size(59, 17);
            this.cbFFTAGCEnable.TabIndex = 0;
            this.cbFFTAGCEnable.Text = "Enable";
            this.cbFFTAGCEnable.UseVisualStyleBackColor = true;
            this.cbFFTAGCEnable.CheckedChanged += new System.EventHandler(this.cbFFTAGCEnable_CheckChanged);
            // 
            // nudFFTAGCDynamicRange
            // 
            this.nudFFTAGCDynamicRange.Location = new System.Drawing.Point(231, 32);
            this.nudFFTAGCDynamicRange.Name = "nudFFTAGCDynamicRange";
            this.nudFFTAGCDynamicRange.Size = new System.Drawing.Size(40, 20);
            this.nudFFTAGCDynamicRange.TabIndex = 1;
            this.nudFFTAGCDynamicRange.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudFFTAGCDynamicRange.ValueChanged += new System.EventHandler(this.nudFFTAGCDynamicRange_ValueChanged);
            // 
            // lbFFTAGCDynamicRange
            // 
            this.lbFFTAGCDynamicRange.AutoSize = true;
            this.lbFFTAGCDynamicRange.Location = new System.Drawing.Point(147, 34);
            this.lbFFTAGCDynamicRange.Name = "lbFFTAGCDynamicRange";
            this.lbFFTAGCDynamicRange.Size = new System.Drawing.Size(78, 13);
            this.lbFFTAGCDynamicRange.TabIndex = 2;
            this.lbFFTAGCDynamicRange.Text = "Dynamic range";
            // 
            // FrmSpectrumSourceSDRPlayServiceConfig
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCANCEL;
            this.ClientSize = new System.Drawing.Size(337, 431);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCANCEL);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSpectrumSourceSDRPlayServiceConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SDRPlay Configuration";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFFTAGCDynamicRange)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
