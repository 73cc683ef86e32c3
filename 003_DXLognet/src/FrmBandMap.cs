/*
 * Lays out and drives a band map window that shows cluster spots for one radio, either as a
 * graphical band map or as a grid list. DoSpots reads the radio's active and inactive VFO
 * frequencies and, while holding the _bmSpotList lock, uses FindSpotToSelect to choose the spot
 * marked for each VFO. It then posts RefreshSpotDisplays to the UI thread, which updates the grid
 * and scroll position. The window coordinates with background painting through flags set under
 * _workObject plus _workEvent.Set(). Helpers build each spot's symbol and info text, turn wheel
 * and click messages into zoom, scrolling or VFO changes, and report the selected callsign through
 * CallsignSelectedEvent.
 */
using DXLog.net.BandMap;
using DXLog.net.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace DXLog.net
{
    public partial class FrmBandMap : KForm
    {
        /// <summary>
        /// Win32 call that returns the handle of the window under a screen point; WndProc uses it
        /// to send wheel messages to the control under the cursor rather than the focused one.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr WindowFromPoint(Point pt);

        /// <summary>
        /// Both tab pages get the tab control's client size, so the bandmap page and the list page
        /// are always the same size; the bottom 49–50 px of each page hold the divider and the
        /// count and info labels.
        /// </summary>
        private void flowLayoutPanel1_Resize(object sender, EventArgs e)
        {

            tabControl1.Width = flowLayoutPanel1.Width - 6;
            tabControl1.Height = flowLayoutPanel1.Height - tabControl1.Top;
            tabPageBandmap.Size = tabControl1.ClientSize;
            tabPageList.Size = tabControl1.ClientSize;
            SetBandmapSize();
            SpectrumPanelsResize();

            // The divider starts 49 px above the page bottom, just below the grid, which
            // ResizekGridViewTabPageList sizes to the page height minus 50.
            divBandmap.Location = new Point(0, tabPageBandmap.Height - 49);
            divBandmap.Width = tabPageBandmap.Width;
            divBandmapList.Location = new Point(0, tabPageList.Height - 49);
            divBandmapList.Width = tabPageList.Width;

            // The page width is split into five equal slots, and each count label is centred in
            // its slot. Example: a 500 px page gives 100 px slots, so a 40 px label in the third
            // slot sits at x = 200 + 30 = 230.
            int width1 = tabPageBandmap.Width / 5;
            lbSpots1.Location = new Point((width1 - lbSpots1.Width) / 2, tabPageBandmap.Height - 45);
            lbNewSpots1.Location = new Point(width1 + (width1 - lbNewSpots1.Width) / 2, tabPageBandmap.Height - 45);
            lbMult11.Location = new Point(width1 * 2 + (width1 - lbMult11.Width) / 2, tabPageBandmap.Height - 45);
            lbMult12.Location = new Point(width1 * 3 + (width1 - lbMult12.Width) / 2, tabPageBandmap.Height - 45);
            lbMult13.Location = new Point(width1 * 4 + (width1 - lbMult13.Width) / 2, tabPageBandmap.Height - 45);
            lbPoints1.Location = new Point(0, tabPageBandmap.Height - lbPoints1.Height - 1);
            lbPoints1.Width = tabPageBandmap.Width;

            // Each info label spans the full width, on the same row as the count labels; the
            // second one starts one pixel less than a label height below the first.
            lbInfo11.Location = new Point(0, tabPageBandmap.Height - 45);
            lbInfo11.Width = tabPageBandmap.Width;
            lbInfo12.Location = new Point(0, tabPageBandmap.Height - 46 + lbInfo11.Height);
            lbInfo12.Width = tabPageBandmap.Width;

            lbSpots2.Location = new Point((width1 - lbSpots2.Width) / 2, tabPageList.Height - 45);
            lbNewSpots2.Location = new Point(width1 + (width1 - lbNewSpots2.Width) / 2, tabPageList.Height - 45);
            lbMult21.Location = new Point(width1 * 2 + (width1 - lbMult21.Width) / 2, tabPageList.Height - 45);
            lbMult22.Location = new Point(width1 * 3 + (width1 - lbMult22.Width) / 2, tabPageList.Height - 45);
            lbMult23.Location = new Point(width1 * 4 + (width1 - lbMult23.Width) / 2, tabPageList.Height - 45);
            lbPoints2.Location = new Point(0, tabPageList.Height - lbPoints2.Height - 1);
            lbPoints2.Width = tabPageList.Width;

            lbInfo21.Location = new Point(0, tabPageList.Height - 45);
            // These use the bandmap page width, which equals the list page width because both
            // pages were given the same size above.
            lbInfo21.Width = tabPageBandmap.Width;
            lbInfo22.Location = new Point(0, tabPageList.Height - 46 + lbInfo21.Height);
            lbInfo22.Width = tabPageBandmap.Width;
            // Runs last, after the page sizes it reads from have been set.
            ResizekGridViewTabPageList();
        }

        private void ResizekGridViewTabPageList()
        {
            // The grid fills the list page apart from 2 px of width and the 50 px strip at the
            // bottom.
            kGridViewTabPageList.Width = tabPageList.Width - 2;
            kGridViewTabPageList.Height = tabPageList.Height - 50;

            // Column 0 shows the sun or moon image. It is hidden at its smallest width (a column
            // refuses less), so the callsign column can take the space.
            if (_cdata.BandMapDisplaySun[RadioNumber - 1])
            {
                kGridViewTabPageList.Columns[0].Width = _img_bmap_moon.Width;
                kGridViewTabPageList.Columns[0].Visible = true;
            }
            else
            {
                kGridViewTabPageList.Columns[0].Width = kGridViewTabPageList.Columns[0].MinimumWidth;
                kGridViewTabPageList.Columns[0].Visible = false;
            }

            // The frequency column is as wide as the current frequency printed with one decimal,
            // plus 10 px. If the radio reports 0 or less, the column keeps its old width and
            // _refreshResize is left set.
            double actfreq = _cdata.GetFrequencyFromRadio(RadioNumber);
            Size freqWidth = TextRenderer.MeasureText(actfreq.ToString("#.0"), kGridViewTabPageList.Font);

            if (actfreq > 0)
            {
                kGridViewTabPageList.Columns[1].Width = freqWidth.Width + 10;
                _refreshResize = false;
            }

            // The callsign column takes whatever remains after columns 0 and 1 and a 17 px margin.
            // Example: a 300 px grid with columns of 20 and 60 px leaves 203 px.
            kGridViewTabPageList.Columns[2].Width = kGridViewTabPageList.Width - kGridViewTabPageList.Columns[0].Width - kGridViewTabPageList.Columns[1].Width - 17;
            // Mono's grid draws a cell's text only when the font's whole line fits inside the
            // cell's borders (the top row's too), which can take more than the text's height.
            int rowHeight = freqWidth.Height + 3;
            // Mono is detected by the presence of the Mono.Runtime type.
            if (Type.GetType("Mono.Runtime") != null)
                rowHeight = Math.Max(rowHeight, kGridViewTabPageList.Font.Height + 4);
            kGridViewTabPageList.RowTemplate.Height = rowHeight;
            // The row template only shapes rows added later, so rows that already exist are
            // resized one by one.
            for (int i = 0; i < kGridViewTabPageList.RowCount; i++)
            {
                kGridViewTabPageList.Rows[i].Height = rowHeight;
            }
        }

        private string GetVFOForRadio(int radio, bool active)
        {
            string vfo;
            // Radio 1 reads Radio1's VFO, and every other number reads Radio2's. When asked for
            // the inactive VFO, "A" becomes "B" and any other value becomes "A". Example: active
            // "B" with active = false returns "A".
            if (radio == 1)
                vfo = active ? _cdata.Radio1_ActiveVFO : _cdata.Radio1_ActiveVFO == "A" ? "B" : "A";
            else
                vfo = active ? _cdata.Radio2_ActiveVFO : _cdata.Radio2_ActiveVFO == "A" ? "B" : "A";
            return vfo;
        }

        private void SetActiveVFO(string _vfo)
        {
            // Reports the VFO letter together with this window's radio number; nothing happens if
            // no handler is attached.
            VFOChangedEvent?.Invoke(RadioNumber, _vfo);
        }

        private BandmapSpot FindSpotToSelect(List<BandmapSpot> bmList, string call, double freq_kHz, double tol_kHz,
            bool onActiveVFO, bool onlyValid, bool onlyMult)
        {
            // Chooses the spot to mark for one VFO. A tol_kHz of zero or more gives a fixed ±tol
            // window, and a negative one uses half of each spot's mode bandwidth. The steps run in
            // order: keep the spot already marked for that VFO if it is still inside the window;
            // otherwise take the newest non-ghost spot for the same callsign inside the window;
            // otherwise give up if the frequency equals the last selected one; otherwise take the
            // nearest qualifying spot inside three windows.
            BandmapSpot result = null;
            if (tol_kHz >= 0)
            {
                // Keeps the current selection while the VFO stays within tolerance, so tuning
                // slightly does not jump to a neighbouring spot.
                result = bmList.Find(o =>
                    (onActiveVFO ? o.SelectedActive : o.SelectedInactive) &&
                     Math.Abs(o.Freq_kHz - freq_kHz) <= tol_kHz);
                if (result != null)
                    return result;

                // onlyValid requires Points > -1 and a spot not yet worked; onlyMult requires any
                // of the three multiplier flags. Ghost spots never qualify here or in the
                // fallback.
                var tmpList = bmList.FindAll(o =>
                    o.Callsign == call && Math.Abs(o.Freq_kHz - freq_kHz) <= tol_kHz &&
                    (!onlyValid || (o.Points > -1 && !o.IsWorked)) && (!onlyMult || o.IsMult1 || o.IsMult2 || o.IsMult3) &&
                    !o.Ghost);
                result = tmpList.OrderByDescending(o => o.SerialNo).FirstOrDefault(); // select last found spot when searching a non selected callsign
                if (result != null)
                    return result;

                // In fixed-window mode this early return applies only when a callsign was being
                // searched. With no remembered callsign, the fallback still runs at an unchanged
                // frequency.
                if (freq_kHz == (onActiveVFO ? _lastSelectedActiveFrequency : _lastSelectedInactiveFrequency) && call != null)
                    return null;

                // Sorting by distance and then newest serial means Find returns the closest
                // qualifying spot. Example: tol 0.2 at 14025.0 accepts a spot at 14025.5, because
                // 0.5 is less than 0.6.
                tmpList = bmList.OrderBy(o => Math.Abs(o.Freq_kHz - freq_kHz)).ThenByDescending(o => o.SerialNo).ToList();
                result = tmpList.Find(o =>
                            Math.Abs(o.Freq_kHz - freq_kHz) < (tol_kHz * 3) &&
                            (!onlyValid || (o.Points > -1 && !o.IsWorked)) && (!onlyMult || o.IsMult1 || o.IsMult2 || o.IsMult3) && !o.Ghost);

                return result;

            }
            else
            {
                // The window is half the spot's mode bandwidth in kHz. Example: a 500 Hz CW
                // setting gives 0.5 kHz, or ±0.25 kHz.
                result = bmList.Find(o =>
                    (onActiveVFO ? o.SelectedActive : o.SelectedInactive) &&
                    Math.Abs(o.Freq_kHz - freq_kHz) <= GetModeBW(o.Mode) / 2);
                if (result != null)
                    return result;

                var tmpList = bmList.FindAll(o =>
                    o.Callsign == call && Math.Abs(o.Freq_kHz - freq_kHz) <= GetModeBW(o.Mode) / 2 &&
                    (!onlyValid || (o.Points > -1 && !o.IsWorked)) && (!onlyMult || o.IsMult1 || o.IsMult2 || o.IsMult3) &&
                    !o.Ghost);

                result = tmpList.OrderByDescending(o => o.SerialNo).FirstOrDefault(); // select last found spot when searching a non selected callsign
                if (result != null)
                    return result;

                // Unlike the fixed-window branch, this return does not depend on whether a
                // callsign was given.
                if (freq_kHz == (onActiveVFO ? _lastSelectedActiveFrequency : _lastSelectedInactiveFrequency))
                    return null;

                tmpList = bmList.OrderBy(o => Math.Abs(o.Freq_kHz - freq_kHz)).ThenByDescending(o => o.SerialNo).ToList();
                // The fallback window is 1.5 times the mode bandwidth, which is three half-widths.
                result = tmpList.Find(o =>
                            Math.Abs(o.Freq_kHz - freq_kHz) <
                            GetModeBW(o.Mode) / 2 * 3 && (!onlyValid || (o.Points > -1 && !o.IsWorked)) && (!onlyMult || o.IsMult1 || o.IsMult2 || o.IsMult3) &&
                            !o.Ghost);

                return result;
            }
        }

        public void DoSpots()
        {
            double myActFreq_kHz;
            double myInactFreq_kHz;

            switch (RadioNumber)
            {
                case 1:
                    // In SO2V both windows follow radio 1: window 1 treats VFO A as active and
                    // window 2 treats VFO B as active. Any radio number other than 1 or 2 returns
                    // without changing anything.
                    if (_cdata.OPTechnique == ContestData.Technique.SO2V)
                    {
                        myActFreq_kHz = _cdata.Radio1_FreqA;
                        myInactFreq_kHz = _cdata.Radio1_FreqB;
                    }
                    else
                    {
                        myActFreq_kHz = _cdata.Radio1_ActiveVFO == "A" ? _cdata.Radio1_FreqA : _cdata.Radio1_FreqB;
                        myInactFreq_kHz = _cdata.Radio1_ActiveVFO == "A" ? _cdata.Radio1_FreqB : _cdata.Radio1_FreqA;
                    }
                    break;
                case 2:
                    if (_cdata.OPTechnique == ContestData.Technique.SO2V)
                    {
                        myActFreq_kHz = _cdata.Radio1_FreqB;
                        myInactFreq_kHz = _cdata.Radio1_FreqA;
                    }
                    else
                    {
                        myActFreq_kHz = _cdata.Radio2_ActiveVFO == "A" ? _cdata.Radio2_FreqA : _cdata.Radio2_FreqB;
                        myInactFreq_kHz = _cdata.Radio2_ActiveVFO == "A" ? _cdata.Radio2_FreqB : _cdata.Radio2_FreqA;
                    }
                    break;
                default:
                    return;
            }

            // The same per-radio correction from the main form is added to both VFO frequencies
            // before matching.
            myActFreq_kHz += (double)_frmMain.GetMMVariFreqCorrection_kHz(_radioNumber);
            myInactFreq_kHz += (double)_frmMain.GetMMVariFreqCorrection_kHz(_radioNumber);

            // Both searches and markings happen under one lock on the shared spot list, so other
            // users of the list never see only half of the selection done.
            lock (_bmSpotList)
            {
                BandmapSpot s = null;
                // The 0.200 tolerance takes the fixed-window branch: ±0.2 kHz, with a fallback of
                // ±0.6 kHz.
                s = FindSpotToSelect(_bmSpotList, _callsignActive, myActFreq_kHz, 0.200, true, false, false);
                MarkSpotSelectedActive(s, myActFreq_kHz);
                // The chosen callsign, or null if no spot was chosen, is what the next call
                // searches for first.
                _callsignActive = s?.Callsign;
                s = FindSpotToSelect(_bmSpotList, _callsignInactive, myInactFreq_kHz, 0.200, false, false, false);
                MarkSpotSelectedInactive(s, myInactFreq_kHz);
                _callsignInactive = s?.Callsign;
            }


            // The display refresh is queued to the UI thread without waiting, and is skipped while
            // _workingRefresh is set.
            if (!_workingRefresh)
                this.BeginInvoke(new DisplayDelegate(RefreshSpotDisplays));
        }

        private void RefreshSpotDisplays()
        {
            // Runs on the UI thread. It reloads the grid, then clears _workingMarker under
            // _workObject and sets _workEvent unless a refresh is already under way.
            kGridViewTabPageListSetObjects();

            if (!TabPageIsBandmap)
            {
                if (_scrolListViewlToActive)
                {
                    // Ghost spots have no grid row, so the row index is the list index minus the
                    // ghosts before it. Example: a selected spot at list index 7 with 2 ghosts
                    // ahead of it is row 5.
                    int ghosts = 0;
                    int index = -1;
                    lock (_bmSpotList)
                    {
                        for (int i = 0; i < _bmSpotList.Count; i++)
                        {
                            if (_bmSpotList[i].Ghost) ghosts++;
                            if (_bmSpotList[i].SelectedActive)
                            {
                                index = i - ghosts;
                                break;
                            }
                        }
                    }
                    if (index >= 0)
                    {
                        int firstIndex = kGridViewTabPageList.FirstDisplayedCell.RowIndex;
                        int displayed = kGridViewTabPageList.DisplayedRowCount(false);
                        // Scrolls only when the row is off screen, and then centres it. Example:
                        // row 40 with 20 rows visible scrolls to first row 30; rows near the top
                        // clamp to 0.
                        if (index < firstIndex || index >= firstIndex + displayed)
                        {
                            int scrollTo = Math.Max(index - displayed / 2, 0);
                            kGridViewTabPageList.FirstDisplayedScrollingRowIndex = scrollTo;
                        }
                    }
                }
                kGridViewTabPageList.Invalidate();
            }
            lock (_workObject)
            {
                _workingMarker = false;

                if (!_workingRefresh)
                    _workEvent.Set();
            }

        }

        //This is needed to make sure that the marker is repainted in refresh mode
        private void SetFreqMarker(bool scrollToActive)
        {
            // The scroll request and the marker flag are set together under _workObject before the
            // event is set, so whoever waits on _workEvent sees both.
            lock (_workObject)
            {
                _scrolListViewlToActive = scrollToActive;
                _workMarker = true;
                _workEvent.Set();
            }
        }

        public void RedrawBandMap()
        {
            // In bitmap mode, painting is requested through the _workPaint flag and _workEvent;
            // otherwise the panel is invalidated and repaints on the UI thread.
            if (_cdata.BandmapUseBitmap[RadioNumber - 1])
            {
                lock (_workObject)
                {
                    _workPaint = true;
                    _workEvent.Set();
                }
            }
            else
                kPanelTabPageBandMap.Invalidate();
        }

        public void MouseWheelScrollBandMap(int rotation)
        {
            // The zoom step is 5% of the current scale, rounded up. Example: 30 pixels per kHz
            // gives a step of 2. Wheel rotation below zero adds pixels per kHz, and any other
            // value removes them.
            int step = (int)Math.Ceiling(Pixels_per_kHz * 0.05);
            Pixels_per_kHz += rotation < 0 ? step : -step;
            RedrawBandMap();
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // WM_MOUSEWHEEL. LParam holds the cursor's screen position, and the high word of
                // WParam holds the signed wheel delta.
                case 0x20A: //Mousewheel event
                    Point p = new Point(m.LParam.ToInt32());
                    IntPtr hwndParent = WindowFromPoint(p);
                    // Rerouting happens only when the window under the cursor is not this form
                    // itself; otherwise the message goes to the base handler.
                    if (hwndParent != IntPtr.Zero && hwndParent != m.HWnd)
                    {
                        if (Control.FromHandle(hwndParent) != null)
                        {
                            // Dividing the low 32 bits by 65536 takes the high word with its sign,
                            // for example -120 for one notch toward the user.
                            int val = unchecked((int)m.WParam.ToInt64()) / 65536;
                            Control control = Control.FromHandle(hwndParent);
                            // A grid scrolls its own rows and the message is consumed. The band
                            // map panel zooms instead. Any other control falls through to the base
                            // handler.
                            if (control is KGridView)
                            {
                                ((KGridView)control).ScrollkGridViewTabPageList(val);
                                return;
                            }
                            else
                            {
                                switch (control.Name)
                                {
                                    case "kPanelTabPageBandMap":
                                        // The zoom goes to the band map window four parents above
                                        // the panel under the cursor, which need not be this
                                        // window.
                                        FrmBandMap frm = (FrmBandMap)control.Parent.Parent.Parent.Parent;
                                        frm.MouseWheelScrollBandMap(val);
                                        return;
                                }
                            }
                        }
                    }
                    break;
                // WM_PARENTNOTIFY. Only when panel B is shown, a click whose point falls on panelA
                // or panelB inside flowLayoutPanel1 makes that VFO active. The message still
                // reaches the base handler.
                case 0x0210: //WM_PARENTNOTIFY
                    if (panelB.Visible)
                    {
                        Point point = new Point(m.LParam.ToInt32());
                        Control ctrl = GetChildAtPoint(point);
                        if (ctrl != null)
                        {
                            if (ctrl.Name == "flowLayoutPanel1")
                            {
                                Control flowCtrl = flowLayoutPanel1.GetChildAtPoint(point);
                                if (flowCtrl != null)
                                {
                                    if (flowCtrl.Name == "panelA")
                                        SetActiveVFO("A");
                                    if (flowCtrl.Name == "panelB")
                                        SetActiveVFO("B");
                                }
                            }
                        }
                    }
                    break;
            }

            base.WndProc(ref m);
        }
        private double GetModeBW(string mode)
        {
            // Returns a bandwidth in kHz, dividing the Hz setting by 1000. Default properties are
            // created on first use. An empty mode means the active mode. CW and SSB have their own
            // settings, digital modes use the RTTY setting, and everything else uses Others.
            FrmMain frmMain = _frmMain;
            if (frmMain.bandMapProperties == null)
                frmMain.bandMapProperties = new BandMapProperties();
            if (mode == string.Empty)
                mode = _cdata.ActiveR12Mode;
            switch (mode)
            {
                case "CW":
                    return _frmMain.bandMapProperties.Bandwidth_CW / 1000.0;
                case "SSB":
                    return _frmMain.bandMapProperties.Bandwidth_SSB / 1000.0;
                default:
                    if (_cdata.IsDigiMode(mode))
                        return _frmMain.bandMapProperties.Bandwidth_RTTY / 1000.0;
                    break;
            }
            return _frmMain.bandMapProperties.Bandwidth_Others / 1000.0;
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog edits the main form's shared properties and bandplans; they are copied
            // back and saved only on OK. The band map is refreshed either way.
            FrmMain frmMain = _frmMain;
            if (frmMain.bandMapProperties == null)
                frmMain.bandMapProperties = new BandMapProperties();
            FrmBandMapProperties frmProps = new FrmBandMapProperties(_frmMain.AppPath, _frmMain.DBPath, _band, _frmMain.bandMapProperties, _frmMain.bandplansAvailable, _frmMain.bandplanSelected, _frmMain);
            if (frmProps.ShowDialog() == DialogResult.OK)
            {
                _frmMain.bandMapProperties = frmProps.bandMapProperties;
                _frmMain.bandplansAvailable = frmProps.bandplansAvailable;
                _frmMain.bandplanSelected = frmProps.bandplanSelected;
                _frmMain.SaveBandMapProperties();
            }
            RefreshBandMap(true);
        }

        private string GetSymbol(DXCDataTableData dd, bool islist)
        {
            string strSymbol;
            // Only the first matching rule applies, so a split spot from a preferred spotter still
            // shows Δ. The list view and the band map use different star characters.
            if (dd.SplitFrequency_kHz > 0.0)
            {
                strSymbol = "Δ";
            }                
            else if (dd.PreferredSpotter)
            {
                strSymbol = islist ? "★" : "✶";
            }                
            else if (dd.Sender.Contains("#"))
            {
                strSymbol = "•";
            }                
            else if (dd.Sender != _cdata.dalHeader.Callsign)
            {
                strSymbol = "+";
            }                
            else
            {
                strSymbol = " ";
            }
                
            return strSymbol;
        }
        private string GetSpotInfo(DXQSO actualQSO, int qtcs, DXCDataTableData spot)
        {
            string OutPut = string.Empty;
            // Beacons get only the propagation text; quality and everything after it are skipped
            // for them.
            bool beacon = BeaconCallRegex.IsMatch(actualQSO.Callsign);
            // A leading space is added only when an enabled propagation or quality field actually
            // has text.
            if ((_cdata.BandMapDisplayQuality[RadioNumber - 1] && spot.Quality != "") ||
                (_cdata.BandMapDisplayPropagation[RadioNumber - 1] && spot.Propagation != ""))
            {
                OutPut += " ";
                if (_cdata.BandMapDisplayPropagation[RadioNumber - 1])
                    OutPut += spot.Propagation;
                if (_cdata.BandMapDisplayQuality[RadioNumber - 1] && !beacon)
                    OutPut += spot.Quality;
            }

            if (beacon)return OutPut;

            if (_cdata.BandMapDisplayHeading[RadioNumber - 1])
            {
                OutPut += (" " + actualQSO.Az + "°");
                if (_cdata.BandMapDisplayLongPath[RadioNumber - 1])
                    OutPut += ("/" + actualQSO.Lp + "°");
            }
            if (_cdata.BandMapDisplayExchange[RadioNumber - 1])
            {
                string exchange = string.Empty;
                // Mode 0 shows the first non-empty of Rcvd4, RecInfo, RecInfo2 and RecInfo3. A
                // RecInfo field counts only when its visible flag is 1 or 3. Modes 1–3 pick one
                // field, and any other value shows nothing.
                if (_cdata.activeContest.cdata.field_displayed_exchange == 0)
                {
                    if (actualQSO.Rcvd4 != "")
                        exchange = actualQSO.Rcvd4;
                    else if ((_cdata.activeContest.cdata.field_recinfo_visible_flag == 1 ||
                              _cdata.activeContest.cdata.field_recinfo_visible_flag == 3) && actualQSO.RecInfo != "")
                        exchange = actualQSO.RecInfo;
                    else if ((_cdata.activeContest.cdata.field_recinfo2_visible_flag == 1 ||
                              _cdata.activeContest.cdata.field_recinfo2_visible_flag == 3) && actualQSO.RecInfo2 != "")
                        exchange = actualQSO.RecInfo2;
                    else if ((_cdata.activeContest.cdata.field_recinfo3_visible_flag == 1 ||
                              _cdata.activeContest.cdata.field_recinfo3_visible_flag == 3) && actualQSO.RecInfo3 != "")
                        exchange = actualQSO.RecInfo3;
                }
                else
                {
                    switch (_cdata.activeContest.cdata.field_displayed_exchange)
                    {
                        case 1: exchange = actualQSO.RecInfo; break;
                        case 2: exchange = actualQSO.RecInfo2; break;
                        case 3: exchange = actualQSO.RecInfo3; break;
                        default: exchange = ""; break;
                    }

                }

                if (exchange != "")
                    OutPut += (" " + exchange);
            }
            // Each active rule adds its own countdown, so the same remaining minutes can appear
            // more than once.
            if (_cdata.activeContest.cdata.double_qso == "PER_MINUTE_DIFFERENCE")
            {
                OutPut += GetMinuteDifferenceText(actualQSO, _cdata.activeContest.cdata.double_qso_minute_difference);
            }

            if (_cdata.activeContest.cdata.double_qso_rule_duration != 0)
            {
                OutPut += GetMinuteDifferenceText(actualQSO, _cdata.activeContest.cdata.double_qso_rule_duration);
            }

            if (_cdata.activeContest.cdata.min_valid_qso_difference != 0)
            {
                OutPut += GetMinuteDifferenceText(actualQSO, _cdata.activeContest.cdata.min_valid_qso_difference);
            }

            // The value from GetQTCsNeeded is shown whenever it is not zero, negative values
            // included.
            if (_cdata.activeContest.cdata.qtc_enabled &&
                !actualQSO.InvalidQSO &&
                actualQSO.QSODXCC != null &&
                qtcs != 0
                )
            {
                OutPut += string.Format(" ({0})", qtcs);
            }

            return OutPut;
        }

        private string GetMinuteDifferenceText(DXQSO actualQSO, int mintimedifference)
        {
            // Gives text only for QSOs flagged as doubles that have an earlier matching QSO;
            // otherwise it returns an empty string.
            if (actualQSO == null || !actualQSO.DoubleQSO)
                return string.Empty;

            string strOutput = string.Empty;

            int previousQSONumber = _cdata.CheckDoubleQSO(
                actualQSO.IDQSO, actualQSO.Callsign, actualQSO.Period, actualQSO.Band,
                    actualQSO.Mode, actualQSO.Rcvd, actualQSO.RecInfo, actualQSO.QSOTime, false);

            if (previousQSONumber != 0)
            {
                // CheckDoubleQSO returns a 1-based QSO number, or 0 when there is none.
                DXQSO previous = _cdata.QSOList[previousQSONumber - 1];
                DateTime currentTime = DateTime.UtcNow;
                // Both times are cut to the whole minute before subtracting. Example: with a
                // 10-minute rule, a previous QSO at 12:03:50 and a current time of 12:07:10 give 4
                // minutes, shown as " (6m)". A remainder of zero or less shows nothing.
                DateTime previousMinute = new DateTime(previous.QSOTime.Year, previous.QSOTime.Month, previous.QSOTime.Day,
                    previous.QSOTime.Hour, previous.QSOTime.Minute, 0);

                DateTime now = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, currentTime.Hour,
                    currentTime.Minute, 0);

                int diff = mintimedifference - (int)now.Subtract(previousMinute).TotalMinutes;

                if (diff <= 0)
                    strOutput = string.Empty;
                else
                    strOutput = string.Format(" ({0}m)", diff);
            }

            return strOutput;

        }

        private int GetQTCsNeeded(DXQSO actualQSO)
        {

            // Starts from 10 and subtracts the QTCs already logged with this callsign in each
            // direction whose rules match. Example: 3 received and 4 sent leave 3. More than 10
            // gives a negative value.
            int qtcneeded = 10;
            int qtc_rcvd = 0;
            int qtc_sent = 0;
            bool recv_match = false;
            bool sent_match = false;

            if (!_cdata.activeContest.cdata.qtc_enabled)
                return 0;

            // Each direction needs two checks: its enabled pattern tested against a blank QSO of
            // the contest, then its regex tested against this QSO.
            if (Helper.CheckRgxPattern(new string[] { _cdata.activeContest.cdata.qtc_recv_enabled }, new DXQSO(_cdata.activeContest),
                                            _cdata.activeContest) &&
                    Helper.CheckRgxPattern(new string[] { _cdata.activeContest.cdata.qtc_recv_rgx }, actualQSO, _cdata.activeContest))
            {
                if (_cdata.activeContest.QTCRecvList.ContainsKey(actualQSO.Callsign))
                {
                    QTC qtc = _cdata.activeContest.QTCRecvList[actualQSO.Callsign];
                    qtc_rcvd = qtc.QTCList.Count;
                }

                recv_match = true;
            }

            if (Helper.CheckRgxPattern(new string[] { _cdata.activeContest.cdata.qtc_send_enabled }, new DXQSO(_cdata.activeContest),
                    _cdata.activeContest) &&
                    Helper.CheckRgxPattern(new string[] { _cdata.activeContest.cdata.qtc_send_rgx }, actualQSO, _cdata.activeContest))
            {
                if (_cdata.activeContest.QTCSentList.ContainsKey(actualQSO.Callsign))
                {
                    QTC qtc = _cdata.activeContest.QTCSentList[actualQSO.Callsign];
                    qtc_sent = qtc.QTCList.Count;
                }

                sent_match = true;
            }

            // Returns 0 when QTCs are off or neither direction applies to this QSO, so no count is
            // shown.
            if (!recv_match && !sent_match)
                return 0;

            qtcneeded -= qtc_rcvd + qtc_sent;
            return qtcneeded;
        }

        public void GetCallsignFromActualFrequency()
        {
            double myFreq_kHz = 0;

            switch (RadioNumber)
            {
                case 1:
                    // Unlike DoSpots, this ignores SO2V and always uses the radio's own active
                    // VFO. Radio numbers other than 1 or 2 leave the frequency at 0 plus the
                    // correction.
                    myFreq_kHz = _cdata.Radio1_ActiveVFO == "A" ? _cdata.Radio1_FreqA : _cdata.Radio1_FreqB;
                    break;
                case 2:
                    myFreq_kHz = _cdata.Radio2_ActiveVFO == "A" ? _cdata.Radio2_FreqA : _cdata.Radio2_FreqB;
                    break;
            }

            myFreq_kHz += (double)_frmMain.GetMMVariFreqCorrection_kHz(_radioNumber);

            if (TabPageIsBandmap)
            {
                try
                {
                    string callsign = string.Empty;
                    string comment = string.Empty;

                    lock (_bmSpotList)
                    {
                        // The band map view prefers the spot already marked active, ghosts
                        // included. Otherwise it takes the nearest spot currently drawn.
                        var spot = _bmSpotList.Find(o => o.SelectedActive);

                        if (spot == null)
                        {
                            var l = _bandMapDisplayedSpots.OrderBy(o => Math.Abs(o.Freq_kHz - myFreq_kHz)).ToList();
                            // The search reaches 4.05 times the mode bandwidth. Example: 0.5 kHz
                            // for CW allows up to 2.025 kHz away.
                            spot = l.Find(o => Math.Abs(o.Freq_kHz - myFreq_kHz) < GetModeBW(o.Mode) * 4.05);
                        }


                        if (spot != null && CallsignSelectedEvent != null)
                        {
                            callsign = spot.Callsign;
                            comment = spot.Comment;
                            CallsignSelectedEvent.Invoke(callsign, spot.Band, spot.Mode, spot.Rcvd4, spot.Recinfo, spot.Recinfo2, spot.Recinfo3, comment);
                        }
                    }
                }
                catch
                {
                    // Any exception ends the call silently, without raising the event.
                    return;
                }

            }
            else
            {
                try
                {
                    lock (_bmSpotList)
                    {
                        // The list view uses only the marked spot, and never a ghost.
                        var spot = _bmSpotList.Find(o => o.SelectedActive && !o.Ghost);
                        if (spot != null)
                            CallsignSelectedEvent?.Invoke(spot.Callsign, spot.Band, spot.Mode, spot.Rcvd4, spot.Recinfo, spot.Recinfo2, spot.Recinfo3, spot.Comment);
                    }
                }
                catch
                {
                    return;
                }
            }
        }
        private List<BandmapSpot> SortForDisplay(List<BandmapSpot> sortme, bool showFreqHighToLow)
        {
            // Frequency and callsign are always sorted ascending. The flag changes only the
            // serial-number order among spots with the same frequency and callsign: ascending when
            // true, descending otherwise.
            if (showFreqHighToLow)
                return sortme.OrderBy(o => o.Freq_kHz).ThenBy(o => o.Callsign).ThenBy(o => o.SerialNo).ToList();
            else
                return sortme.OrderBy(o => o.Freq_kHz).ThenBy(o => o.Callsign).ThenByDescending(o => o.SerialNo).ToList();
        }

    }
}
