/*
 * Turns queued text into Morse keying for one of two radios, either by timing each dot and dash
 * itself or by handing characters to COMMain's CWSmart path, which echoes each one back. A
 * background thread waits on the ManualResetEvents and turns requests into START or STOP commands
 * in CWCommandQueue. It then arms a 1 ms periodic winmm timer running ProcessCommandQueue, which
 * drains that queue. START takes the first string from CWMessageStack and calls CBFunc, which
 * walks CWText expanding $macros through RequestMacroEvent, applying +/- speed steps and sending
 * characters; in software mode SendCWLetter keys each element and queues NEXTEL, which moves to
 * the next element or back to CBFunc after the character gap. Each delay is armed as a one-shot
 * timer at compRate of its length and finished by spinning on QueryPerformanceCounter, while Stop
 * bumps keyerInstance so CBFunc and SendCWLetter ignore timers armed before it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace CWKeyer
{
    /// <summary>
    /// State here is touched by the caller's thread, the sending thread and winmm timer threads;
    /// commands are queued and removed under lock(CWCommandQueue).
    /// </summary>
    public class CWKey
    {
        /// <summary>
        /// Performance-counter ticks per second, plus the counter values at the start of the
        /// interval being timed and at its latest check; elapsed ms is (_stopTime - _startTime) /
        /// _frequency * 1000.
        /// </summary>
        private long _frequency, _startTime, _stopTime;
        /// <summary>
        /// The three winmm callbacks are held in fields so the delegates handed to timeSetEvent
        /// stay referenced while native timers can still call them.
        /// </summary>
        private TimerCallback thisCB, cwCallback, queueProcessor;
        /// <summary>
        /// Handle from the latest timeSetEvent call; each new arming overwrites it.
        /// </summary>
        private uint id;
        private const double compRate = 0.900;      //0.935 was fastest without errors

        /// <summary>
        /// Which step the next SendCWLetter call performs: 1 keys the current element down and
        /// times its length, 2 keys it up and times the gap; 0 marks that the pending timer goes to
        /// CBFunc for the next character.
        /// </summary>
        private int timerStep;

        /// <summary>
        /// Index of the character being sent in CWText; while a macro expands it stays on the '$',
        /// and once the macro ends it jumps past the whole macro name.
        /// </summary>
        private int cwPosition;
        /// <summary>
        /// Index into _cwElements, the '0' (dot) and '1' (dash) pattern of the character being
        /// keyed in software mode.
        /// </summary>
        private int cwElementPosition;
        private char[] _cwElements;
        /// <summary>
        /// CWSmart mode only: characters sent ahead without waiting for their echo, capped at
        /// CWSmartDoubleBuffer; each is paid back at the end of the text before MSGOVER.
        /// </summary>
        private int cwSmartBuffered;
        /// <summary>
        /// Count of KICK commands in the current message; like cwSmartBuffered, each is consumed at
        /// the end of the text before MSGOVER is queued.
        /// </summary>
        private int cwSmartKick;

        public int CWKeyComp;       // mSec advance CW key UP and key DN to compensate for transmitter CWDnDly
        public int CWSmartDoubleBuffer;     // CW macro buffering

        /// <summary>
        /// Entries are separated by '#': the first character is the key into CWArr and the rest is
        /// its element pattern, '0' a dot and '1' a dash, so "A01" keys A as dot-dash.
        /// </summary>
        private const string CWChars =
            "A01#B1000#C1010#D100#E0#F0010#G110#H0000#I00#J0111#K101#L0100#M11#N10#O111#P0110#Q1101#R010#S000#T1#U001#V0001#W011#X1001#Y1011#Z1100#101111#200111#300011#400001#500000#610000#711000#811100#911110#011111#/10010#,110011#+01010#?001100#*000101#\\01010";

        private CWSender _cwSender;

        /// <summary>
        /// Set when a macro produced no characters at all, so a single space that follows it is
        /// skipped instead of sent.
        /// </summary>
        private bool _prevWasMacro;

        public bool RequestSmartStop = false;

        /// <summary>
        /// Net wpm change from '+' and '-' in the text, added to the radio's stored speed; reset to
        /// 0 at START and whenever a text string ends.
        /// </summary>
        private int _wrkCWDelta;

        /// <summary>
        /// True from START until STOP or MSGOVER; echoes, NEXTEL, KICK, MSGOVER and
        /// AddToRunningQueue do nothing while it is false.
        /// </summary>
        public bool Active;
        public DralaZa.COMMain _comMain;

        private bool _soundOn;
        public event CWPositionChangedEvent CWPositionChanged;

        public delegate void CWPositionChangedEvent(int newPosition);

        public event RequestMacro RequestMacroEvent;

        /// <summary>
        /// Called with the macro name and the index of the character wanted; the first character of
        /// a non-empty result is sent, an empty string ends the macro, and "&lt;QSOB4&gt;" or
        /// "&lt;STOP&gt;" are handled as controls by CBFunc.
        /// </summary>
        public delegate string RequestMacro(string macro, int pos, bool fulltext);

        public event MessageFinished MessageFinishedEvent;

        public delegate void MessageFinished();

        public event MessageStopped MessageStoppedEvent;

        public delegate void MessageStopped();

        public event MessageStarting MessageStartingEvent;

        public delegate void MessageStarting();

        public event CharSent CharSentEvent;

        public delegate void CharSent(char newChar, int radioNumber);

        /// <summary>
        /// The ID of the queued message that the keyer starts sending (BitKey.MessageIDEvent).
        /// </summary>
        public delegate void MessageID(string msgId);

        private bool _pttIsOn;
        public int _msTicks;
        /// <summary>
        /// Length in ms of the interval running from _startTime; callbacks spin until it has
        /// elapsed, and 0 means no wait.
        /// </summary>
        private double timeExpectedMs;
        /// <summary>
        /// Maps the logical ActiveRadio through COMMain.RadioMap to the radio number used for
        /// keying and PTT.
        /// </summary>
        private int PhysicalRadio => _comMain.RadioMap[ActiveRadio];
        /// <summary>
        /// Text left after the current position plus macroLen, e.g. CWText "CQ TEST" with
        /// cwPosition 3 and macroLen 0 gives "TEST"; "" once nothing remains.
        /// </summary>
        public string GetRestMsg(int macroLen) => cwPosition + macroLen < CWText.Length ? CWText.Substring(cwPosition + macroLen) : "";
        public bool SoundOn
        {
            get
            {
                return _soundOn;
            }
            set
            {
                _soundOn = value;
            }
        }

        /// <summary>
        /// radioNumber is 1-based and _cwSpeed holds two entries, so only radios 1 and 2 are valid.
        /// </summary>
        public int CWSpeed(int radioNumber) => _cwSpeed[radioNumber - 1];

        private void UpdateSpeed(int radioNumber, int newSpeed)
        {
            _cwSpeed[radioNumber - 1] = newSpeed;
            CWSpeedChange?.Invoke(radioNumber, newSpeed);
        }

        /// <summary>
        /// Stores a radio's base speed without clamping; when it is the active radio the working
        /// speed becomes the new speed plus any in-message delta while Active, and the dot length
        /// follows, e.g. 40 wpm gives 1200 / 40 = 30 ms.
        /// </summary>
        public void SetCWSpeed(int radioNumber, int newSpeed)
        {
            UpdateSpeed(radioNumber, newSpeed);

            if (_comMain.CWSmartActive)
            {
                _comMain.SetBaseSpeed(radioNumber, newSpeed);
            }

            if (radioNumber == ActiveRadio)
            {
                _wrkCWSpeed = newSpeed;
                if (Active) _wrkCWSpeed += _wrkCWDelta;
                if (_comMain.CWSmartActive) _comMain.SetCWSmartSpeed(_wrkCWSpeed, false); // do not latch until Active
                _wrkCWDotLen = 1200.0 / (double)_wrkCWSpeed;
            }
}

        /// <summary>
        /// Clamps to CWMinimumSpeed..CWMaximumSpeed before deriving the dot length: with the
        /// defaults 20..60 a request of 72 sends 60 wpm with a 20 ms dot. The speed is passed to
        /// COMMain.SetCWSmartSpeed only while Active.
        /// </summary>
        public int WrkCWSpeed
        {
            set
            {
                _wrkCWSpeed = Math.Max(Math.Min(value, CWMaximumSpeed), CWMinimumSpeed);
                _wrkCWDotLen = 1200.0 / (double)_wrkCWSpeed;
                if (Active) _comMain.SetCWSmartSpeed(_wrkCWSpeed, Active);
            }
        }

        public event CWSpeedChangeDelegate CWSpeedChange;

        public delegate void CWSpeedChangeDelegate(int radioNumber, int newSpeed);


        /// <summary>
        /// Bounds for WrkCWSpeed and for the 2 wpm steps of IncreaseSpeed and DecreaseSpeed.
        /// </summary>
        public int CWMinimumSpeed = 20;
        public int CWMaximumSpeed = 60;
        /// <summary>
        /// Weight 50 is neutral: element key-down times scale by CWWeight/50 and element gaps by 2
        /// - CWWeight/50, so a dot plus its gap stays two dot lengths, e.g. weight 60 gives 1.2 and
        /// 0.8 dots.
        /// </summary>
        public int CWWeight = 50;
        /// <summary>
        /// Element patterns indexed by character code; codes without an entry stay null and are
        /// timed as a pause, and a code of 255 or more falls outside the array, which throws and
        /// ends the message through CBFunc's catch.
        /// </summary>
        public string[] CWArr = new string[255];
        /// <summary>
        /// Base speed in wpm for radios 1 and 2.
        /// </summary>
        private int[] _cwSpeed = new int[] { 32, 32 };

        /// <summary>
        /// Selects a word gap of 6 dot lengths instead of 7.
        /// </summary>
        public bool CTSpaces = true;

        private string _activeMacro = string.Empty;
        /// <summary>
        /// Text that replaces the whole message when a macro answers "&lt;QSOB4&gt;".
        /// </summary>
        public string QSOB4Macro = "QSOB4";

        /// <summary>
        /// -1 when no macro is being expanded, otherwise the index of the next macro character to
        /// request.
        /// </summary>
        private int _macroPos = -1;
        /// <summary>
        /// Timing overruns found by SendCWLetter and CBFunc, as text; cleared at START.
        /// </summary>
        private Queue<string> errList = new Queue<string>();

        /// <summary>
        /// In CWSmart mode tune and stop go to COMMain; otherwise true raises PTT and keys down
        /// continuously with SetCWOnOff 1, and false unkeys through SetCWTotOff, each signalling
        /// the TX change for ActiveRadio.
        /// </summary>
        public void CWTune(bool status)
        {
            if (_comMain.CWSmartActive)
            {
                if (status)
                    _comMain.NM_CWTune(PhysicalRadio);
                else
                    _comMain.NM_CWStop(PhysicalRadio);
            }
            else if (status)
            {
                _comMain.NM_SetCWPTTOn(PhysicalRadio);
                _cwSender.SetCWOnOff(PhysicalRadio, 1);
                _comMain.SignalRadioTXStatusChange(ActiveRadio, true);
            }
            else
            {
                _cwSender.SetCWTotOff(PhysicalRadio, false);
                _comMain.SignalRadioTXStatusChange(ActiveRadio, false);
            }
        }

        /// <summary>
        /// Dash length in dots, and the character gap in dots before weight and CWKeyComp are
        /// applied.
        /// </summary>
        public double _ratio = 3;
        private double _pauseratio = 3;
        private int _wrkCWSpeed = 32;
        public int ActiveRadio = 1;

        /// <summary>
        /// 1200 / 32 wpm, matching the default _wrkCWSpeed.
        /// </summary>
        private double _wrkCWDotLen = 37.5;
        /// <summary>
        /// Used first in, first out: AddToRunningQueue appends with AddLast and START and CBFunc
        /// take First.
        /// </summary>
        public LinkedList<string> CWMessageStack = new LinkedList<string>();
        /// <summary>
        /// The string being sent; replaced by the next CWMessageStack entry when finished, or by
        /// QSOB4Macro.
        /// </summary>
        string CWText = string.Empty;
        /// <summary>
        /// Echoes are ignored until the first character of a message raises PTT; a CWSmart STOP
        /// sets it again.
        /// </summary>
        private bool _ignoreEcho = true;

        private Thread CWSendingThread;
        /// <summary>
        /// Instance number passed as dwUser when timers are armed; Stop increments it so timers
        /// armed before the stop no longer match in CBFunc and SendCWLetter.
        /// </summary>
        private int keyerInstance = 1;
        private Queue<string> CWCommandQueue = new Queue<string>();
        /// <summary>
        /// Signals for the sending thread to send queued text, exit or stop; CWKeyerExit is set
        /// when the thread ends, and CWKeyerStopped is set by STOP and MSGOVER and reset by START.
        /// </summary>
        public ManualResetEvent CWKeyerSendCWTextEvent = new ManualResetEvent(false);
        public ManualResetEvent CWKeyerRequestExit = new ManualResetEvent(false);
        public ManualResetEvent CWKeyerRequestStop = new ManualResetEvent(false);
        public ManualResetEvent CWKeyerExit = new ManualResetEvent(false);
        public ManualResetEvent CWKeyerStopped = new ManualResetEvent(false);

        /// <summary>
        /// Signature winmm calls back with; dwUser carries the keyer instance given when the timer
        /// was armed.
        /// </summary>
        private delegate void TimerCallback(
        uint uTimerID, uint uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2);
        [System.Runtime.InteropServices.DllImport("Winmm.dll")]
        private static extern uint timeSetEvent(
        uint uDelay,
        uint uResolution,
        TimerCallback lpTimeProc,
        UIntPtr dwUser,
        uint fuEvent);

        [System.Runtime.InteropServices.DllImport("Winmm.dll")]
        private static extern uint timeKillEvent(uint uTimerID);

        /// <summary>
        /// Flags for timeSetEvent; TIME_CALLBACK_FUNCTION is zero, so or-ing it in leaves the value
        /// unchanged.
        /// </summary>
        [System.Flags]
        public enum FuEvent : uint
        {
            TIME_ONESHOT = 0,   // Event occurs once, after uDelay milliseconds.
            TIME_PERIODIC = 1,
            TIME_CALLBACK_FUNCTION = 0x0000  /* callback is function */

        }

        /// <summary>
        /// Builds the element table, subscribes to device echoes and starts the sending thread,
        /// which creates _cwSender itself.
        /// </summary>
        public CWKey(DralaZa.COMMain comMain)
        {
            _comMain = comMain;
            InitCWChars();
            _comMain.WKYEchoReceivedEvent += new DralaZa.COMMain.WKYEchoReceived(_comMain_WKYEchoReceivedEvent);

            CWSendingThread = new Thread(SendCWText);
            CWSendingThread.IsBackground = true;
            CWSendingThread.Priority = ThreadPriority.AboveNormal; // doesn't seem to have an effect
            CWSendingThread.Name = "CW sending thread";
            CWSendingThread.Start();
        }

        /// <summary>
        /// Each echo marks one character finished, so it queues NEXTEL and arms a queue timer;
        /// echoes outside an active message or before PTT is raised are dropped.
        /// </summary>
        private void _comMain_WKYEchoReceivedEvent(byte recByte)
        {
            lock (CWCommandQueue)
            {
                if (Active && !_ignoreEcho)
                {
                    CWCommandQueue.Enqueue("NEXTEL");
                    id = timeSetEvent(1, 1, queueProcessor, (UIntPtr)keyerInstance, (uint)(FuEvent.TIME_PERIODIC | FuEvent.TIME_CALLBACK_FUNCTION));
                }
            }
        }

        /// <summary>
        /// The code of each entry's first character indexes CWArr and the remainder is stored, e.g.
        /// "B1000" sets CWArr[66] to "1000".
        /// </summary>
        private void InitCWChars()
        {
            foreach (string c in CWChars.Split('#'))
            {
                CWArr[(int)c.Substring(0, 1).ToCharArray()[0]] = c.Substring(1);            // ascii test 12Sep2016
            }
        }

        /// <summary>
        /// Body of the sending thread: sets up callbacks, timer resolution and the sender, then
        /// loops turning event signals into queued commands until exit is requested.
        /// </summary>
        private void SendCWText()
        {
            thisCB = CBFunc;
            cwCallback = SendCWLetter;
            queueProcessor = ProcessCommandQueue;
            // Needed to turn counter ticks into milliseconds in every timing check.
            QueryPerformanceFrequency(out _frequency);

            _cwSender = new CWSender(this);

            CWCommandQueue.Clear();

            // Requests 1 ms system timer resolution for the life of the loop; matched by
            // timeEndPeriod after it exits.
            timeBeginPeriod(1);

            while (true)
            {
                // Blocks only while no commands are pending; otherwise each pass just polls the
                // three events.
                if (CWCommandQueue.Count == 0)
                {
                    WaitHandle.WaitAny(new WaitHandle[] { CWKeyerRequestExit, CWKeyerSendCWTextEvent, CWKeyerRequestStop });
                }


                // Exit clears pending commands and, if a message is keying, resets position and
                // macro state and unkeys before leaving the loop.
                if (CWKeyerRequestExit.WaitOne(0))
                {
                    lock (CWCommandQueue) { CWCommandQueue.Clear(); }
                    if (Active)   //stop CW currently playing
                    {
                        Active = false;
                        CWText = "";
                        lock (CWCommandQueue)
                        {
                            CWCommandQueue.Clear();
                        }
                        cwPosition = 0;
                        _activeMacro = "";
                        _macroPos = -1;
                        _prevWasMacro = false;
                        _cwSender.SetCWTotOff(PhysicalRadio, false);
                        _comMain.SignalRadioTXStatusChange(ActiveRadio, false);

                    }
                    break;
                };



                // This timer passes UIntPtr.Zero as dwUser; ProcessCommandQueue does not check it,
                // and STOP takes priority there over any other queued command.
                if (CWKeyerRequestStop.WaitOne(0))
                {
                    CWKeyerRequestStop.Reset();    // added  9Sep11
                    lock (CWCommandQueue)
                    {
                        CWCommandQueue.Enqueue("STOP");
                        id = timeSetEvent(1, 1, queueProcessor, UIntPtr.Zero, (uint)(FuEvent.TIME_PERIODIC | FuEvent.TIME_CALLBACK_FUNCTION));
                    }
                }


                // Reset before queuing START so a send requested while this one is handled is seen
                // on a later pass.
                if (CWKeyerSendCWTextEvent.WaitOne(0))
                {
                    CWKeyerSendCWTextEvent.Reset();
                    // do we have some data to send?
                    lock (CWCommandQueue)//Only a moment, assert lock
                    {
                        CWCommandQueue.Enqueue("START");
                    }
                    // The timer carries the current keyerInstance, which START passes on to
                    // CBFunc.
                    id = timeSetEvent(1, 1, queueProcessor, (UIntPtr)keyerInstance, (uint)(FuEvent.TIME_PERIODIC | FuEvent.TIME_CALLBACK_FUNCTION));

                }
            }
            CWKeyerExit.Set();
            timeEndPeriod(1);
        }

        /// <summary>
        /// Runs on a 1 ms multimedia timer, which it ends once the queue is empty. STOP wins over
        /// everything queued, so a stop is never delayed behind START, NEXTEL, KICK or MSGOVER.
        /// </summary>
        private void ProcessCommandQueue(UInt32 uTimerID, UInt32 uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2)
        {
            string command;
            lock (CWCommandQueue)
            {
                // Each periodic queue timer kills itself once it finds the queue empty, so several
                // armed timers simply share the draining.
                if (CWCommandQueue.Count == 0) { timeKillEvent(uTimerID); return; }
                // Unkeys with SetCWTotOff(..., true), drops both queued commands and waiting
                // messages, then raises MessageStoppedEvent.
                if (CWCommandQueue.Contains("STOP"))
                {
                    CWCommandQueue.Clear(); //remove all other commands as if no send pending
                    CWMessageStack.Clear();
                    command = "STOP";
                    if (_comMain.CWSmartActive)
                    {
                        _ignoreEcho = true; //probably not set already   17Aug16
                        CWTune(false);
                    }
                    CWText = "";
                    cwPosition = 0;
                    _activeMacro = "";
                    _macroPos = -1;
                    _prevWasMacro = false;
                    _cwSender.SetCWTotOff(PhysicalRadio, true);
                    _comMain.SignalRadioTXStatusChange(ActiveRadio, false);
                    Active = false;
                    CWKeyerStopped.Set();
                    MessageStoppedEvent?.Invoke();
                }
                else
                {
                    command = CWCommandQueue.Dequeue();
                }
            }//Commands will be added whilst parsing buffer until FINAL; always work on cached elements. However, MSGOVER is not atomic; if a new message is added after MSGOVER its added to the pool to be compared to a Final msgOver
            switch (command)
            {
                // Clearing drops any command queued before the start; CWKeyerStopped is reset so
                // SendCWLetter may key again.
                case "START"://"CMDOn":
                    lock (CWCommandQueue)//Quick operations for MSG duration
                    {
                        CWCommandQueue.Clear();
                        CWKeyerStopped.Reset();
                        Active = true;
                    }
                    // Raised even when no message turns out to be waiting.
                    MessageStartingEvent?.Invoke();

                    lock (CWMessageStack)
                    {
                        // With nothing queued the start is abandoned and Active is cleared again.
                        if (CWMessageStack.Count == 0)
                        {
                            Active = false;
                            return;
                        }
                        CWText = CWMessageStack.First.Value; CWMessageStack.RemoveFirst();
                    }
                    errList.Clear();

                    // Each message starts at the radio's stored speed, with no +/- delta and no
                    // echo credit.
                    _wrkCWDelta = 0;
                    WrkCWSpeed = CWSpeed(ActiveRadio);
                    timerStep = 0;
                    cwElementPosition = 0;
                    cwPosition = 0;
                    _prevWasMacro = false;

                    if (_comMain.CWSmartActive) _comMain.SetCWSmartSpeed(_wrkCWSpeed, false); //Do not latch until Active   17Aug16
                    // timeExpectedMs 0 makes the direct CBFunc call skip its wait and handle the
                    // first character at once.
                    timeExpectedMs = 0;
                    QueryPerformanceCounter(out _startTime);
                    cwSmartBuffered = 0;
                    cwSmartKick = 0;
                    _pttIsOn = false;

                    CBFunc(1, 0, dwUser, UIntPtr.Zero, UIntPtr.Zero);
                    break;

                // Software mode advances to the next element, or after the last one steps to the
                // next character and times the character gap before CBFunc; in CWSmart mode the
                // echoed character is done, so it moves on at once.
                case "NEXTEL":// timerStep = 3
                    if (Active)
                    {
                        if (_comMain.CWSmartActive)
                        {
                            cwPosition++;
                            timeExpectedMs = 0;
                            CBFunc(1, 0, dwUser, UIntPtr.Zero, UIntPtr.Zero);
                            break;
                        }

                        cwElementPosition++;
                        // The element gap set by SendCWLetter step 2 runs from its _startTime;
                        // SendCWLetter step 1 spins out the rest before keying down.
                        if (cwElementPosition < _cwElements.Length)
                        {
                            timerStep = 1;
                            id = timeSetEvent((uint)(timeExpectedMs * compRate), 1, cwCallback, dwUser,
                                             (uint)(FuEvent.TIME_ONESHOT | FuEvent.TIME_CALLBACK_FUNCTION));
                        }
                        else
                        {
                            cwPosition++;
                            // Character gap is _pauseratio dots scaled by 2 - weight/50, minus
                            // CWKeyComp, floored at two dots: at 32 wpm, weight 50 and no
                            // compensation that is 37.5 * 3 = 112.5 ms, armed at 101 ms and
                            // finished by spinning.
                            timeExpectedMs = _wrkCWDotLen * _pauseratio * (2 - ((double)CWWeight / 50)) - CWKeyComp;
                            timeExpectedMs = timeExpectedMs < (2 * _wrkCWDotLen) ? (2 * _wrkCWDotLen) : timeExpectedMs;
                            QueryPerformanceCounter(out _startTime);
                            timerStep = 0;
                            id = timeSetEvent((uint)(timeExpectedMs * compRate), 1, thisCB, dwUser,
                                              (uint)(FuEvent.TIME_ONESHOT | FuEvent.TIME_CALLBACK_FUNCTION));
                        }
                    }
                    break;
                // Queued by AddToRunningQueue so newly added text is taken up now instead of after
                // an echo; cwPosition++ advances as an echo would, and cwSmartKick records the
                // extra pass for the end-of-text count.
                case "KICK":
                    if (Active)//Ensure that a STOP command wasnt received
                    {
                        cwSmartKick++;
                        cwPosition++;
                        timeExpectedMs = 0;
                        CBFunc(1, 0, dwUser, UIntPtr.Zero, UIntPtr.Zero);
                    }
                    break;

                // Ends a message that ran out of text or threw; unlike STOP it keeps
                // CWMessageStack and raises no MessageStoppedEvent.
                case "MSGOVER":
                    if (Active)                                 //Prevent duplicate STOP_AND_MSGOVER commands being 'processed'
                    {
                        lock (CWCommandQueue)
                        {
                            Active = false;                     //Set Active False and clear all other commands as if no send pending
                            CWCommandQueue.Clear();
                        }
                        CWText = "";
                        cwPosition = 0;
                        _activeMacro = "";
                        _macroPos = -1;
                        _prevWasMacro = false;
                        _cwSender.SetCWTotOff(PhysicalRadio, false);
                        _comMain.SignalRadioTXStatusChange(ActiveRadio, false);
                        CWTune(false);
                        CWKeyerStopped.Set();
                    }
                    break;
            }
        }

        /// <summary>
        /// Keys one element in software mode, run directly from CBFunc for a character's first
        /// element and by one-shot timer for the rest; timerStep picks key-down or key-up. Lateness
        /// beyond timeExpectedMs is logged to errList, and an early call spins until it is reached.
        /// </summary>
        private void SendCWLetter(UInt32 uTimerID, UInt32 uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2)
        {
            QueryPerformanceCounter(out _stopTime);
            if (timeExpectedMs > 0)                                                            //Error checking
            {
                if ((_stopTime - _startTime) / (double)_frequency * 1000 > timeExpectedMs)
                {
                    errList.Enqueue(string.Format("Error: SCWL expected {0} real {1}", timeExpectedMs, (_stopTime - _startTime) / (double)_frequency * 1000));
                }
            }

            // A timer from before a Stop carries an old instance and does nothing beyond the
            // lateness check.
            if (dwUser == (UIntPtr)keyerInstance)
            {
                while ((_stopTime - _startTime) / (double)_frequency * 1000 < timeExpectedMs) QueryPerformanceCounter(out _stopTime);      //HOgging cpu_cycles

                switch (timerStep)
                {
                    case 1:
                        // Key-down time: a dot is the weight-scaled dot length plus CWKeyComp, a
                        // dash uses _ratio times that length; at 32 wpm, weight 50 and no
                        // compensation, 37.5 ms and 112.5 ms.
                        switch (_cwElements[cwElementPosition])
                        {
                            case '0':
                                timeExpectedMs = _wrkCWDotLen * CWWeight / 50 + CWKeyComp;
                                break;
                            case '1':
                                timeExpectedMs = _wrkCWDotLen * _ratio * CWWeight / 50 + CWKeyComp;
                                break;
                        }

                        lock (CWCommandQueue)                                     //<--- FINAL
                        {
                            // STOP sets CWKeyerStopped under this same lock, so once STOP has run
                            // no further element is keyed down.
                            if (!CWKeyerStopped.WaitOne(0)) //rough edges with lots of timer events queued ready to start
                            {
                                _cwSender.SetCWOnOff(PhysicalRadio, 1);
                                timerStep = 2;
                                QueryPerformanceCounter(out _startTime);
                                id = timeSetEvent((uint)(timeExpectedMs * compRate), 1, cwCallback, dwUser,
                                                  (uint)(FuEvent.TIME_ONESHOT | FuEvent.TIME_CALLBACK_FUNCTION));
                            }
                        }
                        break;
                    case 2:
                        lock (CWCommandQueue)                                   //<--- FINAL
                        {
                            if (!CWKeyerStopped.WaitOne(0)) //rough edges with lots of timer events queued ready to start
                            {
                                _cwSender.SetCWOnOff(PhysicalRadio, 2);
                                // Gap after an element: dot length scaled by 2 - weight/50, less
                                // CWKeyComp, never under a fifth of a dot; weight 100 at 32 wpm
                                // gives 0, raised to 7.5 ms.
                                timeExpectedMs = _wrkCWDotLen * (2 - ((double)CWWeight / 50)) - CWKeyComp;
                                timeExpectedMs = timeExpectedMs < _wrkCWDotLen / 5 ? _wrkCWDotLen / 5 : timeExpectedMs;    // min silence

                                CWCommandQueue.Enqueue("NEXTEL");     // done the item go to the next         = timerStep 3
                                QueryPerformanceCounter(out _startTime);
                                // NEXTEL is handled by a fresh queue timer; the _startTime taken
                                // just before marks the start of the gap that the next spin
                                // measures.
                                id = timeSetEvent(1, 1, queueProcessor, dwUser, (uint)(FuEvent.TIME_PERIODIC | FuEvent.TIME_CALLBACK_FUNCTION));
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sends characters from CWText until one needs timing, then arms a timer and returns.
        /// Macros, speed changes and skipped spaces are consumed within the same call by looping.
        /// Any exception ends the current message.
        /// </summary>
        private void CBFunc(UInt32 uTimerID, UInt32 uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2)
        {  //needs to check STOP and not proceed

            // Ignores timers armed before the last Stop, whose dwUser no longer equals
            // keyerInstance.
            if (dwUser != (UIntPtr)keyerInstance)  // must belong to this timer event CBF call   ++
            {
                return;
            }

            try
            {
                bool getAnotherLetter = false, macroAlreadyProcessed = false;

                QueryPerformanceCounter(out _stopTime);   // as CW speed gets faster; we have hog the cpu 'for a few uSec'
                // Logs lateness, then spins on the counter until timeExpectedMs has passed since
                // _startTime; with 0 it goes on at once.
                if (timeExpectedMs > 0)                                                            //Error checking
                {
                    if ((_stopTime - _startTime) / (double)_frequency * 1000 > timeExpectedMs)
                    {
                        errList.Enqueue(string.Format("Error: CBFUNC expected {0} real {1}", timeExpectedMs, (_stopTime - _startTime) / (double)_frequency * 1000));
                    }
                }
                while ((_stopTime - _startTime) / (double)_frequency * 1000 < timeExpectedMs) QueryPerformanceCounter(out _stopTime);      //HOgging cpu_cycles

                // Each pass handles one character; cases that leave getAnotherLetter false loop on
                // at once, while a character that arms a timer or waits on an echo ends the call
                // with it true.
                while (!getAnotherLetter)        //115  fudge around with a shorter pause at the end!!!
                {
                    getAnotherLetter = true;        // this IS getting old. seems messy!!! but we need to run thru macros quickly!
                    string cwMsg;
                    char cwChar;
                    lock (CWText) cwMsg = CWText;

                    if (cwPosition < CWText.Length)
                    {
                        macroAlreadyProcessed = false;
                        cwChar = cwMsg.ToCharArray()[cwPosition];

                        //remove possible '$AQC' and only leave '$CQ xxx'  which is improved in next block
                        if (cwChar == ' ' && cwPosition < cwMsg.Length - 1)
                        {
                            // A space just before $ACQ or $ALTERNATECQ is stepped over and the
                            // macro starts there, so that space is never sent.
                            try
                            {
                                string trial = cwMsg.Substring(cwPosition + 1);
                                if (trial.StartsWith("$ACQ") || trial.StartsWith("$ALTERNATECQ"))
                                {
                                    cwPosition++;
                                    cwChar = '$';
                                }
                            }
                            catch { }
                        }

                        if (cwChar == '$')          //macro processing
                        {
                            // The macro name runs from '$' up to the first space, + - $ ~ ^ ? or /
                            // after it, or to the end of the text when none follows.
                            if (cwMsg.IndexOf(' ', cwPosition + 1) < 0 && cwMsg.IndexOf('+', cwPosition + 1) < 0 && cwMsg.IndexOf('-', cwPosition + 1) < 0 &&
                                cwMsg.IndexOf('$', cwPosition + 1) < 0 && cwMsg.IndexOf('~', cwPosition + 1) < 0 && cwMsg.IndexOf('^', cwPosition + 1) < 0 &&
                                cwMsg.IndexOf('?', cwPosition + 1) < 0 && cwMsg.IndexOf('/', cwPosition + 1) < 0)
                            {
                                _activeMacro = cwMsg.Substring(cwPosition);
                            }
                            else
                            {
                                // Sorting puts the -1 misses first, so the first non-negative
                                // entry is the nearest delimiter; e.g. "$MYCALL TEST" at position
                                // 0 has only the space at 7, giving "$MYCALL".
                                List<int> idxs = new List<int>();
                                int idx = -1;
                                idxs.Add(cwMsg.IndexOf(' ', cwPosition + 1));
                                idxs.Add(cwMsg.IndexOf('+', cwPosition + 1));
                                idxs.Add(cwMsg.IndexOf('-', cwPosition + 1));
                                idxs.Add(cwMsg.IndexOf('$', cwPosition + 1));
                                idxs.Add(cwMsg.IndexOf('~', cwPosition + 1));
                                idxs.Add(cwMsg.IndexOf('^', cwPosition + 1));
                                idxs.Add(cwMsg.IndexOf('?', cwPosition + 1));
                                idxs.Add(cwMsg.IndexOf('/', cwPosition + 1));
                                idxs.Sort();
                                foreach (int i in idxs)
                                {
                                    if (i > -1)
                                    {
                                        idx = i;
                                        break;
                                    }
                                }
                                _activeMacro = cwMsg.Substring(cwPosition, idx - cwPosition);
                            }

                            // Only these three characters are consumed as the macro; whatever else
                            // was in the token is then sent as ordinary text.
                            if (_activeMacro.StartsWith("$13"))
                            {
                                _activeMacro = "$13";        // otherwise get 13 macro replaced to $13.00
                            }

                            // A new macro starts at its first character.
                            if (_macroPos == -1)
                            {
                                _macroPos = 0;
                            }
                            if (RequestMacroEvent != null)
                            {
                                // One character per call: _macroPos names which character of the
                                // expansion is wanted.
                                string macroChar = RequestMacroEvent(_activeMacro, _macroPos, false);

                                if (macroChar != string.Empty)
                                {
                                    if (macroChar.StartsWith("<"))
                                    {
                                        switch (macroChar)
                                        {
                                            // Swaps the whole message for QSOB4Macro from its
                                            // start and drops waiting messages; an empty
                                            // QSOB4Macro leads to the end-of-text handling on the
                                            // next pass.
                                            case "<QSOB4>":
                                                lock (CWText)
                                                {
                                                    CWText = QSOB4Macro;
                                                    cwPosition = 0;  //do we want partial message pos?
                                                    if (CWText.Length > 0)
                                                        cwChar = CWText[0];
                                                    else
                                                        macroAlreadyProcessed = true;
                                                }
                                                lock (CWMessageStack) { CWMessageStack.Clear(); }
                                                getAnotherLetter = CWText.Length > 0;
                                                _activeMacro = string.Empty;
                                                _macroPos = -1;
                                                break;
                                            // Returns without arming a timer or queuing a command,
                                            // so sending halts here until another command arrives.
                                            case "<STOP>":
                                                cwMsg = ""; return;         //just return, queue will handle the JOB
                                        }
                                    }
                                    else
                                    {
                                        // For an alternate-CQ macro a non-empty answer halts
                                        // sending the same way: the name is cleared and no timer
                                        // is armed.
                                        if (_activeMacro == "$ALTERNATECQ" || _activeMacro == "$ACQ")
                                        {
                                            _activeMacro = "";
                                            return;
                                        }

                                        // The expansion character is sent in place of '$';
                                        // cwPosition steps back because the path that finishes a
                                        // character (NEXTEL or the pause path) steps it forward
                                        // again, leaving it on the '$' for the next macro
                                        // character.
                                        cwChar = macroChar.ToCharArray()[0];
                                        _macroPos++;
                                        cwPosition--;       // reprocess char
                                    }
                                }
                                else
                                {
                                    // An empty answer ends the macro; if it came for character 0
                                    // the macro produced nothing and the following space is
                                    // dropped.
                                    if (_macroPos == 0)
                                    {
                                        _prevWasMacro = true;
                                    }
                                    _macroPos = -1;
                                }
                            }
                            else
                            {
                                // Without a handler every macro expands to nothing and is skipped.
                                _macroPos = -1;
                            }

                            // Once the macro is done, jump past its name; cwChar is still '$',
                            // which the switch below turns into another pass.
                            if (_macroPos == -1)
                            {
                                cwPosition += _activeMacro.Length;
                                CWPositionChanged?.Invoke(cwPosition);
                            }
                        }

                        // Set only when QSOB4Macro is empty, so the next pass reaches the
                        // end-of-text branch.
                        if (macroAlreadyProcessed) continue;


                        switch (cwChar)
                        {
                            // A run of n '+' adds 4n wpm to the working speed, e.g. "++" raises 32
                            // wpm to 40 within the min/max clamp; '-' lowers it the same way.
                            // Neither character is sent.
                            case '+':
                                int _speed;
                                _speed = 4;
                                cwPosition++;
                                while (cwPosition < cwMsg.Length && cwMsg.ToCharArray()[cwPosition] == '+')
                                {
                                    _speed += 4;
                                    cwPosition++;
                                }
                                IncreaseWrkSpeed(_speed);
                                CWPositionChanged?.Invoke(cwPosition);
                                getAnotherLetter = false;
                                _prevWasMacro = false;
                                continue;

                            case '-':

                                _speed = 4;
                                cwPosition++;
                                while (cwPosition < cwMsg.Length && cwMsg.ToCharArray()[cwPosition] == '-')
                                {
                                    _speed += 4;
                                    cwPosition++;
                                }

                                DecreaseWrkSpeed(_speed);
                                CWPositionChanged?.Invoke(cwPosition);
                                getAnotherLetter = false;
                                _prevWasMacro = false;
                                continue;

                            // Reached after a finished or empty macro; go straight on to the next
                            // character.
                            case '$':
                                getAnotherLetter = false;
                                continue;

                            // '~' is skipped without being sent.
                            case '~':
                                cwPosition++;
                                CWPositionChanged?.Invoke(cwPosition);
                                getAnotherLetter = false;
                                _prevWasMacro = false;
                                continue;

                            default:
                                // Only the one space right after an empty macro is dropped; the
                                // flag is cleared for any other character.
                                if (_prevWasMacro)
                                {
                                    _prevWasMacro = false;
                                    if (cwChar == ' ')
                                    {
                                        getAnotherLetter = false; //if space immediately after a macro...skip it!
                                        cwPosition++;
                                        CWPositionChangedEvent e1 = CWPositionChanged;      //11Feb14
                                        e1?.Invoke(cwPosition);
                                        continue;
                                    }
                                }

                                // PTT is raised on the first non-space character of a message,
                                // switching COMMain to ActiveRadio first if needed, and from then
                                // on echoes are accepted.
                                if (!_pttIsOn && cwChar != ' ')                         //Active 17Aug16
                                {
                                    if (_comMain.SelectedRadio != ActiveRadio)             // ECW CWTAB box control!!
                                    {
                                        _comMain.SetActiveRadio(ActiveRadio);
                                    }
                                    _comMain.NM_SetCWPTTOn(PhysicalRadio);                      //OriginalCode
                                    _comMain.SignalRadioTXStatusChange(ActiveRadio, true);
                                    _pttIsOn = true;
                                    _ignoreEcho = false;
                                }

                                // Raised for every character that reaches sending, spaces
                                // included.
                                CharSentEvent?.Invoke(cwChar, ActiveRadio);
                                if (!_pttIsOn && cwChar != ' ') continue;
                                // CWSmart mode hands the character to COMMain and normally waits
                                // for its echo to queue NEXTEL; while fewer than
                                // CWSmartDoubleBuffer are outstanding it queues NEXTEL itself so
                                // the next character follows without waiting.
                                if (_comMain.CWSmartActive)
                                {
                                    if (cwChar == '^')
                                    {
                                        cwChar = '|';                                       // Text is '|BK', firmware needs '! ' THIS cant be typed in
                                    }

                                    _comMain.NM_SendCWSmart(PhysicalRadio, (byte)cwChar);   //Force IO thread to processes the command

                                    if (cwSmartBuffered < CWSmartDoubleBuffer)  
                                    {
                                        cwSmartBuffered++;  //18Aug16 Consider new space char (NO echo)
                                        lock (CWCommandQueue)   
                                        {
                                            if (Active) CWCommandQueue.Enqueue("NEXTEL");     // done now,the item go to the next         = timerStep 3
            }
                                        id = timeSetEvent(1, 1, queueProcessor, dwUser, (uint)(FuEvent.TIME_PERIODIC | FuEvent.TIME_CALLBACK_FUNCTION));
                                    }
                                    continue;
                                }

                                // do some element
                                if (CWArr[(int)cwChar] == null)
                                {
                                    // No element pattern: '^' gets half a dot of silence, and any
                                    // other such character, such as a space, gets the rest of a
                                    // word gap.
                                    if (cwChar == '^')
                                    {
                                        timeExpectedMs = _wrkCWDotLen / 2;          //18Aug16 Do we need to do anything in timing?
                                    }
                                    else
                                    {
                                        // The character gap already gave 3 dots, so this adds 3 or
                                        // 4 more: at 32 wpm 112.5 ms with CTSpaces, 150 ms
                                        // without.
                                        timeExpectedMs = _wrkCWDotLen * (CTSpaces ? 6 : 7) - _wrkCWDotLen * 3;
                                    }
                                    // Advanced here directly, since no NEXTEL follows a pause; the
                                    // timer returns to CBFunc.
                                    cwPosition++;
                                    QueryPerformanceCounter(out _startTime);
                                    id = timeSetEvent((uint)(timeExpectedMs * compRate), 1, thisCB, dwUser,
                                             (uint)(FuEvent.TIME_ONESHOT | FuEvent.TIME_CALLBACK_FUNCTION));

                                    // notify of position change
                                    CWPositionChangedEvent e = CWPositionChanged;
                                    e?.Invoke(cwPosition);  //FirmStop January 2013
                                    continue;
                                }

                                // Loads the character's pattern and keys its first element now;
                                // timeExpectedMs 0 lets SendCWLetter start without waiting.
                                timerStep = 1;
                                cwElementPosition = 0;
                                _cwElements = CWArr[(int)cwChar].ToCharArray();
                                timeExpectedMs = 0;
                                SendCWLetter(1, 0, dwUser, UIntPtr.Zero, UIntPtr.Zero);
                                continue;
                        }
                    }
                    else //the CWText is finished
                    {
                        // End of the current string: speed returns to the radio's base and the
                        // next waiting string, if any, is started from position 0.
                        _prevWasMacro = false;
                        // now take another string and continue
                        _wrkCWDelta = 0;
                        WrkCWSpeed = CWSpeed(ActiveRadio);

                        lock (CWMessageStack)
                        {
                            if (CWMessageStack.Count > 0)
                            {
                                CWText = CWMessageStack.First.Value;
                                CWMessageStack.RemoveFirst();
                            }
                            else
                            {
                                CWText = "";
                            }
                        }

                        // Nothing left to send.
                        if (CWText == "")
                        {
                            if (_comMain.CWSmartActive) //keep sending from the buffer and do not sopp the MSGOver until _comMain partial buffer complete 18Aug16
                            {
                                // In CWSmart mode each outstanding buffered character or kick
                                // absorbs one pass, so the call returns and waits for the next
                                // echo; MSGOVER is queued only once both counts reach zero.
                                if (cwSmartKick > 0 || cwSmartBuffered > 0)
                                {
                                    if (cwSmartKick > 0) cwSmartKick--;
                                    else cwSmartBuffered--;
                                    continue;
                                }
                            }
                            lock (CWCommandQueue)                   // MSGOver is not atomic, but understand that not all the characters may have been transmitted ('echo?')
                            {
                                if (Active) CWCommandQueue.Enqueue("MSGOVER");
                            }
                            id = timeSetEvent(1, 1, queueProcessor, dwUser, (uint)(FuEvent.TIME_PERIODIC | FuEvent.TIME_CALLBACK_FUNCTION));
                            // Raised right after MSGOVER is queued, before the queue timer has
                            // processed it.
                            MessageFinishedEvent?.Invoke();
                        }
                        else //we need another character'
                        {
                            // A new string is waiting: loop again at its first character.
                            getAnotherLetter = false;
                            cwPosition = 0;
                        }
                    }
                }
            }
            catch
            {
                // exception occured, end the message
                lock (CWCommandQueue)
                {
                    // Any exception in this call ends the message as if the text had run out,
                    // without MessageFinishedEvent.
                    if (Active) CWCommandQueue.Enqueue("MSGOVER");
                }
                id = timeSetEvent(1, 1, queueProcessor, dwUser, (uint)(FuEvent.TIME_PERIODIC | FuEvent.TIME_CALLBACK_FUNCTION));
            }
        }

        /// <summary>
        /// Bumping keyerInstance first makes CBFunc and SendCWLetter ignore timers already armed;
        /// the sending thread then queues STOP.
        /// </summary>
        public void Stop()
        {
            Interlocked.Increment(ref keyerInstance);
            CWKeyerRequestStop.Set();
        }

        /// <summary>
        /// Checks the first "$CR" in CWText against the current position before stopping.
        /// </summary>
        public bool StopWithCR()
        {
            bool canStop = CWText.Contains("$CR") && CWText.IndexOf("$CR") > cwPosition;
            Stop();
            return canStop;
        }

        /// <summary>
        /// Steps the stored speed by 2 wpm within the limits, e.g. 59 becomes 60 with the default
        /// maximum.
        /// </summary>
        public void IncreaseSpeed(int radioNumber)
        {
            int newSpeed = Math.Min(CWSpeed(radioNumber) + 2, CWMaximumSpeed);
            SetCWSpeed(radioNumber, newSpeed);
        }

        public void DecreaseSpeed(int radioNumber)
        {
            int newSpeed = Math.Max(CWSpeed(radioNumber) - 2, CWMinimumSpeed);
            SetCWSpeed(radioNumber, newSpeed);
        }

        /// <summary>
        /// Accumulates into _wrkCWDelta so successive runs add up; WrkCWSpeed clamps the resulting
        /// speed, not the delta.
        /// </summary>
        private void IncreaseWrkSpeed(int _speed)
        {
            _wrkCWDelta += _speed;
            WrkCWSpeed = CWSpeed(ActiveRadio) + _wrkCWDelta;
        }

        private void DecreaseWrkSpeed(int _speed)
        {
            _wrkCWDelta -= _speed;
            WrkCWSpeed = CWSpeed(ActiveRadio) + _wrkCWDelta;
        }

        /// <summary>
        /// Appends only while a message is Active; otherwise the message is not kept. In CWSmart
        /// mode, if nothing else was waiting and the buffer has room, a KICK is queued so the new
        /// text follows at once.
        /// </summary>
        public void AddToRunningQueue(string message)   //should be threadsafe - above
        {
            if (Active)
            {
                bool saveKick = false;
                lock (CWMessageStack)
                {
                    if (_comMain.CWSmartActive && CWMessageStack.Count == 0 && CWSmartDoubleBuffer > cwSmartBuffered)
                    {
                        saveKick = true;
                    }
                    CWMessageStack.AddLast(message);
                }
                if (saveKick)
                {
                    lock (CWCommandQueue)
                    {
                        CWCommandQueue.Enqueue("KICK");
                    }

                    id = timeSetEvent(1, 1, queueProcessor, (UIntPtr)keyerInstance, (uint)(FuEvent.TIME_PERIODIC | FuEvent.TIME_CALLBACK_FUNCTION));
                }
            }
        }

        #region WinAPI time functions
        [System.Runtime.InteropServices.DllImport("Winmm.dll")]
        private static extern uint timeGetTime();

        [System.Runtime.InteropServices.DllImport("Winmm.dll")]
        private static extern uint timeBeginPeriod(uint uPeriod);

        [System.Runtime.InteropServices.DllImport("Winmm.dll")]
        private static extern uint timeEndPeriod(uint uPeriod);

#endregion

#region WinAPI QueryPerformanceCounter
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);
#endregion

    }
}
