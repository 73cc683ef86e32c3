namespace DralaZa.SpectrumSource
{
    partial class FrmSpectrumSourceSpyServerConfig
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
            this.lbIFoffsetHz2 = new System.Windows.Forms.Label();
            this.lbIFoffsetHz = new System.Windows.Forms.Label();
            this.btnCANCEL = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.rbListenIF = new System.Windows.Forms.RadioButton();
            this.rbListenRF = new System.Windows.Forms.RadioButton();
            this.tbIFoffsetHz = new System.Windows.Forms.TextBox();
            this.tbSSport = new System.Windows.Forms.TextBox();
            this.tbSSIPaddr = new System.Windows.Forms.TextBox();
            this.lbSSIPaddr = new System.Windows.Forms.Label();
            this.lbSSport = new System.Windows.Forms.Label();
            this.tbSSconfigFilename = new System.Windows.Forms.TextBox();
            this.tbSSexeFilename = new System.Windows.Forms.TextBox();
            this.bnChooseSSexeFile = new System.Windows.Forms.Button();
            this.rbDxLogStartSS = new System.Windows.Forms.RadioButton();
            this.bnChooseSSconfigFile = new System.Windows.Forms.Button();
            this.lbSSexeFilename = new System.Windows.Forms.Label();
            this.rbManualStartSS = new System.Windows.Forms.RadioButton();
            this.lbSSconfigFilename = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbIFoffsetHz2
            // 
            this.lbIFoffsetHz2.AutoSize = true;
            this.lbIFoffsetHz2.Location = new System.Drawing.Point(289, 202);
            this.lbIFoffsetHz2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbIFoffsetHz2.Name = "lbIFoffsetHz2";
            this.lbIFoffsetHz2.Size = new System.Drawing.Size(20, 13);
            this.lbIFoffsetHz2.TabIndex = 42;
            this.lbIFoffsetHz2.Text = "Hz";
            // 
            // lbIFoffsetHz
            // 
            this.lbIFoffsetHz.AutoSize = true;
            this.lbIFoffsetHz.Location = new System.Drawing.Point(184, 202);
            this.lbIFoffsetHz.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbIFoffsetHz.Name = "lbIFoffsetHz";
            this.lbIFoffsetHz.Size = new System.Drawing.Size(35, 13);
            this.lbIFoffsetHz.TabIndex = 43;
            this.lbIFoffsetHz.Text = "Offset";
            // 
            // btnCANCEL
            // 
            this.btnCANCEL.AutoSize = true;
            this.btnCANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCANCEL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnCANCEL.Location = new System.Drawing.Point(237, 271);
            this.btnCANCEL.Margin = new System.Windows.Forms.Padding(2);
            this.btnCANCEL.Name = "btnCANCEL";
            this.btnCANCEL.Size = new System.Drawing.Size(72, 27);
            this.btnCANCEL.TabIndex = 102;
            this.btnCANCEL.Text = "Cancel";
            this.btnCANCEL.UseVisualStyleBackColor = true;
            this.btnCANCEL.Click += new System.EventHandler(this.btnCANCEL_Click);
            // 
            // btnOK
            // 
            this.btnOK.AutoSize = true;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnOK.Location = new System.Drawing.Point(119, 271);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(81, 27);
            this.btnOK.TabIndex = 101;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rbListenIF
            // 
            this.rbListenIF.AutoSize = true;
            this.rbListenIF.Location = new System.Drawing.Point(11, 200);
            this.rbListenIF.Margin = new System.Windows.Forms.Padding(2);
            this.rbListenIF.Name = "rbListenIF";
            this.rbListenIF.Size = new System.Drawing.Size(141, 17);
            this.rbListenIF.TabIndex = 34;
            this.rbListenIF.Text = "Device listens to radio IF";
            this.rbListenIF.UseVisualStyleBackColor = true;
            this.rbListenIF.CheckedChanged += new System.EventHandler(this.rbListenIF_CheckedChanged);
            // 
            // rbListenRF
            // 
            this.rbListenRF.AutoSize = true;
            this.rbListenRF.Checked = true;
            this.rbListenRF.Location = new System.Drawing.Point(11, 230);
            this.rbListenRF.Margin = new System.Windows.Forms.Padding(2);
            this.rbListenRF.Name = "rbListenRF";
            this.rbListenRF.Size = new System.Drawing.Size(120, 17);
            this.rbListenRF.TabIndex = 36;
            this.rbListenRF.TabStop = true;
            this.rbListenRF.Text = "Device listens to RF";
            this.rbListenRF.UseVisualStyleBackColor = true;
            this.rbListenRF.CheckedChanged += new System.EventHandler(this.rbListenRF_CheckedChanged);
            // 
            // tbIFoffsetHz
            // 
            this.tbIFoffsetHz.Location = new System.Drawing.Point(221, 199);
            this.tbIFoffsetHz.Margin = new System.Windows.Forms.Padding(2);
            this.tbIFoffsetHz.Name = "tbIFoffsetHz";
            this.tbIFoffsetHz.Size = new System.Drawing.Size(63, 20);
            this.tbIFoffsetHz.TabIndex = 38;
            this.tbIFoffsetHz.TabStop = false;
            this.tbIFoffsetHz.Text = "0";
            this.tbIFoffsetHz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbSSport
            // 
            this.tbSSport.Location = new System.Drawing.Point(186, 147);
            this.tbSSport.Margin = new System.Windows.Forms.Padding(2);
            this.tbSSport.Name = "tbSSport";
            this.tbSSport.Size = new System.Drawing.Size(48, 20);
            this.tbSSport.TabIndex = 26;
            this.tbSSport.Text = "5555";
            this.tbSSport.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tbSSIPaddr
            // 
            this.tbSSIPaddr.Location = new System.Drawing.Point(62, 147);
            this.tbSSIPaddr.Margin = new System.Windows.Forms.Padding(2);
            this.tbSSIPaddr.Name = "tbSSIPaddr";
            this.tbSSIPaddr.Size = new System.Drawing.Size(75, 20);
            this.tbSSIPaddr.TabIndex = 28;
            this.tbSSIPaddr.TabStop = false;
            this.tbSSIPaddr.Text = "127.0.0.1";
            this.tbSSIPaddr.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lbSSIPaddr
            // 
            this.lbSSIPaddr.AutoSize = true;
            this.lbSSIPaddr.Location = new System.Drawing.Point(12, 150);
            this.lbSSIPaddr.Name = "lbSSIPaddr";
            this.lbSSIPaddr.Size = new System.Drawing.Size(45, 13);
            this.lbSSIPaddr.TabIndex = 103;
            this.lbSSIPaddr.Text = "Address";
            // 
            // lbSSport
            // 
            this.lbSSport.AutoSize = true;
            this.lbSSport.Location = new System.Drawing.Point(155, 150);
            this.lbSSport.Name = "lbSSport";
            this.lbSSport.Size = new System.Drawing.Size(26, 13);
            this.lbSSport.TabIndex = 104;
            this.lbSSport.Text = "Port";
            // 
            // tbSSconfigFilename
            // 
            this.tbSSconfigFilename.Location = new System.Drawing.Point(155, 59);
            this.tbSSconfigFilename.Margin = new System.Windows.Forms.Padding(2);
            this.tbSSconfigFilename.Name = "tbSSconfigFilename";
            this.tbSSconfigFilename.Size = new System.Drawing.Size(189, 20);
            this.tbSSconfigFilename.TabIndex = 32;
            this.tbSSconfigFilename.TabStop = false;
            this.tbSSconfigFilename.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbSSexeFilename
            // 
            this.tbSSexeFilename.Location = new System.Drawing.Point(155, 30);
            this.tbSSexeFilename.Margin = new System.Windows.Forms.Padding(2);
            this.tbSSexeFilename.Name = "tbSSexeFilename";
            this.tbSSexeFilename.Size = new System.Drawing.Size(189, 20);
            this.tbSSexeFilename.TabIndex = 31;
            this.tbSSexeFilename.TabStop = false;
            this.tbSSexeFilename.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // bnChooseSSexeFile
            // 
            this.bnChooseSSexeFile.AutoSize = true;
            this.bnChooseSSexeFile.Location = new System.Drawing.Point(347, 29);
            this.bnChooseSSexeFile.Margin = new System.Windows.Forms.Padding(2);
            this.bnChooseSSexeFile.Name = "bnChooseSSexeFile";
            this.bnChooseSSexeFile.Size = new System.Drawing.Size(63, 23);
            this.bnChooseSSexeFile.TabIndex = 30;
            this.bnChooseSSexeFile.TabStop = false;
            this.bnChooseSSexeFile.Text = "browse...:";
            this.bnChooseSSexeFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bnChooseSSexeFile.UseVisualStyleBackColor = true;
            this.bnChooseSSexeFile.Click += new System.EventHandler(this.bnChooseSSexeFile_Click);
            // 
            // rbDxLogStartSS
            // 
            this.rbDxLogStartSS.AutoSize = true;
            this.rbDxLogStartSS.Checked = true;
            this.rbDxLogStartSS.Location = new System.Drawing.Point(10, 2);
            this.rbDxLogStartSS.Margin = new System.Windows.Forms.Padding(2);
            this.rbDxLogStartSS.Name = "rbDxLogStartSS";
            this.rbDxLogStartSS.Size = new System.Drawing.Size(138, 17);
            this.rbDxLogStartSS.TabIndex = 0;
            this.rbDxLogStartSS.TabStop = true;
            this.rbDxLogStartSS.Text = "DXLog starts SpyServer";
            this.rbDxLogStartSS.UseVisualStyleBackColor = true;
            this.rbDxLogStartSS.CheckedChanged += new System.EventHandler(this.rbDxLogStartSS_CheckedChanged);
            // 
            // bnChooseSSconfigFile
            // 
            this.bnChooseSSconfigFile.AutoSize = true;
            this.bnChooseSSconfigFile.Location = new System.Drawing.Point(347, 56);
            this.bnChooseSSconfigFile.Margin = new System.Windows.Forms.Padding(2);
            this.bnChooseSSconfigFile.Name = "bnChooseSSconfigFile";
            this.bnChooseSSconfigFile.Size = new System.Drawing.Size(60, 23);
            this.bnChooseSSconfigFile.TabIndex = 33;
            this.bnChooseSSconfigFile.TabStop = false;
            this.bnChooseSSconfigFile.Text = "browse...";
            this.bnChooseSSconfigFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bnChooseSSconfigFile.UseVisualStyleBackColor = true;
            this.bnChooseSSconfigFile.Click += new System.EventHandler(this.bnChooseSSconfigFile_Click);
            // 
            // lbSSexeFilename
            // 
            this.lbSSexeFilename.AutoSize = true;
            this.lbSSexeFilename.Location = new System.Drawing.Point(43, 32);
            this.lbSSexeFilename.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbSSexeFilename.Name = "lbSSexeFilename";
            this.lbSSexeFilename.Size = new System.Drawing.Size(111, 13);
            this.lbSSexeFilename.TabIndex = 46;
            this.lbSSexeFilename.Text = "SpyServer executable";
            this.lbSSexeFilename.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rbManualStartSS
            // 
            this.rbManualStartSS.AutoSize = true;
            this.rbManualStartSS.Location = new System.Drawing.Point(10, 85);
            this.rbManualStartSS.Margin = new System.Windows.Forms.Padding(2);
            this.rbManualStartSS.Name = "rbManualStartSS";
            this.rbManualStartSS.Size = new System.Drawing.Size(170, 17);
            this.rbManualStartSS.TabIndex = 1;
            this.rbManualStartSS.Text = "SpyServer is started separately";
            this.rbManualStartSS.UseVisualStyleBackColor = true;
            this.rbManualStartSS.CheckedChanged += new System.EventHandler(this.rbManualStartSS_CheckedChanged);
            // 
            // lbSSconfigFilename
            // 
            this.lbSSconfigFilename.AutoSize = true;
            this.lbSSconfigFilename.Location = new System.Drawing.Point(49, 59);
            this.lbSSconfigFilename.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbSSconfigFilename.Name = "lbSSconfigFilename";
            this.lbSSconfigFilename.Size = new System.Drawing.Size(104, 13);
            this.lbSSconfigFilename.TabIndex = 47;
            this.lbSSconfigFilename.Text = "SpyServer config file";
            this.lbSSconfigFilename.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbSSconfigFilename);
            this.panel1.Controls.Add(this.rbManualStartSS);
            this.panel1.Controls.Add(this.lbSSexeFilename);
            this.panel1.Controls.Add(this.bnChooseSSconfigFile);
            this.panel1.Controls.Add(this.rbDxLogStartSS);
            this.panel1.Controls.Add(this.bnChooseSSexeFile);
            this.panel1.Controls.Add(this.tbSSexeFilename);
            this.panel1.Controls.Add(this.tbSSconfigFilename);
            this.panel1.Location = new System.Drawing.Point(1, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(429, 115);
            this.panel1.TabIndex = 105;
            // 
            // FrmSpectrumSourceSpyServerConfig
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCANCEL;
            this.ClientSize = new System.Drawing.Size(437, 311);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lbSSport);
            this.Controls.Add(this.lbSSIPaddr);
            this.Controls.Add(this.lbIFoffsetHz);
            this.Controls.Add(this.lbIFoffsetHz2);
            this.Controls.Add(this.tbSSIPaddr);
            this.Controls.Add(this.tbIFoffsetHz);
            this.Controls.Add(this.rbListenRF);
            this.Controls.Add(this.rbListenIF);
            this.Controls.Add(this.tbSSport);
            this.Controls.Add(this.btnCANCEL);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSpectrumSourceSpyServerConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SpyServer Configuration";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnCANCEL;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.RadioButton rbListenIF;
        private System.Windows.Forms.RadioButton rbListenRF;
        private System.Windows.Forms.TextBox tbIFoffsetHz;
        private System.Windows.Forms.TextBox tbSSport;
        private System.Windows.Forms.TextBox tbSSIPaddr;
        private System.Windows.Forms.Label lbIFoffsetHz2;
        private System.Windows.Forms.Label lbIFoffsetHz;
        private System.Windows.Forms.Label lbSSIPaddr;
        private System.Windows.Forms.Label lbSSport;
        private System.Windows.Forms.TextBox tbSSconfigFilename;
        private System.Windows.Forms.TextBox tbSSexeFilename;
        private System.Windows.Forms.Button bnChooseSSexeFile;
        private System.Windows.Forms.RadioButton rbDxLogStartSS;
        private System.Windows.Forms.Button bnChooseSSconfigFile;
        private System.Windows.Forms.Label lbSSexeFilename;
        private System.Windows.Forms.RadioButton rbManualStartSS;
        private System.Windows.Forms.Label lbSSconfigFilename;
        private System.Windows.Forms.Panel panel1;
    }
}
