/*
 * Sends CW (Morse) text from a queue of messages on one background thread of highest priority.
 * Callers add messages with AddToQueue or AddToRunningQueue, then set CWKeyerSendCWTextEvent to
 * start or call Stop to stop. The thread waits on exit, start, stop and next-character events and
 * passes each to HandleStart, HandleStop or ProcessCWMessage. ProcessCWMessage walks CWText from
 * cwPosition. It expands '$' macros through RequestMacroEvent and applies '+'/'-' speed steps.
 * Each character is then timed locally by SendCWLetter and DelayMs, or handed to a WinKeyer, whose
 * echo sets CWKeyerNextChar to move on by one character. The message queue is guarded by locking
 * CWMessageStack, and the events report start, message ID, each character, finish and stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using CWKeyer;
using System.Windows;
using System.Threading;
using System.Runtime.InteropServices;
using DralaZa;

namespace CWKeyer
{
    /// <summary>
    /// Keyer for up to two radios; holds both the base speeds and the in-message working speed, and
    /// owns the sending thread it starts in its constructor.
    /// </summary>
    public class BitKey
    {

        /// <summary>
        /// Raised from the sending thread; RequestMacroEvent is the only one whose return value is
        /// used, supplying macro expansions one character per call.
        /// </summary>
        public event CWKey.RequestMacro RequestMacroEvent;
        public event CWKey.MessageFinished MessageFinishedEvent;
        public event CWKey.MessageStopped MessageStoppedEvent;
        public event CWKey.MessageStarting MessageStartingEvent;
        public event CWKey.CharSent CharSentEvent;
        public event CWKey.MessageID MessageIDEvent;

        /// <summary>
        /// Index in CWText of the next character to handle; reset to 0 for each new message and
        /// advanced by one on each WinKeyer echo.
        /// </summary>
        private int cwPosition = 0;
        /// <summary>
        /// Base speed in WPM per radio, indexed by radioNumber - 1, so only radio numbers 1 and 2
        /// are valid here.
        /// </summary>
        private readonly int[] _cwSpeed = new int[2] { 32, 32 };
        /// <summary>
        /// The '$' token now being expanded, such as "$MYCALL".
        /// </summary>
        private string _activeMacro = String.Empty;
        /// <summary>
        /// Number of expansion characters already requested for _activeMacro; -1 means no expansion
        /// is in progress.
        /// </summary>
        private int _macroPos = -1;
        /// <summary>
        /// Set when a macro expands to nothing on its first request, so that a space right after it
        /// is dropped instead of sent.
        /// </summary>
        private bool _prevWasMacro = false;
        /// <summary>
        /// Working speed: base speed of the active radio plus _wrkCWDelta, kept between
        /// CWMinimumSpeed and CWMaximumSpeed by the WrkCWSpeed setter.
        /// </summary>
        private int _wrkCWSpeed = 32;
        /// <summary>
        /// Sum of the '+'/'-' steps met in the current message; cleared at the start of each
        /// message.
        /// </summary>
        private int _wrkCWDelta = 0;
        /// <summary>
        /// Dot length in ms is 1200 / WPM; at 32 WPM a dot lasts 37.5 ms.
        /// </summary>
        private double _wrkCWDotLen = 1200 / 32.0;
        private DralaZa.Speaker _speaker = null;
        /// <summary>
        /// Remembers that the speaker was switched on, so SetSoundOff still turns it off if SoundOn
        /// is cleared during a transmission.
        /// </summary>
        private bool _wasOn = false;
        /// <summary>
        /// Messages waiting to be sent, oldest first; every access in this class locks on this
        /// list.
        /// </summary>
        private readonly LinkedList<CWMessageItem> CWMessageStack = new LinkedList<CWMessageItem>();
        /// <summary>
        /// Text of the message now being sent; empty between transmissions.
        /// </summary>
        private string CWText = String.Empty;
        public COMMain _comMain = null;
        public CWKey _cwKey = null;
        /// <summary>
        /// Echoes are ignored until the first PTT of a transmission; volatile because the echo
        /// handler reads it outside the lock-free sending loop.
        /// </summary>
        private volatile bool _ignoreEcho = true;
        private volatile bool _pttIsOn = false;
        /// <summary>
        /// Runs CWKeyerThreadProc for the life of the object; it ends only after CWKeyerRequestExit
        /// is set.
        /// </summary>
        private readonly Thread CWSendingThread = null;
        /// <summary>
        /// Manual-reset request events; the thread resets each one before handling it, so a Set
        /// that arrives during handling causes one more pass.
        /// </summary>
        public readonly ManualResetEvent CWKeyerSendCWTextEvent = new ManualResetEvent(false);
        public readonly ManualResetEvent CWKeyerRequestExit = new ManualResetEvent(false);
        private readonly ManualResetEvent CWKeyerRequestStop = new ManualResetEvent(false);
        /// <summary>
        /// Auto-reset, so each WinKeyer echo advances exactly one character.
        /// </summary>
        private readonly AutoResetEvent CWKeyerNextChar = new AutoResetEvent(false);
        /// <summary>
        /// Set by the thread when it has exited; CWKeyerStopped is set when a transmission ends and
        /// reset when one starts.
        /// </summary>
        public readonly ManualResetEvent CWKeyerExit = new ManualResetEvent(false);
        public readonly ManualResetEvent CWKeyerStopped = new ManualResetEvent(false);

        /// <summary>
        /// A dash is three dots long; the letter gap is also based on this ratio.
        /// </summary>
        private const double _ratio = 3;
        private const double _pauseratio = _ratio;

        /// <summary>
        /// DelayMs blocks for all but this many ms of a delay and spins on the performance counter
        /// for the rest.
        /// </summary>
        private const int MIN_SLEEP = 20;
        /// <summary>
        /// Performance counter ticks per second; read once when the sending thread starts.
        /// </summary>
        private long _frequency;
        private char[] _cwElements;

        /// <summary>
        /// These calls raise and restore the Windows timer resolution, so that the sleeps in
        /// DelayMs wake close to 1 ms after they are due.
        /// </summary>
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        static extern UInt32 timeBeginPeriod(UInt32 uPeriod);
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        static extern UInt32 timeEndPeriod(UInt32 uPeriod);
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        /// <summary>
        /// Maps the logical active radio number to the physical radio used for keying and PTT.
        /// </summary>
        private int PhysicalRadio
        {
            get { return _comMain.RadioMap[_cwKey.ActiveRadio]; }
        }

        /// <summary>
        /// Text left after the current position plus macroLen. Example: CWText "CQ $MYCALL TEST",
        /// cwPosition 3, macroLen 7 gives " TEST". At or past the end it returns "".
        /// </summary>
        public string GetRestMsg(int macroLen)
        {
            if (cwPosition + macroLen < CWText.Length)
                return CWText.Substring(cwPosition + macroLen);
            else
                return "";
        }

        /// <summary>
        /// Base speed, not the working speed changed by '+'/'-' inside a message.
        /// </summary>
        public int CWSpeed(int radioNumber)
        {
            return _cwSpeed[radioNumber - 1];
        }

        private void UpdateSpeed(int radioNumber, int newSpeed)
        {
            _cwSpeed[radioNumber - 1] = newSpeed;
            CWSpeedChange?.Invoke(radioNumber, newSpeed);
        }

        /// <summary>
        /// Changes the base speed and, when the WinKeyer is in use, its base speed too. For the
        /// active radio the working speed is recomputed, and the in-message delta is kept only
        /// while sending. Example: base 30 with delta +8 while active gives 38 WPM and a dot of
        /// about 31.6 ms.
        /// </summary>
        public void SetCWSpeed(int radioNumber, int newSpeed)
        {
            UpdateSpeed(radioNumber, newSpeed);
            if (_comMain.CWSmartActive)
                _comMain.SetBaseSpeed(radioNumber, newSpeed);

            if (radioNumber == _cwKey.ActiveRadio)
            {
                // Assigns the field directly, bypassing the WrkCWSpeed setter, so the min/max
                // clamp and the WinKeyer speed command are not applied here.
                _wrkCWSpeed = newSpeed;
                if (_cwKey.Active)
                {
                    _wrkCWSpeed += _wrkCWDelta;
                }
                _wrkCWDotLen = 1200.0 / _wrkCWSpeed;
            }
        }

        public int WrkCWSpeed
        {
            set
            {
                // Clamps to the keyer range; with a range of 10..50, a value of 60 becomes 50 and
                // the dot becomes 24 ms.
                _wrkCWSpeed = Math.Max(Math.Min(value, _cwKey.CWMaximumSpeed), _cwKey.CWMinimumSpeed);
                _wrkCWDotLen = 1200.0 / _wrkCWSpeed;
                // A WinKeyer sends the characters that follow at this speed.
                if (_cwKey.Active) _comMain.SetCWSmartSpeed(_wrkCWSpeed, true);
            }
        }

        /// <summary>
        /// Key down on the radio and sidetone on; used for each dot and dash.
        /// </summary>
        private void SetCWOn(int radioNumber)
        {
            _comMain.NM_SetCWStatus(radioNumber, true);
            SetSoundOn();
        }

        private void SetCWOff(int radioNumber)
        {
            _comMain.NM_SetCWStatus(radioNumber, false);
            SetSoundOff();
        }

        /// <summary>
        /// Releases keying and PTT together; restoreListenMode is passed through, and is true only
        /// for HandleStop.
        /// </summary>
        public void SetCWTotOff(int radioNumber, bool restoreListenMode)
        {
            SetSoundOff();
            _comMain.NM_SetCWStatusTotalOff(radioNumber, restoreListenMode);
        }
        
        /// <summary>
        /// The speaker is created on first use. Exceptions are swallowed, so a sound failure never
        /// interrupts keying.
        /// </summary>
        public void SetSoundOn()
        {
            // Turn on the sound
            try
            {
                if (_cwKey.SoundOn)
                {
                    _wasOn = true; 
                    if (_speaker == null)
                        _speaker = new Speaker();

                    _speaker.SpeakerOn();
                }
            }
            catch { }
        }

        /// <summary>
        /// Can call SpeakerOff twice when SoundOn is set and _wasOn is true. Exceptions, including
        /// a null _speaker, are swallowed.
        /// </summary>
        public void SetSoundOff()
        {
            // Turn off the sound
            try
            {
                if (_cwKey.SoundOn)
                    _speaker.SpeakerOff();

                if (_wasOn)
                {
                    _wasOn = false;
                    _speaker.SpeakerOff();
                }
                // Drops the speaker when sidetone is disabled, so SetSoundOn creates a new one
                // next time.
                if (!_cwKey.SoundOn) // resta spenta la scheda son
                    _speaker = null;
            }
            catch { }
        }

        public event CWKey.CWSpeedChangeDelegate CWSpeedChange;

        /// <summary>
        /// A queued message together with the ID that MessageIDEvent reports when the message
        /// becomes current.
        /// </summary>
        public class CWMessageItem
        {
            public string MsgID;
            public string Message;

            public CWMessageItem(string msgID, string message)
            {
                MsgID = msgID;
                Message = message;
            }
        }

        #region New CW Keyer Threading
        /// <summary>
        /// Subscribes to WinKeyer echoes, which count only while sending and after the first PTT.
        /// It then starts the sending thread at once, so the object is live as soon as it is built.
        /// </summary>
        public BitKey(COMMain comMain, CWKey cwKey)
        {
            _comMain = comMain;
            _cwKey = cwKey;
            // The WinKeyer echoes each character it sends: the next one may go.
            _comMain.WKYEchoReceivedEvent += echo => { if (_cwKey.Active && !_ignoreEcho) CWKeyerNextChar.Set(); };

            // CW Transmit thread processor.
            CWSendingThread = new Thread(CWKeyerThreadProc)
            {
                IsBackground = true,
                Priority = ThreadPriority.Highest,
                Name = "CW sending thread"
            };

            // Background thread, so it does not keep the process alive if CWKeyerRequestExit is
            // never set.
            CWSendingThread.Start();
        }

        /// <summary>
        /// Sends a steady carrier: PTT on, then key down, until called with false, which releases
        /// everything without restoring listen mode.
        /// </summary>
        public void CWTune(bool status)
        {
            if (status)
            {
                _comMain.NM_SetCWPTTOn(this.PhysicalRadio);
                SetCWOn(this.PhysicalRadio);
                // Reports TX on to listeners whether or not the radio confirmed PTT.
                _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, true); // get PTT anyway
            }
            else
            {
                SetCWTotOff(this.PhysicalRadio, false);
                _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, false);
            }
        }



        /// <summary>
        /// WaitAny returns the lowest index among the signalled handles, so exit wins over start,
        /// start over stop, and stop over next character.
        /// </summary>
        private void CWKeyerThreadProc()
        {
            QueryPerformanceFrequency(out _frequency);

            WaitHandle[] waitEvents = new WaitHandle[]
            {
                CWKeyerRequestExit,
                CWKeyerSendCWTextEvent,
                CWKeyerRequestStop,
                CWKeyerNextChar
            };

            while (true)
            {
                int nextEvent = WaitHandle.WaitAny(waitEvents);
                switch (nextEvent)
                {
                    // Exit stops any active transmission first, then signals CWKeyerExit and ends
                    // the thread.
                    case 0:
                        if (_cwKey.Active)
                        {
                            HandleStop();
                        }
                        CWKeyerExit.Set();
                        return;

                    case 1:
                        // Reset before HandleStart so a start request made during the send is
                        // still seen afterwards.
                        CWKeyerSendCWTextEvent.Reset();
                        HandleStart();
                        break;

                    case 2:
                        CWKeyerRequestStop.Reset();
                        HandleStop();
                        break;

                    // A WinKeyer echo: the character at cwPosition has been keyed, so step past it
                    // and continue; ignored when not active.
                    case 3:
                        if (_cwKey.Active)
                        {
                            cwPosition++;
                            ProcessCWMessage();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Handle start
        /// </summary>
        private void HandleStart()
        {
            // Cleared so that waiters on CWKeyerStopped block until this transmission ends.
            CWKeyerStopped.Reset();
            _cwKey.Active = true;
            MessageStartingEvent?.Invoke();

            // Released by timeEndPeriod in HandleStop and in HandleMsgOver.
            timeBeginPeriod(1);     // set MM timer resolution to 1ms

            // Get the first transmission element from the queue.
            lock (CWMessageStack)
            {
                // With an empty queue the keyer deactivates without sending, after
                // MessageStartingEvent has already been raised.
                if (CWMessageStack.Count == 0)
                {
                    _cwKey.Active = false;
                    return;
                }

                CWMessageItem newItem = CWMessageStack.First.Value;
                CWText = newItem.Message;
                CWMessageStack.RemoveFirst();
                // Reports the ID of the message taken from the head of the queue.
                MessageIDEvent(newItem.MsgID);
            }

            // Per-transmission state: no speed delta and the start of the text.
            _wrkCWDelta = 0;
            WrkCWSpeed = CWSpeed(_cwKey.ActiveRadio);
            cwPosition = 0;
            _prevWasMacro = false;
            // PTT is raised lazily by the first non-space character in ProcessCWMessage.
            _pttIsOn = false;       // PTT OFF
            ProcessCWMessage();
        }


        /// <summary>
        /// Handle stop
        /// </summary>
        private void HandleStop()
        {
            // Clears the queue and all position and macro state, so nothing resumes after a stop.
            lock (CWMessageStack)
            {
                CWMessageStack.Clear();
            }
            CWText = "";
            cwPosition = 0;
            _activeMacro = "";
            _macroPos = -1;
            _prevWasMacro = false;

            // true restores the radio's listen mode, unlike the natural end in HandleMsgOver.
            SetCWTotOff(this.PhysicalRadio, true);
            if (_comMain.CWSmartActive)
                _comMain.NM_CWStop(this.PhysicalRadio);
            _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, false);
            // Active is cleared before CWKeyerStopped is set and MessageStoppedEvent is raised, so
            // both see an idle keyer.
            _cwKey.Active = false;
            CWKeyerStopped.Set();

            timeEndPeriod(1);   // restore MM timer resolution

            MessageStoppedEvent?.Invoke();
        }

        /// <summary>
        /// Natural end of a transmission: resets the same state as HandleStop but leaves the queue
        /// untouched and does not restore listen mode.
        /// </summary>
        private void HandleMsgOver()
        {
            if (_cwKey.Active)
            {
                CWText = "";
                cwPosition = 0;
                _activeMacro = "";
                _macroPos = -1;
                _prevWasMacro = false;

                SetCWTotOff(this.PhysicalRadio, false);
                _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, false);
                CWKeyerStopped.Set();
                _cwKey.Active = false;
            }
            // Runs even when already inactive.
            timeEndPeriod(1);   // restore MM timer resolution 
        }

        /// <summary>
        /// Sends from cwPosition until the text and the queue are exhausted or the keyer is
        /// deactivated. Each loop pass handles one character or one control token. Any exception
        /// while sending stops the keyer as a user stop does (HandleStop).
        /// </summary>
        private void ProcessCWMessage()
        {
            // On the local timing path it loops until the text and queue run out. On the WinKeyer
            // path it returns after handing over one character, and the echo (case 3) calls it
            // again.
            try
            {
                bool done = false;
                bool messageEnd = false;
                while (!done)
                {
                    if (!_cwKey.Active)
                    {
                        return;
                    }

                    // Defaults to leaving after this pass; each branch that must continue at once
                    // sets done back to false.
                    done = true;

                    string msg = CWText;
                    int len = msg.Length;

                    if (cwPosition < len)
                    {
                        messageEnd = false;

                        char c = msg[cwPosition];

                        char[] messageArr = null;

                        // A space directly before $ACQ or $ALTERNATECQ is skipped, so "TU $ACQ"
                        // goes from the space straight to the '$'.
                        if (c == ' ')
                        {
                            // Have a space - if it is a one off space then ignore it, otherwise it is needed for the timing.
                            if (cwPosition < len - 1)
                            {
                                string s2 = msg.Substring(cwPosition + 1);
                                if (s2.StartsWith("$ACQ") || s2.StartsWith("$ALTERNATECQ"))
                                {
                                    // Move past space without doing anything - effectively removing it since it is not needed to provide a delay.
                                    cwPosition++;
                                    c = '$';
                                }
                            }
                        }

                        // A '$' starts a macro token whose expansion comes from RequestMacroEvent
                        // one character per call.
                        if (c == '$')
                        {
                            // The problem with this code is that neither this code nor the RequestMacroEvent have the context to 
                            // distinguish between a macro in QSOMSG.XML and one in BUTTONS.XML. In the first case, the sequence
                            // $6=10% should be treated as a macro (actually # (which means the MyCall) followed by =10%) and in the
                            // second case $6=10% is an internal command (change CW keyer speed by 10%). It is really the responsibility
                            // of QSOA to know which is the correct approach because it has the right context (QSOB and QSOMSG) and
                            // to inform the CW Keyer.

                            string endChars = System.Text.RegularExpressions.Regex.IsMatch(msg.Substring(cwPosition + 1), "^CAT[12F]=[^%]")
                                ? $"[ ~]"
                                : $"[ +\\-$~^?/\\\\*]";
                             // After "$CAT1=", "$CAT2=" or "$CATF=" (not followed by '%') the
                             // token ends only at a space or '~', so the value may hold + - / and
                             // similar. Otherwise any listed character ends it; "$MYCALL+TEST"
                             // yields "$MYCALL".
                             System.Text.RegularExpressions.Match regex = System.Text.RegularExpressions.Regex.Match(msg.Substring(cwPosition+1), endChars);
                            _activeMacro = regex.Success
                                ? msg.Substring(cwPosition, regex.Index + 1)
                                : msg.Substring(cwPosition);

                            // Any token beginning with "$13" is treated as "$13" alone.
                            if (_activeMacro.StartsWith("$13")) _activeMacro = "$13";

                            // Protocol: each call passes the token and how many characters were
                            // already taken, and returns the next character or an empty string
                            // when the expansion is done.
                            if (_macroPos == -1) _macroPos = 0;
                            if (RequestMacroEvent != null)
                            {
                                string activeMacro = RequestMacroEvent.Invoke(_activeMacro, _macroPos, false);
                                if (!String.IsNullOrEmpty(activeMacro))
                                {
                                    // Replies starting with '<' are control replies, not
                                    // characters to send.
                                    if (activeMacro.StartsWith("<"))
                                    {
                                        switch (activeMacro)
                                        {
                                            // Replaces the current text with QSOB4Macro from its
                                            // start and drops all queued messages. With an empty
                                            // replacement, messageEnd skips the switch and the
                                            // next pass finds the text exhausted and ends the
                                            // message.
                                            case "<QSOB4>":
                                                CWText = _cwKey.QSOB4Macro;
                                                cwPosition = 0;
                                                msg = CWText;
                                                len = msg.Length;
                                                c = len > 0 ? msg[0] : '\0';
                                                messageEnd = len == 0;
                                                lock (CWMessageStack)
                                                {
                                                    CWMessageStack.Clear();
                                                }

                                                done = len > 0;

                                                _activeMacro = String.Empty;
                                                _macroPos = -1;
                                                break;

                                            // Leaves this pass without sending or advancing.
                                            case "<STOP>":
                                                return;

                                            default:
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // OK, this is a terrible hack to work around the limitation of the keyer. It is only called with one character
                                        // at a time and the macros returned by the RequestMacroEvent only have one opportunity to return multiple characters.
                                        // We basically only support the first 01<n>< sequence at the start of the string defined in _activeMacro.
                                        // We return all subsequent characters on subsequent calls.
                                        if (_activeMacro == "$ALTERNATECQ" || _activeMacro == "$ACQ")
                                        {
                                            // Do not allow alternatecq to pass through to be sent since it is a non-standard CW Morse code message.
                                            // Essentially just end the message.
                                            // Note: In the case where $ALTERNATECQ is issued in the middle of a message then dispatch of the remainder will still
                                            // go ahead because HandleMsgOver will empty the queue after the CW Keyer has finished sending the truncated message.
                                            _activeMacro = "";

                                            // Simulate the exact same call stack as the end of CW Transmission.
                                            this.HandleMsgOver();
                                            MessageFinishedEvent?.Invoke();
                                            return;
                                        }

                                        // Only the first character of the reply is sent. Moving
                                        // cwPosition back one cancels the advance made after
                                        // sending, so the position stays on the '$' for the next
                                        // request.
                                        c = activeMacro[0];
                                        _macroPos++;
                                        cwPosition--;
                                    }
                                }
                                else
                                {
                                    // Example: "CQ $X TEST" with $X empty sends "CQ TEST" with one
                                    // space, because the space after the token is dropped.
                                    if (_macroPos == 0) _prevWasMacro = true;
                                    _macroPos = -1;
                                }
                            }
                            else
                            {
                                _macroPos = -1;
                            }

                            if (_macroPos == -1)
                            {
                                // Expansion finished: jump over the whole token; c stays '$', so
                                // the switch just loops to the new position.
                                cwPosition += _activeMacro.Length;
                            }
                        }

                        // messageEnd is set only by an empty <QSOB4> replacement.
                        if (!messageEnd)
                        {
                            switch (c)
                            {
                                // Each '+' in a run adds 4 WPM, so "+++" adds 12; the change lasts
                                // until the message ends, where the delta is cleared.
                                case '+':
                                    // Increase CW Speed
                                    {
                                        int _speed = 4;
                                        cwPosition++;
                                        if (messageArr == null) messageArr = msg.ToCharArray();
                                        while (cwPosition < len)
                                        {
                                            if (messageArr[cwPosition] == '+')
                                            {
                                                _speed += 4;
                                                cwPosition++;
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        IncreaseWrkSpeed(_speed);
                                        done = false;
                                        _prevWasMacro = false;
                                    }
                                    break;

                                // Same as '+', lowering the speed by 4 WPM per '-' in the run.
                                case '-':
                                    // Decrease CW Speed
                                    {
                                        int _speed = 4;
                                        cwPosition++;
                                        if (messageArr == null) messageArr = msg.ToCharArray();
                                        while (cwPosition < len)
                                        {
                                            if (messageArr[cwPosition] == '-')
                                            {
                                                _speed += 4;
                                                cwPosition++;
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        DecreaseWrkSpeed(_speed);
                                        done = false;
                                        _prevWasMacro = false;
                                    }
                                    break;

                                case '$':
                                    done = false; // It should have been dealt with (Macro didn't pass it through). 
                                    break;

                                // '~' sends nothing and only ends a token.
                                case '~':
                                    cwPosition++;
                                    done = false;
                                    _prevWasMacro = false;
                                    break;

                                default:
                                    // Drops only a space right after an empty macro; any other
                                    // character clears the flag and is sent.
                                    if (_prevWasMacro)
                                    {
                                        _prevWasMacro = false;
                                        if (c == ' ')
                                        {
                                            done = false;
                                            cwPosition++;
                                            break;
                                        }
                                    }

                                    // TX/RX control for SO2R when using CW with Winkeyer
                                    if (!_pttIsOn && c != ' ' )
                                    {
                                        // Makes the keyed radio the selected one before its PTT
                                        // goes on.
                                        if (!(_comMain.SelectedRadio == _cwKey.ActiveRadio))
                                        {
                                            _comMain.SetActiveRadio(_cwKey.ActiveRadio);
                                        }

                                        // Done once per transmission, before the first non-space
                                        // character; leading spaces are timed without PTT.
                                        _comMain.NM_SetCWPTTOn(this.PhysicalRadio);     // PTT before first CW letter
                                        _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, true);    // get PTT anyway
                                        _pttIsOn = true;    // PTT IS ON
                                        // From here the WinKeyer's echoes advance the text.
                                        _ignoreEcho = false;
                                    }

                                    // Send character
                                    CharSentEvent?.Invoke(c, _cwKey.ActiveRadio);

                                    // TX/RX control for SO2R when using CW with Winkeyer
                                    if (_pttIsOn && _comMain.CWSmartActive)
                                    {
                                        // The WinKeyer keys the character ('|' is its half space); its
                                        // echo moves on to the next one (CWKeyerNextChar).
                                        _comMain.NM_SendCWSmart(this.PhysicalRadio, (byte)(c == '^' ? '|' : c));
                                    }
                                    else if (_pttIsOn || c == ' ')         // wait PTT XON before sending the first character
                                    {
                                        // Local timing path: keys the character, including spaces
                                        // before PTT on the WinKeyer path, then moves on at once.
                                        SendCWLetter(c);
                                        cwPosition++;
                                        done = false;
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Current text exhausted: clear the in-message speed change and take the
                        // next queued message, if any.
                        _prevWasMacro = false;

                        _wrkCWDelta = 0;
                        WrkCWSpeed = CWSpeed(_cwKey.ActiveRadio);

                        // Get next message.
                        lock (CWMessageStack)
                        {
                            if (CWMessageStack.Count > 0)
                            {
                                CWMessageItem newItem = CWMessageStack.First.Value;
                                CWText = newItem.Message;
                                CWMessageStack.RemoveFirst();
                                // Reports the ID of the message taken from the queue.
                                MessageIDEvent(newItem.MsgID);
                            }
                            else
                            {
                                CWText = "";
                            }
                        }

                        msg = CWText;

                        // Nothing left to send, so the transmission ends normally.
                        if (msg == "")
                        {
                            // End of message.
                            HandleMsgOver();
                            MessageFinishedEvent?.Invoke();
                            return;
                        }
                        else
                        {
                            done = false;
                            cwPosition = 0;
                        }
                    }
                }
            }
            catch
            {
                // Any failure while sending ends the transmission as a user stop would; a failure
                // inside HandleStop is ignored.
                if (_cwKey.Active)
                {
                    try { HandleStop(); } catch { }
                }
            }
        }

        /// <summary>
        /// Clearing Active first makes DelayMs, SendCWLetter and ProcessCWMessage give up quickly;
        /// the thread then runs HandleStop.
        /// </summary>
        public void Stop()
        {
            _cwKey.Active = false;
            CWKeyerRequestStop.Set();
        }

        /// <summary>
        /// Returns whether the first "$CR" in the text lies after the current position; "TU $CR" at
        /// position 0 gives true.
        /// </summary>
        public bool StopWithCR()
        {
            bool ret = CWText.Contains("$CR") && CWText.IndexOf("$CR") > cwPosition;

            Stop();

            return ret;
        }

        /// <summary>
        /// Steps the base speed by 2 WPM within the keyer limits; 49 with a maximum of 50 becomes
        /// 50.
        /// </summary>
        public void IncreaseSpeed(int radioNumber)
        {
            int newSpeed = Math.Min(
                CWSpeed(radioNumber) + 2,
                _cwKey.CWMaximumSpeed
                );

            SetCWSpeed(radioNumber, newSpeed);
        }

        public void DecreaseSpeed(int radioNumber)
        {
            int newSpeed = Math.Max(
                CWSpeed(radioNumber) - 2,
                _cwKey.CWMinimumSpeed
                );

            SetCWSpeed(radioNumber, newSpeed);
        }

        /// <summary>
        /// Steps build on each other, so two '+' runs of 4 give a delta of 8 over the base speed.
        /// </summary>
        private void IncreaseWrkSpeed(int _speed)
        {
            _wrkCWDelta += _speed;
            WrkCWSpeed = CWSpeed(_cwKey.ActiveRadio) + _wrkCWDelta;
        }

        private void DecreaseWrkSpeed(int _speed)
        {
            _wrkCWDelta -= _speed;
            WrkCWSpeed = CWSpeed(_cwKey.ActiveRadio) + _wrkCWDelta;
        }

        /// <summary>
        /// Appends only while a transmission is running; otherwise the message is discarded.
        /// </summary>
        public void AddToRunningQueue(string msgId, string message)
        {
            if (_cwKey.Active)
            {
                lock (CWMessageStack)
                {
                    CWMessageStack.AddLast(new CWMessageItem(msgId, message));
                }
            }
        }


        /// <summary>
        /// Always appends; sending starts only when CWKeyerSendCWTextEvent is set.
        /// </summary>
        public void AddToQueue(string msgId, string message)
        {
            lock (CWMessageStack)
            {
                CWMessageStack.AddLast(new CWMessageItem(msgId, message));
            }
        }

        // Removes the last message held in the stack that has not
        // been started yet

        public int RemoveCW()
        {
            // Returns 0 when there was nothing to remove; the message being sent is no longer in
            // the queue and cannot be removed here.
            int delLen = 0;
            lock (CWMessageStack)
            {
                if (CWMessageStack.Count > 0)
                {
                    // returns the length of the removed msg
                    delLen = CWMessageStack.Last.Value.Message.Length;
                    
                    CWMessageStack.RemoveLast();
                }
            }

            return delLen;
        }

        /// <summary>
        /// Waits on the stop event for all but MIN_SLEEP ms, so a stop wakes it early, then spins
        /// until the end time or until Active goes false. Example: 37 ms waits 17 and spins about
        /// 20; 24 ms spins the whole time.
        /// </summary>
        private void DelayMs(int delay)  // timing with QueryPerformanceCounter for precision. 
        {
            if (delay > 0)
            {
                long frequency = _frequency;
                long startTime;

                QueryPerformanceCounter(out startTime);

                long currentTime;
                long requestedEndTime = startTime + (long)(delay * (frequency / 1000.0));

                // Below about 26 ms the blocking wait is skipped entirely.
                int sleepTime = delay - MIN_SLEEP;
                if (sleepTime > 5)
                {
                    CWKeyerRequestStop.WaitOne(sleepTime);
                }

                QueryPerformanceCounter(out currentTime);
                // The spin loop ends early when the keyer is deactivated.
                do
                {
                    QueryPerformanceCounter(out currentTime);
                } while (_cwKey.Active && (currentTime < requestedEndTime));
            }
        }

        /// <summary>
        /// Each CWArr entry is a string of elements where '0' is a dot and any other character a
        /// dash; the gaps between elements and letters are produced here.
        /// </summary>
        private void SendCWLetter(char letter)
        {
            double sleepTime;

            // Characters without a code only produce a pause.
            if (_cwKey.CWArr[letter] == null)
            {
                // The weird logic here is because in American Morse SK is represented as a single character - see American_Morse_code in Wikipedia.
                if (letter == '^')
                {
                    // '^' is half a dot of silence.
                    sleepTime = _wrkCWDotLen / 2;
                }
                else
                {
                    // A space adds 4 dots, or 3 with CTSpaces, to the 3-dot gap already sent after
                    // the previous letter, for a word gap of 7 or 6 dots.
                    sleepTime = _wrkCWDotLen * (_cwKey.CTSpaces ? _pauseratio : 4);         // lunghezza della pausa tra parole (7 6) ' 4 dot'
                }

                DelayMs((int)sleepTime);
            }
            else
            {
                _cwElements = _cwKey.CWArr[letter].ToCharArray();
                int i = 0;
                while (i < _cwElements.Length)
                {
                    char item = _cwElements[i];
                    // At weight 50 a dot is one dot length and a dash three. Weight 60 at 32 WPM
                    // gives a 45 ms dot, and CWKeyComp lengthens every mark.
                    sleepTime = item == '0' ?
                        _wrkCWDotLen * _cwKey.CWWeight / 50 + _cwKey.CWKeyComp :
                        _wrkCWDotLen * _ratio * _cwKey.CWWeight / 50 + _cwKey.CWKeyComp;

                    if (!_cwKey.Active) { return; }

                    // Key down and key up bracket each element's delay.
                    SetCWOn(this.PhysicalRadio);

                    DelayMs((int)sleepTime);

                    SetCWOff(this.PhysicalRadio);

                    if (!_cwKey.Active) { return; }

                    i++;
                    if (i < _cwElements.Length)
                    {
                        // The element gap shrinks as the weight grows and by CWKeyComp, so mark
                        // plus gap keeps the pace. It never drops below a fifth of a dot; at
                        // weight 60 and 32 WPM it is 30 ms.
                        sleepTime = (_wrkCWDotLen * ((double)2 - ((double)_cwKey.CWWeight / 50))) - _cwKey.CWKeyComp;
                        sleepTime = sleepTime < _wrkCWDotLen / 5 ? _wrkCWDotLen / 5 : sleepTime;
                        DelayMs((int)sleepTime);
                    }
                }

                if (!_cwKey.Active) { return; }
                // The letter gap is three dots scaled the same way, and never shorter than two
                // dots. At weight 50 and 32 WPM it is 112.5 ms, truncated to 112 by the int cast.
                sleepTime = (_wrkCWDotLen * _ratio * ((double)2 - ((double)_cwKey.CWWeight / 50))) - _cwKey.CWKeyComp;
                sleepTime = sleepTime < 2 * _wrkCWDotLen ? 2 * _wrkCWDotLen : sleepTime;

                DelayMs((int)sleepTime);
            }
        }
        #endregion
    }
}
