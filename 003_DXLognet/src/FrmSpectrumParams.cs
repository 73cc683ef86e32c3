/*
 * A tool window that edits one radio's spectrum display settings: waterfall gain, offset and
 * opacity, and amplitude gain, offset, opacity and decay, each on its own slider. Gain and offset
 * sliders are linear positions that ApplyCompression maps onto a power curve, and
 * ApplyDecompression maps stored values back to positions. Setting RadioNumber binds the form to a
 * radio in the shared ContestData, loads its values into the sliders, and from then on every
 * slider change is written straight back to that radio object. Layout is recomputed on resize and
 * on layout-change events, and a one-second timer turns the radio's spectrum frame counter into a
 * displayed rate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ErrorLogger;
using Label = System.Windows.Forms.Label;

namespace DXLog.net;

public partial class FrmSpectrumParams : KForm
{
    /// <summary>
    /// Shared contest state; it supplies the radio objects and the per-radio spectrum frame
    /// counters read by UpdateStatistics.
    /// </summary>
    private ContestData _cdata;
    private int _radioNumber = 0;
    /// <summary>
    /// Stays null until RadioNumber is set, so slider changes before then only update labels and
    /// write nothing back.
    /// </summary>
    private ContestData.Radio _radio = null;
    /// <summary>
    /// Replaced in InitializeLayout from the form layout settings; used for every label font and
    /// for the caption height in DoLayout.
    /// </summary>
    private System.Drawing.Font _windowFont = new Font("Courier New", 9f, FontStyle.Regular);
    /// <summary>
    /// Started by DoLayout and stopped in OnFormClosed; each tick samples the frame counter.
    /// </summary>
    private Timer statisticsTimer = new Timer();
    /// <summary>
    /// Offset sliders map through a power of 1.5 and gain sliders through a square, so small
    /// settings get finer control near zero.
    /// </summary>
    private double _offsetExponent = 1.5;
    private double _gainExponent = 2;
    /// <summary>
    /// Upper end of the gain range; a gain slider at 100 gives 12.0.
    /// </summary>
    private double _gainMax = 12;
    /// <summary>
    /// Time of the previous statistics sample; the rate is frames divided by the time since then.
    /// </summary>
    private DateTime lastSample = DateTime.Now;
    /// <summary>
    /// Track whether each status label was last brought to front, so each click flips it.
    /// </summary>
    private bool lbDeviceInFront = false;
    private bool lbFramerateInFront = false;

    /// <summary>
    /// Gain as a factor from 0 to 12, taken from the slider's 0 to 100 position through the squared
    /// curve.
    /// </summary>
    public double WaterfallGain
    {
        get
        {
            return ApplyCompression(ksWaterfallGain.Value, ksWaterfallGain.Minimum, ksWaterfallGain.Maximum, 0, _gainMax,
                _gainExponent);
        }
        set
        {
            // Converts the gain back into a slider position; for example 0.75 gives position 25.
            ksWaterfallGain.Value = (decimal)ApplyDecompression(value, ksWaterfallGain.Minimum, ksWaterfallGain.Maximum,
                0, _gainMax, _gainExponent);
            // Called directly so the label and the bound radio are refreshed when the value is set
            // from code.
            ksWaterfallGain_change(null, null);
        }
    }

    public int WaterfallOffset
    {
        get
        {
            // The cast truncates toward zero, so a position of 64 (about 45.25) reads as 45.
            return (int)ApplyCompression(ksWaterfallOffset.Value, ksWaterfallOffset.Minimum, ksWaterfallOffset.Maximum,
                -0x80, 0x80, _offsetExponent);
        }
        set
        {
            ksWaterfallOffset.Value = (decimal)ApplyDecompression(value, ksWaterfallOffset.Minimum,
                ksWaterfallOffset.Maximum, -0x80, 0x80, _offsetExponent);
            ksWaterfallOffset_change(null, null);
        }
    }

    public int WaterfallOpacity
    {
        get { return (int)ksWaterfallOpacity.Value; }
        set
        {
            // Values outside the slider range are pinned to its ends, so 150 becomes 100.
            decimal val = Math.Min(Math.Max(value, ksWaterfallOpacity.Minimum), ksWaterfallOpacity.Maximum);
            ksWaterfallOpacity.Value = val;
            ksWaterfallOpacity_change(null, null);
        }
    }

    public double AmplitudeGain
    {
        get
        {
            return ApplyCompression(ksAmplitudeGain.Value, ksAmplitudeGain.Minimum, ksAmplitudeGain.Maximum, 0, _gainMax,
                _gainExponent);
        }
        set
        {
            ksAmplitudeGain.Value = (decimal)ApplyDecompression(value, ksAmplitudeGain.Minimum, ksAmplitudeGain.Maximum,
                0, _gainMax, _gainExponent);
            ksAmplitudeGain_change(null, null);
        }
    }

    public int AmplitudeOffset
    {
        get
        {
            return (int)ApplyCompression(ksAmplitudeOffset.Value, ksAmplitudeOffset.Minimum, ksAmplitudeOffset.Maximum,
                -0x80, 0x80, _offsetExponent);
        }
        set
        {
            ksAmplitudeOffset.Value = (decimal)ApplyDecompression(value, ksAmplitudeOffset.Minimum,
                ksAmplitudeOffset.Maximum, -0x80, 0x80, _offsetExponent);
            ksAmplitudeOffset_change(null, null);
        }
    }

    public int AmplitudeOpacity
    {
        get { return (int)ksAmplitudeOpacity.Value; }
        set
        {
            decimal val = Math.Min(Math.Max(value, ksAmplitudeOpacity.Minimum), ksAmplitudeOpacity.Maximum);
            ksAmplitudeOpacity.Value = val;
            ksAmplitudeOpacity_change(null, null);
        }
    }

    public int AmplitudeDecay
    {
        get { return (int)ksAmplitudeDecay.Value; }
        set
        {
            decimal val = Math.Min(Math.Max(value, ksAmplitudeDecay.Minimum), ksAmplitudeDecay.Maximum);
            ksAmplitudeDecay.Value = val;
            ksAmplitudeDecay_change(null, null);
        }
    }

    /// <summary>
    /// Binds the form to a radio; it must be set before the statistics timer first ticks, since
    /// UpdateStatistics indexes by this number.
    /// </summary>
    public int RadioNumber
    {
        get { return _radioNumber; }
        set
        {
            _radioNumber = value;
            // The radio is assigned before the properties below, so each setter's change handler
            // writes the loaded (and rounded) value straight back into it.
            _radio = _cdata.Radios[_radioNumber];
            Text = string.Format("Radio {0} spectrum parameters", _radioNumber);
            // If any property fails to load, the error is logged, the remaining properties are
            // skipped and the layout still runs.
            try
            {
                WaterfallGain = _radio.WaterfallGain;
                WaterfallOffset = _radio.WaterfallOffset;
                WaterfallOpacity = _radio.WaterfallOpacity;
                AmplitudeGain = _radio.AmplitudeGain;
                AmplitudeOffset = _radio.AmplitudeOffset;
                AmplitudeOpacity = _radio.AmplitudeOpacity;
                AmplitudeDecay = _radio.AmplitudeDecay;
            }
            catch (Exception ex)
            {
                ErrorLog.Error("Failed set spectrum parameters for radio " + _radioNumber, ex);
            }

            InitializeLayout();
        }
    }

    /// <summary>
    /// Maps a slider position to a value: clamp, keep the sign, raise the magnitude to the
    /// exponent, divide by max to the exponent minus one, then scale by the value range over the
    /// slider range. Gain slider 30: 900 / 100 * 0.12 = 1.08. Offset slider -128: -(128^1.5) /
    /// 128^0.5 * 1 = -128.
    /// </summary>
    private double ApplyCompression(decimal sliderval, decimal sliderMin, decimal sliderMax, double valueMin,
        double valueMax, double exponent)
    {
        double val = (double)Math.Min(Math.Max(sliderval, sliderMin), sliderMax);
        int sign = Math.Sign(val);
        double maxPow = Math.Pow((double)sliderMax, exponent - 1);
        double scale = (valueMax - valueMin) / (double)(sliderMax - sliderMin);
        return sign * Math.Pow(sign * val, exponent) / maxPow * scale;
    }

    /// <summary>
    /// Inverse of ApplyCompression: clamp to the value range, multiply the magnitude by max to the
    /// exponent minus one and by the slider-to-value range ratio, then take the exponent's root and
    /// restore the sign. Offset 45 gives (45 * 11.31)^(2/3), about 63.8.
    /// </summary>
    private double ApplyDecompression(double val, decimal sliderMin, decimal sliderMax, double valueMin,
        double valueMax, double exponent)
    {
        double limitedVal = Math.Min(Math.Max(val, valueMin), valueMax);
        int sign = Math.Sign(limitedVal);
        double maxPow = Math.Pow((double)sliderMax, exponent - 1);
        double factor = (double)(sliderMax - sliderMin) / (valueMax - valueMin);
        return sign * Math.Pow(sign * limitedVal * maxPow * factor, 1 / exponent);
    }

    public FrmSpectrumParams()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The four colour type names and the four default colours pair up by position; getColorByType
    /// looks them up by these names.
    /// </summary>
    public FrmSpectrumParams(ContestData cdata)
    {
        _cdata = cdata;
        InitializeComponent();
        ColorSetTypes = new[] { "Background", "Text", "Status text", "Box" };
        DefaultColors = new[] { Color.PowderBlue, Color.Black, Color.Black, Color.Gray };
        // Both panels share one painter that outlines them in the "Box" colour.
        pnWaterfall.Paint += new PaintEventHandler(panel_Paint);
        pnAmplitude.Paint += new PaintEventHandler(panel_Paint);
        FormLayoutChangeEvent += new FormLayoutChange(handle_FormLayoutChangeEvent);
    }

    private void panel_Paint(object sender, PaintEventArgs e)
    {
        Panel panel = (Panel)sender;
        ControlPaint.DrawBorder(e.Graphics, panel.DisplayRectangle, getColorByType("Box"), ButtonBorderStyle.Solid);
    }

    private void handle_FormLayoutChangeEvent()
    {
        InitializeLayout();
    }

    /// <summary>
    /// The base layout receives the current font first, then the font is rebuilt from the layout
    /// settings before DoLayout places the controls with it.
    /// </summary>
    public override void InitializeLayout()
    {
        InitializeLayout(_windowFont);
        // Courier fonts are built from the configured name and size; any other name is replaced by
        // Helper.GetSpecialFont at the configured size.
        if (FormLayout.FontName.Contains("Courier"))
            _windowFont = new Font(FormLayout.FontName, (float)FormLayout.FontSize, FontStyle.Regular);
        else
            _windowFont = Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
        DoLayout();
    }

    protected void DoLayout()
    {
        try
        {
            Color textColor = getColorByType("Text");
            Color statusTextColor = getColorByType("Status text");

            Graphics graphics = lbWaterfall.CreateGraphics();
            int captionHeight = (int)graphics.MeasureString("X", _windowFont).Height;
            int captionHalfHeight = captionHeight / 2;
            Size r = ClientSize;
            int height = r.Height, width = r.Width;
            int halfWidth = width / 2;

            // box sizes
            pnAmplitude.Height = (int)(height * .95) - captionHalfHeight;
            // The amplitude panel holds four slider rows and the waterfall panel three, each plus
            // half a caption at the top. Height 400 with a 14-pixel caption: 373 gives ceil(366 /
            // 4) = 92, so the panels are 283 and 375 high.
            int boxHeight = (int)Math.Ceiling((pnAmplitude.Height - captionHalfHeight) / 4.0);
            pnWaterfall.Height = boxHeight * 3 + captionHalfHeight;
            pnAmplitude.Height = boxHeight * 4 + captionHalfHeight;
            // The gap is 2.5% of the width on each side and between panels; width 600 gives gap 15
            // and panels (600 - 45) / 2 = 277 wide.
            int gap = (int)((double)width * (1 - .95) / 2);
            pnAmplitude.Width = pnWaterfall.Width = (width - 3 * gap) / 2;
            Rectangle boxrec;
            boxrec = new Rectangle();
            boxrec.Size = new Size(pnAmplitude.Width, boxHeight);

            // layout mid
            pnWaterfall.Location = new Point(gap, (int)((double)height * (1 - .95) / 2) + captionHalfHeight);
            // Both panels share one top edge, 2.5% of the height plus half a caption down, leaving
            // room for the captions that straddle it.
            pnAmplitude.Location = new Point(pnWaterfall.Right + gap, pnWaterfall.Location.Y);
            PlaceBoxLabel(pnWaterfall.Location, pnWaterfall.Width, lbWaterfall, textColor);
            PlaceBoxLabel(pnAmplitude.Location, pnAmplitude.Width, lbAmplitude, textColor);

            // layout pnWaterfall
            boxrec.X = 0;
            // Rows start half a caption down so the first title clears the panel caption; each
            // following row moves down one box height.
            boxrec.Y = captionHalfHeight;
            ScaleAndPlaceSliderWithLabels(boxrec, ksWaterfallGain, lbWaterfallGainTitle, lbWaterfallGain,
                textColor);
            boxrec.Y += boxrec.Height;
            ScaleAndPlaceSliderWithLabels(boxrec, ksWaterfallOffset, lbWaterfallOffsetTitle, lbWaterfallOffset,
                textColor);
            boxrec.Y += boxrec.Height;
            ScaleAndPlaceSliderWithLabels(boxrec, ksWaterfallOpacity, lbWaterfallOpacityTitle, lbWaterfallOpacity,
                textColor);

            // layout pnAmplitude
            boxrec.X = 0;
            boxrec.Y = captionHalfHeight;
            ScaleAndPlaceSliderWithLabels(boxrec, ksAmplitudeGain, lbAmplitudeGainTitle, lbAmplitudeGain,
                textColor);
            boxrec.Y += boxrec.Height;
            ScaleAndPlaceSliderWithLabels(boxrec, ksAmplitudeOffset, lbAmplitudeOffsetTitle, lbAmplitudeOffset,
                textColor);
            boxrec.Y += boxrec.Height;
            ScaleAndPlaceSliderWithLabels(boxrec, ksAmplitudeOpacity, lbAmplitudeOpacityTitle, lbAmplitudeOpacity,
                textColor);
            boxrec.Y += boxrec.Height;
            ScaleAndPlaceSliderWithLabels(boxrec, ksAmplitudeDecay, lbAmplitudeDecayTitle, lbAmplitudeDecay,
                textColor);

            // bottom status
            lbDevice.Font = lbFramerate.Font = _windowFont;
            lbDevice.ForeColor = lbFramerate.ForeColor = statusTextColor;
            // The device label's bottom sits halfway between the waterfall panel's bottom and the
            // client bottom, with the frame rate label directly beneath it.
            lbDevice.Location = new Point(pnWaterfall.Left,
                pnWaterfall.Bottom + (height - pnWaterfall.Bottom) / 2 - lbDevice.Height);
            lbFramerate.Location = new Point(lbDevice.Left, lbDevice.Bottom);

            BackColor = getColorByType("Background");

            // Removing the handler before adding it keeps repeated layouts from stacking duplicate
            // tick handlers.
            statisticsTimer.Tick -= new EventHandler(UpdateStatistics);
            statisticsTimer.Tick += new EventHandler(UpdateStatistics);
            statisticsTimer.Interval = 1000;
            statisticsTimer.Enabled = true;
            Invalidate();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Centres title and value side by side 2 pixels below the row top, then gives the slider 90%
    /// of the row width and the rest of the row height, centred under the title.
    /// </summary>
    private void ScaleAndPlaceSliderWithLabels(Rectangle rec, KSlider slider, Label lbTitle, Label lbValue,
        Color textColor)
    {
        lbTitle.Font = lbValue.Font = _windowFont;
        lbTitle.ForeColor = lbValue.ForeColor = textColor;
        int totalWidth = lbTitle.Width + lbValue.Width;
        lbTitle.Location = new Point(rec.X + rec.Width / 2 - totalWidth / 2, rec.Y + 2);
        lbValue.Location = new Point(rec.X + lbTitle.Right, lbTitle.Location.Y);
        slider.Width = (int)(rec.Width * .9);
        slider.Height = rec.Height - lbTitle.Height;
        slider.Location = new Point(rec.X + rec.Width / 2 - slider.Width / 2, lbTitle.Bottom);
        slider.Visible = true;
        lbTitle.BringToFront();
        lbValue.BringToFront();
        slider.BringToFront();
    }

    private void PlaceBoxLabel(Point boxloc, int boxwidth, Label lb, Color textColor)
    {
        lb.Font = _windowFont;
        lb.ForeColor = textColor;
        lb.Location = new Point(boxloc.X + boxwidth / 2 - lb.Width / 2, boxloc.Y - lb.Height / 2);
        lb.BringToFront();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        statisticsTimer.Stop();
        base.OnFormClosed(e);
    }

    private void UpdateStatistics(object sender, EventArgs e)
    {
        DateTime now = DateTime.Now;

        double msec = (now - lastSample).TotalMilliseconds;
        // A zero frame count leaves the previous rate text in place; the counter is reset on every
        // tick regardless. For example, 25 frames over 1000 ms shows "Rate: 25.0/s".
        if (msec != 0 && _cdata.SpectrumFrames[_radioNumber - 1] != 0)
        {
            lbFramerate.Text = string.Format("Rate: {0:00.0}/s",
                _cdata.SpectrumFrames[_radioNumber - 1] / msec * 1000);
        }

        _cdata.SpectrumFrames[_radioNumber - 1] = 0;
        lastSample = now;
    }

    public void SetDeviceName(string deviceName)
    {
        lbDevice.Text = "Device: " + deviceName;
    }

    private string formatOffset(int offset)
    {
        // The sign is written explicitly with three digits, so 5 gives "+005dB" and -12 gives
        // "-012dB".
        return offset >= 0 ? string.Format("+{0:000}dB", offset) : string.Format("-{0:000}dB", -offset);
    }

    private string formatFreq(int Hz)
    {
        // Hertz shown as kilohertz with three decimals, so 14025000 gives "14025.000 kHz".
        return string.Format("{0:####0.000} kHz", Hz / 1000.0);
    }

    private string formatGain(double factor)
    {
        // One decimal place, so a gain of 1.08 shows as "1.1".
        return string.Format("{0:0.0}", factor);
    }

    private string formatOpacity(decimal opacity)
    {
        return string.Format("{0:##0}%", opacity);
    }

    // event handlers

    private void ksWaterfallGain_change(object sender, EventArgs e)
    {
        // Each handler reads its value through the mapped property, stores it on the bound radio
        // if there is one, and shows it in the row's value label.
        double val = WaterfallGain;
        if (_radio != null)
        {
            _radio.WaterfallGain = val;
        }

        lbWaterfallGain.Text = formatGain(val);
    }

    private void ksWaterfallOffset_change(object sender, EventArgs e)
    {
        int val = WaterfallOffset;
        if (_radio != null)
        {
            _radio.WaterfallOffset = val;
        }

        lbWaterfallOffset.Text = formatOffset(val);
    }

    private void ksWaterfallOpacity_change(object sender, EventArgs e)
    {
        int val = WaterfallOpacity;
        if (_radio != null)
        {
            _radio.WaterfallOpacity = val;
        }

        lbWaterfallOpacity.Text = formatOpacity(val);
    }

    private void ksAmplitudeGain_change(object sender, EventArgs e)
    {
        double val = AmplitudeGain;
        if (_radio != null)
        {
            _radio.AmplitudeGain = val;
        }

        lbAmplitudeGain.Text = formatGain(val);
    }

    private void ksAmplitudeOffset_change(object sender, EventArgs e)
    {
        int val = AmplitudeOffset;
        if (_radio != null)
        {
            _radio.AmplitudeOffset = val;
        }

        lbAmplitudeOffset.Text = formatOffset(val);
    }

    private void ksAmplitudeOpacity_change(object sender, EventArgs e)
    {
        int val = AmplitudeOpacity;
        if (_radio != null)
        {
            _radio.AmplitudeOpacity = val;
        }

        lbAmplitudeOpacity.Text = formatOpacity(val);
    }

    private void ksAmplitudeDecay_change(object sender, EventArgs e)
    {
        int val = AmplitudeDecay;
        if (_radio != null)
        {
            _radio.AmplitudeDecay = val;
        }

        lbAmplitudeDecay.Text = val.ToString();
    }

    private void handle_ResizeEvent(object sender, EventArgs e)
    {
        DoLayout();
    }

    /// <summary>
    /// Each click alternates the label between top and bottom of the z-order; the first click
    /// brings it to front.
    /// </summary>
    private void lbDevice_Click(object sender, EventArgs e)
    {
        if (lbDeviceInFront)
        {
            lbDevice.SendToBack();
        }
        else
        {
            lbDevice.BringToFront();
        }

        lbDeviceInFront = !lbDeviceInFront;
    }

    private void lbFramerate_Click(object sender, EventArgs e)
    {
        if (lbFramerateInFront)
        {
            lbFramerate.SendToBack();
        }
        else
        {
            lbFramerate.BringToFront();
        }

        lbFramerateInFront = !lbFramerateInFront;
    }
}
