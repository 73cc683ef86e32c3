/*
 * Steps the radio's frequency from the band map: to a quiet gap between decoded signals, to the
 * nearest wanted or occupied spot, or to the first frequency clear of spots. Frequencies come from
 * the per-radio VFO fields of _cdata, and every tune goes out through _frmMain.SetCATFrequency.
 * Spot searches lock _bmSpotList and signal scans lock _sigDataLock, so readers and writers of
 * those collections must take the same locks. The rest lets the user drag the waterfall/amplitude
 * divider by two handle panels and persists the divider position, buffer and frequency-font
 * choices per radio, both in _cdata arrays indexed RadioNumber - 1 and in ConfigFile.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DralaZa;
using DralaZa.SpectrumSource;
using DXLog.net.BandMap;
using DXLog.net.Controls;
using Flee.PublicTypes;

namespace DXLog.net
{
    public partial class FrmBandMap : KForm
    {

        private Pen _movingClinePen;
        private KPanel kPanelTabPageBandMap;
        private ToolStripMenuItem spectrumToolStripMenuItem;
        private Panel pnMovingClineHandleBottom;
        private Panel pnMovingClineHandleTop;
        private ToolStripMenuItem enableMovingWaterfallamplitudeDividerToolStripMenuItem;
        private ToolStripMenuItem useHighPerformanceBufferToolStripMenuItem;

        private bool _rightMouseDownDetected = false;
        private int _radioNumber;
        private bool _enableMoveCline = false;
        private bool _movingCline = false;
        private int _movingClineX;
        private Bitmap _clineHandleTop;
        private Bitmap _clineHandleBottom;
        private string _band;
        private Rectangle _bandmapRectangle;
        private int _spectrum_clinex;
        private int _clinex;
        /// <summary>
        /// Guards _sigData, which the signal scan in GoDownToNextAvailable walks.
        /// </summary>
        private object _sigDataLock = new object();
        private bool _showInverse;
        private SignalData _sigData;

        public ContestData _cdata;
        public int RadioNumber { get; set; }
        public FrmMain _frmMain;
        public int VisFreqMin_kHz { get; }
        public int VisFreqMax_kHz { get; }
        public bool ShowInverse { get; }

        /// <summary>
        /// GetFreqAndVFO gives kHz, the nudge turns it into Hz, and the scan then looks for the
        /// first gap wider than 500 Hz between neighbouring signals beyond that point. For example,
        /// with 14,025.0 kHz and no correction, the start is 14,025,200 Hz; signals at 14,025,400,
        /// 14,025,700 and 14,026,500 Hz give gaps of 200, 300 and 800 Hz, so the target is the
        /// midpoint 14,026,100 Hz, sent as 14026.1 kHz.
        /// </summary>
        public void GoDownToNextAvailable(bool onActiveVFO)
        {
            double freq;
            string vfo;

            if (!GetFreqAndVFO(onActiveVFO, out freq, out vfo))
                return;

            freq = Nudge_kHz_TowardNextFreq_Hz(freq, _showInverse ? FreqDirection.Down : FreqDirection.Up);

            double lower_freq = 0;
            double upper_freq = freq;
            double contiguous_edge = freq;

            lock (_sigDataLock)
            {
                // Walks the signals in reverse and looks below the start, moving contiguous_edge
                // down while neighbours stay within 500 Hz.
                if (ShowInverse)
                    foreach (var sig in Enumerable.Reverse(_sigData.sigs))
                    {
                        if (sig.Freq_Hz < freq)
                        {
                            if (contiguous_edge - sig.Freq_Hz > 500d)
                            {
                                lower_freq = (sig.Freq_Hz + contiguous_edge) / 2d;
                                break;
                            }
                            contiguous_edge = sig.Freq_Hz;
                        }
                    }
                else
                {
                    foreach (var sig in _sigData.sigs)
                    {
                        // Signals at or below the start are skipped; each close neighbour pushes
                        // upper_freq up so the gap is measured from the last signal of a cluster.
                        if (sig.Freq_Hz > freq)
                        {
                            if (sig.Freq_Hz - upper_freq > 500d)
                            {
                                lower_freq = (sig.Freq_Hz + upper_freq) / 2d;
                                break;
                            }
                            upper_freq = sig.Freq_Hz;
                        }
                    }
                }
            }

            // lower_freq of 0 means no gap was found; a gap that falls outside the current band
            // leaves the radio where it is.
            if (lower_freq != 0
                && _band != _cdata.activeContest.GetBandFromFreq((decimal)(lower_freq / 1000d)))
                return;
            // With no gap, the target is the edge of the visible range, converted from kHz to Hz.
            if (lower_freq ==0)
                lower_freq = _showInverse ? VisFreqMin_kHz * 1000 :  VisFreqMax_kHz * 1000;

            _frmMain.SetCATFrequency(RadioNumber, vfo, Math.Round(lower_freq / 1000d,1));
        }

        /// <summary>
        /// The nearest spot below (direction -1) or above (1) the radio's frequency that is no
        /// dupe (multOnly: a new multiplier), beyond the VFO's own bandwidth.
        /// </summary>
        private BandmapSpot NextSpot(double freq_kHz, int direction, bool multOnly, bool validOnly)
        {
            lock (_bmSpotList)
            {
                // A spot qualifies only if it lies in the given direction by more than half its
                // mode's bandwidth, so a spot the VFO is already sitting on is passed over. For
                // example, direction 1, VFO at 14025.0 and a spot at 14025.2 whose bandwidth is
                // 0.5 gives 0.2, not above 0.25, so it is excluded. Returns null when nothing
                // qualifies.
                return _bmSpotList
                    .Where(o => !o.Ghost && (o.Freq_kHz - freq_kHz) * direction > GetModeBW(o.Mode) / 2)
                    .Where(o => !validOnly || (!o.IsWorked && (!multOnly || o.IsMult1 || o.IsMult2 || o.IsMult3)))
                    .OrderBy(o => Math.Abs(o.Freq_kHz - freq_kHz)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Any RadioNumber other than 2 reads radio 1's VFOs.
        /// </summary>
        private double VFOFrequency(string vfo)
        {
            if (RadioNumber == 2)
                return vfo == "A" ? _cdata.Radio2_FreqA : _cdata.Radio2_FreqB;
            return vfo == "A" ? _cdata.Radio1_FreqA : _cdata.Radio1_FreqB;
        }

        /// <summary>
        /// Grabs the first valid (or multiplier) spot below or above the active VFO, on the active
        /// VFO (the spot's call goes to the entry line) or on the other VFO.
        /// </summary>
        public void GrabSpot(int direction, bool multOnly, bool onActiveVFO)
        {
            string vfo = GetVFOForRadio(RadioNumber, onActiveVFO);
            // The search starts from the active VFO's frequency even when the spot is to be placed
            // on the other VFO.
            BandmapSpot spot = NextSpot(VFOFrequency(GetVFOForRadio(RadioNumber, true)), direction, multOnly, true);
            if (spot == null)
                return;
            if (onActiveVFO)
                TuneToSpot(spot);
            else
            {
                // The spot frequency is reduced by the same correction that the nudge adds, so the
                // dial lands on the spot.
                _frmMain.SetCATFrequency(RadioNumber, vfo, spot.Freq_kHz - (double)_frmMain.GetMMVariFreqCorrection_kHz(_radioNumber));
                // Marking the spot and storing its call share the spot-list lock with the searches
                // in NextSpot.
                lock (_bmSpotList)
                {
                    MarkSpotSelectedInactive(spot, spot.Freq_kHz);
                    _callsignInactive = spot.Callsign;
                }
                RedrawBandMap();
            }
        }

        /// <summary>
        /// Tunes the VFO to the next spotted frequency below or above it, whoever is there.
        /// </summary>
        public void GoToOccupied(int direction, bool onActiveVFO)
        {
            string vfo = GetVFOForRadio(RadioNumber, onActiveVFO);
            // Unlike GrabSpot, the search starts from the target VFO's own frequency and includes
            // worked and non-multiplier spots; there is no band check.
            BandmapSpot spot = NextSpot(VFOFrequency(vfo), direction, false, false);
            if (spot != null)
                _frmMain.SetCATFrequency(RadioNumber, vfo, spot.Freq_kHz - (double)_frmMain.GetMMVariFreqCorrection_kHz(_radioNumber));
        }

        /// <summary>
        /// Tunes the active VFO below or above to the first frequency of the band that is one
        /// bandwidth clear of every spot.
        /// </summary>
        public void GoToAvailable(int direction)
        {
            string vfo = GetVFOForRadio(RadioNumber, true);
            // The empty mode string asks GetModeBW for its default bandwidth, which is both the
            // step and the clearance.
            double bw = GetModeBW(string.Empty);
            double freq = VFOFrequency(vfo) + direction * bw;
            lock (_bmSpotList)
            {
                // Ghost spots count as occupied here. For example, from 7010.0 with a bandwidth of
                // 0.5 and direction 1, a spot at 7010.7 is within reach of 7010.5 and of 7011.0,
                // so the loop stops at 7011.5.
                while (_bmSpotList.Exists(o => Math.Abs(o.Freq_kHz - freq) < bw))
                    freq += direction * bw;
            }
            // A result that has left the band is dropped and the radio is not tuned.
            if (_cdata.activeContest.GetBandFromFreq((decimal)freq) == _band)
                _frmMain.SetCATFrequency(RadioNumber, vfo, Math.Round(freq, 1));
        }

        void EnterMoveClineMode()
        {
            // The divider exists only on the spectrum view, so the mode is not entered while the
            // spectrum is off.
            if (!spectrumToolStripMenuItem.Checked)
                return;
            _movingClineX = _clinex;
            _enableMoveCline = true;
            _movingCline = false;
            pnMovingClineHandleTop.Enabled = true;
            pnMovingClineHandleTop.Visible = true;
            pnMovingClineHandleBottom.Enabled = true;
            pnMovingClineHandleBottom.Visible = true;
            RedrawBandMap();
        }

        void LeaveMoveClineMode()
        {
            _enableMoveCline = false;
            _movingCline = false;
            pnMovingClineHandleTop.Enabled = false;
            pnMovingClineHandleTop.Visible = false;
            pnMovingClineHandleBottom.Enabled = false;
            pnMovingClineHandleBottom.Visible = false;
            RedrawBandMap();
        }

        void PaintMovingClineHandles(Graphics g)
        {
            if (!_enableMoveCline)
                return;

            // While dragging, the line follows the cursor; otherwise it sits at the saved divider
            // position.
            var displayedCLineX = _movingCline ? _movingClineX : _spectrum_clinex;
            g.DrawLine(_movingClinePen, new Point(displayedCLineX, 0), new Point(displayedCLineX, _bandmapRectangle.Height));

            Point top_location = new Point(displayedCLineX - _clineHandleTop.Width / 2 + 1, -_clineHandleTop.Height / 2 + 1);
            // The handle panels are moved onto the drawn line so that their mouse events stay
            // under the drawn grips.
            pnMovingClineHandleTop.Location = top_location;
            Point bottom_location = new Point(displayedCLineX - _clineHandleBottom.Width / 2 + 1, _bandmapRectangle.Height - _clineHandleBottom.Height / 2);
            pnMovingClineHandleBottom.Location = bottom_location;

            g.DrawImageUnscaled(_clineHandleTop, top_location);
            g.DrawImageUnscaled(_clineHandleBottom, bottom_location);
        }

        private void pnMovingClineHandle_MouseDown(object sender, MouseEventArgs e)
        {
            _movingCline = true;
            // The drag starts from the saved position, not from the point that was clicked on the
            // grip.
            _movingClineX = _spectrum_clinex;
            RedrawBandMap();
        }

        private void pnMovingClineHandle_MouseUp(object sender, MouseEventArgs e)
        {
            // Cursor.Position is converted to the band-map panel's coordinates because the event's
            // own coordinates are relative to the small handle panel.
            Point mouse = this.kPanelTabPageBandMap.PointToClient(Cursor.Position);

            _spectrum_clinex = mouse.X;
            // Commits the drag: the new position is kept for this radio and saved to the config
            // file.
            _cdata.BandmapSpectrumClineX[RadioNumber - 1] = _spectrum_clinex;
            ConfigFile.Config.Save(String.Format("Bandmap{0}SpectrumClineX", RadioNumber), _spectrum_clinex);

            _movingCline = false;
            _rightMouseDownDetected = false;
            RedrawBandMap();
        }

        private void pnMovingClineHandle_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_movingCline)
                return;
            Point mouse = this.kPanelTabPageBandMap.PointToClient(Cursor.Position);
            _movingClineX = mouse.X;
            RedrawBandMap();
        }

        private void enableMovingWaterfallamplitudeDividerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the check mark and uses the new state; EnterMoveClineMode may still do nothing
            // if the spectrum is off.
            var f = enableMovingWaterfallamplitudeDividerToolStripMenuItem.Checked 
                        = !enableMovingWaterfallamplitudeDividerToolStripMenuItem.Checked;
            _cdata.BandmapSpectrumEnableMoveCline[RadioNumber - 1] = f;
            ConfigFile.Config.Save(String.Format("Bandmap{0}SpectrumEnableMoveCline", RadioNumber), f);

            if (f)
            {
                EnterMoveClineMode();
            }
            else
            {
                LeaveMoveClineMode();
            }
        }

        private void useHighPerformanceBufferToolStripMenuItem_Click(object sender, EventArgs e)
        {
            useHighPerformanceBufferToolStripMenuItem.Checked = !useHighPerformanceBufferToolStripMenuItem.Checked;
            // The choice is stored per radio and saved, then the map is redrawn to apply it.
            _cdata.BandmapUseBitmap[RadioNumber - 1] = useHighPerformanceBufferToolStripMenuItem.Checked;
            ConfigFile.Config.Save(String.Format("Bandmap{0}UseBitmap", RadioNumber), useHighPerformanceBufferToolStripMenuItem.Checked);
            RedrawBandMap();
        }

        private void sevenSegmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The font name is stored per radio and saved; SetFrequencyWindowFont then applies it
            // to the frequency display.
            _cdata.BandmapFrequencyWindowFont[RadioNumber - 1] = "SevenSegment";
            ConfigFile.Config.Save(String.Format("Bandmap{0}FrequencyWindowFont", RadioNumber), "SevenSegment");
            SetFrequencyWindowFont();
        }

        private void lCDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _cdata.BandmapFrequencyWindowFont[RadioNumber - 1] = "LCD";
            ConfigFile.Config.Save(String.Format("Bandmap{0}FrequencyWindowFont", RadioNumber), "LCD");
            SetFrequencyWindowFont();
        }

        private void sanSerifToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _cdata.BandmapFrequencyWindowFont[RadioNumber - 1] = "SanSerif";
            ConfigFile.Config.Save(String.Format("Bandmap{0}FrequencyWindowFont", RadioNumber), "SanSerif");
            SetFrequencyWindowFont();
        }


        double Nudge_kHz_TowardNextFreq_Hz(double freq_kHz, FreqDirection dir)
        {
            var incHz = 200d;  // nudge dial frequency 200 Hz in the given direction
            incHz = dir == FreqDirection.Up ? incHz : -incHz;

            // Adds the correction in kHz, converts to Hz and applies the nudge, e.g. 14025.0 kHz
            // with no correction going up gives 14,025,200 Hz.
            return (freq_kHz + (double)_frmMain.GetMMVariFreqCorrection_kHz(_radioNumber)) * 1000d + incHz;
        }

        // Get Freq (unadjusted for SDR offset) and VFO associated with the radio
        bool GetFreqAndVFO(bool onActiveVFO, out double freq, out string vfo)
        {
            freq = 0;
            vfo = string.Empty;

            // Returns false with freq 0 when the spectrum is off, and for the active VFO also
            // while that radio is transmitting.
            if (!spectrumToolStripMenuItem.Checked)
            {
                return false;
            }

            if (onActiveVFO)
            {
                if (_cdata.Radios[this.RadioNumber].TXStatus) return false;
                switch (this.RadioNumber)
                {
                    case 1:
                        vfo = _cdata.Radio1_ActiveVFO;
                        freq = vfo == "A" ? _cdata.Radio1_FreqA : _cdata.Radio1_FreqB;
                        break;
                    case 2:
                        vfo = _cdata.Radio2_ActiveVFO;
                        freq = vfo == "A" ? _cdata.Radio2_FreqA : _cdata.Radio2_FreqB;
                        break;
                }
            }
            else
            {
                // The other VFO is the opposite of the active one; a RadioNumber other than 1 or 2
                // leaves freq 0 and vfo empty but still returns true.
                switch (this.RadioNumber)
                {
                    case 1:
                        vfo = _cdata.Radio1_ActiveVFO == "A" ? "B" : "A";
                        freq = vfo == "A" ? _cdata.Radio1_FreqA : _cdata.Radio1_FreqB;
                        break;
                    case 2:
                        vfo = _cdata.Radio2_ActiveVFO == "A" ? "B" : "A";
                        freq = vfo == "A" ? _cdata.Radio2_FreqA : _cdata.Radio2_FreqB;
                        break;
                }
            }
            return true;
        }
    }
}
