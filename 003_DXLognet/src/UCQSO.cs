/*
 * Runs one row of the contest log entry grid. Labels show derived values such as serial,
 * frequency, band, mode, period, date, points, multiplier, azimuth, station and operator, while
 * KTBox and KMaskEdit boxes hold the editable time, callsign and exchange fields. The row keeps a
 * 2x2 array of DXQSO objects, one per radio and VFO, and shows the one chosen by RadioNumber and
 * RadioVFO. Box edits go into that object through ChangeSilent, and its DataChangedEvent comes
 * back through refresh_screen_data; _skipEvent stops the two directions from feeding each other.
 * Space and Tab in each box become focus moves among visible, writable fields, and other commands
 * go to the owner through KeyCommandEvent. SetElementSize or SetElementSizeNoClear must run first,
 * because it stores the ContestData that most other members read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Text.RegularExpressions;
using DXLogCalculators;
using System.Runtime.InteropServices;

namespace DXLog.net
{
    public partial class UCQSO : UserControl
    {
        /// <summary>
        /// Carries commands from the boxes and commands this row issues itself (CHECK_CALL, bandmap
        /// additions, run/S&amp;P switches). The forwarders and key handlers invoke it directly
        /// with no null check, so a subscriber must be attached before any key reaches them.
        /// </summary>
        public delegate void KeyCommand(string command, string ucName, string ctrlName);
        public event KeyCommand KeyCommandEvent;
        /// <summary>
        /// Raised only by initialize_row, with an empty message for the current radio. It is
        /// invoked without a null check, so it needs a subscriber before a row is initialized with
        /// focus.
        /// </summary>
        public delegate void LbMessage(int radioNumber, string messageText);
        public event LbMessage LbMessageEvent;
        /// <summary>
        /// Raised from txtCallSign_TextChanged with the displayed QSO's radio number and the raw
        /// box text. For an XQSO that text still carries the surrounding parentheses.
        /// </summary>
        public delegate void CallChanged(int radioNumber, string callsign);
        public event CallChanged CallChangedEvent;
        /// <summary>
        /// Raised after the Rcvd, RecInfo, RecInfo2 and RecInfo3 boxes change, unless
        /// SkipExchangeEvent is set. The second argument names the exchange field that changed.
        /// </summary>
        public delegate void ExchangeChanged(UCQSO qsoControl, string exchangeType);
        public event ExchangeChanged ExchangeChangedEvent;
        /// <summary>
        /// Raised with true when the callsign box is entered and with false when it is left.
        /// </summary>
        public delegate void CallsignFocused(bool state);
        public event CallsignFocused CallsignFocusedEvent;

        /// <summary>
        /// These delegate types let the cross-thread setters below re-enter themselves on the UI
        /// thread through Invoke.
        /// </summary>
        private delegate void ResetBorderCB(bool borderVisible, Color borderColor);
        private delegate void UTCVisibleDelegate(bool state);
        private delegate void ANLDelegate();

        /// <summary>
        /// Win32 mouse message ids that WndProc filters: the left-button ones are swallowed and the
        /// right-button ones are passed to the parent window.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;

        /// <summary>
        /// The user32 PostMessage queues a message for another window and returns without waiting.
        /// WndProc uses it to hand right clicks to the parent control.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr PostMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

        /// <summary>
        /// Holds the name of the box last reported through FocusActivated, or the name set by
        /// ActiveNewLine and MoveFocusSilent. Setting it only records a name and moves no focus.
        /// </summary>
        public string FocusedControlName
        {
            get
            {
                return _focusedControlName;
            }
            set
            {
                _focusedControlName = value;
            }
        }

        /// <summary>
        /// Cut-number entry is switched only when the received box is numeric. For a non-numeric
        /// box the call changes nothing.
        /// </summary>
        public void SetCutNumbersStatus(bool cutNumbersAllowed)
        {
            if (txtRcvd.NumericOnly)
                txtRcvd.CWCutNumbersAllowed = cutNumbersAllowed;
        }
        public void SetRSTvisible(bool visible)
        {
            txtRcvd.RSTvisible = visible;
        }
        /// <summary>
        /// Stores the TX border state and invalidates the control so OnPaint redraws. Calls from
        /// another thread are marshalled back through Invoke. In OnPaint a visible TX border hides
        /// the RX border.
        /// </summary>
        public void ResetBorder(bool borderVisible, Color borderColor)
        {
            if (this.InvokeRequired)
            {
                ResetBorderCB d = new ResetBorderCB(ResetBorder);
                this.Invoke(d, new object[] { borderVisible, borderColor });
            }
            else
            {
                isBorderVisible = borderVisible;
                txBorderColor = borderColor;
                this.Invalidate();
            }
        }
        /// <summary>
        /// The RX counterpart of ResetBorder. The RX border is painted only while the TX border is
        /// hidden.
        /// </summary>
        public void ResetRXBorder(bool borderVisible, Color borderColor)
        {
            if (this.InvokeRequired)
            {
                ResetBorderCB d = new ResetBorderCB(ResetRXBorder);
                this.Invoke(d, new object[] { borderVisible, borderColor });
            }
            else
            {
                isRXBorderVisible = borderVisible;
                rxBorderColor = borderColor;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Set while the code itself writes into the boxes (refresh_screen_data "ALL",
        /// ClearFields). While it is set, TextChanged handlers neither write back into the DXQSO
        /// nor set dataChanged.
        /// </summary>
        bool _skipEvent = false;
        bool isBorderVisible = false;
        bool isRXBorderVisible = false;
        Color txBorderColor = Color.Red;
        Color rxBorderColor = Color.DarkGreen;

        /// <summary>
        /// An external switch that mutes ExchangeChangedEvent. Unlike _skipEvent, it does not stop
        /// the text from being written into the QSO.
        /// </summary>
        public bool SkipExchangeEvent = false;
        /// <summary>
        /// A one-shot flag: initialize_row clears it and skips its focus and message step once.
        /// </summary>
        public bool SkipFocus = false;

        /// <summary>
        /// Name of the last callsign or exchange box entered, kept by the Enter handlers for
        /// GetLastActiveControl.
        /// </summary>
        private string _lastActiveControl = string.Empty;
        /// <summary>
        /// The vertical offset of every field. Row height is FontHeight plus twice this value, so a
        /// margin of 2 adds 4 pixels. The constructor replaces the default with lineMargin.
        /// </summary>
        int topMargin = 2;
        private bool _postContestMode = false;
        /// <summary>
        /// True when this row is the entry line for a new QSO rather than a logged line. It decides
        /// whether edits set dataChanged, whether period, band and mode changes update ContestData,
        /// and whether the UTC timer runs.
        /// </summary>
        private bool _activeNewLine = false;
        /// <summary>
        /// Cleared again by refresh_screen_data "ALL" and by ClearFields, so it reflects edits made
        /// after the last full reload.
        /// </summary>
        public bool dataChanged = false;        //If any changes to present line fields made
        public FrmMain _mainForm = null;

        public bool RcvdNumericOnly
        {
            get
            {
                return this.txtRcvd.NumericOnly;
            }
        }
        /// <summary>
        /// Fore colours for txtNr, picked by the QSO's NumberReserved flag in refresh_screen_data
        /// and reset to the regular colour by ClearFields.
        /// </summary>
        public Color ReservedNumberColor;
        public Color RegularNumberColor;
        public Color NonFocusCursorColor;
        public Color EraseFieldColor;

        /// <summary>
        /// One-based radio number. Every slot lookup uses RadioNumber - 1, so ActualQSO only
        /// resolves for values 1 and 2.
        /// </summary>
        public int RadioNumber
        {
            get
            {
                return _radioNumber;
            }
            set
            {
                _radioNumber = value;
            }
        }
        /// <summary>
        /// When the VFO string changes, refresh_screen_data is detached from all four slots and
        /// attached only to the newly selected one, so only the shown QSO can repaint the row.
        /// Removal works with a fresh delegate because delegates compare equal by target and
        /// method. Assigning the same value does nothing.
        /// </summary>
        public string RadioVFO
        {
            get
            {
                return _radioVFO;
            }
            set
            {
                string oldRadioVFO = _radioVFO;
                _radioVFO = value;
                if (oldRadioVFO != value)
                {
                    foreach (DXQSO qso in _actualQSO)
                    {
                        if (qso != null)
                            qso.DataChangedEvent -= new DXQSO.DataChanged(refresh_screen_data);
                    }
                    if(_actualQSO[RadioNumber - 1, RadioVFONumber] != null)
                        _actualQSO[RadioNumber - 1, RadioVFONumber].DataChangedEvent += new DXQSO.DataChanged(refresh_screen_data);
                }
            }
        }
        /// <summary>
        /// Maps "B" to slot 1. "A", and any other string, map to slot 0.
        /// </summary>
        int RadioVFONumber
        {
            get
            {
                int vfoNr = 0;
                switch (RadioVFO)
                {
                    case "A":
                        vfoNr = 0;
                        break;
                    case "B":
                        vfoNr = 1;
                        break;
                }
                return vfoNr;
            }
        }


        /// <summary>
        /// Stays null until SetElementSize or SetElementSizeNoClear runs. Most layout, focus and
        /// key handling reads it.
        /// </summary>
        private ContestData _ctdata;
        public DateTime ActualUTCTime;
        /// <summary>
        /// Indexed as [radio - 1, VFO slot], one pending or shown QSO per radio and VFO.
        /// </summary>
        private DXQSO[,] _actualQSO = new DXQSO[2, 2];
        private int _radioNumber = 1;
        private string _radioVFO = "A";
        private string _focusedControlName = string.Empty;
        /// <summary>
        /// Remembers where the caret sat in the exchange part of the split Rcvd box (index 4 or
        /// more), so a later jump back can restore it. A value of -1 means nothing is stored, and
        /// restoring then puts the caret at the end of the text.
        /// </summary>
        private int _lastRcvdExchCaretPosition = -1;

        /// <summary>
        /// Returns the slot for the current radio and VFO, which may be null.
        /// </summary>
        public DXQSO ActualQSO
        {
            get
            {
                return _actualQSO[RadioNumber - 1, RadioVFONumber];
            }
            // A non-null value first moves the row to that QSO's radio and VFO through the backing
            // fields, so no event re-subscription happens here. The slot then receives a new DXQSO
            // built from the active contest and the value, not the value itself. txtUTC is shown
            // for a logged QSO (IDQSO not 0) or for the new-entry line, and the new object is
            // wired to refresh_screen_data.
            set
            {
                if (value != null)
                {
                    DXQSO qso = value;
                    _radioNumber = qso.RadioNumber;
                    _radioVFO = qso.RadioVFO;
                }
                _actualQSO[RadioNumber - 1, RadioVFONumber] = new DXQSO(_ctdata.activeContest, value);
                UTCVisible(this._actualQSO[RadioNumber - 1, RadioVFONumber].IDQSO != 0 || this._activeNewLine);
                _actualQSO[RadioNumber - 1, RadioVFONumber].DataChangedEvent += new DXQSO.DataChanged(refresh_screen_data);
            }
        }

        /// <summary>
        /// Changes txtUTC visibility, re-invoking on the UI thread when called from another thread.
        /// </summary>
        private void UTCVisible(bool visible)
        {
            if (txtUTC.InvokeRequired)
            {
                UTCVisibleDelegate d = new UTCVisibleDelegate(UTCVisible);
                txtUTC.Invoke(d, new object[] { visible });
            }
            else
            {
                txtUTC.Visible = visible;
            }
        }

        /// <summary>
        /// Returns a new array. Each non-null slot holds a new DXQSO built from the stored one, so
        /// the caller gets neither the row's array nor its instances.
        /// </summary>
        public DXQSO[,] ActualQSOArr
        {
            get
            {
                DXQSO[,] rValue = new DXQSO[2, 2];
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 2; j++)
                        if (_actualQSO[i, j] != null)
                        {
                            rValue[i, j] = new DXQSO(_ctdata.activeContest, _actualQSO[i, j]);
                        }
                }
                return rValue;
            }
            // Stores the given array itself and re-selects the radio from ContestData.FocusedRadio
            // and the VFO from that radio's active VFO. Event wiring happens only through the
            // RadioVFO setter, which acts only when the VFO string differs from the current one.
            // For a focused radio other than 1 or 2 the VFO is left unchanged.
            set
            {
                _actualQSO = value;
                 RadioNumber = _ctdata.FocusedRadio;
                 switch(RadioNumber)
                {
                    case 1: RadioVFO = _ctdata.Radio1_ActiveVFO; break;
                    case 2: RadioVFO = _ctdata.Radio2_ActiveVFO; break;
                }
            }
        }
        /// <summary>
        /// Maps "A" to slot 0 and every other string to slot 1, whereas RadioVFONumber defaults
        /// unknown strings to 0.
        /// </summary>
        public DXQSO GetActualQSOArr(int radioNumber, string vfo)
        {
            return _actualQSO[radioNumber - 1, vfo == "A" ? 0 : 1];
        }
        /// <summary>
        /// Stores the given instance itself in the slot named by its own radio and VFO, then
        /// subscribes refresh_screen_data to it.
        /// </summary>
        public void SetActualQSOArr(DXQSO qso)
        {
            _actualQSO[qso.RadioNumber - 1, qso.RadioVFO == "A" ? 0 : 1] = qso;
            _actualQSO[qso.RadioNumber - 1, qso.RadioVFO == "A" ? 0 : 1].DataChangedEvent += new DXQSO.DataChanged(refresh_screen_data);
        }

        /// <summary>
        /// Turns the minute tick on or off by subscribing timerUTC_Tick to the main form's
        /// scheduler. The guards against the current state keep repeated true from adding a second
        /// handler and repeated false from removing one twice. It needs _mainForm to be set.
        /// </summary>
        private bool timerUTCEnabled
        {
            get
            {
                return _timerUTCEnabled;
            }
            set
            {
                if (value == true)
                {
                    if (_timerUTCEnabled == false)
                    {
                        this._mainForm.scheduler.Minute += new Scheduler.SchedulerDelegate(timerUTC_Tick);
                        _timerUTCEnabled = true;
                    }
                }
                else
                {
                    if (_timerUTCEnabled == true)
                    {
                        this._mainForm.scheduler.Minute -= new Scheduler.SchedulerDelegate(timerUTC_Tick);
                        _timerUTCEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Leaving post-contest mode moves focus from the UTC box to the callsign, because UTC is
        /// only typed in post-contest mode.
        /// </summary>
        public bool postContestMode
        {
            get
            {
                return _postContestMode;
            }
            set
            {
                _postContestMode = value;
                if (_postContestMode == false)
                {
                    if (this.ActiveControl != null)
                    {
                        if (this.ActiveControl.Name == "txtUTC")
                            this.txtCallSign.Focus();
                    }
                }
                // The clock runs only on the new-entry line outside post-contest mode. It stamps
                // the current UTC at once and then keeps it updated each minute. In every other
                // case the timer is stopped and the time stays as typed or logged.
                if (_activeNewLine == true && postContestMode == false)
                {
                    this.ActualQSO.QSOTime = DateTime.UtcNow;
                    timerUTCEnabled = true;
                }
                else
                {
                    timerUTCEnabled = false;
                }
            }
        }

        /// <summary>
        /// Turning the flag on shows txtUTC, starts the clock when allowed, and resets the row
        /// through initialize_row. Turning it off stops the clock but leaves the fields as they
        /// are.
        /// </summary>
        public bool ActiveNewLine
        {
            get
            {
                return _activeNewLine;
            }
            set
            {
                _activeNewLine = value;
                this.txtUTC.Visible = true;
                // Unlike ActiveNewLineSilent, this checks for a missing displayed QSO before
                // stamping the time.
                if (ActualQSO != null && _activeNewLine == true && postContestMode == false)
                {
                    this.ActualQSO.QSOTime = DateTime.UtcNow;
                    timerUTCEnabled = true;
                }
                else
                {
                    timerUTCEnabled = false;
                }
                // After the reset, the callsign is recorded as the focused field. Every existing
                // slot on both radios and VFOs gets ContestData's ActiveIDQSO, so whichever slot
                // is logged carries the current serial.
                if (_activeNewLine == true)
                {
                    this.initialize_row();
                    FocusedControlName = "txtCallSign";
                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            if (_actualQSO[i, j] != null)
                                _actualQSO[i, j].IDQSO = _ctdata.ActiveIDQSO;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Makes this the new-entry line without calling initialize_row, so field texts and real
        /// focus stay as they are. It marshals to the UI thread through txtUTC. It also stamps
        /// QSOTime on every existing slot, not just the displayed one, and it reads ActualQSO
        /// without a null check, so the displayed slot must exist.
        /// </summary>
        public void ActiveNewLineSilent()
        {
            if (txtUTC.InvokeRequired)
            {
                ANLDelegate d = new ANLDelegate(ActiveNewLineSilent);
                txtUTC.Invoke(d);
            }
            else
            {
                this._activeNewLine = true;
                this.txtUTC.Visible = true;
                if (_activeNewLine == true && postContestMode == false)
                {
                    this.ActualQSO.QSOTime = DateTime.UtcNow;
                    timerUTCEnabled = true;
                }
                else
                {
                    timerUTCEnabled = false;
                }
                this.FocusedControlName = "txtCallSign";
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        if (_actualQSO[i, j] != null)
                        {
                            _actualQSO[i, j].IDQSO = _ctdata.ActiveIDQSO;

                            // _activeNewLine was set true above, so only postContestMode decides
                            // whether each slot's time is refreshed here.
                            if (_activeNewLine == true && postContestMode == false)
                                _actualQSO[i, j].QSOTime = DateTime.UtcNow;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the regular-expression selection positions straight to the RecInfo box.
        /// </summary>
        public void RecInfoRGXSelPos(string[] rgxSelPos)
        {
            txtRecInfo.RGXSelPosCheck = rgxSelPos;
        }

        /// <summary>
        /// Blanks the fields when layout is rebuilt. It leaves txtRecInfo2 and txtRecInfo3 alone;
        /// their text is overwritten by SetField only when they are visible.
        /// </summary>
        private void clear_all()
        {
            lbIDQSO.Text = "";
            lbFreq.Text = "";
            lbDate.Text = "";
            lbBand.Text = "";
            lbMode.Text = "";
            lbPeriod.Text = "";
            txtUTC.Text = "";
            txtCallSign.Text = "";
            txtSent.Text = "";
            txtNr.Text = "";
            txtRcvd.Text = "";
            txtRecInfo.Text = "";
            lbPts.Text = "";
            lbMult.Text = "";
            lbAz.Text = "";
            lbStn.Text = "";
            lbOperator.Text = "";
        }

        /// <summary>
        /// InitializeComponent must run first so the boxes exist before their events are wired.
        /// Each of the seven KTBox fields reports focus requests and activations back here; txtUTC
        /// is a KMaskEdit and is not wired this way. _ctdata stays null until SetElementSize is
        /// called.
        /// </summary>
        public UCQSO(FrmMain mainForm, int lineMargin)
        {
            InitializeComponent();
            
            this.topMargin = lineMargin;
            _mainForm = mainForm;

            txtCallSign.FocusMoveRequested += new KTBox.FocusRequestCB(this.FocusMoveRequested);
            txtSent.FocusMoveRequested += new KTBox.FocusRequestCB(this.FocusMoveRequested);
            txtNr.FocusMoveRequested += new KTBox.FocusRequestCB(this.FocusMoveRequested);
            txtRcvd.FocusMoveRequested += new KTBox.FocusRequestCB(this.FocusMoveRequested);
            txtRecInfo.FocusMoveRequested += new KTBox.FocusRequestCB(this.FocusMoveRequested);
            txtRecInfo2.FocusMoveRequested += new KTBox.FocusRequestCB(this.FocusMoveRequested);
            txtRecInfo3.FocusMoveRequested += new KTBox.FocusRequestCB(this.FocusMoveRequested);

            txtCallSign.FocusActivated += new KTBox.FocusActivatedCB(this.FocusedControlChanged);
            txtSent.FocusActivated += new KTBox.FocusActivatedCB(this.FocusedControlChanged);
            txtNr.FocusActivated += new KTBox.FocusActivatedCB(this.FocusedControlChanged);
            txtRcvd.FocusActivated += new KTBox.FocusActivatedCB(this.FocusedControlChanged);
            txtRecInfo.FocusActivated += new KTBox.FocusActivatedCB(this.FocusedControlChanged);
            txtRecInfo2.FocusActivated += new KTBox.FocusActivatedCB(this.FocusedControlChanged);
            txtRecInfo3.FocusActivated += new KTBox.FocusActivatedCB(this.FocusedControlChanged);

        }
        /// <summary>
        /// Records the name sent by a box's FocusActivated callback.
        /// </summary>
        private void FocusedControlChanged(string ctrlName)
        {
            FocusedControlName = ctrlName;
        }

        /// <summary>
        /// Lays the fields out left to right from qf.fieldStart. Each SetField call returns the x
        /// where the next gap starts, and hidden fields take no space. For example, with fieldSpace
        /// 3, a visible 43-pixel band label starting at 100 returns 143, so mode starts at 146.
        /// Field texts are cleared first, and the stored ContestData is replaced.
        /// </summary>
        public void SetElementSize(QSOFields qf, ContestData ctData)
        {
            clear_all();
            this._ctdata = ctData;
            int stpoint = qf.fieldStart;
            // The serial label is always shown. When the configuration hides it, it still takes 2
            // pixels, so the row keeps a small left edge.
            if (qf.idVisible)
                stpoint = this.SetField(qf, this.lbIDQSO, qf.idVisible, "", qf.idSize, stpoint);
            else
                stpoint = SetField(qf, this.lbIDQSO, true, "", 2, stpoint);
            // Frequency follows the serial with no fieldSpace gap, unlike every later field.
            stpoint = SetField(qf, this.lbFreq, qf.freqVisible, "", qf.freqSize, stpoint);
            stpoint = SetField(qf, this.lbBand, true, "", qf.bandSize, stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbMode, qf.modeVisible, "", qf.modeSize, stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbPeriod, qf.periodVisible, "", qf.periodSize, stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbDate, qf.dateVisible, "", qf.dateSize, stpoint + qf.fieldSpace);

            // txtUTC is a KMaskEdit, so it is placed here instead of through SetField, with the
            // same half-point-larger font the KTBox fields get.
            this.txtUTC.Font = Helper.GetSpecialFont(FontStyle.Bold, qf.FontSize + 0.5f);
            txtUTC.Location = new Point(stpoint + qf.fieldSpace, topMargin);
            txtUTC.Size = new Size(qf.utcSize, qf.FontHeight);
            // This adds the UTC width plus one gap, and the callsign call adds a second gap. UTC
            // at 300 with width 41 and fieldSpace 3 puts the callsign at 347.
            stpoint = stpoint + qf.utcSize + qf.fieldSpace;
            stpoint = SetField(qf, this.txtCallSign, true, "", qf.callsignSize, stpoint + qf.fieldSpace, false, null);
            // Only Sent and Rcvd receive the contest's third-letter list for RST entry. The other
            // boxes pass null, which leaves their third-letter setting untouched.
            stpoint = SetField(qf, this.txtSent, qf.sentVisible, "", qf.sentSize,                          stpoint + qf.fieldSpace, qf.sentNumeric, ctData.activeContest.cdata.field_rst_3rd_letter);
            stpoint = SetField(qf, this.txtNr, qf.nrVisible, "", qf.nrSize,                                stpoint + qf.fieldSpace, qf.nrNumeric, null);
            stpoint = SetField(qf, this.txtRcvd, true, "", qf.rcvdSize,                                    stpoint + qf.fieldSpace, qf.rcvdNumeric, ctData.activeContest.cdata.field_rst_3rd_letter);
            stpoint = SetField(qf, this.txtRecInfo, qf.recInfoVisible, "", qf.recInfoSize,                 stpoint + qf.fieldSpace, qf.recInfoNumeric, null);
            stpoint = SetField(qf, this.txtRecInfo2, qf.recInfo2Visible, "", qf.recInfo2Size,              stpoint + qf.fieldSpace, qf.recInfo2Numeric, null);
            stpoint = SetField(qf, this.txtRecInfo3, qf.recInfo3Visible, "", qf.recInfo3Size,              stpoint + qf.fieldSpace, qf.recInfo3Numeric, null);
            stpoint = SetField(qf, this.lbPts, qf.ptsVisible, "", qf.ptsSize,                              stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbMult, qf.multVisible, "", qf.multSize,                           stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbAz, qf.azVisible, "", qf.azSize,                                 stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbStn, qf.stnVisible, "", qf.stnSize,                              stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbOperator, qf.opVisible, "", qf.opSize,                           stpoint + qf.fieldSpace);

            // MaxLength comes from the configuration for the exchange boxes here, while
            // SetElementSizeNoClear keeps the previous lengths.
            this.txtRecInfo.MaxLength = qf.recInfoMaxLength;
            this.txtRecInfo2.MaxLength = qf.recInfo2MaxLength;
            this.txtRecInfo3.MaxLength = qf.recInfo3MaxLength;
            this.txtRcvd.MaxLength = qf.rcvdMaxLength;
            // With the RST shown, the first four columns of Rcvd are the RST part, so the clear
            // offset is 4; otherwise the whole box is the exchange.
            this.txtRcvd.ClearOffset = _ctdata.activeContest.cdata.field_rst_visible ? 4 : 0;
            // Six pixels are added after the last visible field, and the height holds the font
            // plus the top and bottom margin.
            this.ClientSize = new Size(stpoint + 6, qf.FontHeight + 2 * topMargin);
        }

        /// <summary>
        /// Uses the same layout as SetElementSize but keeps all field texts. It starts at a fixed x
        /// of 3 instead of qf.fieldStart and does not reset MaxLength or ClearOffset, so those keep
        /// their earlier values.
        /// </summary>
        public void SetElementSizeNoClear(QSOFields qf, ContestData ctData)
        {
            this._ctdata = ctData;
            int stpoint = 3;
            if (qf.idVisible)
                stpoint = this.SetField(qf, this.lbIDQSO, qf.idVisible, qf.idSize, stpoint);
            else
                stpoint = SetField(qf, this.lbIDQSO, true, 2, stpoint);
            stpoint = SetField(qf, this.lbFreq, qf.freqVisible, qf.freqSize, stpoint);
            stpoint = SetField(qf, this.lbBand, true, qf.bandSize, stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbMode, qf.modeVisible, qf.modeSize, stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbPeriod, qf.periodVisible, qf.periodSize, stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbDate, qf.dateVisible, qf.dateSize, stpoint + qf.fieldSpace);

            this.txtUTC.Font = Helper.GetSpecialFont(FontStyle.Bold, qf.FontSize + 0.5f);
            txtUTC.Location = new Point(stpoint + qf.fieldSpace, topMargin);
            txtUTC.Size = new Size(qf.utcSize, qf.FontHeight);
            stpoint = stpoint + qf.utcSize + qf.fieldSpace;
            stpoint = SetField(qf, this.txtCallSign, true, qf.callsignSize, stpoint + qf.fieldSpace, false, null);
            stpoint = SetField(qf, this.txtSent, qf.sentVisible, qf.sentSize,                      stpoint + qf.fieldSpace, qf.sentNumeric, ctData.activeContest.cdata.field_rst_3rd_letter);
            stpoint = SetField(qf, this.txtNr, qf.nrVisible, qf.nrSize,                            stpoint + qf.fieldSpace, qf.nrNumeric, null);
            stpoint = SetField(qf, this.txtRcvd, true, qf.rcvdSize,                                stpoint + qf.fieldSpace, qf.rcvdNumeric, ctData.activeContest.cdata.field_rst_3rd_letter);
            stpoint = SetField(qf, this.txtRecInfo, qf.recInfoVisible, qf.recInfoSize,             stpoint + qf.fieldSpace, qf.recInfoNumeric, null);
            stpoint = SetField(qf, this.txtRecInfo2, qf.recInfo2Visible, qf.recInfo2Size,          stpoint + qf.fieldSpace, qf.recInfo2Numeric, null);
            stpoint = SetField(qf, this.txtRecInfo3, qf.recInfo3Visible, qf.recInfo3Size,          stpoint + qf.fieldSpace, qf.recInfo3Numeric, null);
            stpoint = SetField(qf, this.lbPts, qf.ptsVisible, qf.ptsSize,                          stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbMult, qf.multVisible, qf.multSize,                       stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbAz, qf.azVisible, qf.azSize,                             stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbStn, qf.stnVisible, qf.stnSize,                          stpoint + qf.fieldSpace);
            stpoint = SetField(qf, this.lbOperator, qf.opVisible, qf.opSize,                       stpoint + qf.fieldSpace);
            this.ClientSize = new Size(stpoint + 6, qf.FontHeight + 2 * topMargin);
        }

        /// <summary>
        /// Places a label and returns the x at which the caller adds the next gap. Visible at 100
        /// with size 40 gives 140. Hidden at 100 with fieldSpace 3 gives 97, so the next field,
        /// placed at 97 + 3, starts exactly where this one would have.
        /// </summary>
        private int SetField(QSOFields qf, Label lbl, bool visible, string name, int size, int stPoint)
        {
            lbl.Font = Helper.GetSpecialFont(FontStyle.Bold, qf.FontSize);
            // For a hidden field the gap the caller already added is taken back, so a hidden field
            // leaves no trace in the row.
            int retMargin = stPoint - (visible ? 0 : qf.fieldSpace);
            lbl.Visible = visible;
            if (lbl.Visible)
            {
                lbl.Text = name;
                lbl.Location = new Point(stPoint, topMargin);
                lbl.Size = new Size(size, qf.FontHeight); ;
                retMargin += size;
            }
            return retMargin;
        }
        /// <summary>
        /// Same placement without touching the label text, used by SetElementSizeNoClear.
        /// </summary>
        private int SetField(QSOFields qf, Label lbl, bool visible, int size, int stPoint)
        {
            lbl.Font = Helper.GetSpecialFont(FontStyle.Bold, qf.FontSize);
            int retMargin = stPoint - (visible ? 0 : qf.fieldSpace);
            lbl.Visible = visible;
            if (lbl.Visible)
            {
                lbl.Location = new Point(stPoint, topMargin);
                lbl.Size = new Size(size, qf.FontHeight);
                retMargin += size;
            }
            return retMargin;
        }
        /// <summary>
        /// Box version of SetField. Text is set only for visible boxes, and the numeric-only flag
        /// and third-letter list are applied only to visible boxes. A null list does not switch
        /// third-letter entry off.
        /// </summary>
        private int SetField(QSOFields qf, KTBox tb, bool visible, string name, int size, int stPoint, bool numOnly, string[] ThirdLetterList)
        {
            tb.Font = Helper.GetSpecialFont(FontStyle.Bold, qf.FontSize + 0.5f);
            int retMargin = stPoint - (visible ? 0 : qf.fieldSpace);
            tb.Visible = visible;
            if (tb.Visible)
            {
                tb.Text = name;
                tb.Location = new Point(stPoint, topMargin);
                tb.Size = new Size(size, qf.FontHeight);
                tb.NumericOnly = numOnly;
                if (ThirdLetterList != null)
                {
                    tb.Is3rdLetterAllowed = true;
                    tb.List3rdLetters = ThirdLetterList;
                }
                retMargin += size;
            }
            return retMargin;
        }

        /// <summary>
        /// Box version that keeps the current text, used when re-laying out without clearing.
        /// </summary>
        private int SetField(QSOFields qf, KTBox tb, bool visible, int size, int stPoint, bool numOnly, string[] ThirdLetterList)
        {
            tb.Font = Helper.GetSpecialFont(FontStyle.Bold, qf.FontSize + 0.5f);
            int retMargin = stPoint - (visible ? 0 : qf.fieldSpace);
            tb.Visible = visible;
            if (tb.Visible)
            {
                tb.Location = new Point(stPoint, topMargin);
                tb.Size = new Size(size, qf.FontHeight);
                tb.NumericOnly = numOnly;
                if (ThirdLetterList != null)
                {
                    tb.Is3rdLetterAllowed = true;
                    tb.List3rdLetters = ThirdLetterList;
                }
                retMargin += size;
            }
            return retMargin;
        }


        /// <summary>
        /// Each box's key commands are forwarded unchanged, so the owner sees the box name that
        /// raised them.
        /// </summary>
        private void txtCallSign_KeyCommandEvent(string command, string ucName, string ctrlName)
        {
            this.KeyCommandEvent(command, ucName, ctrlName);
        }

        private void txtSent_KeyCommandEvent(string command, string ucName, string ctrlName)
        {
            this.KeyCommandEvent(command, ucName, ctrlName);
        }

        private void txtNr_KeyCommandEvent(string command, string ucName, string ctrlName)
        {
            this.KeyCommandEvent(command, ucName, ctrlName);
        }

        private void txtRcvd_KeyCommandEvent(string command, string ucName, string ctrlName)
        {
            this.KeyCommandEvent(command, ucName, ctrlName);
        }

        private void txtRecInfo_KeyCommandEvent(string command, string ucName, string ctrlName)
        {
            this.KeyCommandEvent(command, ucName, ctrlName);
        }

        private void txtRecInfo2_KeyCommandEvent(string command, string ucName, string ctrlName)
        {
            this.KeyCommandEvent(command, ucName, ctrlName);
        }

        private void txtRecInfo3_KeyCommandEvent(string command, string ucName, string ctrlName)
        {
            this.KeyCommandEvent(command, ucName, ctrlName);
        }

        /// <summary>
        /// Resets the row for a fresh QSO: the callsign is emptied, Sent and Rcvd are seeded from
        /// defaultRST, the exchange boxes are cleared, and every caret is reset. On the new-entry
        /// line it also re-initializes all slots, assigns their serial numbers and station tag, and
        /// reads the radio frequency. Focus then goes to UTC in post-contest mode and to the
        /// callsign otherwise.
        /// </summary>
        public void initialize_row()
        {
            this.txtCallSign.Text = string.Empty;
            if (ActualQSO != null)
            {
                this.txtSent.Text = ActualQSO.defaultRST;
                ActualQSO.Sent = ActualQSO.defaultRST;
                // Rcvd always starts with the RST padded to four columns: "59" becomes "59  " and
                // "599" becomes "599 ". A defaultRST longer than four characters would make the
                // pad length negative.
                ActualQSO.Rcvd = ActualQSO.defaultRST + new string(' ', 4 - ActualQSO.defaultRST.Length);
                // With the RST column hidden, the box shows Rcvd4 instead of the full stored
                // string.
                if (this._ctdata.activeContest.cdata.field_rst_visible)
                    this.txtRcvd.Text = ActualQSO.Rcvd;
                else
                    this.txtRcvd.Text = ActualQSO.Rcvd4;
                ActualQSO.NumberReserved = false;
            }
            this.txtRecInfo.Text = string.Empty;
            this.txtRecInfo2.Text = string.Empty;
            this.txtRecInfo3.Text = string.Empty;

            // ResetCaretPos runs only on the five boxes listed, while SetCaretPosition(-1) also
            // covers Sent and Nr.
            this.txtCallSign.ResetCaretPos();
            this.txtRcvd.ResetCaretPos();
            this.txtRecInfo.ResetCaretPos();
            this.txtRecInfo2.ResetCaretPos();
            this.txtRecInfo3.ResetCaretPos();

            this.txtCallSign.SetCaretPosition(-1);
            this.txtSent.SetCaretPosition(-1);
            this.txtNr.SetCaretPosition(-1);
            this.txtRcvd.SetCaretPosition(-1);
            this.txtRecInfo.SetCaretPosition(-1);
            this.txtRecInfo2.SetCaretPosition(-1);
            this.txtRecInfo3.SetCaretPosition(-1);

            // Result labels and frequency are blanked only on the new-entry line. A logged line
            // keeps its values.
            if (_activeNewLine == true)
            {
                lbPts.Text = "";
                lbMult.Text = "";
                lbAz.Text = "";
                lbOperator.Text = "";
                lbFreq.Text = "";
                lbStn.Text = "";

                if (ActualQSO != null)
                {
                    // A single operator running RunSP or Casual is tagged by radio, such as "R1"
                    // or "R2". Every other setup uses ContestData.StationType.
                    if ((_ctdata.OPTechnique == ContestData.Technique.RunSP || _ctdata.OPTechnique == ContestData.Technique.Casual) && !_ctdata.IsMultiOperator())
                        this.ActualQSO.Stn = string.Format("R{0}", ActualQSO.RadioNumber);
                    else
                        this.ActualQSO.Stn = _ctdata.StationType;
                    this.lbStn.Text = this.ActualQSO.Stn;
                }

                if (ActualQSO != null)
                {
                    // Every existing slot, not only the displayed one, is re-initialized and
                    // numbered from its own period, band, mode and radio.
                    foreach (DXQSO qso in _actualQSO)
                    {
                        if (qso != null)
                        {
                            qso.Initialize();
                            qso.Nr = _ctdata.GetActiveQSONumber(qso.Period, qso.Band, qso.Mode, qso.RadioNumber);
                        }
                    }
                    // Serials are shown with at least three digits: 7 becomes "007" and 1234 stays
                    // "1234".
                    this.txtNr.Text = ActualQSO.Nr.ToString("000");
                    this.lbPeriod.Text = ActualQSO.Period.ToString();
                    // Frequency comes from the main form for this row's radio and is shown with
                    // one decimal and a dot separator whatever the local culture, for example
                    // "14025.5".
                    ActualQSO.Frequency_kHz = _mainForm.GetFrequency(RadioNumber);
                    this.lbFreq.Text = ActualQSO.Frequency_kHz.ToString("0.0", CultureInfo.GetCultureInfo("en-US"));
                }
            }
            // SkipFocus is consumed here, so only one reset skips the focus and message step.
            if (SkipFocus)
                this.SkipFocus = false;
            else
            {
                if (postContestMode == true)
                    this.txtUTC.Focus();
                else
                {
                    this.txtCallSign.Focus();
                }
                // An empty message is sent for this row's radio each time the row takes focus
                // after a reset.
                LbMessageEvent(RadioNumber, "");
            }
        }

        /// <summary>
        /// SPACE requests go to the Space handlers and TAB requests to the Tab handlers, with "+"
        /// moving forward and "-" moving back. Any other type or direction does nothing.
        /// </summary>
        private void FocusMoveRequested(string ctrlName, string direction, string moveType)
        {
            switch (moveType)
            {
                case "SPACE":
                    switch (direction)
                    {
                        case "+":
                            MoveFocus(ctrlName); break;
                        case "-":
                            MoveFocusBack(ctrlName); break;
                    }
                    break;
                case "TAB":
                    switch (direction)
                    {
                        case "+":
                            MoveFocusTabFwd(ctrlName); break;
                        case "-":
                            MoveFocusTabBck(ctrlName); break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shift+Tab order. Exchange boxes are used only when visible and not read-only, so hidden
        /// or locked fields are skipped and the chain falls back to Rcvd.
        /// </summary>
        private void MoveFocusTabBck(string activeBox)
        {
            switch (activeBox)
            {
                // From UTC, Shift+Tab wraps to the last writable exchange box.
                case "txtUTC":
                    if (this.txtRecInfo3.Visible && !this.txtRecInfo3.ReadOnly)
                        this.txtRecInfo3.Focus(_ctdata.ClearExchangeField);
                    else
                        if (this.txtRecInfo2.Visible && !this.txtRecInfo2.ReadOnly)
                        this.txtRecInfo2.Focus(_ctdata.ClearExchangeField);
                    else
                            if (this.txtRecInfo.Visible && !this.txtRecInfo.ReadOnly)
                        this.txtRecInfo.Focus(_ctdata.ClearExchangeField);
                    else
                    {
                        MoveFocusTabBckRcvd();
                    }
                    break;
                // From the callsign, post-contest mode goes to UTC. Otherwise it wraps to the last
                // writable exchange box, as from UTC.
                case "txtCallSign":
                    if (postContestMode)
                    {
                        this.txtUTC.Focus();
                    }
                    else
                        if (this.txtRecInfo3.Visible && !this.txtRecInfo3.ReadOnly)
                        this.txtRecInfo3.Focus(_ctdata.ClearExchangeField);
                    else
                            if (this.txtRecInfo2.Visible && !this.txtRecInfo2.ReadOnly)
                        this.txtRecInfo2.Focus(_ctdata.ClearExchangeField);
                    else
                                if (this.txtRecInfo.Visible && !this.txtRecInfo.ReadOnly)
                        this.txtRecInfo.Focus(_ctdata.ClearExchangeField);
                    else
                    {
                        MoveFocusTabBckRcvd();
                    }
                    break;
                case "txtSent":
                    this.txtCallSign.Focus();
                    break;
                case "txtNr":
                    if (this.txtSent.Visible)
                    {
                        txtSent.Focus();
                        this.txtSent.Select(1, 0);
                    }
                    else
                        this.txtCallSign.Focus();
                    break;
                // When the split RST is on and the caret is in the exchange part (index 4 or
                // more), Shift+Tab stays inside Rcvd. It remembers the exchange caret and moves to
                // column 1 of the RST part instead of leaving the box.
                case "txtRcvd":
                    if (_ctdata.SeparateRST &&
                        _ctdata.activeContest.cdata.field_rst_visible == true &&
                        txtRcvd.SelectionStart >= 4)
                    {

                        _lastRcvdExchCaretPosition = txtRcvd.SelectionStart;
                        this.txtRcvd.Select(1, 0);
                    }
                    else
                    {
                        // Nr is skipped on the new-entry line in both directions, and Sent is used
                        // only when visible.
                        if (this.txtNr.Visible && ActiveNewLine == false)
                        {
                            this.txtNr.Focus();
                        }
                        else
                        {
                            if (this.txtSent.Visible)
                            {
                                txtSent.Focus();
                                this.txtSent.Select(1, 0);
                            }
                            else
                                this.txtCallSign.Focus();
                        }
                    }
                    break;
                case "txtRecInfo":
                    MoveFocusTabBckRcvd();
                    break;
                case "txtRecInfo2":
                    if (this.txtRecInfo.Visible && !this.txtRecInfo.ReadOnly)
                        this.txtRecInfo.Focus(_ctdata.ClearExchangeField);
                    else
                    {
                        MoveFocusTabBckRcvd();
                    }
                    break;
                case "txtRecInfo3":
                    if (this.txtRecInfo2.Visible && !this.txtRecInfo2.ReadOnly)
                        this.txtRecInfo2.Focus(_ctdata.ClearExchangeField);
                    else
                                if (this.txtRecInfo.Visible && !this.txtRecInfo.ReadOnly)
                        this.txtRecInfo.Focus(_ctdata.ClearExchangeField);
                    else
                    {
                        MoveFocusTabBckRcvd();
                    }
                    break;
            }
        }

        /// <summary>
        /// Enters Rcvd from a later field. With the split RST, the caret goes back to the
        /// remembered exchange position, or to the end of the text if none is stored. Otherwise the
        /// box is focused and, when the RST is shown and the text has at least two characters, the
        /// caret goes after the first character.
        /// </summary>
        private void MoveFocusTabBckRcvd()
        {
            if (_ctdata.SeparateRST &&
                _ctdata.activeContest.cdata.field_rst_visible == true)
            {

                if (_lastRcvdExchCaretPosition == -1)
                {
                    this.txtRcvd.LastCaretPosition = this.txtRcvd.Text.Length;
                }
                else
                {
                    this.txtRcvd.LastCaretPosition = _lastRcvdExchCaretPosition;

                }
                this.txtRcvd.Invalidate();

                this.txtRcvd.Focus(_ctdata.ClearExchangeField);
            }
            else
            {
                this.txtRcvd.Focus(_ctdata.ClearExchangeField);
                if (this.txtRcvd.Text.Length >= 2 &&
                    _ctdata.activeContest.cdata.field_rst_visible == true)
                {
                    this.txtRcvd.Select(1, 0);
                }
            }
        }

        /// <summary>
        /// Tab order: callsign, Sent, Nr, Rcvd, then the writable exchange boxes, then back to the
        /// callsign, or to UTC in post-contest mode.
        /// </summary>
        private void MoveFocusTabFwd(string activeBox)
        {
            switch (activeBox)
            {
                case "txtUTC":
                    this.txtCallSign.Focus();
                    break;
                case "txtCallSign":
                    if (this.txtSent.Visible)
                    {
                        txtSent.Focus();
                        if (this.txtSent.Text.Length >= 2) this.txtSent.Select(1, 0);
                    }
                    else
                        if (this.txtNr.Visible && ActiveNewLine == false)
                    {
                        this.txtNr.Focus();
                    }
                    else
                    {
                        // The clear flag passed to Rcvd can be true only when ClearExchangeField
                        // is set and either the caret is already past column 3 or the RST column
                        // is hidden. Landing in the RST part with the caret at 1 therefore never
                        // passes true.
                        this.txtRcvd.Focus(_ctdata.ClearExchangeField == true &&
                            (this.txtRcvd.SelectionStart > 3 ||
                             _ctdata.activeContest.cdata.field_rst_visible == false)
                        );
                        if (this.txtRcvd.Text.Length >= 2)
                            this.txtRcvd.Select(_ctdata.activeContest.cdata.field_rst_visible == true ? 1 : 0, 0);
                    }
                    break;
                case "txtSent":
                    if (this.txtNr.Visible && ActiveNewLine == false)
                    {
                        this.txtNr.Focus();
                    }
                    else
                    {
                        this.txtRcvd.Focus(_ctdata.ClearExchangeField == true &&
                            (this.txtRcvd.SelectionStart > 3 ||
                             _ctdata.activeContest.cdata.field_rst_visible == false));
                        if (this.txtRcvd.Text.Length >= 2)
                            this.txtRcvd.Select(_ctdata.activeContest.cdata.field_rst_visible == true ? 1 : 0, 0);
                    }
                    break;
                case "txtNr":
                    this.txtRcvd.Focus(_ctdata.ClearExchangeField == true &&
                        (this.txtRcvd.SelectionStart > 3 ||
                         _ctdata.activeContest.cdata.field_rst_visible == false));
                    if (this.txtRcvd.Text.Length >= 2)
                        this.txtRcvd.Select(_ctdata.activeContest.cdata.field_rst_visible == true ? 1 : 0, 0);
                    break;
                case "txtRcvd":
                    // With the split RST and the caret in the RST part (below 4), Tab stays in
                    // Rcvd and jumps to the exchange part, at the remembered caret or at the end
                    // of the text.
                    if (_ctdata.SeparateRST &&
                        _ctdata.activeContest.cdata.field_rst_visible == true &&
                        txtRcvd.SelectionStart < 4)
                    {
                        if (_lastRcvdExchCaretPosition == -1)
                        {
                            this.txtRcvd.LastCaretPosition = this.txtRcvd.Text.Length;
                        }
                        else
                        {
                            this.txtRcvd.LastCaretPosition = _lastRcvdExchCaretPosition;
                        }
                        this.txtRcvd.DoEnter();
                        this.txtRcvd.Invalidate();
                        this.txtRcvd.Focus(_ctdata.ClearExchangeField);
                    }
                    else
                    {
                        // After Rcvd, Tab goes to the first writable exchange box. With none, it
                        // wraps to UTC with the caret at index 4, before the last minute digit of
                        // "HH:MM", in post-contest mode, or to the callsign otherwise.
                        if (this.txtRecInfo.Visible && !this.txtRecInfo.ReadOnly)
                        {
                            this.txtRecInfo.Focus(_ctdata.ClearExchangeField);
                        }
                        else
                          if (this.txtRecInfo2.Visible && !this.txtRecInfo2.ReadOnly)
                            this.txtRecInfo2.Focus(_ctdata.ClearExchangeField);
                        else
                              if (this.txtRecInfo3.Visible && !this.txtRecInfo3.ReadOnly)
                            this.txtRecInfo3.Focus(_ctdata.ClearExchangeField);
                        else
                                if (postContestMode == true)
                        {
                            this.txtUTC.Focus();
                            this.txtUTC.Select(4, 0);
                        }
                        else
                        {
                            this.txtCallSign.Focus();
                        }
                    }
                    break;
                case "txtRecInfo":
                    if (this.txtRecInfo2.Visible && !this.txtRecInfo2.ReadOnly)
                    {
                        this.txtRecInfo2.Focus(_ctdata.ClearExchangeField);
                    }
                    else
                          if (this.txtRecInfo3.Visible && !this.txtRecInfo3.ReadOnly)
                        this.txtRecInfo3.Focus(_ctdata.ClearExchangeField);
                    else
                            if (postContestMode == true)
                    {
                        this.txtUTC.Focus();
                        this.txtUTC.Select(4, 0);
                    }
                    else
                    {
                        this.txtCallSign.Focus();
                    }
                    break;
                case "txtRecInfo2":
                    if (this.txtRecInfo3.Visible && !this.txtRecInfo3.ReadOnly)
                    {
                        this.txtRecInfo3.Focus(_ctdata.ClearExchangeField);
                    }
                    else
                    {
                        if (postContestMode == true)
                        {
                            this.txtUTC.Focus();
                            this.txtUTC.Select(4, 0);
                        }
                        else
                        {
                            this.txtCallSign.Focus();
                        }
                    }
                    break;
                case "txtRecInfo3":
                    if (postContestMode == true)
                    {
                        this.txtUTC.Focus();
                        this.txtUTC.Select(4, 0);
                    }
                    else
                    {
                        this.txtCallSign.Focus();
                    }
                    break;
            }
        }

        /// <summary>
        /// Space-driven move. MoveFocusBase picks the target, then the box runs DoEnter, is
        /// repainted and is focused. Rcvd and the RecInfo boxes receive
        /// ContestData.ClearExchangeField as the focus argument, and the callsign receives false.
        /// </summary>
        public void MoveFocus(string activeBox)
        {
            KTBox ktBox = MoveFocusBase(activeBox);
            if (ktBox != null)
            {
                bool doNotClearField = (ktBox == txtRcvd || ktBox == txtRecInfo || ktBox == txtRecInfo2 || ktBox == txtRecInfo3) ?
                    _ctdata.ClearExchangeField : false;
                ktBox.DoEnter();
                ktBox.Invalidate();
                ktBox.Focus(doNotClearField);
            }
        }

        /// <summary>
        /// Works out where Space would go but only records that box's name, without focusing or
        /// entering it. An empty name means no target was returned.
        /// </summary>
        public void MoveFocusSilent(string activeBox)
        {
            KTBox ktBox = MoveFocusBase(activeBox);
            if (ktBox != null)
            {
                this.FocusedControlName = ktBox.Name;
            }
            else
            {
                this.FocusedControlName = string.Empty;
            }
        }

        /// <summary>
        /// Returns the box Space should move to from the named box, or null. Null comes back when
        /// the branch already handled focus itself or the name is not listed. Space skips Sent and
        /// Nr: from the callsign or Sent it goes straight to Rcvd.
        /// </summary>
        private KTBox MoveFocusBase(string activeBox)
        {
            KTBox ktBox = null;
            switch (activeBox)
            {
                case "txtUTC":
                    ktBox = this.txtCallSign;
                    break;
                case "txtCallSign":
                // Both spellings of the callsign box name are accepted, because callers pass
                // either.
                case "txtCallsign":
                    // A stored Rcvd caret in the RST part (0 to 3) is moved to 4 when the RST is
                    // shown, so Space lands in the exchange part.
                    if (_ctdata.activeContest.cdata.field_rst_visible == true &&
                        txtRcvd.LastCaretPosition > -1 &&
                        txtRcvd.LastCaretPosition < 4)
                        txtRcvd.SetCaretPosition(4);
                    ktBox = this.txtRcvd;
                    break;

                case "txtSent":
                    if (_ctdata.activeContest.cdata.field_rst_visible == true &&
                        txtRcvd.LastCaretPosition > -1 &&
                        txtRcvd.LastCaretPosition < 4)
                        txtRcvd.SetCaretPosition(4);
                    ktBox = this.txtRcvd;
                    break;
                case "txtNr":
                    ktBox = this.txtRcvd;
                    break;
                // The split-RST case is handled completely here and returns null, so MoveFocus
                // adds no DoEnter or second focus.
                case "txtRcvd":
                    if (_ctdata.SeparateRST &&
                        _ctdata.activeContest.cdata.field_rst_visible == true &&
                        txtRcvd.SelectionStart < 4)
                    {
                        if (_lastRcvdExchCaretPosition == -1)
                        {
                            this.txtRcvd.LastCaretPosition = this.txtRcvd.Text.Length;
                        }
                        else
                        {
                            this.txtRcvd.LastCaretPosition = _lastRcvdExchCaretPosition;
                        }
                        this.txtRcvd.DoEnter();
                        this.txtRcvd.Invalidate();
                        this.txtRcvd.Focus(_ctdata.ClearExchangeField);
                    }
                    else
                    {
                        // From Rcvd, Space goes to the next writable exchange box and wraps to the
                        // callsign when none is writable.
                        if (this.txtRecInfo.Visible && !this.txtRecInfo.ReadOnly)
                        {
                            ktBox = this.txtRecInfo;
                        }
                        else
                        {
                            if (this.txtRecInfo2.Visible && !this.txtRecInfo2.ReadOnly)
                                this.txtRecInfo2.Focus(_ctdata.ClearExchangeField);
                            else if (this.txtRecInfo3.Visible && !this.txtRecInfo3.ReadOnly)
                                ktBox = this.txtRecInfo3;
                            else
                                ktBox = this.txtCallSign;

                        }
                    }
                    break;
                case "txtRecInfo":
                    if (this.txtRecInfo2.Visible && !this.txtRecInfo2.ReadOnly)
                    {
                        ktBox = this.txtRecInfo2;
                    }
                    else if (this.txtRecInfo3.Visible && !this.txtRecInfo3.ReadOnly)
                        ktBox = this.txtRecInfo3;
                    else
                        ktBox = this.txtCallSign;
                    break;
                case "txtRecInfo2":
                    if (this.txtRecInfo3.Visible && !this.txtRecInfo3.ReadOnly)
                    {
                        ktBox = this.txtRecInfo3;
                    }
                    else
                        ktBox = this.txtCallSign;
                    break;
                case "txtRecInfo3":
                    ktBox = this.txtCallSign;
                    break;
            }
            return ktBox;
        }

        /// <summary>
        /// Backward Space move. From UTC or the callsign it wraps to the last visible exchange box.
        /// These checks test only Visible, not ReadOnly as the Tab path does.
        /// </summary>
        public void MoveFocusBack(string activeBox)
        {
            switch (activeBox)
            {
                case "txtUTC":
                case "txtCallSign":
                case "txtCallsign":
                    if (this.txtRecInfo3.Visible)
                        this.txtRecInfo3.Focus(_ctdata.ClearExchangeField);
                    else if (this.txtRecInfo2.Visible)
                        this.txtRecInfo2.Focus(_ctdata.ClearExchangeField);
                    else if (this.txtRecInfo.Visible)
                        this.txtRecInfo.Focus(_ctdata.ClearExchangeField);
                    else
                    {
                        // With the RST shown, a stored caret in the RST part is pushed to 4. With
                        // it hidden, the caret starts at 0, so the box is always entered at the
                        // exchange.
                        if (_ctdata.activeContest.cdata.field_rst_visible == true)
                        {
                            if (txtRcvd.LastCaretPosition > -1 &&
                                txtRcvd.LastCaretPosition < 4)
                                txtRcvd.SetCaretPosition(4);
                        }
                        else
                        {
                            txtRcvd.SetCaretPosition(0);
                        }
                        this.txtRcvd.Focus(_ctdata.ClearExchangeField);
                    }
                    break;

                // Sent, Nr and Rcvd all step back straight to the callsign.
                case "txtSent":
                    this.txtCallSign.Focus();
                    break;
                case "txtNr":
                    this.txtCallSign.Focus();
                    break;
                case "txtRcvd":
                    this.txtCallSign.Focus();
                    break;
                case "txtRecInfo":
                    if (_ctdata.activeContest.cdata.field_rst_visible == true)
                    {
                        if (txtRcvd.LastCaretPosition > -1 &&
                            txtRcvd.LastCaretPosition < 4)
                            txtRcvd.SetCaretPosition(4);
                    }
                    else
                    {
                        txtRcvd.SetCaretPosition(0);
                    }
                    this.txtRcvd.Focus(_ctdata.ClearExchangeField);
                    break;
                // RecInfo2 goes back to RecInfo when visible, else into the exchange part of Rcvd.
                case "txtRecInfo2":
                    if (txtRecInfo.Visible)
                    {
                        this.txtRecInfo.Focus(_ctdata.ClearExchangeField);
                    }
                    else
                    {
                        if (_ctdata.activeContest.cdata.field_rst_visible == true)
                        {
                            if (txtRcvd.LastCaretPosition > -1 &&
                                txtRcvd.LastCaretPosition < 4)
                                txtRcvd.SetCaretPosition(4);
                        }
                        else
                        {
                            txtRcvd.SetCaretPosition(0);
                        }
                        this.txtRcvd.Focus(_ctdata.ClearExchangeField);
                    }
                    break;
                // RecInfo3 goes back to the nearest visible earlier exchange box, else into Rcvd's
                // exchange part.
                case "txtRecInfo3":
                    if (this.txtRecInfo2.Visible)
                        this.txtRecInfo2.Focus(_ctdata.ClearExchangeField);
                    else if (this.txtRecInfo.Visible)
                        this.txtRecInfo.Focus(_ctdata.ClearExchangeField);
                    else
                    {
                        if (_ctdata.activeContest.cdata.field_rst_visible == true)
                        {
                            if (txtRcvd.LastCaretPosition > -1 &&
                                txtRcvd.LastCaretPosition < 4)
                                txtRcvd.SetCaretPosition(4);
                        }
                        else
                        {
                            txtRcvd.SetCaretPosition(0);
                        }
                        this.txtRcvd.Focus(_ctdata.ClearExchangeField);
                    }
                    break;
            }
        }

        /// <summary>
        /// Space in the UTC box moves to the callsign and is not typed.
        /// </summary>
        private void txtUTC_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    this.MoveFocus(txtUTC.Name);
                    e.SuppressKeyPress = true;
                    break;
            }
        }

        /// <summary>
        /// Space, right Shift and Tab in the callsign box drive checks, focus moves, bandmap
        /// additions and lookups. Each handled key has its key press suppressed so the character
        /// never reaches the box.
        /// </summary>
        private void txtCallSign_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    // A grid typed into the callsign box can be moved into the grid exchange field
                    // when the contest enables callsign grid checking and Rcvd or RecInfo has a
                    // GRID type.
                    if (this._ctdata.activeContest.cdata.field_callsign_grid_check)
                    {
                        bool field_rcvd_grid_check = _ctdata.activeContest.cdata.field_rcvd_type.Contains("GRID");
                        bool field_recinfo_grid_check = _ctdata.activeContest.cdata.field_recinfo_type.Contains("GRID");
                        bool hasGridField = field_rcvd_grid_check || field_recinfo_grid_check;
                        if (hasGridField)
                        {
                            // A six-character Maidenhead locator such as "JN76WA" matches. It is
                            // accepted only if MaidenheadLocator.Distance from this station's grid
                            // returns less than 4000.
                            Regex checkGRID = new Regex("^[A-R][A-R][0-9][0-9][A-X][A-X]$");
                            if (checkGRID.IsMatch(txtCallSign.Text) &&
                                MaidenheadLocator.Distance(this._ctdata.dalHeader.GridSquare, txtCallSign.Text) < 4000)
                            {
                                // The Rcvd branch keeps the first four columns (the RST part),
                                // padding shorter text. With the RST hidden the box holds only
                                // the exchange.
                                if (field_rcvd_grid_check)
                                    this.txtRcvd.Text = (_ctdata.activeContest.cdata.field_rst_visible ? txtRcvd.Text.PadRight(4).Substring(0, 4) : "") + txtCallSign.Text;
                                else
                                    txtRecInfo.Text = txtCallSign.Text;
                                // After moving the grid, the callsign box is cleared and kept
                                // selected and a call check is requested. The break leaves the
                                // switch, so no focus move, bandmap add or lookup happens for this
                                // Space.
                                this.txtCallSign.Text = "";
                                this.txtCallSign.Select();
                                this.KeyCommandEvent("CHECK_CALL", this.Name, "txtCallSign");
                                e.SuppressKeyPress = true;
                                break;
                            }
                        }
                    }
                    // The normal Space path checks the call before moving focus to Rcvd.
                    this.KeyCommandEvent("CHECK_CALL", this.Name, "txtCallSign");
                    this.MoveFocus(txtCallSign.Name);
                    e.SuppressKeyPress = true;
                    // Adding to the bandmap needs the new-entry line, the main-form option and a
                    // non-empty callsign. The text is still present because moving focus does not
                    // clear it.
                    if (this.ActiveNewLine && _mainForm.bandmapAddWithSPACEBARToolStripMenuItem.Checked && txtCallSign.Text != string.Empty)
                    {
                        this.KeyCommandEvent("ADD_BANDMAP_NOCLEAR", this.Name, "txtCallSign");
                    }
                    // Lookup is broadcast only when the option is on and the stored callsign is
                    // non-empty on the new-entry line.
                    if (_mainForm.callsignOnSpaceOrTabToolStripMenuItem.Checked &&
                        this.ActiveNewLine && ActualQSO != null && ActualQSO.Callsign.Length > 0)
                    {
                        this._mainForm.handle_LookupInfoBroadcast(this.ActualQSO, "SpaceOrTab");
                    }
                    break;
            }
            // A Shift KeyDown counts only when GetAsyncKeyState reports the right Shift key. Any
            // nonzero return, down now or pressed since the last query, becomes true through
            // Convert.ToBoolean.
            if (e.Shift == true && e.KeyCode == Keys.ShiftKey
             && Convert.ToBoolean(GetAsyncKeyState(Keys.RShiftKey)))
            {
                // Right Shift acts only on an empty callsign on the new-entry line. With the
                // Space-add option it checks, adds the second-VFO spot without clearing and moves
                // on; otherwise it sends the plain second-VFO add.
                if (ActiveNewLine && txtCallSign.Text == string.Empty)
                {
                    e.SuppressKeyPress = true;
                    if (_mainForm.bandmapAddWithSPACEBARToolStripMenuItem.Checked)
                    {
                        this.KeyCommandEvent("CHECK_CALL", this.Name, "txtCallSign");
                        this.KeyCommandEvent("ADD_BANDMAP_2NDVFO_NOCLEAR", this.Name, "txtCallSign");
                        MoveFocus(txtCallSign.Name);
                    }
                    else
                        this.KeyCommandEvent("ADD_BANDMAP_2NDVFO", this.Name, "txtCallSign");
                }
            }
            // Ctrl+Tab switches the run/S&P mode, primary without Shift and secondary with Shift.
            // Plain Tab and Shift+Tab move focus and may trigger a lookup.
            if (e.KeyCode == Keys.Tab)
            {
                if (e.Control)
                {
                    if (e.Shift == false)
                        this.KeyCommandEvent("CHANGE_RUNSPMODE_PRIMARY", this.Name, "txtCallSign");
                    else
                        this.KeyCommandEvent("CHANGE_RUNSPMODE_SECONDARY", this.Name, "txtCallSign");
                    e.SuppressKeyPress = true;
                }
                else
                {
                    if (e.Shift == true)
                    {
                        this.MoveFocusTabBck(txtCallSign.Name);
                        e.SuppressKeyPress = true;
                    }
                    else
                    {
                        this.MoveFocusTabFwd(txtCallSign.Name);
                        e.SuppressKeyPress = true;
                    }
                    if (_mainForm.callsignOnSpaceOrTabToolStripMenuItem.Checked &&
                        this.ActiveNewLine && ActualQSO != null && ActualQSO.Callsign.Length > 0)
                    {
                        this._mainForm.handle_LookupInfoBroadcast(this.ActualQSO, "SpaceOrTab");
                    }
                }
            }
        }

        /// <summary>
        /// The user32 GetAsyncKeyState reads the live state of one key, which lets the right Shift
        /// key be told apart from the left.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(Keys vKey);

        /// <summary>
        /// Space in Sent moves to Rcvd first and then asks for a call check in the callsign box's
        /// name. Ctrl+Tab switches mode and plain Tab moves focus.
        /// </summary>
        private void txtSent_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    this.MoveFocus(txtSent.Name);
                    this.KeyCommandEvent("CHECK_CALL", this.Name, "txtCallSign");
                    e.SuppressKeyPress = true;
                    break;
            }
            if (e.KeyCode == Keys.Tab && e.Control)
            {
                if (e.Shift == false)
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_PRIMARY", this.Name, txtSent.Name);
                else
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_SECONDARY", this.Name, txtSent.Name);
                e.SuppressKeyPress = true;
            }
            else
            {
                if (e.Shift == true && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabBck(txtSent.Name);
                    e.SuppressKeyPress = true;
                }
                if (e.Shift == false && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabFwd(txtSent.Name);
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// Same key handling as Sent: Space moves on and triggers the call check, Ctrl+Tab switches
        /// mode, and Tab moves focus.
        /// </summary>
        private void txtNr_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    this.MoveFocus(txtNr.Name);
                    this.KeyCommandEvent("CHECK_CALL", this.Name, "txtCallSign");
                    e.SuppressKeyPress = true;
                    break;
            }
            if (e.KeyCode == Keys.Tab && e.Control)
            {
                if (e.Shift == false)
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_PRIMARY", this.Name, txtNr.Name);
                else
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_SECONDARY", this.Name, txtNr.Name);
                e.SuppressKeyPress = true;
            }
            else
            {
                if (e.Shift == true && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabBck(txtNr.Name);
                    e.SuppressKeyPress = true;
                }
                if (e.Shift == false && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabFwd(txtNr.Name);
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// Key handling for Rcvd. When ContestData.SeparateRST is set and the RST is shown, the box
        /// behaves as two parts: positions 0 to 3 for the RST and 4 onward for the exchange, with
        /// caret position 3 as the stop between them. Suppressing a key press here also marks the
        /// key as handled, so arrows and editing keys suppressed below do nothing in the box.
        /// </summary>
        private void txtRcvd_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    // On Space, a grid typed after the RST is split off into RecInfo. The pattern
                    // is not anchored, so any six-character grid inside the text moves the whole
                    // remainder. "599 JN76WA" leaves "599 " in Rcvd, caret at 4, and puts "JN76WA"
                    // in RecInfo; focus stays in Rcvd. A call check is raised in every case.
                    if (_ctdata.activeContest.cdata.field_rcvd_grid_check && this.txtRecInfo.Visible &&
                        this.txtRcvd.Text.Length > 4)
                    {
                        string strGrid = this.txtRcvd.Text.Substring(4);
                        if (Regex.IsMatch(strGrid, @"[A-R]{2}[0-9]{2}[A-X]{2}"))
                        {
                            this.txtRecInfo.Text = strGrid;
                            this.txtRcvd.Text = this.txtRcvd.Text.Substring(0, 4);
                            this.txtRcvd.Select(4, 0);
                        }
                        else
                        {
                            MoveFocus(txtRcvd.Name);
                        }
                    }
                    else
                    {
                        this.MoveFocus(txtRcvd.Name);
                    }
                    this.KeyCommandEvent("CHECK_CALL", this.Name, "txtRcvd");
                    e.SuppressKeyPress = true;
                    break;
                // Left never steps from 4 back into column 3. Ctrl+Left jumps to the start of
                // whichever part the caret is in.
                case Keys.Left:
                    if (_ctdata.SeparateRST && _ctdata.activeContest.cdata.field_rst_visible == true &&
                        e.Alt == false && e.Shift == false)
                    {
                        if (e.Control)
                        {
                            if (this.txtRcvd.SelectionStart > 3)
                            {
                                this.txtRcvd.Select(4, 0);
                                e.SuppressKeyPress = true;
                            }
                            else
                            {
                                this.txtRcvd.Select(0, 0);
                                e.SuppressKeyPress = true;
                            }
                        }
                        else
                        {
                            if (this.txtRcvd.SelectionStart == 4)
                            {
                                e.SuppressKeyPress = true;
                            }
                        }
                    }
                    break;
                // Right never steps from 3 into the exchange. Ctrl+Right from the RST part goes to
                // column 3, or to the end of shorter text.
                case Keys.Right:
                    if (_ctdata.SeparateRST && _ctdata.activeContest.cdata.field_rst_visible == true &&
                        e.Alt == false && e.Shift == false)
                    {
                        if (e.Control)
                        {
                            if (this.txtRcvd.SelectionStart <= 3)
                            {
                                this.txtRcvd.Select(Math.Min(this.txtRcvd.Text.Length, 3), 0);
                                e.SuppressKeyPress = true;
                            }
                        }
                        else
                        {
                            if (this.txtRcvd.SelectionStart == 3)
                            {
                                e.SuppressKeyPress = true;
                            }
                        }
                    }
                    break;
                // Home from the exchange part goes to index 4, the start of the exchange, not to
                // the start of the box.
                case Keys.Home:
                    if (_ctdata.SeparateRST && _ctdata.activeContest.cdata.field_rst_visible == true &&
                        e.Alt == false && e.Shift == false && e.Control == false)
                    {
                        if (this.txtRcvd.SelectionStart > 3)
                        {
                            this.txtRcvd.Select(4, 0);
                            e.SuppressKeyPress = true;
                        }
                    }
                    break;
                // End from the RST part stops at column 3, or at the end of shorter text, instead
                // of running into the exchange.
                case Keys.End:
                    if (_ctdata.SeparateRST && _ctdata.activeContest.cdata.field_rst_visible == true &&
                        e.Alt == false && e.Shift == false && e.Control == false)
                    {
                        if (this.txtRcvd.SelectionStart <= 3)
                        {
                            this.txtRcvd.Select(Math.Min(this.txtRcvd.Text.Length, 3), 0);
                            e.SuppressKeyPress = true;
                        }
                    }
                    break;
                // Backspace is blocked at 4 and at 0, so it can neither cross into the RST part
                // nor act at the start. Inside the RST part the text is rebuilt from the part
                // before the caret, a slice after it and the text from index 4 on, and the caret
                // steps one left.
                case Keys.Back:
                    if (_ctdata.SeparateRST && _ctdata.activeContest.cdata.field_rst_visible == true &&
                        e.Alt == false && e.Shift == false && e.Control == false)
                    {
                        if (txtRcvd.SelectionStart == 4 || txtRcvd.SelectionStart == 0)
                        {
                            e.SuppressKeyPress = true;
                        }
                        else if (txtRcvd.SelectionStart < 4)
                        {
                            int currentPos = txtRcvd.SelectionStart;
                            string wholeText = txtRcvd.Text;
                            string sufText = wholeText.Length > 4 ? wholeText.Substring(4, wholeText.Length - 4) : "";
                            string pomText = wholeText.Substring(0, currentPos - 1) +
                                             (wholeText + "    ").Substring(currentPos, 5 - currentPos);
                            txtRcvd.Text = pomText + sufText;
                            txtRcvd.Select(currentPos - 1, 0);
                            e.SuppressKeyPress = true;
                        }
                    }
                    break;
                // Delete is blocked at column 3. Inside the RST part it rebuilds the text like
                // Backspace, keeping the caret where it was.
                case Keys.Delete:
                    if (_ctdata.SeparateRST && _ctdata.activeContest.cdata.field_rst_visible == true &&
                        e.Alt == false && e.Shift == false && e.Control == false)
                    {
                        if (txtRcvd.SelectionStart == 3)
                        {
                            e.SuppressKeyPress = true;
                        }
                        else if (txtRcvd.SelectionStart < 4)
                        {
                            int currentPos = txtRcvd.SelectionStart;
                            string wholeText = txtRcvd.Text;
                            string sufText = wholeText.Length > 4 ? wholeText.Substring(4, wholeText.Length - 4) : "";
                            string pomText = wholeText.Substring(0, currentPos) +
                                             (wholeText + "     ").Substring(currentPos + 1, 4 - currentPos);
                            txtRcvd.Text = pomText + sufText;
                            txtRcvd.Select(currentPos, 0);
                            e.SuppressKeyPress = true;
                        }
                    }
                    break;
                // In split mode any other key pressed with the caret at column 3 is not typed, so
                // nothing is entered between the two parts.
                default:
                    if (_ctdata.SeparateRST &&
                        _ctdata.activeContest.cdata.field_rst_visible == true &&
                        txtRcvd.SelectionStart == 3)
                    {
                        e.SuppressKeyPress = true;
                    }
                    break;
            }
            // Tab handling runs after the switch for every key, with the same mode-switch and
            // focus rules as the other boxes.
            if (e.KeyCode == Keys.Tab && e.Control)
            {
                if (e.Shift == false)
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_PRIMARY", this.Name, txtRcvd.Name);
                else
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_SECONDARY", this.Name, txtRcvd.Name);
                e.SuppressKeyPress = true;
            }
            else
            {
                if (e.Shift == true && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabBck(txtRcvd.Name);
                    e.SuppressKeyPress = true;
                }
                if (e.Shift == false && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabFwd(txtRcvd.Name);
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// RecInfo: Space moves on and raises a call check for this box, Ctrl+Tab switches mode,
        /// and Tab or Shift+Tab moves focus.
        /// </summary>
        private void txtRecInfo_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    this.MoveFocus(txtRecInfo.Name);
                    this.KeyCommandEvent("CHECK_CALL", this.Name, "txtRecInfo");
                    e.SuppressKeyPress = true;
                    break;
            }
            if (e.KeyCode == Keys.Tab && e.Control)
            {
                if (e.Shift == false)
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_PRIMARY", this.Name, txtRecInfo.Name);
                else
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_SECONDARY", this.Name, txtRecInfo.Name);
                e.SuppressKeyPress = true;
            }
            else
            {
                if (e.Shift == true && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabBck(txtRecInfo.Name);
                    e.SuppressKeyPress = true;
                }
                if (e.Shift == false && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabFwd(txtRecInfo.Name);
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// RecInfo2 uses the same Space, Ctrl+Tab and Tab rules, naming itself in the call check.
        /// </summary>
        private void txtRecInfo2_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    this.MoveFocus(txtRecInfo2.Name);
                    this.KeyCommandEvent("CHECK_CALL", this.Name, "txtRecInfo2");
                    e.SuppressKeyPress = true;
                    break;
            }
            if (e.KeyCode == Keys.Tab && e.Control)
            {
                if (e.Shift == false)
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_PRIMARY", this.Name, txtRecInfo2.Name);
                else
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_SECONDARY", this.Name, txtRecInfo2.Name);
                e.SuppressKeyPress = true;
            }
            else
            {
                if (e.Shift == true && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabBck(txtRecInfo2.Name);
                    e.SuppressKeyPress = true;
                }
                if (e.Shift == false && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabFwd(txtRecInfo2.Name);
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// RecInfo3 uses the same Space, Ctrl+Tab and Tab rules, naming itself in the call check.
        /// </summary>
        private void txtRecInfo3_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Space:
                    this.MoveFocus(txtRecInfo3.Name);
                    this.KeyCommandEvent("CHECK_CALL", this.Name, "txtRecInfo3");
                    e.SuppressKeyPress = true;
                    break;
            }
            if (e.KeyCode == Keys.Tab && e.Control)
            {
                if (e.Shift == false)
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_PRIMARY", this.Name, txtRecInfo3.Name);
                else
                    this.KeyCommandEvent("CHANGE_RUNSPMODE_SECONDARY", this.Name, txtRecInfo3.Name);
                e.SuppressKeyPress = true;
            }
            else
            {
                if (e.Shift == true && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabBck(txtRecInfo3.Name);
                    e.SuppressKeyPress = true;
                }
                if (e.Shift == false && e.KeyCode == Keys.Tab)
                {
                    this.MoveFocusTabFwd(txtRecInfo3.Name);
                    e.SuppressKeyPress = true;
                }

            }
        }

        /// <summary>
        /// The masked UTC box is handled at PreviewKeyDown. Marking Tab as an input key keeps the
        /// form from using it for its own focus change, and the row's Tab order applies instead.
        /// </summary>
        private void txtUTC_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Shift == true && e.KeyCode == Keys.Tab)
            {
                this.MoveFocusTabBck(txtUTC.Name);
                e.IsInputKey = true;
            }
            if (e.Shift == false && e.KeyCode == Keys.Tab)
            {
                this.MoveFocusTabFwd(txtUTC.Name);
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Runs on each scheduler minute while the clock is enabled and stamps the displayed QSO
        /// with the current UTC. It reads ActualQSO without a null check.
        /// </summary>
        private void timerUTC_Tick()
        {
            this.ActualQSO.QSOTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Keeps the RST and exchange columns of Rcvd apart while typing, stores the text in the
        /// QSO and raises ExchangeChangedEvent. Text written by the code itself (_skipEvent)
        /// returns before any of this.
        /// </summary>
        private void txtRcvd_TextChanged(object sender, EventArgs e)
        {
            if (_activeNewLine == false && _skipEvent == false)
                dataChanged = true;
            if (_skipEvent == true) return;
            int s = txtRcvd.SelectionStart;
            try
            {
                if (null == ActualQSO)
                    return;

                // With the RST shown, characters that spill past the default RST length into the
                // RST slack are moved to index 4. With defaultRST "59", typing "1" after "59"
                // gives "591", which becomes "59  1".
                if (_ctdata.activeContest.cdata.field_rst_visible)
                {
                    if (txtRcvd.Text.Trim().Length > ActualQSO.defaultRST.Length)
                    {
                        string press;
                        string txtTXT = txtRcvd.Text;
                        if (txtTXT.Length < 4)
                        {
                            txtTXT = txtTXT + new string(' ', 4 - txtTXT.Length);
                        }
                        // The reformat runs only when the slack columns contain something other
                        // than spaces. A plain default like "599 " is left alone.
                        if (txtTXT.Substring(ActualQSO.defaultRST.Length, 4 - ActualQSO.defaultRST.Length).Replace(" ", "") != string.Empty)
                        {
                            press = new string(' ', 4 - ActualQSO.defaultRST.Length);
                            txtRcvd.Text = txtTXT.Substring(0, ActualQSO.defaultRST.Length) + press +
                                                        txtTXT.Substring(ActualQSO.defaultRST.Length).Replace(" ", "");
                            // In the "591" example the caret was at 3 and that column is now a
                            // space, so it jumps to 5, just after the moved "1". A caret at
                            // exactly 4 is moved one right to follow the inserted gap.
                            if (s < 4 && txtRcvd.Text.Substring(s, 1) == " ")
                            {
                                txtRcvd.Select(5, 0);
                            }
                            else
                            {
                                if (s == 4)
                                    s++;
                                txtRcvd.Select(s, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errMsg = ex.Message;
            }
            // The stored Rcvd always carries the RST prefix. With the RST hidden, the box text is
            // appended to the padded defaultRST, so "001" with "59" is stored as "59  001".
            if (ActualQSO != null)
            {
                if (_ctdata.activeContest.cdata.field_rst_visible)
                    ActualQSO.ChangeSilent("Rcvd", txtRcvd.Text);
                else
                    ActualQSO.ChangeSilent("Rcvd", ActualQSO.defaultRST + new string(' ', 4 - ActualQSO.defaultRST.Length) + txtRcvd.Text);
            }
            if (!SkipExchangeEvent)
                this.ExchangeChangedEvent?.Invoke(this, "Rcvd");
        }

        private delegate void RefreshSCDataDelegate(string property);

        /// <summary>
        /// Repaints row fields from the displayed QSO, one property at a time or all of them for
        /// "ALL". Calls from other threads are marshalled through lbBand. Only "ALL" sets
        /// _skipEvent. For the single-property cases the box TextChanged handlers still run and
        /// write the same value back through ChangeSilent.
        /// </summary>
        public void refresh_screen_data(string property)
        {
            if (lbBand.InvokeRequired)
            {
                RefreshSCDataDelegate d = new RefreshSCDataDelegate(refresh_screen_data);
                lbBand.Invoke(d, new object[] { property });
            }
            else
            {
                switch (property)
                {
                    case "ALL":
                        {
                            _skipEvent = true;

                            string idqso = ActualQSO.IDQSO.ToString();
                            // A serial longer than QSODigits keeps its last QSODigits - 1 digits
                            // behind a "+". With QSODigits 5, serial 123456 shows as "+3456".
                            lbIDQSO.Text = idqso.Length > _ctdata.QSODigits ? "+" + idqso.Substring(idqso.Length - (_ctdata.QSODigits - 1)) : idqso;
                            // Frequency is blank for a row without a serial (IDQSO 0 or less) or
                            // with a zero frequency.
                            lbFreq.Text = ActualQSO.IDQSO <= 0 || ActualQSO.Frequency_kHz == 0.0M ? "" :
                                                  ActualQSO.Frequency_kHz.ToString("0.0", CultureInfo.GetCultureInfo("en-US"));
                            lbPeriod.Text = ActualQSO.Period.ToString();
                            // The "u" format yields "yyyy-MM-dd HH:mm:ssZ", so the first ten
                            // characters are the date.
                            string formatdate = ActualQSO.QSOTime.ToString("u");
                            lbDate.Text = formatdate.Substring(0, 10);
                            lbBand.Text = ActualQSO.Band;
                            lbMode.Text = ActualQSO.Mode;

                            string formatutc = ActualQSO.QSOTime.ToString("HHmm");
                            txtUTC.Text = formatutc.Substring(0, 2) + ":" + formatutc.Substring(2, 2);

                            // An XQSO callsign is shown in parentheses; txtCallSign_TextChanged
                            // strips them again before storing.
                            txtCallSign.Text = ActualQSO.XQSO ? '(' + ActualQSO.Callsign + ')' : ActualQSO.Callsign;

                            txtSent.Text = ActualQSO.Sent;
                            txtNr.Text = ActualQSO.Nr.ToString("000");
                            if (_ctdata.activeContest.cdata.field_rst_visible)
                                txtRcvd.Text = ActualQSO.Rcvd;
                            else
                                txtRcvd.Text = ActualQSO.Rcvd4;
                            txtRecInfo.Text = ActualQSO.RecInfo;
                            txtRecInfo2.Text = ActualQSO.RecInfo2;
                            txtRecInfo3.Text = ActualQSO.RecInfo3;
                            lbPts.Text = ActualQSO.Points.ToString();
                            // A broken band-change rule replaces the multiplier text with "!!!!".
                            lbMult.Text = ActualQSO.BCRuleBroken ? "!!!!" : ActualQSO.Mult;
                            lbAz.Text = ActualQSO.Az;
                            lbStn.Text = ActualQSO.Stn;
                            lbOperator.Text = ActualQSO.Operator;
                            txtNr.ForeColor = ActualQSO.NumberReserved ? ReservedNumberColor : RegularNumberColor;
                            // A full reload means the screen matches the QSO again, so pending
                            // edits are forgotten.
                            dataChanged = false;
                            _skipEvent = false;
                        }
                        break;
                    case "IDQSO":
                        {
                            string idqso = ActualQSO.IDQSO.ToString();
                            lbIDQSO.Text = idqso.Length > _ctdata.QSODigits ? "+" + idqso.Substring(idqso.Length - (_ctdata.QSODigits - 1)) : idqso;
                        }
                        break;
                    case "FREQ":
                        lbFreq.Text = ActualQSO.Frequency_kHz.ToString("0.0", CultureInfo.GetCultureInfo("en-US"));
                        break;
                    // On the new-entry line, changing the period, band or mode also renumbers the
                    // QSO. Each case mixes the QSO's own values with ContestData's active period
                    // or mode as written.
                    case "Period":
                        lbPeriod.Text = ActualQSO.Period.ToString();
                        if (this._activeNewLine)
                            ActualQSO.Nr = _ctdata.GetActiveQSONumber(ActualQSO.Period, ActualQSO.Band, _ctdata.ActiveR12Mode, ActualQSO.RadioNumber);
                        break;
                    case "Band":
                        lbBand.Text = ActualQSO.Band;
                        if (_activeNewLine)
                            ActualQSO.Nr = _ctdata.GetActiveQSONumber(_ctdata.ActivePeriod, ActualQSO.Band, _ctdata.ActiveR12Mode, ActualQSO.RadioNumber);
                        break;
                    case "Mode":
                        lbMode.Text = ActualQSO.Mode;
                        if (_activeNewLine)
                            ActualQSO.Nr = _ctdata.GetActiveQSONumber(_ctdata.ActivePeriod, ActualQSO.Band, ActualQSO.Mode, ActualQSO.RadioNumber);
                        break;
                    // Characters 11 to 15 of the "u" string are "HH:mm", which fits the box's
                    // "00:00" mask.
                    case "QSOTime":
                        string format = ActualQSO.QSOTime.ToString("u");
                        lbDate.Text = format.Substring(0, 10);
                        txtUTC.Text = format.Substring(11, 5);
                        break;
                    case "Callsign":
                        txtCallSign.Text = ActualQSO.Callsign; break;
                    case "Sent":
                        txtSent.Text = ActualQSO.Sent; break;
                    case "Nr":
                        txtNr.Text = ActualQSO.Nr.ToString("000"); break;
                    case "NumberReserved":
                        txtNr.ForeColor = ActualQSO.NumberReserved ? ReservedNumberColor : RegularNumberColor; break;
                    case "Rcvd":
                        if (_ctdata.activeContest.cdata.field_rst_visible)
                            txtRcvd.Text = ActualQSO.Rcvd;
                        else txtRcvd.Text = ActualQSO.Rcvd4;
                        break;
                    case "RecInfo":
                        txtRecInfo.Text = ActualQSO.RecInfo; break;
                    case "RecInfo2":
                        txtRecInfo2.Text = ActualQSO.RecInfo2; break;
                    case "RecInfo3":
                        txtRecInfo3.Text = ActualQSO.RecInfo3; break;
                    case "Points":
                        lbPts.Text = ActualQSO.Points.ToString(); break;
                    case "Mult":
                        lbMult.Text = ActualQSO.BCRuleBroken ? "!!!!" : ActualQSO.Mult; break;
                    case "Az":
                        lbAz.Text = ActualQSO.Az; break;
                    case "Stn":
                        lbStn.Text = ActualQSO.Stn; break;
                    case "Operator":
                        lbOperator.Text = ActualQSO.Operator; break;
                }
            }
        }
        /// <summary>
        /// Steps the displayed QSO's period, band or mode through ContestData. On the new-entry
        /// line the new value becomes ContestData's active value for the focused radio. On a logged
        /// line it marks the row as edited instead.
        /// </summary>
        public void line_command(string command, object parameter)
        {
            switch (command)
            {
                case "PERIOD_DOWN":
                    ActualQSO.Period = _ctdata.requestNewPeriod(ActualQSO.Period, "-");
                    if (_activeNewLine)
                    {
                        _ctdata.ActivePeriod = ActualQSO.Period;
                    }
                    else dataChanged = true;
                    break;
                case "PERIOD_UP":
                    ActualQSO.Period = _ctdata.requestNewPeriod(ActualQSO.Period, "+");
                    if (_activeNewLine)
                    {
                        _ctdata.ActivePeriod = ActualQSO.Period;
                    }
                    else dataChanged = true;
                    break;
                case "BAND_DOWN":
                    ActualQSO.Band = _ctdata.requestNewBand(ActualQSO.Band, "-");
                    if (_activeNewLine)
                    {
                        if (_ctdata.FocusedRadio == 1)
                            _ctdata.ActiveR1Band = ActualQSO.Band;
                        else
                            _ctdata.ActiveR2Band = ActualQSO.Band;
                    }
                    else
                    {
                        // On a logged line the frequency is replaced with the band's default when
                        // it is zero or belongs to another band, so band and frequency stay
                        // consistent.
                        if (this.ActualQSO.Frequency_kHz == 0M || _ctdata.activeContest.GetBandFromFreq(ActualQSO.Frequency_kHz) != ActualQSO.Band)
                            ActualQSO.Frequency_kHz = _ctdata.activeContest.GetFreqFromBand(ActualQSO.Band);
                        dataChanged = true;
                    }
                    break;
                case "BAND_UP":
                    ActualQSO.Band = _ctdata.requestNewBand(ActualQSO.Band, "+");
                    if (_activeNewLine)
                    {
                        if (_ctdata.FocusedRadio == 1)
                            _ctdata.ActiveR1Band = ActualQSO.Band;
                        else
                            _ctdata.ActiveR2Band = ActualQSO.Band;
                    }
                    else
                    {
                        if (this.ActualQSO.Frequency_kHz == 0M || _ctdata.activeContest.GetBandFromFreq(ActualQSO.Frequency_kHz) != ActualQSO.Band)
                            ActualQSO.Frequency_kHz = _ctdata.activeContest.GetFreqFromBand(ActualQSO.Band);
                        dataChanged = true;
                    }
                    break;
                case "MODE_DOWN":
                    string oldmode = ActualQSO.Mode;
                    ActualQSO.Mode = _ctdata.requestNewMode(oldmode, "-");
                    if (_activeNewLine)
                    {
                        if (_ctdata.FocusedRadio == 1)
                            _ctdata.ActiveR1Mode = ActualQSO.Mode;
                        else
                            _ctdata.ActiveR2Mode = ActualQSO.Mode;
                    }
                    else dataChanged = true;
                    break;
                case "MODE_UP":
                    ActualQSO.Mode = _ctdata.requestNewMode(ActualQSO.Mode, "+");
                    if (_activeNewLine)
                    {
                        if (_ctdata.FocusedRadio == 1)
                            _ctdata.ActiveR1Mode = ActualQSO.Mode;
                        else
                            _ctdata.ActiveR2Mode = ActualQSO.Mode;
                    }
                    else dataChanged = true;
                    break;
            }
        }

        /// <summary>
        /// Blanks every field under _skipEvent so no QSO is written and no dataChanged flag is set.
        /// The number colour goes back to regular and dataChanged is cleared.
        /// </summary>
        public void ClearFields()
        {
            _skipEvent = true;
            txtUTC.Text = "";
            txtCallSign.Text = "";
            txtSent.Text = "";
            txtNr.Text = "";
            txtRcvd.Text = "";
            txtRecInfo.Text = "";
            txtRecInfo2.Text = "";
            txtRecInfo3.Text = "";
            lbIDQSO.Text = "";
            lbFreq.Text = "";
            lbPeriod.Text = "";
            lbDate.Text = "";
            lbBand.Text = "";
            lbMode.Text = "";
            lbPts.Text = "";
            lbMult.Text = "";
            lbAz.Text = "";
            lbStn.Text = "";
            lbOperator.Text = "";
            txtNr.ForeColor = RegularNumberColor;
            dataChanged = false;
            _skipEvent = false;
        }

        /// <summary>
        /// Stores callsign edits in the displayed QSO unless the text came from the code itself. It
        /// marks a logged row as edited and raises CallChangedEvent plus, when the option is on, an
        /// on-change lookup broadcast.
        /// </summary>
        private void txtCallSign_TextChanged(object sender, EventArgs e)
        {
            if (_skipEvent == false)
            {
                if (ActualQSO != null)
                {
                    if (ActualQSO.XQSO)
                    {
                        // For an XQSO the parentheses are stripped, put back around the text with
                        // the caret kept in place, and only the bare call is stored.
                        string pomText = txtCallSign.Text.Replace("(", "").Replace(")", "");
                        int pos = txtCallSign.SelectionStart;
                        txtCallSign.Text = '(' + pomText + ')';
                        txtCallSign.Select(pos, 0);

                        ActualQSO.ChangeSilent("Callsign", pomText);
                    }
                    else
                    {
                        ActualQSO.ChangeSilent("Callsign", txtCallSign.Text);
                    }
                }
                if (_activeNewLine == false)
                    dataChanged = true;
                if (this.CallChangedEvent != null)
                {
                    this.CallChangedEvent(ActualQSO.RadioNumber, txtCallSign.Text);
                    if (_mainForm.callsignWhenChangedToolStripMenuItem.Checked &&
                        this.ActiveNewLine && ActualQSO != null)
                    {
                        this._mainForm.handle_LookupInfoBroadcast(this.ActualQSO, "CallChanged");
                    }
                }
            }
        }

        /// <summary>
        /// Sent is stored as typed, and a logged row is marked edited.
        /// </summary>
        private void txtSent_TextChanged(object sender, EventArgs e)
        {
            if (ActualQSO != null && _skipEvent == false) ActualQSO.ChangeSilent("Sent", txtSent.Text);
            if (_activeNewLine == false && _skipEvent == false) dataChanged = true;
        }

        /// <summary>
        /// Only text that parses as a positive integer is stored, so "0", "" or "abc" leave the
        /// QSO's number unchanged. A logged row is still marked edited.
        /// </summary>
        private void txtNr_TextChanged(object sender, EventArgs e)
        {
            if (ActualQSO != null && _skipEvent == false)
            {
                if (int.TryParse(txtNr.Text, out int dbg))
                    if (dbg > 0)
                    {
                        this.ActualQSO.ChangeSilent("Nr", txtNr.Text);

                    }
            }
            if (_activeNewLine == false && _skipEvent == false) dataChanged = true;
        }

        /// <summary>
        /// RecInfo edits are stored and a logged row is marked edited. The exchange event fires
        /// even for code-written text, because only SkipExchangeEvent mutes it here.
        /// </summary>
        private void txtRecInfo_TextChanged(object sender, EventArgs e)
        {
            if (ActualQSO != null && _skipEvent == false) ActualQSO.ChangeSilent("RecInfo", txtRecInfo.Text);
            if (_activeNewLine == false && _skipEvent == false) dataChanged = true;
            if (!SkipExchangeEvent)
                this.ExchangeChangedEvent?.Invoke(this, "RecInfo");
        }

        /// <summary>
        /// Same as RecInfo for the second exchange box.
        /// </summary>
        private void txtRecInfo2_TextChanged(object sender, EventArgs e)
        {
            if (ActualQSO != null && _skipEvent == false) ActualQSO.ChangeSilent("RecInfo2", txtRecInfo2.Text);
            if (_activeNewLine == false && _skipEvent == false) dataChanged = true;
            if (!SkipExchangeEvent)
                this.ExchangeChangedEvent?.Invoke(this, "RecInfo2");
        }

        /// <summary>
        /// Same as RecInfo for the third exchange box.
        /// </summary>
        private void txtRecInfo3_TextChanged(object sender, EventArgs e)
        {
            if (ActualQSO != null && _skipEvent == false) ActualQSO.ChangeSilent("RecInfo3", txtRecInfo3.Text);
            if (_activeNewLine == false && _skipEvent == false) dataChanged = true;
            if (!SkipExchangeEvent)
                this.ExchangeChangedEvent?.Invoke(this, "RecInfo3");
        }

        /// <summary>
        /// The braces after the dataChanged line form a plain block, so the time parsing below runs
        /// whatever _skipEvent and _activeNewLine are.
        /// </summary>
        private void txtUTC_TextChanged(object sender, EventArgs e)
        {
            if (_activeNewLine == false && _skipEvent == false) dataChanged = true;
            {
                if (ActualQSO != null)
                {
                    DateTime oldTime = ActualQSO.QSOTime;
                    // The prompt character is a space, so any blank means the time is not fully
                    // typed. Only a complete five-character "HH:MM" is used.
                    if (!txtUTC.Text.Contains(" ") && txtUTC.Text.Length == 5)
                    {
                        string txtTime = txtUTC.Text;
                        int hh;
                        int.TryParse(txtTime.Substring(0, 2), out hh);
                        int mm;
                        int.TryParse(txtTime.Substring(3, 2), out mm);
                        // Out-of-range times such as "24:00" or "12:60" are ignored. A part that
                        // fails to parse counts as 0.
                        if (hh > 23 || mm > 59) return;
                        // Only post-contest mode writes a typed time. It keeps the old date and
                        // sets seconds to 0 as UTC, so "14:05" becomes 14:05:00 on the same day.
                        if (_postContestMode == true)
                            ActualQSO.ChangeSilent("QSOTime", new DateTime(oldTime.Year, oldTime.Month, oldTime.Day, hh, mm, 0, DateTimeKind.Utc));
                    }
                }
            }
        }
        /// <summary>
        /// Left clicks on the row background are swallowed. Right clicks are posted to the parent
        /// with their original parameters, so the parent handles the context action.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                case WM_LBUTTONUP:
                case WM_LBUTTONDBLCLK:
                    return;
                case WM_RBUTTONDOWN:
                case WM_RBUTTONUP:
                    // Requires a parent control. The message is queued, not sent, so it is handled
                    // after this call returns.
                    PostMessage(this.Parent.Handle, m.Msg, m.WParam, m.LParam);
                    return;

            }

            base.WndProc(ref m);
        }

        private delegate void SetBackgroundColorsCB(string bgcolor);

        /// <summary>
        /// Colours the row and every child control with the colour that panelQSO maps to the given
        /// type, marshalling to the UI thread when needed. Failures in the lookup are caught and
        /// leave the colours as they were.
        /// </summary>
        public void SetBackgroundColors(string bgcolor)
        {
            if (this != null)
            {
                if (this.InvokeRequired)
                {
                    SetBackgroundColorsCB d = new SetBackgroundColorsCB(SetBackgroundColors);
                    this.Invoke(d, new object[] { bgcolor });
                }
                else
                {
                    try
                    {
                        Color color = _mainForm.panelQSO.getColorByType(bgcolor);
                        this.BackColor = color;
                        foreach (Control item in Controls)
                        {
                            item.BackColor = color;
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Forwards the UTC box's commands unchanged.
        /// </summary>
        private void txtUTC_KeyCommandEvent(string command, string ucName, string ctrlName)
        {
            this.KeyCommandEvent(command, ucName, ctrlName);
        }

        /// <summary>
        /// Every key except Backspace (0x08) selects the next character when one exists, so typing
        /// overwrites Sent instead of inserting.
        /// </summary>
        private void txtSent_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)0x08 && this.txtSent.SelectionStart < this.txtSent.Text.Length)
                txtSent.SelectionLength = 1;
        }

        /// <summary>
        /// With the RST shown, typing in the first four columns overwrites the next character. With
        /// it hidden the limit is 0, so the exchange is always inserted.
        /// </summary>
        private void txtRcvd_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)0x08 && this.txtRcvd.SelectionStart < (_ctdata.activeContest.cdata.field_rst_visible ? 4 : 0)
             && this.txtRcvd.SelectionStart < this.txtRcvd.Text.Length)
                txtRcvd.SelectionLength = 1;
        }

        /// <summary>
        /// Records the callsign as the last active box and tells subscribers that it has focus.
        /// </summary>
        private void txtCallSign_Enter(object sender, EventArgs e)
        {
            this._lastActiveControl = ((Control)sender).Name;
            this.CallsignFocusedEvent?.Invoke(true);
        }

        /// <summary>
        /// The exchange boxes only record themselves as the last active box on Enter.
        /// </summary>
        private void txtRcvd_Enter(object sender, EventArgs e)
        {
            this._lastActiveControl = ((Control)sender).Name;
        }

        private void txtRecInfo_Enter(object sender, EventArgs e)
        {
            this._lastActiveControl = ((Control)sender).Name;
        }

        private void txtRecInfo2_Enter(object sender, EventArgs e)
        {
            this._lastActiveControl = ((Control)sender).Name;
        }

        private void txtRecInfo3_Enter(object sender, EventArgs e)
        {
            this._lastActiveControl = ((Control)sender).Name;
        }

        /// <summary>
        /// Returns the last entered box name, or "txtCallSign" when none has been entered yet.
        /// </summary>
        public string GetLastActiveControl()
        {
            return _lastActiveControl == string.Empty ? "txtCallSign" : _lastActiveControl;
        }

        /// <summary>
        /// Tells subscribers that the callsign box lost focus.
        /// </summary>
        private void txtCallSign_Leave(object sender, EventArgs e)
        {
            this.CallsignFocusedEvent?.Invoke(false);
        }

        /// <summary>
        /// Leaving Rcvd with the caret in the exchange part remembers that caret for the next jump
        /// back. Leaving from the RST part keeps the earlier value.
        /// </summary>
        private void txtRcvd_Leave(object sender, EventArgs e)
        {
            if (txtRcvd.SelectionStart >= 4)
            {
                _lastRcvdExchCaretPosition = txtRcvd.SelectionStart;
            }
        }

        /// <summary>
        /// Backing flag for timerUTCEnabled, matching whether timerUTC_Tick is subscribed to the
        /// scheduler.
        /// </summary>
        private bool _timerUTCEnabled = false;

        /// <summary>
        /// Applies the shift-secondary setting to the callsign, Rcvd and RecInfo boxes; Sent and Nr
        /// keep their own setting.
        /// </summary>
        public void SetShiftSecondaryValue(bool shiftVal)
        {
            this.txtCallSign.ShiftSecondary = shiftVal;
            this.txtRcvd.ShiftSecondary = shiftVal;
            this.txtRecInfo.ShiftSecondary = shiftVal;
            this.txtRecInfo2.ShiftSecondary = shiftVal;
            this.txtRecInfo3.ShiftSecondary = shiftVal;
        }

        /// <summary>
        /// Draws a 2-pixel solid frame around the row. The TX colour is used when that border is
        /// on; the RX colour is used only when the TX border is off.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (isBorderVisible)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, txBorderColor, 2, ButtonBorderStyle.Solid,
                txBorderColor, 2, ButtonBorderStyle.Solid, txBorderColor, 2, ButtonBorderStyle.Solid,
                txBorderColor, 2, ButtonBorderStyle.Solid);
            }
            else
            {
                if (isRXBorderVisible)
                {
                    ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, rxBorderColor, 2, ButtonBorderStyle.Solid,
                    rxBorderColor, 2, ButtonBorderStyle.Solid, rxBorderColor, 2, ButtonBorderStyle.Solid,
                    rxBorderColor, 2, ButtonBorderStyle.Solid);
                }
            }
        }
    }
}
