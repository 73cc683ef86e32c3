using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// DX cluster announcements: the spots of the cluster table, newest first, coloured by what
    /// the log says about the call (dupe on the band, new multiplier).
    /// </summary>
    public class FrmDXCAnn : KForm
    {
        private ContestData _cdata;
        private List<DXCDataTableData> _spots;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private ListView lvSpots;

        /// <summary>
        /// A spot to correct (double click) or to delete (its menu item, true).
        /// </summary>
        public event Action<DXCDataTableData, bool> RequestDXCCLineModifyEvent;

        public FrmDXCAnn()
        {
            InitializeComponent();
        }

        public FrmDXCAnn(ContestData cdata, List<DXCDataTableData> spots)
        {
            _cdata = cdata;
            _spots = spots;
            ColorSetTypes = new string[] { "Background", "Text", "Dupe", "Multipliers" };
            DefaultColors = new Color[] { Color.White, Color.Black, Color.Gray, Color.Red };
            InitializeComponent();
            this.FormLayoutChangeEvent += handle_FormLayoutChangeEvent;
            AdjustContextMenuSizeOption();
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
        }

        private void handle_FormLayoutChangeEvent()
        {
            InitializeLayout();
        }

        public override void InitializeLayout()
        {
            InitializeLayout(_windowFont);
            // The font menu's choice: Courier by name, any other font at the layout's size.
            _windowFont = FormLayout.FontName.Contains("Courier") ? new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular) : Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
            lvSpots.BackColor = getColorByType("Background");
            lvSpots.Font = _windowFont;
            RefreshDXCLineItems(true);
        }

        /// <summary>
        /// Rebuilds the list from the cluster table; scrollToTop shows the newest spot.
        /// </summary>
        public void RefreshDXCLineItems(bool scrollToTop)
        {
            if (lvSpots.InvokeRequired)
            {
                lvSpots.BeginInvoke(new Action<bool>(RefreshDXCLineItems), scrollToTop);
                return;
            }
            if (_spots == null) return;
            List<DXCDataTableData> spots;
            lock (_spots)
                spots = _spots.OrderByDescending(s => s.UTC).ToList();
            lvSpots.BeginUpdate();
            lvSpots.Items.Clear();
            foreach (DXCDataTableData s in spots)
            {
                ListViewItem item = new ListViewItem(new string[] {
                    s.UTC.ToString("HHmm"), s.Frequency_kHz.ToString("0.0"), s.Callsign, s.Comment, s.Sender });
                item.ForeColor = SpotColor(s);
                item.Tag = s;
                lvSpots.Items.Add(item);
            }
            lvSpots.EndUpdate();
            if (scrollToTop && lvSpots.Items.Count > 0) lvSpots.EnsureVisible(0);
        }

        private Color SpotColor(DXCDataTableData s)
        {
            try
            {
                if (_cdata?.activeContest != null)
                {
                    DXQSO q = new DXQSO(_cdata.activeContest);
                    q.Callsign = s.Callsign;
                    q.Band = s.Band;
                    q.Mode = s.Mode;
                    q.Period = s.Period;
                    q.QSOTime = DateTime.UtcNow;
                    if (_cdata.CheckDoubleQSO(0, q.Callsign, q.Period, q.Band, q.Mode, q.Rcvd, q.RecInfo, q.QSOTime, false) != 0)
                        return getColorByType("Dupe");
                    if (_cdata.CheckMultipliers(q) != 0)
                        return getColorByType("Multipliers");
                }
            }
            catch (Exception)
            {
            }
            return getColorByType("Text");
        }

        private void RequestModify(bool delete)
        {
            if (lvSpots.SelectedItems.Count > 0)
                RequestDXCCLineModifyEvent?.Invoke((DXCDataTableData)lvSpots.SelectedItems[0].Tag, delete);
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
            this.lvSpots.Columns.Add("Call", 90);
            this.lvSpots.Columns.Add("Comment", 200);
            this.lvSpots.Columns.Add("Spotter", 80);
            this.lvSpots.Dock = DockStyle.Fill;
            this.lvSpots.FullRowSelect = true;
            this.lvSpots.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvSpots.HideSelection = false;
            this.lvSpots.Name = "lvSpots";
            this.lvSpots.View = View.Details;
            this.lvSpots.DoubleClick += (s, e) => RequestModify(false);
            this.contextMenuStrip2.Items.Add("Delete spot", null, (s, e) => RequestModify(true)).Name = "deleteSpotToolStripMenuItem";
            this.ClientSize = new Size(500, 200);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.lvSpots);
            this.Name = "FrmDXCAnn";
            this.Text = "DX cluster announcements";
            this.ResumeLayout(false);
        }
    }
}
