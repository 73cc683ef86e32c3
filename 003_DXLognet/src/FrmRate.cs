using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// QSO rates of the log (RateCalculator): last 10 and 100 QSOs, last hour, last 10 minutes,
    /// since the start of the hour, run and S&amp;P counts, averages and the projected score. The
    /// figures are recalculated every 10 seconds; the header shows which radio is being listened to.
    /// </summary>
    public class FrmRate : KForm
    {
        private ContestData _cdata;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private Timer timerRefresh;
        private Label lbListen;
        private Label lbRates;

        public FrmRate()
        {
            InitializeComponent();
        }

        public FrmRate(ContestData cdata)
        {
            _cdata = cdata;
            ColorSetTypes = new string[] { "Background", "Text", "Listen" };
            DefaultColors = new Color[] { Color.White, Color.Black, Color.Blue };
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
            this.BackColor = getColorByType("Background");
            lbRates.ForeColor = getColorByType("Text");
            lbListen.ForeColor = getColorByType("Listen");
            lbRates.Font = _windowFont;
            lbListen.Font = _windowFont;
            RefreshRates();
        }

        /// <summary>
        /// Shows the radio being listened to: "R1", "R2" or "R12" (both).
        /// </summary>
        public void SetListenStatus(string status)
        {
            if (lbListen.InvokeRequired)
            {
                lbListen.BeginInvoke(new Action<string>(SetListenStatus), status);
                return;
            }
            lbListen.Text = "Listening: " + status;
        }

        public void RefreshRates()
        {
            if (_cdata == null || _cdata.activeContest == null) return;
            RateCalculator r;
            lock (_cdata.QSOList)
                r = new RateCalculator(_cdata, -1, 0, string.Empty, string.Empty);
            lbRates.Text = string.Join(Environment.NewLine, new string[] {
                string.Format("Last 10 QSOs   {0,8} /h", Rate(r.rate_last10QSO)),
                string.Format("Last 100 QSOs  {0,8} /h", Rate(r.rate_last100QSO)),
                string.Format("Last 60 min    {0,8:0}", r.rate_lastHour),
                string.Format("Last 10 min    {0,8:0}", r.rate_last10min),
                string.Format("Since {0,-8} {1,8:0}", r.since, r.rate_since_start_of_hour),
                string.Format("Run / S&&P      {0,4} / {1}", r.qso_run, r.qso_inband + r.qso_other),
                string.Format("Avg. points    {0,8}", r.avg_pts),
                string.Format("Avg. km        {0,8}", r.avg_km),
                string.Format("ODX  {0}", r.odx),
                string.Format("Off time       {0,5}:{1:00}", r.offHour, r.offMin),
                string.Format("Projected      {0,8}", r.projectedScore) });
        }

        // A rate over the last 10 or 100 QSOs is NaN until the log holds that many.
        private static string Rate(double rate) => double.IsNaN(rate) ? "-" : rate.ToString("0");

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                RefreshRates();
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
            this.lbListen = new Label();
            this.lbRates = new Label();
            this.SuspendLayout();
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.timerRefresh.Enabled = true;
            this.timerRefresh.Interval = 10000;
            this.timerRefresh.Tick += new EventHandler(this.timerRefresh_Tick);
            this.lbListen.AutoSize = true;
            this.lbListen.Dock = DockStyle.Top;
            this.lbListen.Name = "lbListen";
            this.lbListen.Padding = new Padding(3);
            this.lbRates.AutoSize = true;
            this.lbRates.Dock = DockStyle.Fill;
            this.lbRates.Name = "lbRates";
            this.lbRates.Padding = new Padding(3);
            this.ClientSize = new Size(240, 200);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.lbRates);
            this.Controls.Add(this.lbListen);
            this.Name = "FrmRate";
            this.Text = "Rate";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
