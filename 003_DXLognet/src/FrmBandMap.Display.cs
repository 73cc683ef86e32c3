using DXLog.net.BandMap;
using DralaZa.SpectrumSource;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace DXLog.net
{
    public delegate void DisplayDelegate();

    public enum FreqDirection { Up, Down }

    /// <summary>
    /// The band map's spot list and drawing: the spots of the radio's band come from the cluster
    /// table, are checked against the log (worked, points, new multipliers) and are drawn on a
    /// frequency scale around the radio's frequency, or listed on the list page. A click on a spot
    /// tunes the radio to it.
    /// </summary>
    public partial class FrmBandMap
    {
        public delegate void CallsignSelected(string callsign, string band, string mode, string rcvd4, string recinfo, string recinfo2, string recinfo3, string comment);
        public event CallsignSelected CallsignSelectedEvent;
        public delegate void VFOChanged(int radioNumber, string vfo);
        public event VFOChanged VFOChangedEvent;

        private static readonly Regex BeaconCallRegex = new Regex(@"/B$|/BCN$", RegexOptions.IgnoreCase);

        private List<DXCDataTableData> _spots;
        private List<BandmapSpot> _bmSpotList = new List<BandmapSpot>();
        private List<BandmapSpot> _bandMapDisplayedSpots = new List<BandmapSpot>();
        private string _callsignActive;
        private string _callsignInactive;
        private double _lastSelectedActiveFrequency;
        private double _lastSelectedInactiveFrequency;
        private double _lastActiveFrequency;
        private object _workObject = new object();
        private AutoResetEvent _workEvent = new AutoResetEvent(false);
        private Thread _workThread;
        private bool _workStop = false;
        private bool _workingRefresh = false;
        private bool _workMarker = false;
        private bool _workPaint = false;
        private bool _workingMarker = false;
        private bool _refreshResize = true;
        private bool _scrolListViewlToActive = false;
        private Bitmap _img_bmap_moon = new Bitmap(16, 16);
        private Bitmap _img_bmap_sun = new Bitmap(16, 16);
        private Bitmap _bandmapBitmap;
        private int _pixelsPerKHz = 30;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        private float[] _spectrumLine;

        public FrmBandMap()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The band map of one radio over the cluster table's spots (locked while read).
        /// </summary>
        public FrmBandMap(ContestData cdata, int radioNumber, List<DXCDataTableData> spots)
        {
            _cdata = cdata;
            _spots = spots;
            _radioNumber = radioNumber;
            RadioNumber = radioNumber;
            ColorSetTypes = new string[] { "Background", "Scale", "Text", "Worked", "Multipliers", "Selected", "Active VFO", "Inactive VFO", "Spectrum" };
            DefaultColors = new Color[] { Color.White, Color.Gray, Color.Black, Color.Silver, Color.Red, Color.Blue, Color.Red, Color.Green, Color.DarkCyan };
            InitializeComponent();
            this.Text = string.Format("Band map R{0}", radioNumber);
            _movingClinePen = new Pen(Color.Orange, 1);
            _clineHandleTop = new Bitmap(11, 11);
            _clineHandleBottom = new Bitmap(11, 11);
            _sigData = new SignalData();
            this.FormLayoutChangeEvent += handle_FormLayoutChangeEvent;
            AdjustContextMenuSizeOption();
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
            _workThread = new Thread(WorkLoop);
            _workThread.IsBackground = true;
            _workThread.Name = "BandMap" + radioNumber;
            _workThread.Start();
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
            _frmMain = (FrmMain)(ParentForm == null ? Owner : ParentForm);
            kPanelTabPageBandMap.BackColor = getColorByType("Background");
            kGridViewTabPageList.BackgroundColor = getColorByType("Background");
            kGridViewTabPageList.DefaultCellStyle.BackColor = getColorByType("Background");
            kGridViewTabPageList.DefaultCellStyle.ForeColor = getColorByType("Text");
            kGridViewTabPageList.Font = _windowFont;
            if (_cdata != null)
            {
                int r = RadioNumber - 1;
                _spectrum_clinex = _cdata.BandmapSpectrumClineX[r];
                enableMovingWaterfallamplitudeDividerToolStripMenuItem.Checked = _cdata.BandmapSpectrumEnableMoveCline[r];
                useHighPerformanceBufferToolStripMenuItem.Checked = _cdata.BandmapUseBitmap[r];
            }
            // The Spectrum check is kept with the window's layout (its flag).
            if (FormLayout.Flag == "1" && !spectrumToolStripMenuItem.Checked)
                spectrumToolStripMenuItem_Click(this, EventArgs.Empty);
            SetFrequencyWindowFont();
            timerMarker.Enabled = true;
            flowLayoutPanel1_Resize(this, EventArgs.Empty);
            RefreshBandMap(true);
            timerMarker_Tick(this, EventArgs.Empty);
        }

        public int Pixels_per_kHz
        {
            get { return _pixelsPerKHz; }
            set { _pixelsPerKHz = Math.Max(2, Math.Min(200, value)); }
        }

        private bool TabPageIsBandmap
        {
            get { return tabControl1.SelectedTab == tabPageBandmap; }
        }

        #region Spots
        /// <summary>
        /// Rebuilds the spot list of the radio's band from the cluster table and redraws;
        /// resize also lays the pages out again.
        /// </summary>
        public void RefreshBandMap(bool resize)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(RefreshBandMap), resize);
                return;
            }
            if (_cdata == null || _cdata.activeContest == null || IsDisposed) return;
            _workingRefresh = true;
            try
            {
                if (resize) _refreshResize = true;
                double freq = _cdata.GetFrequencyFromRadio(RadioNumber) + (double)(_frmMain?.GetMMVariFreqCorrection_kHz(_radioNumber) ?? 0);
                _band = freq > 0 ? _cdata.activeContest.GetBandFromFreq((decimal)freq) : _band;
                List<DXCDataTableData> spots = new List<DXCDataTableData>();
                if (_spots != null)
                    lock (_spots)
                        spots = _spots.Where(s => s.Band == _band && !Expired(s)).OrderBy(s => s.UTC).ToList();

                List<BandmapSpot> list = new List<BandmapSpot>();
                int serial = 0;
                foreach (DXCDataTableData dd in spots)
                    list.Add(CreateSpot(dd, ++serial));
                lock (_bmSpotList)
                {
                    foreach (BandmapSpot s in list)
                    {
                        BandmapSpot old = _bmSpotList.Find(o => o.Callsign == s.Callsign && o.Freq_kHz == s.Freq_kHz);
                        if (old != null)
                        {
                            s.SelectedActive = old.SelectedActive;
                            s.SelectedInactive = old.SelectedInactive;
                        }
                    }
                    _bmSpotList.Clear();
                    _bmSpotList.AddRange(list);
                }
                ShowCounters();
                if (_refreshResize) ResizekGridViewTabPageList();
            }
            finally
            {
                _workingRefresh = false;
            }
            SetFreqMarker(false);
            RedrawBandMap();
        }

        /// <summary>
        /// A spot leaves the map after its lifetime (band map properties, minutes): the own-spot
        /// lifetime for the log's own spots, the cluster one for the others.
        /// </summary>
        private bool Expired(DXCDataTableData dd)
        {
            BandMapProperties p = _frmMain?.bandMapProperties ?? new BandMapProperties();
            int lifetime = dd.Sender == _cdata.dalHeader.Callsign ? p.SpotsLifetimeOP : p.SpotsLifetimeDXC;
            return dd.UTC < DateTime.UtcNow.AddMinutes(-lifetime);
        }

        /// <summary>
        /// A spot as the log sees it: a dupe gets -1 points, a call not worked on the band may be
        /// a new multiplier (bit n-1 of CheckMultipliers for multiplier n).
        /// </summary>
        private BandmapSpot CreateSpot(DXCDataTableData dd, int serial)
        {
            BandmapSpot s = new BandmapSpot();
            s.Callsign = dd.Callsign;
            s.Freq_kHz = dd.Frequency_kHz;
            s.Band = dd.Band;
            s.Mode = dd.Mode;
            s.Period = dd.Period;
            s.UTC = dd.UTC;
            s.Comment = dd.Comment;
            s.Sender = dd.Sender;
            s.SerialNo = serial;
            s.Symbol = GetSymbol(dd, false);
            try
            {
                DXQSO q = new DXQSO(_cdata.activeContest);
                q.Callsign = dd.Callsign;
                q.Band = dd.Band;
                q.Mode = dd.Mode == string.Empty ? _cdata.ActiveR12Mode : dd.Mode;
                q.Period = dd.Period;
                q.QSOTime = DateTime.UtcNow;
                _cdata.CalculateMultipliers(q, false, false);
                int dupe = _cdata.CheckDoubleQSO(0, q.Callsign, q.Period, q.Band, q.Mode, q.Rcvd4, q.RecInfo, q.QSOTime, false);
                q.DoubleQSO = dupe != 0;
                s.IsWorked = q.DoubleQSO;
                s.Points = q.DoubleQSO ? -1 : _cdata.activeContest.CalculateQSOPoints(q);
                if (!q.DoubleQSO)
                {
                    int mult = _cdata.CheckMultipliers(q);
                    s.IsMult1 = (mult & 1) != 0;
                    s.IsMult2 = (mult & 2) != 0;
                    s.IsMult3 = (mult & 4) != 0;
                }
                s.Info = GetSpotInfo(q, GetQTCsNeeded(q), dd);
            }
            catch (Exception)
            {
                // a call the contest cannot evaluate is shown as it came
            }
            return s;
        }

        private void ShowCounters()
        {
            int spots, newSpots, m1, m2, m3, points;
            lock (_bmSpotList)
            {
                spots = _bmSpotList.Count(o => !o.Ghost);
                newSpots = _bmSpotList.Count(o => !o.Ghost && !o.IsWorked);
                m1 = _bmSpotList.Count(o => o.IsMult1);
                m2 = _bmSpotList.Count(o => o.IsMult2);
                m3 = _bmSpotList.Count(o => o.IsMult3);
                points = _bmSpotList.Where(o => !o.IsWorked).Sum(o => Math.Max(0, o.Points));
            }
            lbSpots1.Text = lbSpots2.Text = "S:" + spots;
            lbNewSpots1.Text = lbNewSpots2.Text = "N:" + newSpots;
            lbMult11.Text = lbMult21.Text = "M1:" + m1;
            lbMult12.Text = lbMult22.Text = "M2:" + m2;
            lbMult13.Text = lbMult23.Text = "M3:" + m3;
            lbPoints1.Text = lbPoints2.Text = string.Format("{0} {1} pts", _band, points);
        }

        private void MarkSpotSelectedActive(BandmapSpot spot, double freq_kHz)
        {
            foreach (BandmapSpot s in _bmSpotList) s.SelectedActive = false;
            if (spot != null) spot.SelectedActive = true;
            _lastSelectedActiveFrequency = freq_kHz;
        }

        private void MarkSpotSelectedInactive(BandmapSpot spot, double freq_kHz)
        {
            foreach (BandmapSpot s in _bmSpotList) s.SelectedInactive = false;
            if (spot != null) spot.SelectedInactive = true;
            _lastSelectedInactiveFrequency = freq_kHz;
        }

        private void kGridViewTabPageListSetObjects()
        {
            List<BandmapSpot> list;
            lock (_bmSpotList)
                list = SortForDisplay(_bmSpotList.Where(o => !o.Ghost).ToList(), false);
            kGridViewTabPageList.Rows.Clear();
            foreach (BandmapSpot s in list)
            {
                int i = kGridViewTabPageList.Rows.Add(_img_bmap_sun, s.Freq_kHz.ToString("#.0"), s.Symbol + s.Callsign + s.Info);
                DataGridViewRow row = kGridViewTabPageList.Rows[i];
                row.Tag = s;
                row.DefaultCellStyle.ForeColor = SpotColor(s);
                // The first row added becomes the grid's current one, selected: only the spot
                // under the VFO stays selected.
                row.Selected = s.SelectedActive;
            }
        }

        private Color SpotColor(BandmapSpot s)
        {
            if (s.SelectedActive || s.SelectedInactive) return getColorByType("Selected");
            if (s.IsWorked) return getColorByType("Worked");
            if (s.IsMult1 || s.IsMult2 || s.IsMult3) return getColorByType("Multipliers");
            return getColorByType("Text");
        }

        /// <summary>
        /// Tunes the radio's active VFO to the spot; the spot's call then goes to the entry line.
        /// </summary>
        private void TuneToSpot(BandmapSpot spot)
        {
            if (spot == null || _frmMain == null) return;
            string vfo = GetVFOForRadio(RadioNumber, true);
            _frmMain.SetCATFrequency(RadioNumber, vfo, spot.Freq_kHz - (double)_frmMain.GetMMVariFreqCorrection_kHz(_radioNumber));
            lock (_bmSpotList)
            {
                MarkSpotSelectedActive(spot, spot.Freq_kHz);
                _callsignActive = spot.Callsign;
            }
            CallsignSelectedEvent?.Invoke(spot.Callsign, spot.Band, spot.Mode, spot.Rcvd4, spot.Recinfo, spot.Recinfo2, spot.Recinfo3, spot.Comment);
            RedrawBandMap();
        }

        private void kGridViewTabPageList_MouseDoubleClickedEvent(object sender, EventArgs e)
        {
            // The grid never sees the button go down (KGridView keeps it), so the spot is the
            // row under the mouse.
            MouseEventArgs m = (MouseEventArgs)e;
            int row = kGridViewTabPageList.HitTest(m.X, m.Y).RowIndex;
            if (row >= 0)
                TuneToSpot(kGridViewTabPageList.Rows[row].Tag as BandmapSpot);
        }

        private void kPanelTabPageBandMap_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _rightMouseDownDetected = true;
                return;
            }
            BandmapSpot spot;
            lock (_bmSpotList)
                spot = _bandMapDisplayedSpots.Find(o => Math.Abs(SpotY(o) - e.Y) < Font.Height / 2 + 2);
            TuneToSpot(spot);
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!TabPageIsBandmap)
            {
                kGridViewTabPageListSetObjects();
                ResizekGridViewTabPageList();
            }
            RedrawBandMap();
        }

        private void lbFreqA_Click(object sender, EventArgs e)
        {
            SetActiveVFO("A");
        }

        private void lbFreqB_Click(object sender, EventArgs e)
        {
            SetActiveVFO("B");
        }

        /// <summary>
        /// Follows the radio: the VFO labels, a new band, and the spot under the VFO.
        /// </summary>
        private void timerMarker_Tick(object sender, EventArgs e)
        {
            if (_cdata == null || _cdata.activeContest == null) return;
            double a = RadioNumber == 1 ? _cdata.Radio1_FreqA : _cdata.Radio2_FreqA;
            double b = RadioNumber == 1 ? _cdata.Radio1_FreqB : _cdata.Radio2_FreqB;
            lbFreqA.Text = a > 0 ? a.ToString("0.0") : "-";
            lbFreqB.Text = b > 0 ? b.ToString("0.0") : "-";
            string active = GetVFOForRadio(RadioNumber, true);
            lbFreqA.ForeColor = active == "A" ? getColorByType("Active VFO") : getColorByType("Inactive VFO");
            lbFreqB.ForeColor = active == "B" ? getColorByType("Active VFO") : getColorByType("Inactive VFO");
            if (panelB.Visible != (b > 0))
            {
                panelB.Visible = b > 0;
                flowLayoutPanel1_Resize(this, EventArgs.Empty);
            }
            double freq = _cdata.GetFrequencyFromRadio(RadioNumber);
            if (freq != _lastActiveFrequency)
            {
                _lastActiveFrequency = freq;
                if (freq > 0 && _cdata.activeContest.GetBandFromFreq((decimal)freq) != _band)
                    RefreshBandMap(false);
                else
                {
                    SetFreqMarker(true);
                    RedrawBandMap();
                }
            }
            if (spectrumToolStripMenuItem.Checked)
                RequestSpectrum();
        }
        #endregion

        #region Drawing
        private void SetBandmapSize()
        {
            kPanelTabPageBandMap.Location = new Point(0, 0);
            kPanelTabPageBandMap.Size = new Size(Math.Max(1, tabPageBandmap.Width), Math.Max(1, tabPageBandmap.Height - 50));
            _bandmapRectangle = kPanelTabPageBandMap.ClientRectangle;
        }

        private void SpectrumPanelsResize()
        {
            if (_spectrum_clinex <= 0 || _spectrum_clinex >= _bandmapRectangle.Width)
                _spectrum_clinex = _bandmapRectangle.Width / 2;
            _clinex = _spectrum_clinex;
            if (_bandmapBitmap != null)
            {
                _bandmapBitmap.Dispose();
                _bandmapBitmap = null;
            }
        }

        private void SetFrequencyWindowFont()
        {
            string font = _cdata == null ? "SanSerif" : _cdata.BandmapFrequencyWindowFont[RadioNumber - 1];
            Font f;
            switch (font)
            {
                case "SevenSegment": f = Helper.GetBandmapSevenSegmentFont(FontStyle.Regular, 14); break;
                case "LCD": f = Helper.GetLCDFont(FontStyle.Regular, 14); break;
                default: f = null; break;
            }
            if (f == null) f = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            lbFreqA.Font = f;
            lbFreqB.Font = f;
            sevenSegmentToolStripMenuItem.Checked = font == "SevenSegment";
            lCDToolStripMenuItem.Checked = font == "LCD";
            sanSerifToolStripMenuItem.Checked = font != "SevenSegment" && font != "LCD";
        }

        private double CenterFrequency
        {
            get { return _cdata == null ? 0 : _cdata.GetFrequencyFromRadio(RadioNumber) + (double)(_frmMain?.GetMMVariFreqCorrection_kHz(_radioNumber) ?? 0); }
        }

        /// <summary>
        /// Frequency rises downwards, the radio's frequency in the middle.
        /// </summary>
        private int FreqToY(double freq_kHz)
        {
            return _bandmapRectangle.Height / 2 + (int)Math.Round((freq_kHz - CenterFrequency) * _pixelsPerKHz);
        }

        private int SpotY(BandmapSpot s)
        {
            return FreqToY(s.Freq_kHz);
        }

        private void kPanelTabPageBandMap_Paint(object sender, PaintEventArgs e)
        {
            if (_cdata == null || _cdata.activeContest == null) return;
            if (_cdata.BandmapUseBitmap[RadioNumber - 1] && _bandmapBitmap != null)
                e.Graphics.DrawImageUnscaled(_bandmapBitmap, 0, 0);
            else
                DrawBandMap(e.Graphics);
        }

        /// <summary>
        /// The scale (a tick every kHz, a label every 5 kHz), the spectrum line, the spots
        /// (spread so that the calls do not overlap) and the VFO markers.
        /// </summary>
        private void DrawBandMap(Graphics g)
        {
            g.Clear(getColorByType("Background"));
            int w = _bandmapRectangle.Width, h = _bandmapRectangle.Height;
            double center = CenterFrequency;
            if (center <= 0) return;
            double fmin = center - h / 2.0 / _pixelsPerKHz, fmax = center + h / 2.0 / _pixelsPerKHz;
            Font font = Font;
            using (Pen scale = new Pen(getColorByType("Scale")))
            using (Brush scaleText = new SolidBrush(getColorByType("Scale")))
            {
                for (int k = (int)Math.Floor(fmin); k <= (int)Math.Ceiling(fmax); k++)
                {
                    int y = FreqToY(k);
                    bool label = k % 5 == 0;
                    g.DrawLine(scale, 0, y, label ? 10 : 5, y);
                    if (label) g.DrawString(k.ToString(), font, scaleText, 12, y - font.Height / 2);
                }
            }
            float[] line = _spectrumLine;
            if (spectrumToolStripMenuItem.Checked && line != null && line.Length > 1)
            {
                using (Pen p = new Pen(getColorByType("Spectrum")))
                {
                    for (int i = 1; i < line.Length; i++)
                    {
                        int y0 = (i - 1) * h / line.Length, y1 = i * h / line.Length;
                        g.DrawLine(p, _clinex - line[i - 1] * _clinex, y0, _clinex - line[i] * _clinex, y1);
                    }
                }
                PaintMovingClineHandles(g);
            }
            List<BandmapSpot> shown = new List<BandmapSpot>();
            int x = 70, nextY = int.MinValue;
            lock (_bmSpotList)
            {
                foreach (BandmapSpot s in SortForDisplay(_bmSpotList, false))
                {
                    if (s.Freq_kHz < fmin || s.Freq_kHz > fmax) continue;
                    int y = Math.Max(SpotY(s), nextY);
                    nextY = y + font.Height;
                    using (Brush b = new SolidBrush(SpotColor(s)))
                    {
                        g.DrawLine(Pens.Gray, 45, SpotY(s), x - 2, y);
                        g.DrawString(s.Symbol + s.Callsign + s.Info, font, b, x, y - font.Height / 2);
                    }
                    shown.Add(s);
                }
                _bandMapDisplayedSpots = shown;
            }
            DrawVFOMarker(g, RadioNumber == 1 ? _cdata.Radio1_FreqA : _cdata.Radio2_FreqA, "A");
            DrawVFOMarker(g, RadioNumber == 1 ? _cdata.Radio1_FreqB : _cdata.Radio2_FreqB, "B");
        }

        private void DrawVFOMarker(Graphics g, double freq_kHz, string vfo)
        {
            if (freq_kHz <= 0) return;
            int y = FreqToY(freq_kHz + (double)(_frmMain?.GetMMVariFreqCorrection_kHz(_radioNumber) ?? 0));
            bool active = GetVFOForRadio(RadioNumber, true) == vfo;
            using (Pen p = new Pen(active ? getColorByType("Active VFO") : getColorByType("Inactive VFO"), 2))
                g.DrawLine(p, 0, y, 60, y);
        }

        private void RenderBitmap()
        {
            if (_bandmapRectangle.Width <= 0 || _bandmapRectangle.Height <= 0) return;
            Bitmap bmp = new Bitmap(_bandmapRectangle.Width, _bandmapRectangle.Height);
            using (Graphics g = Graphics.FromImage(bmp)) DrawBandMap(g);
            Bitmap old = _bandmapBitmap;
            _bandmapBitmap = bmp;
            old?.Dispose();
            kPanelTabPageBandMap.Invalidate();
        }

        /// <summary>
        /// The worker: a marker request looks for the spot under the VFOs (DoSpots), a paint
        /// request renders the map into the bitmap (high performance buffer).
        /// </summary>
        private void WorkLoop()
        {
            while (!_workStop)
            {
                _workEvent.WaitOne(1000);
                if (_workStop || IsDisposed || !IsHandleCreated) continue;
                bool marker = false, paint = false;
                lock (_workObject)
                {
                    if (_workMarker && !_workingMarker)
                    {
                        _workMarker = false;
                        _workingMarker = true;
                        marker = true;
                    }
                    paint = _workPaint;
                    _workPaint = false;
                }
                try
                {
                    if (marker && _cdata?.activeContest != null && _frmMain != null) DoSpots();
                    else if (marker) lock (_workObject) _workingMarker = false;
                    if (paint) BeginInvoke(new DisplayDelegate(RenderBitmap));
                }
                catch (Exception)
                {
                    lock (_workObject) _workingMarker = false;
                }
            }
        }
        #endregion

        #region Spectrum
        private unsafe void spectrumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            spectrumToolStripMenuItem.Checked = !spectrumToolStripMenuItem.Checked;
            UpdateFlag(spectrumToolStripMenuItem.Checked ? "1" : "0");
            if (_frmMain != null)
            {
                if (spectrumToolStripMenuItem.Checked)
                    _frmMain.StartSpectrum(RadioNumber, SpectrumDataAvailable);
                else
                    _frmMain.StopSpectrum(RadioNumber);
            }
            if (spectrumToolStripMenuItem.Checked && enableMovingWaterfallamplitudeDividerToolStripMenuItem.Checked)
                EnterMoveClineMode();
            else
                LeaveMoveClineMode();
        }

        /// <summary>
        /// Starts the radio's new spectrum source while Spectrum is checked (the ports were opened again).
        /// </summary>
        public unsafe void RestartSpectrum()
        {
            if (spectrumToolStripMenuItem.Checked)
                _frmMain?.StartSpectrum(RadioNumber, SpectrumDataAvailable);
        }

        /// <summary>
        /// Asks the spectrum source for the shown range (Hz), one bin a pixel row; it answers
        /// with frames of that range (SpectrumDataAvailable).
        /// </summary>
        private void RequestSpectrum()
        {
            double center = CenterFrequency, half = _bandmapRectangle.Height / 2.0 / _pixelsPerKHz;
            if (_frmMain != null && center > 0 && half > 0)
                _frmMain.SpectrumRequest(RadioNumber, (int)((center - half) * 1000), (int)((center + half) * 1000), (int)(center * 1000), 0, _bandmapRectangle.Height);
        }

        /// <summary>
        /// One FFT frame of the spectrum source (bytes 0..255): kept as the amplitude line that
        /// the next drawing shows, 0..1 of the space left of the divider.
        /// </summary>
        private unsafe void SpectrumDataAvailable(ISpectrumSource source, byte* data, int start, int length, long low_Hz, long hi_Hz, bool reverse)
        {
            float[] line = new float[length];
            for (int i = 0; i < length; i++)
                line[reverse ? length - 1 - i : i] = data[start + i] / 255f;
            lock (_sigDataLock)
            {
                _sigData.Lo_Hz = low_Hz;
                _sigData.Hi_Hz = hi_Hz;
            }
            _spectrumLine = line;
            _cdata.SpectrumFrames[RadioNumber - 1]++;
            RedrawBandMap();
        }
        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _workStop = true;
            _workEvent.Set();
            timerMarker.Enabled = false;
            if (spectrumToolStripMenuItem.Checked) _frmMain?.StopSpectrum(RadioNumber);
            base.OnFormClosed(e);
        }
    }
}
