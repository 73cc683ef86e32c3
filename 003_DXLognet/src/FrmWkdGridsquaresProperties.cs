/*
 * Edits a MapProperties object that the caller passes in, through a fixed-size WinForms dialog.
 * The constructor keeps the reference, builds the controls, then copies the stored values into
 * them. OK checks the centre locator and, only if it matches, copies every control value back into
 * the same object and closes with DialogResult.OK. Cancel closes without writing anything back.
 * The gridsquares checkbox enables or disables the fields-only and caption options.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace DXLog.net
{

    /// <summary>
    /// Dialog box for worked grid squares map properties
    /// </summary>
    public class FrmWkdGridsquaresProperties : Form
    {
        /// <summary>
        /// container for map properties
        /// </summary>
        public MapProperties mapProperties;

        private GroupBox groupMapCenter;
        private CheckBox chkAlwaysCenter;
        private TextBox txtCenterLocator;
        private Label lbCenterLocator;
        private GroupBox groupMapSize;
        private NumericUpDown numScale;
        private NumericUpDown numHeight;
        private NumericUpDown numWidth;
        private Label lbScale;
        private Label lbHeight;
        private Label lbWidth;
        private GroupBox groupOptions;
        private CheckBox chkShowCaption;
        private CheckBox chkShowFields;
        private CheckBox chkShowGridsquares;
        private CheckBox chkDisplaySpots;
        private CheckBox chkShowContacts;
        private CheckBox chkColorizeGrids;
        private Button btnOK;
        private Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="prop"></param>
        public FrmWkdGridsquaresProperties(MapProperties prop)
        {
            // InitializeComponent must run before fillvalues, because fillvalues writes into
            // controls that do not exist until then.
            mapProperties = prop;
            InitializeComponent();
            fillvalues();
        }

        private void fillvalues()
        {
            txtCenterLocator.Text = mapProperties.mapCenter;
            chkAlwaysCenter.Checked = mapProperties.alwaysCenterOnQTH;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside its range: width
            // 5–360, height 5–180, scale from 1 up to the control's default maximum of 100.
            numWidth.Value = (decimal)mapProperties.degWidth;
            numHeight.Value = (decimal)mapProperties.degHeight;
            numScale.Value = (decimal)mapProperties.scalePixDeg;
            chkColorizeGrids.Checked = mapProperties.optColorizeWorked;
            chkShowContacts.Checked = mapProperties.optShowContacts;
            chkDisplaySpots.Checked = mapProperties.optDisplaySpots;
            chkShowGridsquares.Checked = mapProperties.optShowGridsquares;
            chkShowFields.Checked = mapProperties.optShowFieldsOnly;
            chkShowCaption.Checked = mapProperties.optShowCaption;
            // This is set directly because CheckedChanged only fires when Checked actually
            // changes. If the stored value is false, the handler never runs.
            chkShowFields.Enabled = chkShowGridsquares.Checked;
            chkShowCaption.Enabled = chkShowGridsquares.Checked;
        }

        /// <summary>
        /// Keeps the two sub-options greyed out while gridsquares are hidden. Their checked state
        /// is kept and still saved on OK.
        /// </summary>
        private void chkShowGridsquares_CheckedChanged(object sender, EventArgs e)
        {
            chkShowFields.Enabled = chkShowGridsquares.Checked;
            chkShowCaption.Enabled = chkShowGridsquares.Checked;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing with Cancel leaves mapProperties exactly as it was passed in.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Requires two letters A–R, two digits, then two letters A–X. "JN58TD" passes, "JN58"
            // fails for being too short, and "JS58TD" fails because S is past R.
            if (!Regex.IsMatch(txtCenterLocator.Text, @"^[A-R]{2}[0-9]{2}[A-X]{2}$"))
            {
                MessageBox.Show("Invalid locator", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The dialog stays open and nothing is copied back, so a failed OK writes no
                // values at all.
                txtCenterLocator.Focus();
            }
            else
            {
                mapProperties.mapCenter = txtCenterLocator.Text;
                mapProperties.alwaysCenterOnQTH = chkAlwaysCenter.Checked;
                // The cast drops any fraction, but the controls use whole numbers within their set
                // ranges.
                mapProperties.degWidth = (int)numWidth.Value;
                mapProperties.degHeight = (int)numHeight.Value;
                mapProperties.scalePixDeg = (int)numScale.Value;
                mapProperties.optColorizeWorked = chkColorizeGrids.Checked;
                mapProperties.optShowContacts = chkShowContacts.Checked;
                mapProperties.optDisplaySpots = chkDisplaySpots.Checked;
                mapProperties.optShowGridsquares = chkShowGridsquares.Checked;
                mapProperties.optShowFieldsOnly = chkShowFields.Checked;
                mapProperties.optShowCaption = chkShowCaption.Checked;

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// dispose of the form's components
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton and CancelButton map Enter to the OK validation path and Escape to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            groupMapCenter = new System.Windows.Forms.GroupBox();
            chkAlwaysCenter = new System.Windows.Forms.CheckBox();
            txtCenterLocator = new System.Windows.Forms.TextBox();
            lbCenterLocator = new System.Windows.Forms.Label();
            groupMapSize = new System.Windows.Forms.GroupBox();
            numScale = new System.Windows.Forms.NumericUpDown();
            numHeight = new System.Windows.Forms.NumericUpDown();
            numWidth = new System.Windows.Forms.NumericUpDown();
            lbScale = new System.Windows.Forms.Label();
            lbHeight = new System.Windows.Forms.Label();
            lbWidth = new System.Windows.Forms.Label();
            groupOptions = new System.Windows.Forms.GroupBox();
            chkShowCaption = new System.Windows.Forms.CheckBox();
            chkShowFields = new System.Windows.Forms.CheckBox();
            chkShowGridsquares = new System.Windows.Forms.CheckBox();
            chkDisplaySpots = new System.Windows.Forms.CheckBox();
            chkShowContacts = new System.Windows.Forms.CheckBox();
            chkColorizeGrids = new System.Windows.Forms.CheckBox();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            groupMapCenter.SuspendLayout();
            groupMapSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numWidth)).BeginInit();
            groupOptions.SuspendLayout();
            SuspendLayout();
            // 
            // groupMapCenter
            // 
            groupMapCenter.Controls.Add(chkAlwaysCenter);
            groupMapCenter.Controls.Add(txtCenterLocator);
            groupMapCenter.Controls.Add(lbCenterLocator);
            groupMapCenter.Location = new System.Drawing.Point(12, 12);
            groupMapCenter.Name = "groupMapCenter";
            groupMapCenter.Size = new System.Drawing.Size(265, 74);
            groupMapCenter.TabIndex = 0;
            groupMapCenter.TabStop = false;
            groupMapCenter.Text = "Map center";
            // 
            // chkAlwaysCenter
            // 
            chkAlwaysCenter.AutoSize = true;
            chkAlwaysCenter.Location = new System.Drawing.Point(9, 43);
            chkAlwaysCenter.Name = "chkAlwaysCenter";
            chkAlwaysCenter.Size = new System.Drawing.Size(198, 17);
            chkAlwaysCenter.TabIndex = 2;
            chkAlwaysCenter.Text = "Always center on the operating QTH";
            chkAlwaysCenter.UseVisualStyleBackColor = true;
            // 
            // txtCenterLocator
            // 
            txtCenterLocator.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            txtCenterLocator.Location = new System.Drawing.Point(168, 13);
            txtCenterLocator.MaxLength = 6;
            txtCenterLocator.Name = "txtCenterLocator";
            txtCenterLocator.Size = new System.Drawing.Size(84, 20);
            txtCenterLocator.TabIndex = 1;
            // 
            // lbCenterLocator
            // 
            lbCenterLocator.AutoSize = true;
            lbCenterLocator.Location = new System.Drawing.Point(6, 16);
            lbCenterLocator.Name = "lbCenterLocator";
            lbCenterLocator.Size = new System.Drawing.Size(150, 13);
            lbCenterLocator.TabIndex = 0;
            lbCenterLocator.Text = "Center the map on the locator:";
            // 
            // groupMapSize
            // 
            groupMapSize.Controls.Add(numScale);
            groupMapSize.Controls.Add(numHeight);
            groupMapSize.Controls.Add(numWidth);
            groupMapSize.Controls.Add(lbScale);
            groupMapSize.Controls.Add(lbHeight);
            groupMapSize.Controls.Add(lbWidth);
            groupMapSize.Location = new System.Drawing.Point(12, 92);
            groupMapSize.Name = "groupMapSize";
            groupMapSize.Size = new System.Drawing.Size(265, 100);
            groupMapSize.TabIndex = 1;
            groupMapSize.TabStop = false;
            groupMapSize.Text = "Map size";
            // 
            // numScale
            // 
            numScale.Location = new System.Drawing.Point(189, 67);
            numScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            numScale.Name = "numScale";
            numScale.Size = new System.Drawing.Size(63, 20);
            numScale.TabIndex = 5;
            numScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numScale.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            // 
            // numHeight
            // 
            numHeight.Location = new System.Drawing.Point(189, 44);
            numHeight.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            numHeight.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            numHeight.Name = "numHeight";
            numHeight.Size = new System.Drawing.Size(63, 20);
            numHeight.TabIndex = 4;
            numHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numHeight.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // numWidth
            // 
            numWidth.Location = new System.Drawing.Point(189, 21);
            numWidth.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            numWidth.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            numWidth.Name = "numWidth";
            numWidth.Size = new System.Drawing.Size(63, 20);
            numWidth.TabIndex = 3;
            numWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            numWidth.Value = new decimal(new int[] {
            35,
            0,
            0,
            0});
            // 
            // lbScale
            // 
            lbScale.AutoSize = true;
            lbScale.Location = new System.Drawing.Point(6, 70);
            lbScale.Name = "lbScale";
            lbScale.Size = new System.Drawing.Size(115, 13);
            lbScale.TabIndex = 2;
            lbScale.Text = "Scale (pixels/degrees):";
            // 
            // lbHeight
            // 
            lbHeight.AutoSize = true;
            lbHeight.Location = new System.Drawing.Point(6, 46);
            lbHeight.Name = "lbHeight";
            lbHeight.Size = new System.Drawing.Size(88, 13);
            lbHeight.TabIndex = 1;
            lbHeight.Text = "Height (degrees):";
            // 
            // lbWidth
            // 
            lbWidth.AutoSize = true;
            lbWidth.Location = new System.Drawing.Point(6, 23);
            lbWidth.Name = "lbWidth";
            lbWidth.Size = new System.Drawing.Size(85, 13);
            lbWidth.TabIndex = 0;
            lbWidth.Text = "Width (degrees):";
            // 
            // groupOptions
            // 
            groupOptions.Controls.Add(chkShowCaption);
            groupOptions.Controls.Add(chkShowFields);
            groupOptions.Controls.Add(chkShowGridsquares);
            groupOptions.Controls.Add(chkDisplaySpots);
            groupOptions.Controls.Add(chkShowContacts);
            groupOptions.Controls.Add(chkColorizeGrids);
            groupOptions.Location = new System.Drawing.Point(12, 198);
            groupOptions.Name = "groupOptions";
            groupOptions.Size = new System.Drawing.Size(265, 165);
            groupOptions.TabIndex = 2;
            groupOptions.TabStop = false;
            groupOptions.Text = "Options";
            // 
            // chkShowCaption
            // 
            chkShowCaption.AutoSize = true;
            chkShowCaption.Location = new System.Drawing.Point(27, 135);
            chkShowCaption.Name = "chkShowCaption";
            chkShowCaption.Size = new System.Drawing.Size(91, 17);
            chkShowCaption.TabIndex = 6;
            chkShowCaption.Text = "Show caption";
            chkShowCaption.UseVisualStyleBackColor = true;
            // 
            // chkShowFields
            // 
            chkShowFields.AutoSize = true;
            chkShowFields.Location = new System.Drawing.Point(27, 112);
            chkShowFields.Name = "chkShowFields";
            chkShowFields.Size = new System.Drawing.Size(102, 17);
            chkShowFields.TabIndex = 5;
            chkShowFields.Text = "Show fields only";
            chkShowFields.UseVisualStyleBackColor = true;
            // 
            // chkShowGridsquares
            // 
            chkShowGridsquares.AutoSize = true;
            chkShowGridsquares.Location = new System.Drawing.Point(9, 88);
            chkShowGridsquares.Name = "chkShowGridsquares";
            chkShowGridsquares.Size = new System.Drawing.Size(110, 17);
            chkShowGridsquares.TabIndex = 3;
            chkShowGridsquares.Text = "Show gridsquares";
            chkShowGridsquares.UseVisualStyleBackColor = true;
            chkShowGridsquares.CheckedChanged += chkShowGridsquares_CheckedChanged;
            // 
            // chkDisplaySpots
            // 
            chkDisplaySpots.AutoSize = true;
            chkDisplaySpots.Location = new System.Drawing.Point(9, 65);
            chkDisplaySpots.Name = "chkDisplaySpots";
            chkDisplaySpots.Size = new System.Drawing.Size(106, 17);
            chkDisplaySpots.TabIndex = 2;
            chkDisplaySpots.Text = "Display the spots";
            chkDisplaySpots.UseVisualStyleBackColor = true;
            // 
            // chkShowContacts
            // 
            chkShowContacts.AutoSize = true;
            chkShowContacts.Location = new System.Drawing.Point(9, 42);
            chkShowContacts.Name = "chkShowContacts";
            chkShowContacts.Size = new System.Drawing.Size(97, 17);
            chkShowContacts.TabIndex = 1;
            chkShowContacts.Text = "Show contacts";
            chkShowContacts.UseVisualStyleBackColor = true;
            // 
            // chkColorizeGrids
            // 
            chkColorizeGrids.AutoSize = true;
            chkColorizeGrids.Location = new System.Drawing.Point(9, 19);
            chkColorizeGrids.Name = "chkColorizeGrids";
            chkColorizeGrids.Size = new System.Drawing.Size(145, 17);
            chkColorizeGrids.TabIndex = 0;
            chkColorizeGrids.Text = "Color worked gridsquares";
            chkColorizeGrids.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(52, 369);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 3;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(162, 369);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // FrmWkdGridsquaresProperties
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(295, 407);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(groupOptions);
            Controls.Add(groupMapSize);
            Controls.Add(groupMapCenter);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmWkdGridsquaresProperties";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Properties";
            groupMapCenter.ResumeLayout(false);
            groupMapCenter.PerformLayout();
            groupMapSize.ResumeLayout(false);
            groupMapSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numWidth)).EndInit();
            groupOptions.ResumeLayout(false);
            groupOptions.PerformLayout();
            ResumeLayout(false);
        }
    }
}
