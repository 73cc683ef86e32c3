using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// The DX cluster's text as it comes, with a line to type commands to the cluster (Enter sends).
    /// </summary>
    public class FrmDXCluster : KForm
    {
        private const int MaxLines = 500;
        private ContestData _cdata;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private RichTextBox rtbRX;
        private TextBox txtSend;

        public FrmDXCluster()
        {
            InitializeComponent();
        }

        public FrmDXCluster(ContestData cdata)
        {
            _cdata = cdata;
            ColorSetTypes = new string[] { "Background", "Text" };
            DefaultColors = new Color[] { Color.White, Color.Black };
            InitializeComponent();
            this.FormLayoutChangeEvent += InitializeLayout;
            AdjustContextMenuSizeOption();
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
        }

        public override void InitializeLayout()
        {
            InitializeLayout(_windowFont);
            // The font menu's choice: Courier by name, any other font at the layout's size.
            _windowFont = FormLayout.FontName.Contains("Courier") ? new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular) : Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
            rtbRX.BackColor = getColorByType("Background");
            rtbRX.ForeColor = getColorByType("Text");
            rtbRX.Font = _windowFont;
        }

        /// <summary>
        /// Adds a line of the cluster; the oldest lines go beyond MaxLines.
        /// </summary>
        public void ShowData(string text)
        {
            if (rtbRX.InvokeRequired)
            {
                rtbRX.BeginInvoke(new Action<string>(ShowData), text);
                return;
            }
            rtbRX.AppendText(text + "\n");
            if (rtbRX.Lines.Length > MaxLines)
                rtbRX.Lines = rtbRX.Lines.Skip(rtbRX.Lines.Length - MaxLines).ToArray();
            rtbRX.SelectionStart = rtbRX.TextLength;
            rtbRX.ScrollToCaret();
        }

        private void txtSend_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || txtSend.Text == string.Empty)
                return;
            e.SuppressKeyPress = true;
            ((FrmMain)(MdiParent ?? Owner))?.SendToDXC("DXT", txtSend.Text);
            ShowData(txtSend.Text);
            txtSend.Clear();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.rtbRX = new RichTextBox();
            this.txtSend = new TextBox();
            this.SuspendLayout();
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.rtbRX.Dock = DockStyle.Fill;
            this.rtbRX.ReadOnly = true;
            this.rtbRX.Name = "rtbRX";
            this.txtSend.Dock = DockStyle.Bottom;
            this.txtSend.Name = "txtSend";
            this.txtSend.KeyDown += new KeyEventHandler(txtSend_KeyDown);
            this.ClientSize = new Size(600, 250);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.rtbRX);
            this.Controls.Add(this.txtSend);
            this.Name = "FrmDXCluster";
            this.Text = "DX cluster";
            this.ResumeLayout(false);
        }
    }
}
