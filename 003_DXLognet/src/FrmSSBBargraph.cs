using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// The contest recorder's two volume levels (SoundRecorder.NewVolumeLevelEvent, channel 0
    /// and 1, 0 to 1) as two bars; a level of -1 clears the bar.
    /// </summary>
    public class FrmSSBBargraph : KForm
    {
        private readonly float[] _levels = { 0, 0 };
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;

        public FrmSSBBargraph()
        {
            InitializeComponent();
        }

        public FrmSSBBargraph(ContestData cdata)
        {
            ColorSetTypes = new string[] { "Background", "Bar 1", "Bar 2" };
            DefaultColors = new Color[] { Color.Black, Color.LimeGreen, Color.Yellow };
            InitializeComponent();
            this.FormLayoutChangeEvent += InitializeLayout;
            AdjustContextMenuSizeOption();
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
        }

        public override void InitializeLayout()
        {
            InitializeLayout(null);
            this.BackColor = getColorByType("Background");
            Invalidate();
        }

        public void ShowLevel(int channel, float level)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int, float>(ShowLevel), channel, level);
                return;
            }
            _levels[channel] = Math.Max(0, Math.Min(1, level));
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ColorValues == null)
                return;
            int height = (ClientSize.Height - 12) / 2;
            for (int channel = 0; channel < 2; channel++)
                using (Brush brush = new SolidBrush(getColorByType("Bar " + (channel + 1))))
                    e.Graphics.FillRectangle(brush, 4, 4 + channel * (height + 4), (ClientSize.Width - 8) * _levels[channel], height);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.SuspendLayout();
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.ClientSize = new Size(240, 44);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.DoubleBuffered = true;
            this.Name = "FrmSSBBargraph";
            this.Text = "SSB bargraph";
            this.ResumeLayout(false);
        }
    }
}
