/*
 * Keeps AGC tuning values (a mean, a standard deviation, a grdB level and two on/off switches) in
 * step with sliders, checkboxes and a numeric box, and exposes them through read-only properties.
 * Mean and sdev are linked by the ratio _mean2sdev: sdev = mean × ratio, and mean = sdev / ratio.
 * Each result is clamped to the target slider's range, and the link is skipped when the ratio is
 * zero. Handlers call each other directly with null arguments because setting a TrackBar's Value
 * in code does not raise Scroll.
 */
using System;
using System.Windows.Forms;

namespace DralaZa.SpectrumSource
{
    // a form to test and tune DXLog AGC parameters
    public partial class FrmSpectrumTest : Form
    {
        private int _agcMean;

        public int AGCMean
        {
            get { return _agcMean; }
        }
        private int _agcSDev = 64;

        public int AGCSDev
        {
            get { return _agcSDev; }
        }
        private bool _dxlogAGCOn;

        public bool DXLogAGCOn
        {
            get
            {
                return _dxlogAGCOn;
            }
        }

        private int _grdB = 30;


        public int GRdB
        {
            get { return _grdB; }
        }

        private bool _deviceAGCOn;

        public bool DeviceAGCOn
        {
            get
            {
                return _deviceAGCOn;
            }
        }


        /// <summary>
        /// Starts at -1.0; once the ratio slider moves, its 0..40 range maps to 0.0..-4.0, and zero
        /// switches the mean/sdev link off.
        /// </summary>
        private double _mean2sdev = -1.0;

        public FrmSpectrumTest()
        {
            InitializeComponent();
            // Running each handler syncs field and label; with mean 0 and ratio -1.0, the mean
            // handler also moves the sdev slider and field from 64 to 0.
            tbAGCMean.Value = _agcMean;
            tbAGCMeanScrollHandler(null, null);
            tbAGCSdev.Value = _agcSDev;
            tbAGCSDevScrollHandler(null, null);
            tbgrdB.Value = _grdB;
            tbgrdBScrollHandler(null, null);
        }

        private void tbAGCMeanScrollHandler(object sender, EventArgs e)
        {
            _agcMean = tbAGCMean.Value;
            meanValue.Text = _agcMean.ToString();
            if (_mean2sdev == 0)
                return;
            // Mean -64 with ratio -1.0 gives 64; a positive mean gives a negative value, clamped
            // to the sdev minimum 0, and the cast truncates toward zero.
            int cal = (int)(_agcMean * _mean2sdev);
            cal = Math.Max(tbAGCSdev.Minimum, Math.Min(tbAGCSdev.Maximum, cal));
            // The inequality check skips updating the sdev slider when it already holds the
            // value.
            if (tbAGCSdev.Value != cal)
            {
                tbAGCSdev.Value = cal;
                _agcSDev = cal;
                sdevValue.Text = _agcSDev.ToString();
            }
        }

        private void tbAGCSDevScrollHandler(object sender, EventArgs e)
        {
            _agcSDev = tbAGCSdev.Value;
            sdevValue.Text = _agcSDev.ToString();
            if (_mean2sdev == 0)
                return;
            int cal = (int)(_agcSDev / _mean2sdev);
            cal = Math.Max(tbAGCMean.Minimum, Math.Min(tbAGCMean.Maximum, cal));
            if (tbAGCMean.Value != cal)
            {
                tbAGCMean.Value = cal;
                // With ratio -2.0, sdev 65 gives mean -32, which maps back to 64, so the sdev
                // slider snaps to a value the ratio can reach; the chain stops there since the
                // mean handler never calls back.
                tbAGCMeanScrollHandler(null, null);
            }
        }

        private void tbgrdBScrollHandler(object sender, EventArgs e)
        {
            _grdB = tbgrdB.Value;
            grdBValue.Text = _grdB.ToString();
        }

        private void cbDXLogAGCOnCheckChanged(object sender, EventArgs e)
        {
            _dxlogAGCOn = cbDXLogAGCon.Checked;
            // force a mean/sdev recalculation
            if (_dxlogAGCOn)
                tbAGCMeanScrollHandler(null, null);
        }

        private void cbDeviceAGCOnCheckChanged(object sender, EventArgs e)
        {
            _deviceAGCOn = cbDeviceAGCon.Checked;
        }

        private void tbMean2SdevScrollHandler(object sender, EventArgs e)
        {
            // Slider 15 gives -1.5.
            _mean2sdev = - Math.Round(tbMean2Sdev.Value / 10.0, 1);
            mean2sdevValue.Text = _mean2sdev.ToString();
            tbAGCMeanScrollHandler(null, null);
        }

        // value changed handler for the StdDev control (NumericUpDown)
        private void udStdDevChangedHandler(object sender, EventArgs e)
        {
            // The sdev slider and label change only through the mean handler, and only when the
            // derived mean differs from the current one.
            _agcSDev = (int)udStdDev.Value;
            if (_mean2sdev == 0)
                return;
            int cal = (int)(_agcSDev / _mean2sdev);
            cal = Math.Max(tbAGCMean.Minimum, Math.Min(tbAGCMean.Maximum, cal));
            if (tbAGCMean.Value != cal)
            {
                tbAGCMean.Value = cal;
                tbAGCMeanScrollHandler(null, null);
            }
        }
    }
}
