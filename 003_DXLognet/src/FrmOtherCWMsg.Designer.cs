namespace DXLog.net
{
	partial class FrmOtherCWMsg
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmOtherCWMsg));
			this.label1 = new System.Windows.Forms.Label();
			this.txtMsg1 = new System.Windows.Forms.TextBox();
			this.txtMsg2 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtMsg3 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtMsg4 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtMsg5 = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtMsg6 = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtMsg7 = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtMsg8 = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.txtMsg9 = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.txtMsg10 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.txtMsg11 = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtMsg12 = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnF1 = new System.Windows.Forms.Button();
			this.btnF2 = new System.Windows.Forms.Button();
			this.btnF3 = new System.Windows.Forms.Button();
			this.btnF6 = new System.Windows.Forms.Button();
			this.btnF5 = new System.Windows.Forms.Button();
			this.btnF4 = new System.Windows.Forms.Button();
			this.btnF12 = new System.Windows.Forms.Button();
			this.btnF11 = new System.Windows.Forms.Button();
			this.btnF10 = new System.Windows.Forms.Button();
			this.btnF9 = new System.Windows.Forms.Button();
			this.btnF8 = new System.Windows.Forms.Button();
			this.btnF7 = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// txtMsg1
			// 
			this.txtMsg1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg1, "txtMsg1");
			this.txtMsg1.Name = "txtMsg1";
			// 
			// txtMsg2
			// 
			this.txtMsg2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg2, "txtMsg2");
			this.txtMsg2.Name = "txtMsg2";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// txtMsg3
			// 
			this.txtMsg3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg3, "txtMsg3");
			this.txtMsg3.Name = "txtMsg3";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// txtMsg4
			// 
			this.txtMsg4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg4, "txtMsg4");
			this.txtMsg4.Name = "txtMsg4";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// txtMsg5
			// 
			this.txtMsg5.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg5, "txtMsg5");
			this.txtMsg5.Name = "txtMsg5";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// txtMsg6
			// 
			this.txtMsg6.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg6, "txtMsg6");
			this.txtMsg6.Name = "txtMsg6";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// txtMsg7
			// 
			this.txtMsg7.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg7, "txtMsg7");
			this.txtMsg7.Name = "txtMsg7";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// txtMsg8
			// 
			this.txtMsg8.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg8, "txtMsg8");
			this.txtMsg8.Name = "txtMsg8";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// txtMsg9
			// 
			this.txtMsg9.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg9, "txtMsg9");
			this.txtMsg9.Name = "txtMsg9";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// txtMsg10
			// 
			this.txtMsg10.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg10, "txtMsg10");
			this.txtMsg10.Name = "txtMsg10";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// txtMsg11
			// 
			this.txtMsg11.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg11, "txtMsg11");
			this.txtMsg11.Name = "txtMsg11";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// txtMsg12
			// 
			this.txtMsg12.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtMsg12, "txtMsg12");
			this.txtMsg12.Name = "txtMsg12";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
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
			// btnF1
			// 
			resources.ApplyResources(this.btnF1, "btnF1");
			this.btnF1.Name = "btnF1";
			this.btnF1.UseVisualStyleBackColor = true;
			this.btnF1.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF2
			// 
			resources.ApplyResources(this.btnF2, "btnF2");
			this.btnF2.Name = "btnF2";
			this.btnF2.UseVisualStyleBackColor = true;
			this.btnF2.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF3
			// 
			resources.ApplyResources(this.btnF3, "btnF3");
			this.btnF3.Name = "btnF3";
			this.btnF3.UseVisualStyleBackColor = true;
			this.btnF3.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF6
			// 
			resources.ApplyResources(this.btnF6, "btnF6");
			this.btnF6.Name = "btnF6";
			this.btnF6.UseVisualStyleBackColor = true;
			this.btnF6.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF5
			// 
			resources.ApplyResources(this.btnF5, "btnF5");
			this.btnF5.Name = "btnF5";
			this.btnF5.UseVisualStyleBackColor = true;
			this.btnF5.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF4
			// 
			resources.ApplyResources(this.btnF4, "btnF4");
			this.btnF4.Name = "btnF4";
			this.btnF4.UseVisualStyleBackColor = true;
			this.btnF4.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF12
			// 
			resources.ApplyResources(this.btnF12, "btnF12");
			this.btnF12.Name = "btnF12";
			this.btnF12.UseVisualStyleBackColor = true;
			this.btnF12.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF11
			// 
			resources.ApplyResources(this.btnF11, "btnF11");
			this.btnF11.Name = "btnF11";
			this.btnF11.UseVisualStyleBackColor = true;
			this.btnF11.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF10
			// 
			resources.ApplyResources(this.btnF10, "btnF10");
			this.btnF10.Name = "btnF10";
			this.btnF10.UseVisualStyleBackColor = true;
			this.btnF10.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF9
			// 
			resources.ApplyResources(this.btnF9, "btnF9");
			this.btnF9.Name = "btnF9";
			this.btnF9.UseVisualStyleBackColor = true;
			this.btnF9.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF8
			// 
			resources.ApplyResources(this.btnF8, "btnF8");
			this.btnF8.Name = "btnF8";
			this.btnF8.UseVisualStyleBackColor = true;
			this.btnF8.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnF7
			// 
			resources.ApplyResources(this.btnF7, "btnF7");
			this.btnF7.Name = "btnF7";
			this.btnF7.UseVisualStyleBackColor = true;
			this.btnF7.Click += new System.EventHandler(this.btnF_Click);
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnLoad
			// 
			resources.ApplyResources(this.btnLoad, "btnLoad");
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// FrmOtherCWMsg
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnLoad);
			this.Controls.Add(this.btnF12);
			this.Controls.Add(this.btnF11);
			this.Controls.Add(this.btnF10);
			this.Controls.Add(this.btnF9);
			this.Controls.Add(this.btnF8);
			this.Controls.Add(this.btnF7);
			this.Controls.Add(this.btnF6);
			this.Controls.Add(this.btnF5);
			this.Controls.Add(this.btnF4);
			this.Controls.Add(this.btnF3);
			this.Controls.Add(this.btnF2);
			this.Controls.Add(this.btnF1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtMsg12);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.txtMsg11);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.txtMsg10);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.txtMsg9);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.txtMsg8);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.txtMsg7);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.txtMsg6);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.txtMsg5);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.txtMsg4);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtMsg3);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtMsg2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtMsg1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.Name = "FrmOtherCWMsg";
			this.Load += new System.EventHandler(this.FrmOtherCWMsg_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmOtherCWMsg_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtMsg1;
		private System.Windows.Forms.TextBox txtMsg2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtMsg3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtMsg4;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtMsg5;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtMsg6;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtMsg7;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtMsg8;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtMsg9;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtMsg10;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox txtMsg11;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox txtMsg12;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnF1;
		private System.Windows.Forms.Button btnF2;
		private System.Windows.Forms.Button btnF3;
		private System.Windows.Forms.Button btnF6;
		private System.Windows.Forms.Button btnF5;
		private System.Windows.Forms.Button btnF4;
		private System.Windows.Forms.Button btnF12;
		private System.Windows.Forms.Button btnF11;
		private System.Windows.Forms.Button btnF10;
		private System.Windows.Forms.Button btnF9;
		private System.Windows.Forms.Button btnF8;
		private System.Windows.Forms.Button btnF7;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnLoad;
	}
}
