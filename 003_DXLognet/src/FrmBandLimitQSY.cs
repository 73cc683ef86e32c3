using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// The contest definition's band time limits (BAND_MIN_LIMITS) on the log: per band, the time
    /// until a QSO is allowed, or how long QSOs stay allowed (BandMinLimits.Evaluate), every
    /// second.
    /// </summary>
    public class FrmBandLimitQSY : KForm
    {
        private ContestData _cdata;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private Timer timerRefresh;

        public FrmBandLimitQSY()
        {
            InitializeComponent();
        }

        public FrmBandLimitQSY(ContestData cdata)
        {
            _cdata = cdata;
            ColorSetTypes = new string[] { "Background", "Text", "Last minute", "Not allowed" };
            DefaultColors = new Color[] { Color.White, Color.Black, Color.DarkOrange, Color.Red };
            InitializeComponent();
            this.FormLayoutChangeEvent += InitializeLayout;
            AdjustContextMenuSizeOption();
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
        }

        public override void InitializeLayout()
        {
            InitializeLayout(_windowFont);
            _windowFont = FormLayout.FontName.Contains("Courier") ? new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular) : Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
            this.BackColor = getColorByType("Background");
            // One line per limited band, the first band on top.
            while (Controls.Count > 0)
                Controls[0].Dispose();
            for (int i = _cdata.activeContest.bandMinLimits.Count - 1; i >= 0; i--)
                Controls.Add(new Label { Name = "lbBand" + i, Dock = DockStyle.Top, Font = _windowFont, Height = _windowFont.Height + 4, Padding = new Padding(3, 2, 3, 0) });
            if (Controls.Count == 0)
                Controls.Add(new Label { Text = "No band time limits", Dock = DockStyle.Top, Font = _windowFont, ForeColor = getColorByType("Text"), Padding = new Padding(3) });
            ClientSize = new Size(ClientSize.Width, Controls.Cast<Control>().Sum(c => c.Height) + 4);
            RefreshLimits();
        }

        /// <summary>
        /// Each band's line in the colour of its state.
        /// </summary>
        public void RefreshLimits()
        {
            if (_cdata == null || _cdata.activeContest == null)
                return;
            lock (_cdata.QSOList)
                for (int i = 0; i < _cdata.activeContest.bandMinLimits.Count && Controls.ContainsKey("lbBand" + i); i++)
                {
                    BandLimitDataInfo info = _cdata.activeContest.bandMinLimits[i].Evaluate(_cdata.QSOList, DateTime.UtcNow);
                    Control line = Controls["lbBand" + i];
                    line.Text = info.InfoText;
                    line.ForeColor = getColorByType(!info.QSOAllowed ? "Not allowed" : info.LastMinute ? "Last minute" : "Text");
                }
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                RefreshLimits();
            }
            catch (Exception)
            {
                // the log changed while being read; the next tick shows it
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.timerRefresh = new Timer(this.components);
            this.SuspendLayout();
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.timerRefresh.Enabled = true;
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new EventHandler(this.timerRefresh_Tick);
            this.ClientSize = new Size(260, 40);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Name = "FrmBandLimitQSY";
            this.Text = "Band limits";
            this.ResumeLayout(false);
        }
    }
}
