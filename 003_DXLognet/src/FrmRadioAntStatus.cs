using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Each radio's frequency, band and mode as polled, every second, and the antennas it holds
    /// on the antenna server (the antenna selector's lists), as the main window hands them on.
    /// </summary>
    public class FrmRadioAntStatus : KForm
    {
        private ContestData _cdata;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        private readonly string[] _antennas = { string.Empty, string.Empty, string.Empty };
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private Timer timerRefresh;
        private Label lbStatus;

        public FrmRadioAntStatus()
        {
            InitializeComponent();
        }

        public FrmRadioAntStatus(ContestData cdata)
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
            _windowFont = FormLayout.FontName.Contains("Courier") ? new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular) : Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
            this.BackColor = getColorByType("Background");
            lbStatus.ForeColor = getColorByType("Text");
            lbStatus.Font = _windowFont;
            RefreshStatus();
        }

        /// <summary>
        /// The antennas a radio holds, e.g. "RX Yagi  TX Yagi".
        /// </summary>
        public void SetAntennas(int radioNumber, string antennas)
        {
            _antennas[radioNumber] = antennas;
            RefreshStatus();
        }

        public void RefreshStatus()
        {
            if (_cdata == null)
                return;
            string text = string.Empty;
            for (int radio = 1; radio <= 2; radio++)
            {
                text += string.Format("Radio {0} {1,9:0.0} kHz {2,4} {3}", radio, _cdata.GetFrequencyFromRadio(radio),
                    radio == 2 ? _cdata.ActiveR2Band : _cdata.ActiveR1Band, radio == 2 ? _cdata.ActiveR2Mode : _cdata.ActiveR1Mode) + Environment.NewLine;
                text += "  " + _antennas[radio] + Environment.NewLine;
            }
            lbStatus.Text = text.TrimEnd();
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            RefreshStatus();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.timerRefresh = new Timer(this.components);
            this.lbStatus = new Label();
            this.SuspendLayout();
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.timerRefresh.Enabled = true;
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new EventHandler(this.timerRefresh_Tick);
            this.lbStatus.Dock = DockStyle.Fill;
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Padding = new Padding(3);
            this.ClientSize = new Size(300, 80);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.lbStatus);
            this.Name = "FrmRadioAntStatus";
            this.Text = "Radio and antenna status";
            this.ResumeLayout(false);
        }
    }
}
