/*
 * Shows a character stream in a rich text box beside a pause button, and reacts to mouse clicks on
 * the words in that stream. Characters arrive one at a time through DisplayChar, which runs on the
 * UI thread and inserts at its own tracked index. It breaks lines by hand when word wrap is off,
 * colours each received word that tests as a callsign by running a dupe, points and multiplier
 * check, and then either keeps the view at the bottom or, in vertical-wrap mode, overwrites the
 * screen from the top behind divider lines. Resizing recomputes the lines-per-screen and
 * chars-per-line figures that the wrapping depends on. Left press pauses scrolling while the
 * button is held, and middle and right presses use double-click-length timers to tell a single
 * click from a long press.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using DXLog.net.Controls;

namespace DXLog.net.RTTY
{
    public partial class RTTYPanel : KPanel
    {
        private Color _streamBackgroundColor = SystemColors.Window;
        private IRTTYForm _rttyForm = null;
        private KRichTextBox _textBox;
        /// <summary>
        /// Index where the next character is inserted. It is kept apart from the text box selection
        /// because highlighting, divider drawing and user clicks all move that selection.
        /// </summary>
        private int _selectionStart = 0;
        private Button _pauseButton;
        /// <summary>
        /// Button width restored by SetupVerticalScroll; SetupVerticalWrap sets the width to 0.
        /// </summary>
        private int _pauseButtonWidth = 18;

        #region Click Handling
        private Point _leftDownLocation = Point.Empty;
        private Point _middleDownLocation = Point.Empty;
        private Point _rightDownLocation = Point.Empty;

        private Point _leftUpLocation = Point.Empty;
        private Point _middleUpLocation = Point.Empty;
        private Point _rightUpLocation = Point.Empty;

        private bool _leftIsDown = false;
        private bool _middleIsDown = false;
        private bool _rightIsDown = false;
        /// <summary>
        /// Set only when a left press caused the pause, so that the matching release resumes
        /// scrolling without undoing a pause made with the button.
        /// </summary>
        private bool _pausedFromMouseButtonDown = false;
        private bool _pausedScrolling = false;

        /// <summary>
        /// Each timer runs for the system double-click time; if its button is still held when it
        /// ticks, the press counts as a long press.
        /// </summary>
        private Timer _leftClickTimer;
        private Timer _middleClickTimer;
        private Timer _rightClickTimer;
        #endregion Click Handling

        /// <summary>
        /// Both are zero until the first resize computes them from the text box size and font.
        /// </summary>
        private int _charsPerLine = 0;
        private int _linesPerScreen = 0;
        private char _dividerChar = '_';
        /// <summary>
        /// A fixed run of 25 divider characters, used only to measure the average character width.
        /// </summary>
        private string _dividerTestString = null;
        private int _dividerTestStringLength = 25;
        /// <summary>
        /// A full line of divider characters, _charsPerLine long, rebuilt on each resize.
        /// </summary>
        private string _dividerString = null;
        private bool _verticalWrap = false;

        private const int WHEEL_DELTA = 120;
        /// <summary>
        /// Accumulates wheel deltas between scroll steps; reset to zero after each step.
        /// </summary>
        private double _wheelDelta = 0.0;

        #region Native Windows Methods
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int RegisterWindowMessage(string msg);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// WM_VSCROLL with these SB codes is sent to the text box to scroll it one line up, one
        /// line down or to the bottom.
        /// </summary>
        private const int WM_VSCROLL = 0x0115;
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;
        private const int SB_PAGEBOTTOM = 7;
        #endregion

        #region Test strings
        /// <summary>
        /// Sample stream of words and callsign-like tokens split by spaces, newlines and one
        /// carriage return, used by DisplayTestText.
        /// </summary>
        private string _testtext = "w2gd  BOB TIM 7  9a1a\nFRED  w4xyz      george-CA-2033 MA   TX 3 42 \n778 ve3zzz W0LSD    oa4dos      W0SD vk9xu\rK3MM KL9A 033 DAVE";
        #endregion Test strings

        /// <summary>
        /// Places the pause button on the left and the text box to its right, then wires font,
        /// mouse and wheel events. The sizes set here are placeholders, because
        /// RTTYPanel_Resize_handler lays both controls out again. The panel starts unpaused with a
        /// grey, blank button.
        /// </summary>
        private void InitializeComponent()
        {
            this._textBox = new DXLog.net.Controls.KRichTextBox();
            this._pauseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this._textBox.Anchor = AnchorStyles.None;
            this._textBox.BorderStyle = BorderStyle.None;
            this._textBox.CausesValidation = false;
            this._textBox.Cursor = Cursors.Arrow;
            this._textBox.DetectUrls = false;
            this._textBox.Location = new System.Drawing.Point(20, 0);
            this._textBox.MaxLength = 27483647;
            this._textBox.Name = "_textBox";
            this._textBox.ScrollBars = RichTextBoxScrollBars.Vertical;
            this._textBox.Size = new System.Drawing.Size(200, 100);
            this._textBox.TabIndex = 0;
            this._textBox.Text = "";
            this._textBox.FontChanged += new System.EventHandler(this.FontChangedHandler);
            this._textBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mouseDownHandler);
            this._textBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mouseUpHandler);
            this._textBox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.mouseWheelHandler);

            this._pauseButton.Location = new System.Drawing.Point(0, 0);
            this._pauseButton.Name = "_pauseButton";
            this._pauseButton.Size = new System.Drawing.Size(16, 100);
            this._pauseButton.TabIndex = 0;
            this._pauseButton.UseVisualStyleBackColor = true;

            this._pausedScrolling = false;
            this._pauseButton.BackColor = System.Drawing.Color.Gainsboro;
            this._pauseButton.Text = String.Empty;
            this._pauseButton.Click += new System.EventHandler(this.PauseButton_Click_handler);

            this.Controls.Add(this._pauseButton);
            this.Controls.Add(this._textBox);

            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Resize += new System.EventHandler(this.RTTYPanel_Resize_handler);

            this.ResumeLayout(false);
        }

        public IRTTYForm RTTYForm
        {
            get { return _rttyForm; }
        }

        public RichTextBox TextBox
        {
            get { return _textBox; }
        }

        public Boolean Paused
        {
            get { return _pausedScrolling; }
        }

        public Button PauseButton
        {
            get { return _pauseButton; }
        }

        /// <summary>
        /// Answers WM_SETCURSOR (0x20) with zero and skips default handling for it; every other
        /// message goes to the base.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x20) m.Result = IntPtr.Zero; // WM_SETCURSOR   
            else base.WndProc(ref m);
        }

        /// <summary>
        /// Besides painting the text box background, this colour is used as the selection
        /// background for every new character and divider, so it also affects later text.
        /// </summary>
        public Color StreamBackgroundColor
        {
            get { return _streamBackgroundColor; }
            set
            {
                _streamBackgroundColor = value;
                _textBox.BackColor = value;
            }
        }

        /// <summary>
        /// Changes only the flag; SetupVerticalWrap and SetupVerticalScroll also switch scroll
        /// bars, word wrap and button width.
        /// </summary>
        public Boolean VerticalWrap 
        { 
            get {return _verticalWrap;}
            set {_verticalWrap = value;}
        }
        
        /// <summary>
        /// InitializeComponent must run first, because the timers and later calls use the controls
        /// it creates. Line metrics stay at zero until a resize.
        /// </summary>
        public RTTYPanel(IRTTYForm form)
        {
            _rttyForm = form;
            InitializeComponent();

            InitializeButtonClickTimers();

            _textBox.Enabled = true;

            _dividerTestString = new String(_dividerChar, _dividerTestStringLength);
        }

        public void ScrollToBottom()
        {
            SendMessage(_textBox.Handle, WM_VSCROLL, (IntPtr)SB_PAGEBOTTOM, IntPtr.Zero);
        }

        /// <summary>
        /// Positive counts scroll up and negative counts scroll down, one message per line; for
        /// example 2 sends SB_LINEUP twice and -1 sends SB_LINEDOWN once.
        /// </summary>
        private void ScrollLines(int lines)
        {
            for (int i = 0; i < Math.Abs(lines); i++)
            {
                if (lines > 0)
                    SendMessage(_textBox.Handle, WM_VSCROLL, (IntPtr)SB_LINEUP, IntPtr.Zero);
                else
                    SendMessage(_textBox.Handle, WM_VSCROLL, (IntPtr)SB_LINEDOWN, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Each character goes through DisplayChar on its own, so each one is coloured, wrapped and
        /// checked separately.
        /// </summary>
        public void DisplayString(Color textColor, string str, Boolean isTX)
        {
            String testString = str;
            for (Int32 i = 0; i < testString.Length; i++)
            {
                char c = testString[i];
                DisplayChar(textColor, c, isTX);
            }
        }

        private delegate void DisplayCharCB(Color textColor, char ch, Boolean isTX);
        /// <summary>
        /// When called from another thread, Invoke runs this same method on the text box's thread
        /// with the same arguments and waits for it.
        /// </summary>
        public void DisplayChar(Color textColor, char ch, Boolean isTX)
        {
            if (_textBox.InvokeRequired)
            {
                DisplayCharCB d = new DisplayCharCB(DisplayChar);
                _textBox.Invoke(d, new object[] { textColor, ch, isTX });
            } else 
            {
                _textBox.SuspendLayout();
                
                // Restores the insertion point, because earlier highlighting or a user click may
                // have moved the selection.
                _textBox.SelectionStart = _selectionStart;
                
                // A received space or line break ends a word, so the word just before the
                // insertion point is checked as a callsign before the separator is added.
                // Transmitted text is never checked.
                if (!isTX && ((ch==' ') || (ch=='\n') || (ch=='\r') ))
                {
                    HandlePossibleCallsign(_selectionStart);
                }

                int curLine = _textBox.GetLineFromCharIndex(_textBox.SelectionStart);

                // Soft wrap when word wrap is off: a space becomes a newline once the line is
                // longer than three quarters of _charsPerLine. For example, with 80 chars per line
                // a 61-character line gets a newline instead of a space, because 61 > 60.
                if (!_textBox.WordWrap && ch == ' ' && curLine < _textBox.Lines.Length && (_textBox.Lines[curLine].Length > 0.75 * _charsPerLine))
                {
                    ch = '\n';
                }

                _textBox.SelectionLength = 0;
                _textBox.SelectionBackColor = _streamBackgroundColor;
                _textBox.SelectionColor = textColor;

                // Replacing a zero-length selection inserts the character with the colours set
                // just above.
                _textBox.SelectedText = ch.ToString();

                _selectionStart++;
                _textBox.SelectionStart = _selectionStart;

                // Hard wrap: if the line has now reached _charsPerLine, an extra newline is
                // inserted. ch becomes '\n' so that the vertical-wrap step below also runs for
                // this break.
                if (!_textBox.WordWrap && ch != '\n' && ch != '\r' && _textBox.Lines[curLine].Length >= _charsPerLine)
                {
                    ch = '\n';
                    _textBox.SelectionLength = 0;
                    _textBox.SelectedText = "\n";
                    _selectionStart++;
                    _textBox.SelectionStart = _selectionStart;
                }

                if (_verticalWrap && ( ch=='\n' || ch=='\r' ))
                {
                    HandleVerticalWrap();
                }

                // Auto-scroll happens only in scroll mode and only while not paused.
                if (!_pausedScrolling && !_verticalWrap)
                {
                    ScrollToBottom();
                }

                _textBox.ResumeLayout();

            }
        }

        private void HandleVerticalWrap()
        {
            int curLine = _textBox.GetLineFromCharIndex(_textBox.SelectionStart);
            if (curLine >= _linesPerScreen)
            {
                // start a screen of new data
                while (DeleteLine(curLine)) ;
                _textBox.SelectionStart = _selectionStart = 0;
                _textBox.SelectionLength = _textBox.Lines[0].Length;
                _textBox.SelectedText = String.Empty;
                curLine = 0;
                DrawDividerLine(1);
            } else {
                // handle dividers on the existing screen
                DrawDividerLine(curLine+1);
                DeleteLine(curLine+2);
            }
        }

        /// <summary>
        /// Does nothing if the line does not exist. Otherwise it replaces the line's text with the
        /// divider string in the divider colour, centres it, then restores the caret and sets
        /// alignment back to left for the text that follows.
        /// </summary>
        private void DrawDividerLine(int lineno)
        {
            if (_textBox.Lines.Length < lineno + 1) return;
            int saveStart = _textBox.SelectionStart;
            _textBox.SelectionStart = _textBox.GetFirstCharIndexFromLine(lineno);
            _textBox.SelectionLength = _textBox.Lines[lineno].Length;

            _textBox.SelectionColor = _rttyForm.getColorByType("Vertical wrap divider color");
            _textBox.SelectionBackColor = _streamBackgroundColor;
            _textBox.SelectedText = _dividerString;
            _textBox.SelectionAlignment = HorizontalAlignment.Center;

            _textBox.SelectionStart = saveStart;
            _textBox.SelectionLength = 0;
            _textBox.SelectionAlignment = HorizontalAlignment.Left;
        }

        /// <summary>
        /// Returns false when the line is missing, or when it is the last line and is empty; this
        /// ends the delete loop in HandleVerticalWrap. Otherwise it removes the line plus its line
        /// break (length + 1) and puts the saved caret index back.
        /// </summary>
        private Boolean DeleteLine(int lineno)
        {
            if (_textBox.Lines.Length < lineno+1) return false;
            else if (_textBox.Lines.Length == lineno + 1 && _textBox.Lines[lineno].Length == 0) return false;
            else
            {
                int saveStart = _textBox.SelectionStart;
                _textBox.SelectionStart = _textBox.GetFirstCharIndexFromLine(lineno);
                _textBox.SelectionLength = _textBox.Lines[lineno].Length + 1;
                _textBox.SelectedText = String.Empty;
                _textBox.SelectionStart = saveStart;
                return true;
            }
        }

        /// <summary>
        /// Any exception stops the check without being raised, and the finally block always puts
        /// the caret back at savePos.
        /// </summary>
        private void HandlePossibleCallsign(int index)
        {
            int savePos = _textBox.SelectionStart;
            try
            {
                // A right-to-left match on the text before index finds the last run of
                // non-whitespace that follows the start or a whitespace character; group 2 is that
                // word. For example, "CQ DE K3MM" gives "K3MM".
                Match match = Regex.Match(_textBox.Text.Substring(0, index), @"(^|[\s])([\S]+)", RegexOptions.RightToLeft);
                if (match.Success)
                {
                    Group g = match.Groups[2];
                    string call = g.Value;
                    call = call.ToUpper();

                    int start = g.Index;
                    int len = g.Length;

                    // The station's own callsign is skipped, and a word is only coloured when a
                    // DXCC entity is found for it.
                    if (_rttyForm.CData.TestCallsign(call) && call != _rttyForm.CData.activeContest.DalHeader.Callsign)
                    {
                        DXLogCalculators.DXCC dxcc = _rttyForm.CData.activeContest.FindDXCC(call);
                        if (dxcc != null)
                        {
                            // A temporary QSO with id 999999 is built only to run the dupe,
                            // exchange, points and multiplier logic; its result decides the
                            // highlight colour.
                            DXQSO dq = new DXQSO(_rttyForm.CData.activeContest);
                            dq.IDQSO = 999999; 

                            string active_band = string.Empty;
                            String active_freq = String.Empty;
                            if (_rttyForm.RadioNumber == 1)
                            {
                                // The band comes from the active VFO of this window's radio; when
                                // that band is empty, the shared active band is used instead.
                                active_band = (_rttyForm.CData.Radio1_ActiveVFO == "A") ? _rttyForm.CData.Radio1_BandA : _rttyForm.CData.Radio1_BandB;
                            } else
                            { 
                                active_band = (_rttyForm.CData.Radio2_ActiveVFO == "A") ? _rttyForm.CData.Radio2_BandA : _rttyForm.CData.Radio2_BandB;
                            }
                            if (active_band == string.Empty) 
                                active_band = _rttyForm.CData.ActiveR12Band;

                            dq.Band = active_band;
                            dq.Mode = _rttyForm.GetActiveMode();
                            dq.Period = _rttyForm.CData.ActivePeriod;
                            dq.Callsign = call;

                            dq.QSODXCC = dxcc;
                            dq.QSOTime = DateTime.UtcNow;
                            _rttyForm.LastKnownCallsign = call;

                            // A non-zero result from the dupe check marks the QSO as a dupe, and
                            // then points and multipliers are not computed.
                            if (_rttyForm.CData.CheckDoubleQSO(dq.IDQSO, dq.Callsign, dq.Period,
                                dq.Band, dq.Mode, dq.Rcvd4, dq.RecInfo, dq.QSOTime, true) != 0)
                            {
                                dq.DoubleQSO = true;
                            } else
                            {
                                DXCallsWorked dxw = _rttyForm.CData.FindCall(dq.Callsign);
                                if (dxw != null)
                                {
                                    // Reads QSOList at the largest QSO id recorded for this call
                                    // minus one. Each exchange field is copied from that contact
                                    // when its copy flag is on, or when its regex exception
                                    // matches the contact.
                                    DXQSO lastContact = _rttyForm.CData.QSOList[dxw.QSOids.Keys.Max() - 1];
                                    if (_rttyForm.CData.activeContest.cdata.field_rcvd_copy)
                                        dq.ChangeSilent("Rcvd", _rttyForm.CData.activeContest.GetRcvdCopyFormattedValue(lastContact.Rcvd));
                                    if (_rttyForm.CData.activeContest.cdata.field_recinfo_copy || 
                                        (_rttyForm.CData.activeContest.cdata.field_recinfo_copy_rgx_exception != null && 
                                        Helper.CheckRgxPattern(
                                        _rttyForm.CData.activeContest.cdata.field_recinfo_copy_rgx_exception, lastContact, _rttyForm.CData.activeContest)))
                                        dq.ChangeSilent("RecInfo", lastContact.RecInfo);
                                    if (_rttyForm.CData.activeContest.cdata.field_recinfo2_copy ||
                                        (_rttyForm.CData.activeContest.cdata.field_recinfo2_copy_rgx_exception != null &&
                                        Helper.CheckRgxPattern(
                                        _rttyForm.CData.activeContest.cdata.field_recinfo2_copy_rgx_exception, lastContact, _rttyForm.CData.activeContest)))
                                        dq.ChangeSilent("RecInfo2", lastContact.RecInfo2);
                                    if (_rttyForm.CData.activeContest.cdata.field_recinfo3_copy ||
                                        (_rttyForm.CData.activeContest.cdata.field_recinfo3_copy_rgx_exception != null &&
                                        Helper.CheckRgxPattern(
                                        _rttyForm.CData.activeContest.cdata.field_recinfo3_copy_rgx_exception, lastContact, _rttyForm.CData.activeContest)))
                                        dq.ChangeSilent("RecInfo3", lastContact.RecInfo3);
                                } else
                                {
                                    // For a call not worked before, the exchange is guessed first
                                    // from the DXCC entity and then from the callsign; only
                                    // non-empty guesses are applied.
                                    String guessedZone = dq.Rcvd;
                                    String guessedRecInfo = String.Empty;
                                    String guessedRecInfo2 = String.Empty;
                                    String guessedRecInfo3 = String.Empty;
                                    _rttyForm.CData.activeContest.ExchangeGuess(dq, dxcc, ref guessedZone, ref guessedRecInfo, ref guessedRecInfo2, ref guessedRecInfo3);
                                    _rttyForm.CData.activeContest.ExchangeCallsignGuess(dq, ref guessedZone, ref guessedRecInfo, ref guessedRecInfo2, ref guessedRecInfo3);
                                    if (guessedZone != String.Empty) dq.ChangeSilent("Rcvd", guessedZone);
                                    if (guessedRecInfo != String.Empty) dq.ChangeSilent("RecInfo", guessedRecInfo);
                                    if (guessedRecInfo2 != String.Empty) dq.ChangeSilent("RecInfo2", guessedRecInfo2);
                                    if (guessedRecInfo3 != String.Empty) dq.ChangeSilent("RecInfo3", guessedRecInfo3);
                                }
                                // Points of -1 mark the QSO invalid. Otherwise CheckMultipliers
                                // sets MultKey, and a value above 0 selects the multiplier colour
                                // below.
                                dq.Points = _rttyForm.CData.activeContest.CalculateQSOPoints(dq);
                                if (dq.Points != -1)
                                {
                                    string[] newmults = _rttyForm.CData.CalculateMultipliers(dq, false, true);
                                    int mk = _rttyForm.CData.CheckMultipliers(dq);
                                    dq.MultKey = mk;
                                } else
                                {
                                    dq.InvalidQSO = true;
                                }
                            }
                            // Only the word's background changes: dupe or invalid takes priority,
                            // then multiplier, and otherwise not worked.
                            _textBox.Select(start, len);
                            Color c = _rttyForm.getColorByType("Not worked");
                            if (dq.InvalidQSO || dq.DoubleQSO)
                                c = _rttyForm.getColorByType("Dupe");
                            else if (dq.MultKey > 0)
                                c = _rttyForm.getColorByType("Multipliers");
                            _textBox.SelectionBackColor = c;
                        }
                    }

                }
            }
            catch { }
            finally { _textBox.SelectionStart = savePos; }
        }

        /// <summary>
        /// Returns the uppercased word under the pointer, using whitespace and hyphens as
        /// delimiters. The part before the character index is matched right to left and the part
        /// after it is matched forwards. For example, in "W1AW-5 CQ", clicking on the first A gives
        /// "W1" plus "AW", which is "W1AW". It returns an empty string if either match fails.
        /// </summary>
        private String ParseDelimitedText(Point loc)
        {
            int index = _textBox.GetCharIndexFromPosition(loc);
            Match match = Regex.Match(_textBox.Text.Substring(0, index), @"(^|[-\s])([^-\s]*)", RegexOptions.RightToLeft);
            Match matchfwd = Regex.Match(_textBox.Text.Substring(index), @"([^-\s]*)($|[-\s])");

            if (!match.Success || !matchfwd.Success) return String.Empty;

            string matchback = match.Groups[2].Value;
            string matchforward = matchfwd.Groups[1].Value;
            string retval = matchback + matchforward;
            retval = retval.ToUpper();
            return retval;
        }

        private void InitializeButtonClickTimers()
        {
            _leftClickTimer = new System.Windows.Forms.Timer();
            _leftClickTimer.Interval = SystemInformation.DoubleClickTime;
            _leftClickTimer.Tick += new EventHandler(handleLeftTimerTick);

            _middleClickTimer = new System.Windows.Forms.Timer();
            _middleClickTimer.Interval = SystemInformation.DoubleClickTime;
            _middleClickTimer.Tick += new EventHandler(handleMiddleTimerTick);

            _rightClickTimer = new System.Windows.Forms.Timer();
            _rightClickTimer.Interval = SystemInformation.DoubleClickTime;
            _rightClickTimer.Tick += new EventHandler(handleRightTimerTick);
        }

        private void handleLeftTimerTick(Object sender, System.EventArgs e)
        {
            _leftClickTimer.Stop();
            if (_leftIsDown)
            {
            }
        }

        /// <summary>
        /// The timer is stopped first so that it ticks once per press; a button still held at that
        /// moment is treated as a long press at the press location.
        /// </summary>
        private void handleMiddleTimerTick(Object sender, System.EventArgs e)
        {
            _middleClickTimer.Stop();
            if (_middleIsDown)
            {
                handle_MiddleLongPress(_middleDownLocation);
            }
        }

        private void handleRightTimerTick(Object sender, System.EventArgs e)
        {
            _rightClickTimer.Stop();
            if (_rightIsDown)
            {
                handle_RightLongPress(_rightDownLocation);
            }
        }

        /// <summary>
        /// A left press pauses scrolling unless it is already paused, and records that the press
        /// caused the pause. Middle and right presses start their long-press timers.
        /// </summary>
        private void mouseDownHandler(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        _leftIsDown = true;
                        _leftDownLocation = e.Location;

                        if (!_pausedScrolling)
                        {
                            PauseButton_Click_handler(null, null);
                            _pausedFromMouseButtonDown = true;
                        }
                        break;
                    }
                case MouseButtons.Middle:
                    {
                        _middleIsDown = true;
                        _middleDownLocation = e.Location;
                        _middleClickTimer.Start();
                        break;
                    }
                case MouseButtons.Right:
                    {
                        _rightIsDown = true;
                        _rightDownLocation = e.Location;
                        _rightClickTimer.Start();
                        break;
                    }
            }


        }

        /// <summary>
        /// Left release acts on the word at the release point, then lifts only a pause that the
        /// press created. For middle and right, a timer that is still running means the button came
        /// up before a long press, so the release counts as a single click; otherwise the tick has
        /// already handled it.
        /// </summary>
        private void mouseUpHandler(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        _leftIsDown = false;
                        _leftUpLocation = e.Location;
                        handle_LeftSingleClick(_leftUpLocation);
                        if (_pausedScrolling && _pausedFromMouseButtonDown)
                        {
                            PauseButton_Click_handler(null, null);
                            _pausedFromMouseButtonDown = false;
                        }
                        break;
                    }
                case MouseButtons.Middle:
                    {
                        _middleIsDown = false;
                        _middleUpLocation = e.Location;
                        if (_middleClickTimer.Enabled)
                        {
                            _middleClickTimer.Stop();
                            handle_MiddleSingleClick(e.Location);
                        }
                        break;
                    }
                case MouseButtons.Right:
                    {
                        _rightIsDown = false;
                        _rightUpLocation = e.Location;
                        if (_rightClickTimer.Enabled)
                        {
                            _rightClickTimer.Stop();
                            handle_RightSingleClick(e.Location);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Deltas are summed until they reach one notch (120). The line count is the sum divided by
        /// 120, truncated, and any remainder is dropped when the sum is reset. For example, 60 + 90
        /// = 150 scrolls 1 line up. Marking the event handled stops the text box's own wheel
        /// scrolling.
        /// </summary>
        private void mouseWheelHandler(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int mult = 1;
            _wheelDelta += e.Delta;
            if (Math.Abs(_wheelDelta) >= WHEEL_DELTA)
            {
                int v = (int)((_wheelDelta / WHEEL_DELTA) * mult);
                ScrollLines(v);
                _wheelDelta = 0;
            }
            ((HandledMouseEventArgs)e).Handled = true;
        }

        /// <summary>
        /// A word that tests as a callsign is added to the stack when Alt is held, and otherwise
        /// passed on as a clicked callsign with this window's radio number. Any other word is
        /// passed on as clicked receive data.
        /// </summary>
        private void handle_LeftSingleClick(Point loc)
        {
            string call = ParseDelimitedText(loc);
            if (call == string.Empty) return;

            if (_rttyForm.CData.TestCallsign(call))
            {
                if (ModifierKeys.HasFlag(Keys.Alt))
                {
                    _rttyForm.InvokeAddStack(call);
                } else
                {
                    _rttyForm.InvokeCallsignClicked(call, _rttyForm.RadioNumber);
                }
            } else
            {
                _rttyForm.InvokeReceiveDataClicked(_rttyForm.RadioNumber, call);
            }
        }

        private void handle_LeftLongPress(Point p)
        {
        }

        private void handle_MiddleSingleClick(Point loc)
        {
        }

        private void handle_MiddleLongPress(Point p)
        {
        }

        /// <summary>
        /// When right-click is set to act as ESM, it focuses this window's radio and sends SAVE_QSO
        /// for the active entry line, named "UCQSO" plus its number, and its focused field.
        /// Otherwise it opens the context menu at the click point converted to screen coordinates.
        /// </summary>
        private void handle_RightSingleClick(Point loc)
        {
            if (_rttyForm.Main.RightClickDigitalWindowDoesESM)
            {
                _rttyForm.CData.FocusedRadio = _rttyForm.RadioNumber;
                
                int activeQSOLine = (_rttyForm.Main.ActiveQSOLine);
                string activeQSOLineName = "UCQSO" + activeQSOLine.ToString();
                UCQSO currentQSOEntryLine = _rttyForm.Main.CurrentEntryLine;
                string activeEntryField = currentQSOEntryLine.ActiveControl.Name;

                _rttyForm.Main.handleKeyCommand("SAVE_QSO", activeQSOLineName, activeEntryField);
            } else
            {
                _rttyForm.CMenu.Show(this.PointToScreen(loc));
            }
        }

        /// <summary>
        /// A long right press always opens the context menu, whatever the ESM setting.
        /// </summary>
        private void handle_RightLongPress(Point p)
        {
            _rttyForm.CMenu.Show(this.PointToScreen(p));
        }

        /// <summary>
        /// Sends the sample through the receive path (isTX false), so it is wrapped and checked for
        /// callsigns like live text.
        /// </summary>
        private void DisplayTestText()
        {
            DisplayString(_rttyForm.getColorByType("Stream text color"),_testtext, false);
        }

        /// <summary>
        /// Lays the text box out to the right of the button, then derives the wrap metrics. For
        /// example, a 300-pixel height with a 15-pixel font gives 20 lines per screen. If the 25
        /// test characters measure 175 pixels, the average width is 7, so a 560-pixel width gives
        /// 80 chars per line and an 80-character divider.
        /// </summary>
        private void RTTYPanel_Resize_handler(System.Object sender, System.EventArgs e)
        {
            int panelHeight = ClientRectangle.Height;
            int panelWidth = ClientRectangle.Width;
            int buttonWidth = _pauseButton.Width;
            
            _textBox.Location = new Point(buttonWidth,0);
            _textBox.Size = new Size(panelWidth - buttonWidth, panelHeight);

            _pauseButton.Location = new Point(0, 0);
            _pauseButton.Size = new Size(buttonWidth, panelHeight);

            _linesPerScreen = _textBox.ClientRectangle.Height / _textBox.SelectionFont.Height;

            double avgCharWidth = TextRenderer.MeasureText(_dividerTestString, _textBox.SelectionFont).Width / (double)_dividerTestStringLength;
            _charsPerLine = (int)(_textBox.ClientRectangle.Width / avgCharWidth);
            _dividerString = new String(_dividerChar, _charsPerLine);
        }

        /// <summary>
        /// Applies the panel font to the insertion font, then recomputes the metrics, which depend
        /// on that font.
        /// </summary>
        private void FontChangedHandler(System.Object sender, System.EventArgs e)
        {
            _textBox.SelectionFont = this.Font;
            RTTYPanel_Resize_handler(sender, e);
        }

        /// <summary>
        /// Called by the button (sender is the button) and by left press and release (sender null).
        /// Pausing from the button clears the press flag so a later left release keeps that pause.
        /// Only an unpause from the button jumps to the bottom.
        /// </summary>
        private void PauseButton_Click_handler(System.Object sender, System.EventArgs e)
        {
            _pausedScrolling = ! _pausedScrolling;
            if (_pausedScrolling)
            {
                if (sender == _pauseButton) _pausedFromMouseButtonDown = false;
                _pauseButton.BackColor = _rttyForm.getColorByType("Paused button color");
                _pauseButton.Text = "PAUSED";
            }
            else
            {
                _pauseButton.BackColor = System.Drawing.Color.Gainsboro;
                _pauseButton.Text = String.Empty;
                if (sender == _pauseButton) ScrollToBottom();
            }
        }

        /// <summary>
        /// Also resets the tracked insertion index, so the next character goes at the start.
        /// </summary>
        public void Clear()
        {
            _textBox.Clear();
            _textBox.SelectionStart = _selectionStart = 0;
        }

        /// <summary>
        /// Appends directly: no colouring, wrapping or callsign check, and _selectionStart does not
        /// move.
        /// </summary>
        public void AppendText(string text)
        {
            _textBox.AppendText(text);
        }

        /// <summary>
        /// Turns off word wrap so DisplayChar's own line breaking applies, removes scroll bars, and
        /// hides the button by setting its width to 0. The metrics are recomputed for the wider
        /// text box before clearing.
        /// </summary>
        public void SetupVerticalWrap()
        {
            _textBox.ScrollBars = RichTextBoxScrollBars.None;
            _textBox.WordWrap = false;
            _pauseButton.Width = 0;
            _verticalWrap = true;
            RTTYPanel_Resize_handler(null, null);
            Clear();
        }

        /// <summary>
        /// Restores scroll bars, word wrap and the button width, recomputes the metrics and clears
        /// the stream.
        /// </summary>
        public void SetupVerticalScroll()
        {
            _textBox.ScrollBars = RichTextBoxScrollBars.Vertical;
            _textBox.WordWrap = true;
            _pauseButton.Width = _pauseButtonWidth;
            _verticalWrap = false;
            RTTYPanel_Resize_handler(null, null);
            Clear();
        }
    }
}
