/*
 * Sends text messages as Morse code (CW), timing each dot, dash and gap with one-shot Windows
 * multimedia timers that fire slightly early and then busy-wait on the performance counter. A
 * background thread turns start, stop and exit requests into string commands in a locked queue,
 * and a 1 ms timer runs ProcessCommandQueue. That method loads a message and calls CBFunc, which
 * walks the text, expands $ macros through RequestMacroEvent, and either hands each character to
 * the radio's SmartCW keyer or keys it element by element through SendCWLetter. Each step
 * schedules the next, and the keyerInstance counter lets callbacks from a stopped run drop out.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace CWKeyer
{
    public class CWKey_old
    {
        #region variables, methods and events for precise timer
        /// <summary>
        /// Raised with the new cwPosition, an index into the current message text, whenever CBFunc
        /// jumps past markers, macros or gap characters.
        /// </summary>
        public delegate void CWPositionChangedEvent(int newPosition);
        public event CWPositionChangedEvent CWPositionChanged;

        /// <summary>
        /// Every call here uses fuEvent 0 (one-shot, function callback) and a 1 ms resolution. The
        /// callback runs on a system timer thread, not on the sending thread, so keyer state is
        /// shared across threads.
        /// </summary>
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeSetEvent(uint uDelay, uint uResolution, TimerCallback lpTimeProc,
                                                UIntPtr dwUser, uint fuEvent);

        /*
         * http://msdn.microsoft.com/en-us/library/dd757867%28VS.85%29.aspx
         * uDelay
         * [in] Event delay, in milliseconds. If this value is not in the range of the minimum and maximum event delays supported by the timer, the function returns an error.
         * uResolution
         * [in] Resolution of the timer event, in milliseconds. The resolution increases with smaller values; a resolution of 0 indicates periodic events should occur with the greatest possible accuracy. To reduce system overhead, however, you should use the maximum value appropriate for your application.
         * lpTimeProc
         * [in] Pointer to a callback function that is called once upon expiration of a single event or periodically upon expiration of periodic events. The timer API uses the timeGetTime function to specify the event times.
         * dwUser
         * [in] Data passed to the callback function.
         * fuEvent
         * [in] Timer event type. This parameter may include one of the following values.
         */

        [Flags]
        public enum FuEvent : uint
        {
            /// <summary>Event occurs once, after uDelay milliseconds.</summary>
            TIME_ONESHOT = 0,

            /// <summary>Event occurs every uDelay milliseconds.</summary>
            TIME_PERIODIC = 1,

            /// <summary>
            /// This value is 0, so OR-ing it into the flags changes nothing; one-shot timers with a
            /// function callback are requested by passing a plain 0.
            /// </summary>
            TIME_CALLBACK_FUNCTION = 0x0000, /* callback is function */
        }

        // Remove queued, but not executed intervals.
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeKillEvent(uint uTimerID);

        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeGetTime();

        /// <summary>
        /// Paired with timeEndPeriod(1) at the end of SendCWText, so timers have 1 ms granularity
        /// for as long as the sending thread runs.
        /// </summary>
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeBeginPeriod(uint uPeriod);

        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        private static extern uint timeEndPeriod(uint uPeriod);

        /// <summary>
        /// The counter is read in tight loops to measure elapsed milliseconds as (_stopTime -
        /// _startTime) / _frequency * 1000.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        /// <summary>
        /// Counts per second, read once when the sending thread starts.
        /// </summary>
        private long _frequency;
        /// <summary>
        /// Set whenever an interval begins; timeExpectedMs is measured from this point.
        /// </summary>
        private long _startTime;
        private long _stopTime;

        /// <summary>
        /// These delegates are kept in fields so they stay referenced while unmanaged timers hold
        /// pointers to them. A delegate passed only to native code could be garbage collected
        /// before its timer fires.
        /// </summary>
        private TimerCallback thisCB;
        private TimerCallback cwCallback;
        private TimerCallback queueProcessor;

        /// <summary>
        /// Matches the multimedia timer callback signature. dwUser carries the keyerInstance value
        /// that was current when the timer was set.
        /// </summary>
        private delegate void TimerCallback(uint uTimerID, uint uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2);

        /// <summary>
        /// Holds the id returned by the most recent timeSetEvent call; each scheduling call
        /// overwrites it.
        /// </summary>
        private uint id;

        /// <summary>
        /// Timers are set for 90% of the wanted interval, and the callback busy-waits for the rest,
        /// so timer lateness of up to 10% is absorbed. Example: a 37.5 ms dot is scheduled as
        /// (uint)33.75 = 33 ms, then waited out to 37.5 ms.
        /// </summary>
        private const double compRate = 0.9;

        /// <summary>
        /// Collects messages for callbacks that arrived after their expected time. It is cleared at
        /// each START and only appended to here.
        /// </summary>
        private readonly Queue<string> errList = new Queue<string>();

        #endregion variables, methods and events for precise timer

        /// <summary>
        /// Selects what SendCWLetter does next: 1 keys down for the current element and 2 keys up
        /// after it.
        /// </summary>
        private int timerStep = 0; // 0=Inactive, 1=Keydown, 2=KeyUp
        /// <summary>
        /// cwPosition indexes CWText; cwElementPosition indexes _cwElements, the dot/dash pattern
        /// of the character being keyed.
        /// </summary>
        private int cwPosition = 0;
        private int cwElementPosition = 0;

        /// <summary>
        /// SmartCW bookkeeping. cwSmartBuffered counts characters sent ahead without waiting for an
        /// echo, capped by CWSmartDoubleBuffer. cwSmartKick counts KICK restarts. At the end of the
        /// text, either count is decremented in place of finishing the message.
        /// </summary>
        private int cwSmartBuffered = 0;
        private int cwSmartKick = 0;
        public int CWSmartDoubleBuffer = 0;

        /// <summary>
        /// Base speed per radio in words per minute, indexed by radioNumber - 1, so only radios 1
        /// and 2 are valid.
        /// </summary>
        private readonly int[] _cwSpeed = new[] { 32, 32 };
        private char[] _cwElements;

        /// <summary>
        /// A dash lasts three dots and the gap between characters lasts three dots (before
        /// weighting and compensation).
        /// </summary>
        private const double _ratio = 3.0;            // CW Dash/Dot Ratio   
        private const double _pauseratio = 3.0;       // CW Element Space/Dot Ratio

        /// <summary>
        /// Macro walking state. _activeMacro is the macro text at cwPosition, _macroPos is the
        /// expansion index passed to RequestMacroEvent (-1 when no macro is being walked), and
        /// _prevWasMacro marks a macro that expanded to nothing so that a following space is
        /// dropped.
        /// </summary>
        private string _activeMacro = string.Empty;
        private int _macroPos = -1;
        private bool _prevWasMacro = false;

        /// <summary>
        /// Working speed is the base speed plus _wrkCWDelta from +/- markers. Dot length in ms is
        /// 1200 / wpm, so 32 wpm gives 37.5 ms.
        /// </summary>
        private int _wrkCWSpeed = 32;
        private int _wrkCWDelta = 0;
        private double _wrkCWDotLen = 37.5;
        private DralaZa.Speaker _speaker = null;
        /// <summary>
        /// Remembers that SetSoundOn started the speaker, so SetSoundOff turns it off even if
        /// SoundOn has since been cleared.
        /// </summary>
        private bool _wasOn = false;

        /// <summary>
        /// Used first-in first-out: messages are appended with AddLast and consumed from First,
        /// while RemoveCW drops the most recently added one. Every access is locked on the list
        /// itself.
        /// </summary>
        private readonly LinkedList<CWMessageItem> CWMessageStack = new LinkedList<CWMessageItem>();
        private string CWText = string.Empty;
        public DralaZa.COMMain _comMain = null;
        public CWKey _cwKey = null;

        /// <summary>
        /// While true, echo bytes from COMMain are ignored. It becomes false when PTT is raised for
        /// a message and true again when a SmartCW send is stopped.
        /// </summary>
        private bool _ignoreEcho = true;
        /// <summary>
        /// Run counter passed as dwUser to timers. Stop increments it, so callbacks scheduled by
        /// the previous run see a different value and return.
        /// </summary>
        private int keyerInstance = 1;

        private bool _pttIsOn = false;

        private readonly Thread CWSendingThread = null;
        /// <summary>
        /// The sending thread waits on these. Exit ends the thread, Stop queues STOP and SendCWText
        /// queues START. Exit and Stopped are set to report completion to callers.
        /// </summary>
        public ManualResetEvent CWKeyerSendCWTextEvent = new ManualResetEvent(false);
        public ManualResetEvent CWKeyerRequestExit = new ManualResetEvent(false);
        public ManualResetEvent CWKeyerRequestStop = new ManualResetEvent(false);
        public ManualResetEvent CWKeyerExit = new ManualResetEvent(false);
        public ManualResetEvent CWKeyerStopped = new ManualResetEvent(false);

        /// <summary>
        /// Holds the commands START, STOP, NEXTEL, KICK and MSGOVER. It also serves as the lock
        /// that guards keyer state changes made from timer threads.
        /// </summary>
        private readonly Queue<string> CWCommandQueue = new Queue<string>();

        public CWKey_old(DralaZa.COMMain comMain, CWKey cwKey)
        {
            // The constructor needs both objects at once, since the echo subscription and the
            // sending thread both read them from the first callback on.
            _comMain = comMain;
            _cwKey = cwKey;
            _comMain.WKYEchoReceivedEvent += new DralaZa.COMMain.WKYEchoReceived(_comMain_WKYEchoReceivedEvent);

            CWSendingThread = new Thread(SendCWText)
            {
                IsBackground = true,
                Priority = ThreadPriority.Highest,
                Name = "CW sending thread"
            };
            CWSendingThread.Start();
        }

        /// <summary>
        /// Each echoed byte from the SmartCW device means a character was taken, so NEXTEL is
        /// queued to move to the next one. This applies only while a message is active and echoes
        /// are not ignored.
        /// </summary>
        private void _comMain_WKYEchoReceivedEvent(byte recByte)
        {
            lock (CWCommandQueue)
            {
                if (_cwKey.Active && !_ignoreEcho)
                {
                    CWCommandQueue.Enqueue("NEXTEL");
                    id = timeSetEvent(1, 1, queueProcessor, (UIntPtr)keyerInstance, 0);
                }
            }
        }

        #region External operation methods
        /// <summary>
        /// Returns the text after the current position plus macroLen, or an empty string past the
        /// end. Example: CWText "CQ TEST", cwPosition 0, macroLen 3 gives "TEST".
        /// </summary>
        public string GetRestMsg(int macroLen)
        {
            if (cwPosition + macroLen < CWText.Length)
                return CWText.Substring(cwPosition + macroLen);
            else
                return "";
        }

        /// <summary>
        /// radioNumber must be 1 or 2; other values index outside _cwSpeed.
        /// </summary>
        public int CWSpeed(int radioNumber)
        {
            return _cwSpeed[radioNumber - 1];
        }

        /// <summary>
        /// Stores the speed and notifies CWSpeedChange listeners. It does not touch the working
        /// speed.
        /// </summary>
        private void UpdateSpeed(int radioNumber, int newSpeed)
        {
            _cwSpeed[radioNumber - 1] = newSpeed;
            CWSpeedChange?.Invoke(radioNumber, newSpeed);
        }

        // Called when setting CW speed through the UI
        public void SetCWSpeed(int radioNumber, int newSpeed)
        {
            // Sets a radio's base speed from the UI. If that radio is the active one, the working
            // speed is rebuilt from it, keeping any +/- delta while a message is being sent.
            UpdateSpeed(radioNumber, newSpeed);

            if (_comMain.CWSmartActive[radioNumber])
                _comMain.SetBaseSpeed(radioNumber, newSpeed);

            if (radioNumber == _cwKey.ActiveRadio)
            {
                _wrkCWSpeed = newSpeed;
                if (_cwKey.Active)
                    _wrkCWSpeed += _wrkCWDelta;
                if (_comMain.CWSmartActive[radioNumber])
                    _comMain.SetCWSmartSpeed(_wrkCWSpeed, false);
                // Dot length is recomputed here because the working-speed setter is bypassed, so
                // no min/max clamping is applied on this path.
                _wrkCWDotLen = 1200d / _wrkCWSpeed;
            }
        }

        public int WrkCWSpeed
        {
            set
            {
                // Clamps to the keyer's speed limits before deriving the dot length. Example: with
                // a maximum of 50, a base of 48 plus a delta of 8 is stored as 50, giving a 24 ms
                // dot.
                _wrkCWSpeed = Math.Max(Math.Min(value, _cwKey.CWMaximumSpeed), _cwKey.CWMinimumSpeed);
                _wrkCWDotLen = 1200d / _wrkCWSpeed;
                if (_cwKey.Active)
                    _comMain.SetCWSmartSpeed(_wrkCWSpeed, _cwKey.Active);
            }
        }

        public event CWKey.CWSpeedChangeDelegate CWSpeedChange;

        /// <summary>
        /// statusFlag 1 keys down and starts the sidetone; 2 keys up and stops it. Any other value
        /// does nothing.
        /// </summary>
        public void SetCWOnOff(int radioNumber, int statusFlag)
        {
            switch (statusFlag)
            {
                case 1:
                    _comMain.NM_SetCWStatus(radioNumber, true);
                    SetSoundOn();
                    break;
                case 2:
                    _comMain.NM_SetCWStatus(radioNumber, false);
                    SetSoundOff();
                    break;
            }
        }

        /// <summary>
        /// Drops the key and the sidetone. restoreListenMode is passed through to COMMain; STOP
        /// passes true and the other callers pass false.
        /// </summary>
        public void SetCWTotOff(int radioNumber, bool restoreListenMode)
        {
            SetSoundOff();
            _comMain.NM_SetCWStatusTotalOff(radioNumber, restoreListenMode);
        }

        /// <summary>
        /// Creates the speaker on first use and only when sound is enabled. Any exception is
        /// swallowed, so keying continues without sound.
        /// </summary>
        public void SetSoundOn()
        {
            try
            {
                if (_cwKey.SoundOn)
                {
                    _wasOn = true;
                    if (_speaker == null)
                        _speaker = new DralaZa.Speaker();
                    _speaker.SpeakerOn();
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Turns the speaker off, and discards it when sound is disabled so the next SetSoundOn
        /// builds a new one. Any exception is swallowed.
        /// </summary>
        public void SetSoundOff()
        {
            try
            {
                if (_cwKey.SoundOn)
                    _speaker.SpeakerOff();
                if (_wasOn)
                {
                    _wasOn = false;
                    _speaker.SpeakerOff();
                }
                if (!_cwKey.SoundOn)
                    _speaker = null;
            }
            catch
            {
                return;
            }

        }
        #endregion External operation methods

        #region Start and stop CW Sending
        public bool StopWithCR()
        {
            // True only when the first "$CR" in the text lies after the current position. Example:
            // "TU $CR" at position 0 has its index 3 > 0, so it returns true.
            bool res = CWText.Contains("$CR") && (CWText.IndexOf("$CR") > cwPosition);
            Stop();
            return res;
        }

        public void Stop()
        {
            // Incrementing first makes pending CBFunc and SendCWLetter callbacks ignore
            // themselves. The sending thread then turns the event into a STOP command.
            Interlocked.Increment(ref keyerInstance);
            CWKeyerRequestStop.Set();
        }

        public void IncreaseSpeed(int radioNumber)
        {
            // Steps 2 wpm up, never above the keyer maximum; DecreaseSpeed mirrors this with the
            // minimum.
            int newSpeed = Math.Min(CWSpeed(radioNumber) + 2, _cwKey.CWMaximumSpeed);

            SetCWSpeed(radioNumber, newSpeed);
        }

        public void DecreaseSpeed(int radioNumber)
        {
            int newSpeed = Math.Max(CWSpeed(radioNumber) - 2, _cwKey.CWMinimumSpeed);

            SetCWSpeed(radioNumber, newSpeed);
        }

        public void CWTune(bool status)
        {
            // With SmartCW the radio's own tune and stop commands are used. Otherwise PTT is
            // raised and the key held down until status is false.
            if (_comMain.CWSmartActive[PhysicalRadio])
            {
                if (status)
                {
                    _comMain.NM_CWTune(PhysicalRadio);
                }
                else
                {
                    _comMain.NM_CWStop(PhysicalRadio);
                }
            }
            else
            {
                if (status)
                {
                    _comMain.NM_SetCWPTTOn(PhysicalRadio);
                    SetCWOnOff(PhysicalRadio, 1);
                    _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, true);
                }
                else
                {
                    SetCWTotOff(PhysicalRadio, false);
                    _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, false);
                }
            }
        }

        private void IncreaseWrkSpeed(int _speed)
        {
            // The delta accumulates over a message and is applied to the active radio's base
            // speed. START and end of message reset it to 0.
            _wrkCWDelta += _speed;
            WrkCWSpeed = CWSpeed(_cwKey.ActiveRadio) + _wrkCWDelta;
        }
        private void DecreaseWrkSpeed(int _speed)
        {
            _wrkCWDelta -= _speed;
            WrkCWSpeed = CWSpeed(_cwKey.ActiveRadio) + _wrkCWDelta;
        }

        // for KAT1/2/F
        private int PhysicalRadio { get { return _comMain.RadioMap[_cwKey.ActiveRadio]; } }

        // initializes the variables and then call a recursive func that progressively calls itself and CBFunc
        private void SendCWText()
        {
            // Thread body: creates the timer delegates once, then loops, turning events into
            // queued commands until an exit is requested.
            thisCB = new TimerCallback(CBFunc);
            cwCallback = new TimerCallback(SendCWLetter);
            queueProcessor = new TimerCallback(ProcessCommandQueue);

            QueryPerformanceFrequency(out _frequency);
            CWCommandQueue.Clear();

            // Raises timer resolution to 1 ms for the thread's lifetime; it is restored after the
            // loop exits.
            timeBeginPeriod(1);

            while (true)
            {
                // When commands are still queued, the wait is skipped and the event checks below
                // run at once.
                if (CWCommandQueue.Count == 0) // only wait if the queue is empty, otherwise process the command queue
                    WaitHandle.WaitAny(new WaitHandle[] { CWKeyerRequestExit, CWKeyerSendCWTextEvent, CWKeyerRequestStop });

                // Exit clears all commands and, if a message is active, resets text and macro
                // state and drops PTT before leaving the loop.
                if (CWKeyerRequestExit.WaitOne(0))
                {
                    lock (CWCommandQueue)
                    {
                        CWCommandQueue.Clear();
                    }
                    if (_cwKey.Active)
                    {
                        _cwKey.Active = false;
                        CWText = "";
                        lock (CWCommandQueue)
                        {
                            CWCommandQueue.Clear();
                        }
                        cwPosition = 0;

                        _activeMacro = "";
                        _macroPos = -1;
                        _prevWasMacro = false;

                        SetCWTotOff(PhysicalRadio, false);
                        _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, false);
                    }
                    break;
                }

                if (CWKeyerRequestStop.WaitOne(0))
                {
                    // The event is reset before queuing, so a later Stop sets it again. STOP runs
                    // with dwUser zero; ProcessCommandQueue does not compare dwUser.
                    CWKeyerRequestStop.Reset();
                    lock (CWCommandQueue)
                    {
                        CWCommandQueue.Enqueue("STOP");
                        id = timeSetEvent(1, 1, queueProcessor, UIntPtr.Zero, 0);
                    }
                }

                if (CWKeyerSendCWTextEvent.WaitOne(0))
                {
                    // START is queued under the lock, and then a 1 ms timer runs it with the
                    // current keyerInstance.
                    CWKeyerSendCWTextEvent.Reset();

                    lock (CWCommandQueue)
                    {
                        CWCommandQueue.Enqueue("START");
                    }
                    id = timeSetEvent(1, 1, queueProcessor, (UIntPtr)keyerInstance, 0);
                }
            }
            CWKeyerExit.Set();
            timeEndPeriod(1);
        }

        /// <summary>
        /// Length in ms of the interval being timed, measured from _startTime. Zero means the next
        /// callback does not wait.
        /// </summary>
        private double timeExpectedMs = 0;

        // Command processing, called by multimedia timer
        private void ProcessCommandQueue(uint uTimerID, uint uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2)
        {
            // Runs on a timer thread. A STOP anywhere in the queue wins over every other command:
            // the queue and message list are emptied, all sending state is reset, PTT is dropped,
            // and CWKeyerStopped is set.
            string cmd;
            lock (CWCommandQueue)
            {
                if (CWCommandQueue.Count == 0) return;
                if (CWCommandQueue.Contains("STOP"))
                {
                    CWCommandQueue.Clear();

                    lock (CWMessageStack)
                    {
                        CWMessageStack.Clear();
                    }

                    cmd = "STOP";

                    if (_comMain.CWSmartActive[PhysicalRadio])
                    {
                        // Echoes are ignored before the SmartCW stop so late echoes do not queue
                        // NEXTEL after the stop.
                        _ignoreEcho = true;
                        CWTune(false);
                    }

                    CWText = "";
                    cwPosition = 0;
                    _activeMacro = "";
                    _macroPos = -1;
                    _prevWasMacro = false;

                    SetCWTotOff(PhysicalRadio, true);
                    _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, false);
                    _cwKey.Active = false;

                    CWKeyerStopped.Set();
                    MessageStoppedEvent?.Invoke();
                }
                else
                {
                    cmd = CWCommandQueue.Dequeue();
                }
            }

            switch (cmd)
            {
                case "START":
                    lock (CWCommandQueue)
                    {
                        CWCommandQueue.Clear();
                        // Clearing CWKeyerStopped allows SendCWLetter to key again; it checks this
                        // event before every key change.
                        CWKeyerStopped.Reset();
                        _cwKey.Active = true;
                    }
                    break;
                // With SmartCW, each echo advances one character and CBFunc picks the next.
                // Otherwise NEXTEL arrives after a key-up: the next element is keyed after the
                // one-dot gap already set, or after the last element the character gap replaces
                // it.
                case "NEXTEL": // when using SmartCW we need to wait for COMMain to dequeue the character as that event is asynchronous
                    if (_cwKey.Active)
                    {
                        if (_comMain.CWSmartActive[PhysicalRadio])
                        {
                            cwPosition++;
                            timeExpectedMs = 0;   // reset
                            CBFunc(1, 0, dwUser, UIntPtr.Zero, UIntPtr.Zero);
                        }
                        else
                        {
                            cwElementPosition++;
                            if (cwElementPosition < _cwElements.Length)
                            {
                                timerStep = 1;
                                // The one-dot gap set by the key-up step is still measured from
                                // its _startTime, so SendCWLetter waits out only what remains.
                                id = timeSetEvent((uint)(timeExpectedMs * compRate), 1, cwCallback, dwUser, 0);
                            }
                            else
                            {
                                cwPosition++;
                                // Character gap = three dots scaled by (2 - weight/50) minus key
                                // compensation, never below two dots. Example: 37.5 ms dot, weight
                                // 50, comp 0 gives 112.5 ms; at weight 100 it would be 0 and is
                                // raised to 75 ms.
                                timeExpectedMs = _wrkCWDotLen * _pauseratio * ((2.0 - _cwKey.CWWeight / 50.0)) - _cwKey.CWKeyComp;
                                timeExpectedMs = timeExpectedMs < (2 * _wrkCWDotLen) ? 2 * _wrkCWDotLen : timeExpectedMs;

                                QueryPerformanceCounter(out _startTime);
                                timerStep = 0;
                                id = timeSetEvent((uint)(timeExpectedMs * compRate), 1, thisCB, dwUser, 0);
                            }
                        }
                    }
                    break;
                // Sent when a message is added while SmartCW has spare buffer. The next character
                // is sent at once instead of waiting for an echo.
                case "KICK":
                    if (_cwKey.Active)
                    {
                        cwSmartKick++;
                        cwPosition++;
                        timeExpectedMs = 0;   // reset
                        CBFunc(1, 0, dwUser, UIntPtr.Zero, UIntPtr.Zero);
                    }
                    break;
                // Queued by CBFunc when no text or messages remain. It ends the run the same way
                // as Exit but without clearing the message list.
                case "MSGOVER":
                    if (_cwKey.Active)
                    {
                        lock (CWCommandQueue)
                        {
                            _cwKey.Active = false;
                            CWCommandQueue.Clear();
                        }

                        CWText = "";
                        cwPosition = 0;
                        _activeMacro = "";
                        _macroPos = -1;
                        _prevWasMacro = false;

                        SetCWTotOff(PhysicalRadio, false);
                        _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, false);
                        CWTune(false);

                        CWKeyerStopped.Set();
                    }
                    break;
            }

            // START loads the first queued message. With nothing queued the keyer just goes
            // inactive again. Otherwise it resets speed, position and SmartCW counters and calls
            // CBFunc directly on this timer thread.
            if (cmd == "START")
            {
                MessageStartingEvent?.Invoke();
                lock (CWMessageStack)
                {
                    if (CWMessageStack.Count == 0)
                    {
                        _cwKey.Active = false;
                        return;
                    }

                    var firstMessage = CWMessageStack.First.Value;
                    CWText = firstMessage.Message;
                    CWMessageStack.RemoveFirst();
                    // Tells listeners which message is now being sent; the same happens when
                    // CBFunc moves on to the next message.
                    MessageIDEvent.Invoke(firstMessage.MsgID);
                }

                errList.Clear();

                _wrkCWDelta = 0;
                WrkCWSpeed = CWSpeed(_cwKey.ActiveRadio);

                timerStep = 0;
                cwElementPosition = 0;
                cwPosition = 0;
                _prevWasMacro = false;

                if (_comMain.CWSmartActive[PhysicalRadio])
                    _comMain.SetCWSmartSpeed(_wrkCWSpeed, false);

                timeExpectedMs = 0;   // reset
                QueryPerformanceCounter(out _startTime);
                cwSmartBuffered = 0;
                cwSmartKick = 0;
                _pttIsOn = false;

                CBFunc(1, 0, dwUser, UIntPtr.Zero, UIntPtr.Zero);
            }
        }
        #endregion Start and stop CW Sending

        // called by multimedia timer to send a character element
        private void SendCWLetter(uint uTimerID, uint uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2)
        {
            // Runs on a timer thread for each element. It logs an overrun, drops out for a stale
            // run, and busy-waits to the exact interval end. It then keys down (step 1) or up
            // (step 2) and schedules the opposite step.
            QueryPerformanceCounter(out _stopTime);

            if (timeExpectedMs > 0 && (_stopTime - _startTime) / (double)_frequency * 1000d > timeExpectedMs)
                errList.Enqueue($"Error: SCWL expected {timeExpectedMs} real {((_stopTime - _startTime) / (double)_frequency * 1000d)}");

            // The overrun is logged before this check, so a stale callback can still add to
            // errList.
            if (dwUser != (UIntPtr)keyerInstance) return;
            //wait for the right amount of time
            while ((_stopTime - _startTime) / (double)_frequency * 1000d < timeExpectedMs)
            {
                QueryPerformanceCounter(out _stopTime);
            }
            switch (timerStep)
            {
                case 1:  // key down - dah & dit only - don't come here is SmartCW is active
                    char e = _cwElements[cwElementPosition];

                    switch (e)
                    {
                        case '0':
                            // Weighted element length. Example: at 37.5 ms per dot, weight 60
                            // gives a 45 ms dot and a 135 ms dash, before key compensation is
                            // added.
                            timeExpectedMs = _wrkCWDotLen * _cwKey.CWWeight / 50.0 + _cwKey.CWKeyComp;
                            break;
                        case '1':
                            timeExpectedMs = _wrkCWDotLen * _ratio * _cwKey.CWWeight / 50.0 + _cwKey.CWKeyComp;
                            break;
                    }

                    lock (CWCommandQueue)
                    {
                        // Checked under the command lock so a STOP processed at the same moment
                        // cannot be followed by a key-down.
                        if (!CWKeyerStopped.WaitOne(0))
                        {
                            SetCWOnOff(PhysicalRadio, 1);
                            timerStep = 2;
                            QueryPerformanceCounter(out _startTime);
                            id = timeSetEvent((uint)(timeExpectedMs * compRate), 1, cwCallback, dwUser, 0);
                        }
                    }
                    break;
                case 2:  // key up - only called if not using SmartCW
                    lock (CWCommandQueue)
                    {
                        if (!CWKeyerStopped.WaitOne(0))
                        {
                            SetCWOnOff(PhysicalRadio, 2);
                            // Inter-element gap = dot * (2 - weight/50) - comp, never below a
                            // fifth of a dot. Example: weight 50 with a 37.5 ms dot gives 37.5 ms;
                            // the floor is 7.5 ms.
                            timeExpectedMs = _wrkCWDotLen * (2 - _cwKey.CWWeight / 50.0) - _cwKey.CWKeyComp;
                            timeExpectedMs = timeExpectedMs < (_wrkCWDotLen / 5) ? _wrkCWDotLen / 5 : timeExpectedMs;

                            // Key-up does not schedule the next element itself. NEXTEL goes
                            // through the command queue so a pending STOP can pre-empt it.
                            CWCommandQueue.Enqueue("NEXTEL");
                            QueryPerformanceCounter(out _startTime);
                            id = timeSetEvent(1, 1, queueProcessor, dwUser, 0);
                        }
                    }

                    break;
            }
        }
        // recursive function which progressively processes the characters
        // and calls SendCWLetter
        private void CBFunc(uint uTimerID, uint uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2)
        {
            // Sends the character at cwPosition after waiting out the current interval. Markers,
            // skipped macros and dropped spaces set charDone false, so the loop moves straight to
            // the next character without a timer.
            if (dwUser != (UIntPtr)keyerInstance) return;
            try
            {
                bool charDone = false;
                bool skipChar = false;

                QueryPerformanceCounter(out _stopTime);

                if (timeExpectedMs > 0 && (_stopTime - _startTime) / (double)_frequency * 1000d > timeExpectedMs)
                    errList.Enqueue($"Error: CBFUNC expected {timeExpectedMs} real {((_stopTime - _startTime) / (double)_frequency * 1000d)}");

                //wait for the right amount of time
                while ((_stopTime - _startTime) / (double)_frequency * 1000d < timeExpectedMs)
                {
                    QueryPerformanceCounter(out _stopTime);
                }

                while (!charDone)
                {
                    charDone = true;
                    if (cwPosition < CWText.Length)
                    {
                        // make sure CWText doesn't change while calculating newChar

                        string _cwText;
                        // The text is copied once under a lock. The loop then reads from the copy
                        // even if CWText is replaced later in the same pass.
                        lock (CWText)
                        {
                            _cwText = CWText;
                        }

                        skipChar = false;
                        char newChar = _cwText.ToCharArray()[cwPosition];

                        // hack to avoid an extra space after the CQ macro before a QSO
                        if (newChar == ' ')
                        {
                            // A space directly before $ACQ or $ALTERNATECQ is skipped and the
                            // macro handled in its place, so no gap is sent before it.
                            if (cwPosition < _cwText.Length - 1)
                            {
                                try
                                {
                                    string testStr = _cwText.Substring(cwPosition + 1);
                                    if (testStr.StartsWith("$ACQ") || testStr.StartsWith("$ALTERNATECQ"))
                                    {
                                        cwPosition += 1;
                                        newChar = '$';
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // walk through the macro, until the next char is a "+", "-", "(", "~" or "!"
                        // if ! was found, then execute the macro

                        if (newChar == '$')
                        {
                            // A macro ends at the first terminator after the $. For $CAT1=, $CAT2=
                            // or $CATF= followed by a non-% character, only space or ~ ends it.
                            // Otherwise any of space + - $ ~ ^ ? / \ * does. Example: "$MYCALL TU"
                            // yields "$MYCALL".
                            string regPattern = System.Text.RegularExpressions.Regex.IsMatch(_cwText.Substring(cwPosition + 1), @"^CAT[12F]=[^%]") ? @"[ ~]" : @"[ +\-$~^?/\\*]";

                            var line = System.Text.RegularExpressions.Regex.Match(_cwText.Substring(cwPosition + 1), regPattern);

                            _activeMacro = line.Success ? _cwText.Substring(cwPosition, line.Index + 1) : _cwText.Substring(cwPosition);

                            // Any macro starting with $13 is cut to those three characters, so
                            // text directly after it is not taken as part of the macro.
                            if (_activeMacro.StartsWith("$13")) _activeMacro = "$13";

                            // we're walking through the macro
                            if (_macroPos == -1) _macroPos = 0;

                            if (RequestMacroEvent != null)
                            {
                                // The event is asked for expansion character _macroPos. A
                                // non-empty answer supplies the character to send; an empty answer
                                // ends the macro; "<QSOB4>" and "<STOP>" are control replies.
                                string res = RequestMacroEvent(_activeMacro, _macroPos, false);

                                if (res != string.Empty)
                                {
                                    if (res.StartsWith("<"))
                                    {
                                        switch (res)
                                        {
                                            case "<QSOB4>": // use the QSOB4 macro right away and continue
                                                lock (CWText)
                                                {
                                                    // Replaces the whole text with the QSOB4 macro from
                                                    // position 0 and drops queued messages. An empty
                                                    // macro sets skipChar, so nothing is sent and the
                                                    // loop ends with charDone true.
                                                    CWText = _cwKey.QSOB4Macro;
                                                    cwPosition = 0;
                                                    if (CWText.Length > 0)
                                                        newChar = CWText[0];
                                                    else
                                                        skipChar = true;
                                                }
                                                lock (CWMessageStack)
                                                {
                                                    CWMessageStack.Clear();
                                                }
                                                charDone = CWText.Length > 0;
                                                _activeMacro = string.Empty;
                                                _macroPos = -1;
                                                break;
                                            case "<STOP>":
                                                // Returns without scheduling a timer, so sending
                                                // halts here until another command arrives.
                                                return;
                                        }
                                    }
                                    else
                                    {
                                        // For these macros, any non-empty reply also stops this
                                        // pass without sending or scheduling.
                                        if (_activeMacro == "$ALTERNATECQ" || _activeMacro == "$ACQ")
                                        {
                                            _activeMacro = "";
                                            return;
                                        }
                                        //use the response of the event and continue walking through the macro
                                        newChar = res.ToCharArray()[0];
                                        _macroPos += 1;
                                        // Stepping back one keeps the character on the $: the
                                        // advance after sending lands on it again, and the next
                                        // pass asks for _macroPos + 1.
                                        cwPosition -= 1;
                                    }
                                }
                                else
                                {
                                    // based on the response of the event end walking through the macro

                                    if (_macroPos == 0) _prevWasMacro = true;

                                    _macroPos = -1;
                                }
                            }
                            else
                            {
                                _macroPos = -1; // no event. no macro.
                            }

                            if (_macroPos == -1)
                            {
                                // With the walk finished, the whole macro text is skipped. newChar
                                // is still '$', so the '$' case below continues the loop.
                                cwPosition += _activeMacro.Length;
                                CWPositionChanged?.Invoke(cwPosition);
                            }
                        }

                        if (!skipChar)
                        {
                            switch (newChar)
                            {
                                // Each consecutive '+' adds 4 wpm to the working speed, so "++"
                                // raises it by 8; '-' lowers it the same way. Neither takes any
                                // sending time.
                                case '+':
                                    int _speed = 4;
                                    cwPosition += 1;

                                    while ((cwPosition < _cwText.Length) && (_cwText.ToCharArray()[cwPosition] == '+'))
                                    {
                                        _speed += 4;
                                        cwPosition += 1;
                                    }
                                    IncreaseWrkSpeed(_speed);
                                    CWPositionChanged?.Invoke(cwPosition);
                                    charDone = false;
                                    _prevWasMacro = false;
                                    break;
                                case '-':
                                    _speed = 4;
                                    cwPosition += 1;

                                    while ((cwPosition < _cwText.Length) && (_cwText.ToCharArray()[cwPosition] == '-'))
                                    {
                                        _speed += 4;
                                        cwPosition += 1;
                                    }
                                    DecreaseWrkSpeed(_speed);
                                    CWPositionChanged?.Invoke(cwPosition);
                                    charDone = false;
                                    _prevWasMacro = false;
                                    break;
                                case '$':
                                    charDone = false;
                                    break;
                                // '~' is skipped without sending or waiting.
                                case '~':
                                    cwPosition += 1;
                                    CWPositionChanged?.Invoke(cwPosition);
                                    charDone = false;
                                    _prevWasMacro = false;
                                    break;
                                default:
                                    // A space right after a macro that expanded to nothing is
                                    // skipped without a gap.
                                    if (_prevWasMacro)
                                    {
                                        _prevWasMacro = false;
                                        if (newChar == ' ')
                                        {
                                            // trying to elide an extra space after macro
                                            charDone = false;
                                            cwPosition += 1;
                                            CWPositionChanged?.Invoke(cwPosition);
                                            break;
                                        }
                                    }
                                    // PTT is raised on the first non-space character of a run,
                                    // selecting the keying radio first. Leading spaces therefore
                                    // do not key the transmitter.
                                    if (!_pttIsOn && (newChar != ' '))
                                    {
                                        // if not already done, switch to that radio which will key
                                        if (_comMain.SelectedRadio != _cwKey.ActiveRadio)
                                            _comMain.SetActiveRadio(_cwKey.ActiveRadio);
                                        _comMain.NM_SetCWPTTOn(PhysicalRadio);
                                        _comMain.SignalRadioTXStatusChange(_cwKey.ActiveRadio, true);
                                        _pttIsOn = true;
                                        _ignoreEcho = false;
                                    }
                                    CharSentEvent?.Invoke(newChar, _cwKey.ActiveRadio);

                                    // With PTT off, only spaces are timed, so leading spaces still
                                    // count as gaps.
                                    if (_pttIsOn || newChar == ' ')
                                    {
                                        if (_comMain.CWSmartActive[PhysicalRadio])
                                        {
                                            // '^' is sent to SmartCW as '|'.
                                            if (newChar == '^') newChar = '|';
                                            _comMain.NM_SendCWSmart(PhysicalRadio, (byte)newChar);
                                            // While under the double-buffer limit, the next
                                            // character is sent at once instead of waiting for an
                                            // echo. The buffered count is settled when the text
                                            // ends.
                                            if (cwSmartBuffered < CWSmartDoubleBuffer)
                                            {
                                                cwSmartBuffered++;
                                                lock (CWCommandQueue)
                                                {
                                                    if (_cwKey.Active) CWCommandQueue.Enqueue("NEXTEL");
                                                }
                                                id = timeSetEvent(1, 1, queueProcessor, dwUser, 0);
                                            }
                                        }
                                        else
                                        {
                                            // Characters without a pattern in CWArr become silent
                                            // gaps. '^' waits half a dot. Others wait a word space
                                            // minus the character gap already kept, 7 - 3 = 4 dots
                                            // (150 ms at 32 wpm), or 3 dots with CTSpaces.
                                            if (_cwKey.CWArr[newChar] == null)
                                            {
                                                if (newChar == '^')
                                                {
                                                    timeExpectedMs = _wrkCWDotLen / 2;
                                                }
                                                else
                                                {
                                                    timeExpectedMs = (_wrkCWDotLen * (_cwKey.CTSpaces ? 6 : 7)) - (_wrkCWDotLen * _pauseratio);
                                                }

                                                cwPosition += 1;
                                                QueryPerformanceCounter(out _startTime);
                                                id = timeSetEvent((uint)(timeExpectedMs * compRate), 1, thisCB, dwUser, 0);
                                                CWPositionChanged?.Invoke(cwPosition);
                                            }
                                            else
                                            {
                                                // Keyed characters start at their first element.
                                                // SendCWLetter is called directly with no wait,
                                                // since timeExpectedMs is reset to 0.
                                                timerStep = 1;
                                                cwElementPosition = 0;
                                                _cwElements = _cwKey.CWArr[newChar].ToCharArray();
                                                timeExpectedMs = 0;   // reset 
                                                SendCWLetter(1, 0, dwUser, UIntPtr.Zero, UIntPtr.Zero);
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    else //message is finished - get the next message out of the stack
                    {
                        // At the end of the text, the speed delta is dropped and the next queued
                        // message is loaded. Sending continues from position 0 in the same loop.
                        _prevWasMacro = false;
                        _wrkCWDelta = 0;
                        WrkCWSpeed = CWSpeed(_cwKey.ActiveRadio);
                        lock (CWMessageStack)
                        {
                            if (CWMessageStack.Count > 0)
                            {
                                var firstMessage = CWMessageStack.First.Value;
                                CWText = firstMessage.Message;
                                CWMessageStack.RemoveFirst();
                                MessageIDEvent.Invoke(firstMessage.MsgID);
                            }
                            else
                            {
                                CWText = "";
                            }
                        }
                        if (CWText == "")
                        {
                            // With SmartCW, characters sent ahead or via KICK are still pending.
                            // One pending count is used up here instead of ending the run, and a
                            // later echo or kick comes back to this point.
                            if (_comMain.CWSmartActive[PhysicalRadio] && (cwSmartKick > 0 || cwSmartBuffered > 0))
                            {
                                if (cwSmartKick > 0)
                                {
                                    cwSmartKick--;                                     // we already signalled the end of the message for a "kick" msg
                                }
                                else
                                {
                                    cwSmartBuffered--;
                                }
                            }
                            else
                            {
                                // Nothing is left: MSGOVER is queued to drop PTT and deactivate,
                                // then listeners are told the message finished.
                                lock (CWCommandQueue)
                                {
                                    if (_cwKey.Active) CWCommandQueue.Enqueue("MSGOVER");
                                }
                                id = timeSetEvent(1, 1, queueProcessor, dwUser, 0);
                                MessageFinishedEvent?.Invoke();
                            }
                        }
                        else
                        {
                            charDone = false;
                            cwPosition = 0;
                        }
                    }
                }
            }
            catch
            {
                return;
            }
        }

        #region Adding and removing macros and messages to the queue
        /// <summary>
        /// One queued message: an identifier reported through MessageIDEvent when sending starts,
        /// and the text to send.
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

        /// <summary>
        /// Queues a message only while sending is active. Under SmartCW, if the list was empty and
        /// the buffer has room, KICK is also queued so the new text starts at once.
        /// </summary>
        public void AddToRunningQueue(string msgId, string message)
        {
            if (_cwKey.Active)
            {
                bool kick = false;
                lock (CWMessageStack)
                {
                    if (_comMain.CWSmartActive[PhysicalRadio]
                        && (CWMessageStack.Count == 0)
                        && (CWSmartDoubleBuffer > cwSmartBuffered))
                    {
                        kick = true;                // SmartCW has already finished sending the 1st of 2 buffered messages flagged with a message ID
                    }
                    CWMessageStack.AddLast(new CWMessageItem(msgId, message));
                }

                if (kick)
                {
                    lock (CWCommandQueue)
                    {
                        CWCommandQueue.Enqueue("KICK");
                    }
                    id = timeSetEvent(1, 1, queueProcessor, (UIntPtr)keyerInstance, 0);
                }
            }

        }

        /// <summary>
        /// Queues a message whether or not sending is active; a later START picks it up.
        /// </summary>
        public void AddToQueue(string msgId, string message)
        {
            lock (CWMessageStack)
            {
                CWMessageStack.AddLast(new CWMessageItem(msgId, message));
            }
        }

        /// <summary>
        /// Removes the most recently added queued message and returns its length, or 0 when none is
        /// queued.
        /// </summary>
        public int RemoveCW()
        {
            int chars = 0;
            lock (CWMessageStack)
            {
                if (CWMessageStack.Count > 0)
                {
                    chars = CWMessageStack.Last.Value.Message.Length;
                    CWMessageStack.RemoveLast();
                }
            }
            return chars;
        }
        #endregion Adding and removing macros and messages to the queue

        /// <summary>
        /// Asked for each macro expansion character; see the macro handling in CBFunc for the reply
        /// protocol.
        /// </summary>
        public event CWKey.RequestMacro RequestMacroEvent;

        public event CWKey.MessageFinished MessageFinishedEvent;

        public event CWKey.MessageStopped MessageStoppedEvent;

        public event CWKey.MessageStarting MessageStartingEvent;

        public event CWKey.CharSent CharSentEvent;

        public event CWKey.MessageID MessageIDEvent;
    }
}
