using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Picks the colours of a window: one row per colour type with its swatch; a click on a row
    /// opens the colour dialog, Default puts back the window's default colours. _colorValues holds
    /// the chosen colours after OK.
    /// </summary>
    public class FrmFormColorPicker : Form
    {
        public Color[] _colorValues;

        private string[] _colorTypes;
        private Color[] _defaultColors;
        private ListBox lbColors;
        private Button btnDefault;
        private Button btnOK;
        private Button btnCancel;

        public FrmFormColorPicker(string[] colorTypes, Color[] colorValues, Color[] defaultColors)
        {
            _colorTypes = colorTypes;
            _colorValues = (Color[])colorValues.Clone();
            _defaultColors = defaultColors;
            InitializeComponent();
            lbColors.Items.AddRange(colorTypes);
        }

        private void lbColors_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            e.DrawBackground();
            Rectangle swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 30, e.Bounds.Height - 4);
            using (Brush b = new SolidBrush(_colorValues[e.Index])) e.Graphics.FillRectangle(b, swatch);
            e.Graphics.DrawRectangle(Pens.Black, swatch);
            TextRenderer.DrawText(e.Graphics, _colorTypes[e.Index], e.Font, new Point(swatch.Right + 6, e.Bounds.Top + 2), e.ForeColor);
            e.DrawFocusRectangle();
        }

        private void lbColors_Click(object sender, EventArgs e)
        {
            int i = lbColors.SelectedIndex;
            if (i < 0) return;
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = _colorValues[i];
                cd.FullOpen = true;
                if (cd.ShowDialog(this) == DialogResult.OK)
                {
                    _colorValues[i] = cd.Color;
                    lbColors.Invalidate();
                }
            }
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < _colorValues.Length && i < _defaultColors.Length; i++) _colorValues[i] = _defaultColors[i];
            lbColors.Invalidate();
        }

        private void InitializeComponent()
        {
            this.lbColors = new ListBox();
            this.btnDefault = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lbColors.DrawMode = DrawMode.OwnerDrawFixed;
            this.lbColors.IntegralHeight = false;
            this.lbColors.ItemHeight = 20;
            this.lbColors.Location = new Point(12, 12);
            this.lbColors.Name = "lbColors";
            this.lbColors.Size = new Size(260, 260);
            this.lbColors.TabIndex = 0;
            this.lbColors.DrawItem += new DrawItemEventHandler(this.lbColors_DrawItem);
            this.lbColors.Click += new EventHandler(this.lbColors_Click);
            this.btnDefault.Location = new Point(12, 280);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new Size(75, 23);
            this.btnDefault.TabIndex = 1;
            this.btnDefault.Text = "Default";
            this.btnDefault.Click += new EventHandler(this.btnDefault_Click);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(116, 280);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(197, 280);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 315);
            this.Controls.AddRange(new Control[] { this.lbColors, this.btnDefault, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFormColorPicker";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Colors";
            this.ResumeLayout(false);
        }
    }
}
