using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// The cluster's spots of the station itself, newest first: who spotted it, where and when.
    /// </summary>
    public class FrmDXCOwn : KForm
    {
        private ContestData _cdata;
        private List<DXCLine> _spots;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private ListView lvSpots;

        public FrmDXCOwn()
        {
            InitializeComponent();
        }

        public FrmDXCOwn(ContestData cdata, List<DXCLine> spots)
        {
            _cdata = cdata;
            _spots = spots;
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
            lvSpots.BackColor = getColorByType("Background");
            lvSpots.ForeColor = getColorByType("Text");
            lvSpots.Font = _windowFont;
            RefreshSpots();
        }

        public void RefreshSpots()
        {
            if (lvSpots.InvokeRequired)
            {
                lvSpots.BeginInvoke(new Action(RefreshSpots));
                return;
            }
            if (_spots == null) return;
            List<DXCLine> spots;
            lock (_spots)
                spots = _spots.ToList();
            lvSpots.BeginUpdate();
            lvSpots.Items.Clear();
            foreach (DXCLine s in spots)
                lvSpots.Items.Add(new ListViewItem(new string[] { s.UTC.ToString("HHmm"), s.Freq_kHz.ToString("0.0"), s.Sender, s.Comment }));
            lvSpots.EndUpdate();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.lvSpots = new ListView();
            this.SuspendLayout();
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.lvSpots.Columns.Add("UTC", 45);
            this.lvSpots.Columns.Add("kHz", 70, HorizontalAlignment.Right);
            this.lvSpots.Columns.Add("Spotter", 90);
            this.lvSpots.Columns.Add("Comment", 200);
            this.lvSpots.Dock = DockStyle.Fill;
            this.lvSpots.FullRowSelect = true;
            this.lvSpots.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvSpots.Name = "lvSpots";
            this.lvSpots.View = View.Details;
            this.ClientSize = new Size(420, 160);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.lvSpots);
            this.Name = "FrmDXCOwn";
            this.Text = "Own spots";
            this.ResumeLayout(false);
        }
    }
}
