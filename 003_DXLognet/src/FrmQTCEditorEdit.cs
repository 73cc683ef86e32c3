/*
 * Small modal dialog with one uppercase text box and a label, used by the QTC editor for cell
 * edits and station searches; OK and Cancel set DialogResult and answer Enter and Escape.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    public class FrmQTCEditorEdit : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        public FrmQTCEditorEdit()
        {
            InitializeComponent();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        private Button btOK;
        private Button btCancel;
        public TextBox tbData;
        public Label lbData;

        private void InitializeComponent()
        {
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.tbData = new System.Windows.Forms.TextBox();
            this.lbData = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(15, 54);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(107, 54);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // tbData
            // 
            this.tbData.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbData.Location = new System.Drawing.Point(64, 19);
            this.tbData.Name = "tbData";
            this.tbData.Size = new System.Drawing.Size(105, 20);
            this.tbData.TabIndex = 2;
            this.tbData.WordWrap = false;
            // 
            // lbData
            // 
            this.lbData.AutoSize = true;
            this.lbData.Location = new System.Drawing.Point(12, 22);
            this.lbData.Name = "lbData";
            this.lbData.Size = new System.Drawing.Size(52, 13);
            this.lbData.TabIndex = 3;
            this.lbData.Text = "Station++";
            this.lbData.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FrmQTCEditorEdit
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(205, 89);
            this.Controls.Add(this.lbData);
            this.Controls.Add(this.tbData);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmQTCEditorEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit QTC";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
