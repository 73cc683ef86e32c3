/*
 * Drives a radio's CAT interface over a COMPort in two ways. CATDriver puts set and query requests
 * into a queue guarded by one lock and hands each entry to a virtual Driver_ hook. It stops
 * dispatching while a hook's command awaits a reply, and resumes when ReceiveData sees a complete
 * reply or a 100 ms watchdog gives up. A count of changes still queued makes the Driver_ setters
 * ignore radio readings that would undo a value just set, and a swap flag redirects VFO A and B
 * requests once VFO B is selected. CAT_THETIS builds directly on CATCommon: it writes
 * semicolon-terminated text commands straight to the port, reassembles replies in a character
 * buffer and updates the cached frequency, mode, RIT and split state from them.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Timers;
using System.Threading;
using Utilities;

namespace DralaZa.CATTRX
{
    /// <summary>
    /// Provides a base radio CAT driver. All common functionality and logic should
    /// be placed in this base class where possible.
    /// This class internally uses a command queue whereby messages are added to the 
    /// queue for asynchronous processing. Commands are stored in the queue and the 
    /// driver will not issues a new command to the COM port if there is an outstanding
    /// response.
    ///  
    /// All methods called on this class which originated from the remote end (external apps) 
    /// should be executed in an exclusive lock (so that only one command from the remote
    /// end can be executed at a time)
    /// </summary>
    public class CATDriver : CATCommon
    {
        /// <summary>
        /// Kinds of request that RunQueue dispatches. Whether an entry counts as a change comes
        /// from the caller's flag, not from the name: PLAY_VOICE_MSG is queued as a change, and
        /// Initialization queues GET_VFOA_FREQ as one.
        /// </summary>
        enum Message
        {
            SET_VFOA_FREQ,
            SET_VFOA_MODE,
            SET_VFOB_FREQ,
            SET_VFOB_MODE,
            SET_VFO_SELECT,
            SET_SPLIT_MODE,
            SET_RIT_CLEAR,
            SET_RIT_STATUS,
            SET_RIT,
            SET_TX_STATUS,
            SET_DIVERSITY,
            SET_SUBRX,
            SET_CUSTOM,
            SET_PHONE_MODE,
            GET_VFOA_FREQ,
            GET_VFOA_MODE,
            GET_VFOB_FREQ,
            GET_VFOB_MODE,
            GET_DVK_STATUS,
            GET_SPLIT_STATUS,
            GET_RIT_STATUS,
            PLAY_VOICE_MSG,
            STOP_PLAY_VOICE_MSG,
            REC_VOICE_MSG,
            STOP_REC_VOICE_MSG
        }

        /// <summary>
        /// One queued request. obj carries the boxed argument (double, string, bool, int, byte[] or
        /// null) that RunQueue casts back according to msg, so the two must agree.
        /// </summary>
        struct QueEntry
        {
            public Message msg;
            public object obj;
            public bool change;
        }

        /// <summary>
        /// When set, SelectVFO does nothing at all, not even updating ActiveVFO.
        /// </summary>
        protected bool Option_VFOSelect;
        /// <summary>
        /// Makes IsVFOBSupported true and sends SET_VFOB_FREQ through Driver_SetVFOBFrequency.
        /// </summary>
        protected bool Option_ReadVFOB;
        /// <summary>
        /// Handles VFO B by selecting it and using VFO A commands; VFO B mode and frequency queries
        /// and SetVFOBMode are then skipped.
        /// </summary>
        protected bool Option_VFOBHack;
        protected bool Option_NeedStart;
        /// <summary>
        /// Milliseconds slept between the steps of the VFO B select-and-set sequences.
        /// </summary>
        protected int Option_VFOBHack_Wait = 200;

        /// <summary>
        /// Values for the response argument of Send: only HAS_RESPONSE makes the queue wait for a
        /// reply.
        /// </summary>
        protected const bool HAS_RESPONSE = true;
        protected const bool NO_RESPONSE = false;
        private const bool CHANGE = true;
        private const bool NO_CHANGE = false;

        protected string VFOSwapCmd;

        /// <summary>
        /// Holds pending requests and is also the lock object for all queue state. It is created in
        /// Initialization and set to null by CloseComObjects.
        /// </summary>
        private Queue<QueEntry> _cmdQueue;
        /// <summary>
        /// True while a sent command awaits its reply; RunQueue dispatches nothing until
        /// ReceiveData or the watchdog clears it.
        /// </summary>
        private bool _inProgress = false;
        /// <summary>
        /// Number of change entries queued but not yet dequeued. While above zero, the Driver_
        /// setters discard readings and RunQueue may skip queries.
        /// </summary>
        private int _ignoreQueries = 0;
        /// <summary>
        /// Lets the first query dequeued right after a change run even though later changes remain
        /// queued.
        /// </summary>
        private bool _lastWasChange = false;
        /// <summary>
        /// Redirects the next Driver_VFOAFrequency reading into VFOBFrequency, then clears itself.
        /// </summary>
        private bool _vfoBQueryHack = false;
        private System.Timers.Timer _watchdog;
        /// <summary>
        /// Countdown of watchdog ticks left before a reply is abandoned; at 100 ms per tick, 12
        /// ticks give about 1.2 seconds.
        /// </summary>
        private int _ticks = 0;

        private const int _MAX_TICKS = 12;

        /// <summary>
        /// True once VFO B has been selected. Public A and B requests then target the opposite
        /// radio VFO, and the Driver_ setters map readings back.
        /// </summary>
        private bool _vfoIsSwapped = false;

        public CATDriver() { }

        /// <summary>
        /// Must run before the other members, since they lock the _cmdQueue created here. With no
        /// port it returns early and creates no queue or timer.
        /// </summary>
        public void Initialization()
        {
            if (_comPort == null)
                return;

            _cmdQueue = new Queue<QueEntry>();

            // register to receive and process incoming data
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);

            // setup command queue timer       
            _watchdog = new System.Timers.Timer();
            _watchdog.Interval = 100;
            _watchdog.Elapsed += new ElapsedEventHandler(OnWatchdogEvent);
            _watchdog.Enabled = true;


            // Reads the starting VFO B frequency by selecting B, querying VFO A with
            // _vfoBQueryHack set so the reply is stored as VFOBFrequency, then reselecting A. The
            // query is queued as a change so it is neither merged with an earlier query nor
            // skipped by RunQueue.
            if (Option_VFOBHack)
            {
                lock (_cmdQueue)
                {
                    // read the initial VFO B frequency
                    AddMessage(Message.SET_VFO_SELECT, "B", CHANGE);
                    Thread.Sleep(Option_VFOBHack_Wait);
                    _vfoBQueryHack = true;
                    AddMessage(Message.GET_VFOA_FREQ, null, CHANGE);
                    _vfoBQueryHack = true;
                    Thread.Sleep(Option_VFOBHack_Wait);
                    AddMessage(Message.GET_VFOA_FREQ, null, CHANGE);
                    Thread.Sleep(Option_VFOBHack_Wait);
                    AddMessage(Message.SET_VFO_SELECT, "A", CHANGE);
                    Thread.Sleep(Option_VFOBHack_Wait);
                }
            }
        }


        // Frequency & Mode Settings ------------------------------------------------------   

        public override void SetVFOAFrequency(double _frequency)
        {
            //if the rit is engaged, a/b swapped or command from non radio specific controller does not apply to all rits so need to clear rit.
            if (RitOffSet != 0 && !_vfoIsSwapped) ClearRit();

            // While swapped, the user's VFO A is the radio's VFO B, so SET_VFOB_FREQ is queued.
            // The cache is updated at once, and the raised _ignoreQueries keeps older radio
            // readings from overwriting it until the entry is dequeued.
            lock (_cmdQueue)
            {
                AddMessage((_vfoIsSwapped ? Message.SET_VFOB_FREQ : Message.SET_VFOA_FREQ), _frequency, 
                    CHANGE);

                VFOAFrequency = _frequency;
            }
        }

        public override void SetVFOBFrequency(double _frequency)
        {
            //if the rit is engaged, a/b swapped or command from non radio specific controller does not apply to all rits so need to clear rit.
            if (RitOffSet != 0 && !_vfoIsSwapped) ClearRit();
            
            // Mirror of SetVFOAFrequency: while swapped, a VFO B request is sent as SET_VFOA_FREQ.
            lock (_cmdQueue)
            {
                AddMessage((_vfoIsSwapped ? Message.SET_VFOA_FREQ : Message.SET_VFOB_FREQ), _frequency,
                    CHANGE);

                VFOBFrequency = _frequency;
            }
        }

        public override void SetVFOAMode(string _mode)
        {
            lock (_cmdQueue)
            {
                // Same swap mapping as the frequency setters; the cached mode changes immediately.
                AddMessage((_vfoIsSwapped ? Message.SET_VFOB_MODE : Message.SET_VFOA_MODE), _mode, CHANGE);

                VFOAMode = _mode;
            }
        }

        public override void SetVFOBMode(string _mode)
        {
            // With the VFO B workaround nothing is queued or cached; Driver_VFOAMode copies each
            // VFO A mode reading into VFOBMode instead.
            if (!Option_VFOBHack)
            {
                lock (_cmdQueue)
                {
                    AddMessage((_vfoIsSwapped ? Message.SET_VFOA_MODE : Message.SET_VFOB_MODE), _mode, CHANGE);
                    VFOBMode = _mode;
                }
            }
        }

        // Split Mode Controls ------------------------------------------------------------

        public override void SetSplitMode(bool splitStatus)
        {
            lock (_cmdQueue)
            {
                AddMessage(Message.SET_SPLIT_MODE, splitStatus, CHANGE);

                IsSplitMode = splitStatus;
            }
        }

        /// <summary>
        /// Queries take no lock of their own because AddMessage locks _cmdQueue itself.
        /// </summary>
        public override void RequestSplitStatus()
        {
            AddMessage(Message.GET_SPLIT_STATUS, null, NO_CHANGE);
        }

        public override void RequestRitStatus()
        {
            AddMessage(Message.GET_RIT_STATUS, null, NO_CHANGE);
        }

        public override Boolean IsVFOBSupported()
        {
            return Option_ReadVFOB || Option_VFOBHack;
        }

        // VFO Controls -------------------------------------------------------------------

        public override void SelectVFO(string _vfo)
        {
            // Only a change of swap state queues SET_VFO_SELECT: SelectVFO("B") twice queues one
            // entry. Any value other than "B" counts as A.
            if (!Option_VFOSelect)
            {
                lock (_cmdQueue)
                {
                    // add select message if needed to swap vfos
                    bool swap = (_vfo == "B");

                    if (swap != _vfoIsSwapped)
                    {
                        AddMessage(Message.SET_VFO_SELECT, _vfo, CHANGE);
                        _vfoIsSwapped = swap;
                    }
                    ActiveVFO = _vfo;
                }
            }
        }

        // RIT & XIT Controls -------------------------------------------------------------

        public override void ClearRit()
        {
            lock (_cmdQueue)
            {
                AddMessage(Message.SET_RIT_CLEAR, null, CHANGE);
                RitOffSet = 0;
            }
        }

        // Sets TX/RX PTT Status
        public override void SetTXStatus(bool txStatus)
        {
            lock (_cmdQueue)
            {
                AddMessage(Message.SET_TX_STATUS, txStatus, CHANGE);
            }
        }

        /// <summary>
        /// With RIT off it queues three changes in order: status on, clear, then the offset change,
        /// so the change starts from zero. With RIT already on, only SET_RIT is queued.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            // set RIT on if needed and then clear it first
            if (!RitStatus)
            {
                SetRitStatus(true);
                ClearRit();
            }
            AddMessage(Message.SET_RIT, offsetChange, CHANGE);
        }

        /// <summary>
        /// The cached RitStatus is set before the radio confirms it; a later Driver_RitStatus
        /// reading can replace it once no changes are queued.
        /// </summary>
        public override void SetRitStatus(bool ritStatus)
        {                
            AddMessage(Message.SET_RIT_STATUS, ritStatus, CHANGE);
                RitStatus = ritStatus;
        }

        public override void SetDiversityStatus(bool diversityStatus)
        {
            AddMessage(Message.SET_DIVERSITY, diversityStatus, CHANGE);
        }

        public override void SetSubRxStatus(bool subrxstatus)
        {
            AddMessage(Message.SET_SUBRX, subrxstatus, CHANGE);
        }

        public override void PlayVoiceMessage(int msgID)
        {
            lock (_cmdQueue)
            {
                AddMessage(Message.PLAY_VOICE_MSG, msgID, CHANGE);
                MessageIsPlaying = true;
            }
        }

        public override void StopPlayingMessage()
        {
            lock (_cmdQueue)
            {
                AddMessage(Message.STOP_PLAY_VOICE_MSG, null, CHANGE);
                MessageIsPlaying = false;
            }
        }

        public override void RecordVoiceMessage(int msgID)
        {
            AddMessage(Message.REC_VOICE_MSG, msgID, CHANGE);
        }

        public override void StopRecordingMessage()
        {
            AddMessage(Message.STOP_REC_VOICE_MSG, null, CHANGE);
        }

        /// <summary>
        /// Both custom-command overloads share SET_CUSTOM; RunQueue picks the Driver_ overload from
        /// the runtime type of obj.
        /// </summary>
        public override void SendCustomCommand(byte[] bytes)
        {
            AddMessage(Message.SET_CUSTOM, bytes, CHANGE);
        }

        public override void SendCustomCommand(string chars)
        {
            AddMessage(Message.SET_CUSTOM, chars, CHANGE);
        }

        public override void SetPhoneDataMode(bool isOn)
        {
            AddMessage(Message.SET_PHONE_MODE, isOn, CHANGE);
        }


        // Requests ---------------------------------------------------------------------
        // Note: requests should NOT be included in the following block 
        //       as they don't represent a change in radio state

        public override void RequestVFOAFrequency()
        {
            // Queries are NO_CHANGE, so AddMessage drops a duplicate that is already waiting after
            // the last queued change.
            AddMessage(Message.GET_VFOA_FREQ, null, NO_CHANGE);
        }

        public override void RequestVFOBFrequency()
        {
            // With the VFO B workaround nothing is queued; VFO B frequency then comes only from
            // the sequences in Initialization and RunQueue.
            if (!Option_VFOBHack)
            {
                AddMessage(Message.GET_VFOB_FREQ, null, NO_CHANGE);
            }
        }

        public override void RequestVFOAMode()
        {
            AddMessage(Message.GET_VFOA_MODE, null, NO_CHANGE);
        }

        public override void RequestVFOBMode()
        {
            if (!Option_VFOBHack)
            {
                AddMessage(Message.GET_VFOB_MODE, null, NO_CHANGE);
            }
        }

        public override void RequestDVKPlayerStatus()
        {
            AddMessage(Message.GET_DVK_STATUS, null, NO_CHANGE);
        }

        // ------------------------------------------------------------------------------

        private void AddMessage(Message msg, object obj, bool change)
        {
            // Callers may already hold this lock; C# locks are re-entrant on the same thread.
            lock (_cmdQueue)
            {
                if (change)
                    _ignoreQueries++;
                else
                {
                    // skip a query that is already waiting after the last queued change
                    bool pending = false;
                    // A pending query counts only if it comes after the last change entry. With
                    // [GET_VFOA_FREQ, SET_VFOA_FREQ] queued, a new GET_VFOA_FREQ is added; with
                    // [SET_VFOA_FREQ, GET_VFOA_FREQ] it is dropped.
                    foreach (QueEntry _query in _cmdQueue)
                    {
                        if (_query.change)
                            pending = false;
                        else if (_query.msg == msg)
                            pending = true;
                    }

                    if (pending)
                        return;
                } 

                // add message to queue
                QueEntry _message = new QueEntry();
                _message.msg = msg;
                _message.obj = obj;
                _message.change = change;

                _cmdQueue.Enqueue(_message);

                // An idle driver dispatches at once; otherwise the entry waits until ReceiveData
                // or the watchdog calls RunQueue.
                if (!_inProgress)
                    RunQueue();
            }
        }

        /// <summary>
        /// Caller must hold the _cmdQueue lock. The loop ends when the queue is empty or a hook
        /// calls Send with a response; hooks that expect no reply let the next entry go out at
        /// once.
        /// </summary>
        private void RunQueue()
        {
            // check if we have any queries in the queue
            while (_cmdQueue.Count != 0 && !_inProgress)
            {
                // dequeue message from send/receive queue
                QueEntry _message = _cmdQueue.Dequeue();

                // Dequeuing a change lowers _ignoreQueries, so readings are accepted again once
                // the last queued change has been dispatched.
                if (_message.change)
                {
                    _ignoreQueries--;
                    _lastWasChange = true;
                }
                // else is query
                else if (_ignoreQueries > 0 && !_lastWasChange)
                {
                    // Skips a query while changes remain and the previous entry was not a change.
                    // For [SET_VFOA_FREQ, GET_VFOA_MODE, GET_VFOA_FREQ, SET_VFOA_MODE], the mode
                    // query runs, the frequency query is dropped, then the second change runs.
                    continue;
                }
                else
                    _lastWasChange = false;


                // process the message
                switch (_message.msg)
                {
                    // SET functions
                    case Message.SET_VFOA_FREQ:
                        Driver_SetVFOAFrequency((double)_message.obj);
                        break;

                    case Message.SET_VFOA_MODE:
                        Driver_SetVFOAMode((string)_message.obj);
                        break;



                    // With the workaround, VFO B is set by selecting B, sending a VFO A frequency
                    // and reselecting A, sleeping Option_VFOBHack_Wait between steps. Without
                    // either option and without a swap, the entry is consumed and nothing is sent.
                    case Message.SET_VFOB_FREQ:
                        if (Option_VFOBHack)
                        {
                            Driver_SelectVFO("B");
                            Thread.Sleep(Option_VFOBHack_Wait);
                            Driver_SetVFOAFrequency((double)_message.obj);
                            Thread.Sleep(Option_VFOBHack_Wait);
                            Driver_SelectVFO("A");
                            Thread.Sleep(Option_VFOBHack_Wait);
                        }
                        else if (Option_ReadVFOB)
                        {
                           Driver_SetVFOBFrequency((double)_message.obj);
                        }
                           else if (_vfoIsSwapped)
                            Driver_SetVFOAFrequency((double)_message.obj);
                        
                        break;

                    case Message.SET_VFOB_MODE:
                        Driver_SetVFOBMode((string)_message.obj);
                        break;
             
                    case Message.SET_VFO_SELECT:
                        Driver_SelectVFO((string)_message.obj);
                        break;

                    case Message.SET_SPLIT_MODE:
                        Driver_SetSplitMode((bool)_message.obj);
                        break;

                    case Message.SET_TX_STATUS:
                        Driver_SetTXStatus((bool)_message.obj);
                        break;

                    case Message.SET_RIT_CLEAR:
                        Driver_ClearRit();
                        break;

                    case Message.SET_RIT_STATUS:
                        Driver_SetRitStatus((bool)_message.obj);
                        break;

                    case Message.SET_RIT:
                        Driver_SetRit((int)_message.obj);
                        break;

                    case Message.SET_DIVERSITY:
                        Driver_SetDiversityStatus((bool)_message.obj);
                        break;

                    case Message.SET_SUBRX:
                        Driver_SetSubRxStatus((bool)_message.obj);
                        break;

                    case Message.SET_CUSTOM:
                        // SET_CUSTOM carries either a string or a byte array; any other type fails
                        // the byte[] cast.
                        if (_message.obj is string)
                            Driver_SendCustomCommand((string)_message.obj);
                        else
                            Driver_SendCustomCommand((byte[])_message.obj);
                        break;

                    case Message.SET_PHONE_MODE:
                        Driver_SetPhoneDataMode((bool)_message.obj);
                        break;

                    // GET functions
                    case Message.GET_VFOA_FREQ:
                        Driver_RequestVFOAFrequency();
                        break;

                    case Message.GET_VFOA_MODE:
                        Driver_RequestVFOAMode();
                        break;

                    case Message.GET_VFOB_FREQ:
                        Driver_RequestVFOBFrequency();
                        break;

                    case Message.GET_VFOB_MODE:
                        Driver_RequestVFOBMode();
                        break;

                    case Message.GET_DVK_STATUS:
                        Driver_RequestDVKPlayerStatus();
                        break;

                    case Message.GET_SPLIT_STATUS:
                        Driver_RequestSplitStatus();
                        break;

                    case Message.GET_RIT_STATUS:
                        Driver_RequestRitStatus();
                        break;

                    case Message.PLAY_VOICE_MSG:
                        Driver_PlayVoiceMessage((int)_message.obj);
                        break;

                    case Message.STOP_PLAY_VOICE_MSG:
                        Driver_StopPlayingMessage();
                        break;

                    case Message.REC_VOICE_MSG:
                        Driver_RecordVoiceMessage((int)_message.obj);
                        break;

                    case Message.STOP_REC_VOICE_MSG:
                        Driver_StopRecordingMessage();
                        break;
                }
            }
        }

        // methods inherited by radio e.g. TS-480

        public virtual void Driver_RequestVFOAFrequency() { }

        /// <summary>
        /// Radio-specific subclasses override these hooks. Each defaults to doing nothing, so an
        /// unsupported request is dequeued without touching the port or _inProgress.
        /// </summary>
        public virtual void Driver_RequestVFOBFrequency() { }

        public virtual void Driver_RequestVFOAMode() { }

        public virtual void Driver_RequestVFOBMode() { }

        public virtual void Driver_RequestVFOSelection() { }

        public virtual void Driver_RequestDVKPlayerStatus() { }

        public virtual void Driver_SetVFOAFrequency(double _frequency) { }

        public virtual void Driver_SetVFOBFrequency(double _frequency) { }

        public virtual void Driver_SetVFOAMode(string _mode) { }

        public virtual void Driver_SetVFOBMode(string _mode) { }

        public virtual void Driver_SetSplitMode(bool splitStatus) { }

        public virtual void Driver_RequestSplitStatus() { }

        public virtual void Driver_RequestRitStatus() { }

        public virtual void Driver_SelectVFO(string _vfo) { }

        public virtual void Driver_ClearRit() { }

        public virtual void Driver_SetTXStatus(bool txStatus) { }

        public virtual void Driver_SetRit(int offsetChange) { }

        public virtual void Driver_SetRitStatus(bool ritStatus) { }

        public virtual void Driver_SetDiversityStatus(bool ritStatus) { }

        public virtual void Driver_SetSubRxStatus(bool subrxstatus) { }

        public virtual void Driver_PlayVoiceMessage(int msgID) { }

        public virtual void Driver_StopPlayingMessage() { }

        public virtual void Driver_RecordVoiceMessage(int msgID) { }

        public virtual void Driver_StopRecordingMessage() { }

        public virtual void Driver_SendCustomCommand(byte[] bytes) { }

        public virtual void Driver_SendCustomCommand(string chars) { }

        public virtual void Driver_SetPhoneDataMode(bool isOn) { }

        /// <summary>
        /// Subclasses assign this from a parsed reply. The query workaround takes precedence,
        /// ignores _ignoreQueries and redirects only one reading. Otherwise values of zero or less
        /// are dropped, and while swapped a reading of 7100 goes to VFOBFrequency.
        /// </summary>
        protected double Driver_VFOAFrequency
        {
            set {
                if (_vfoBQueryHack)
                {
                    VFOBFrequency = value;
                    _vfoBQueryHack = false;
                }
                else if (_ignoreQueries == 0 && value > 0) {
                    if(_vfoIsSwapped)
                        VFOBFrequency = value;
                    else
                        VFOAFrequency = value;
                }
            }
        }

        /// <summary>
        /// Mirror of Driver_VFOAFrequency without the query workaround: while swapped, a VFO B
        /// reading updates VFOAFrequency.
        /// </summary>
        protected double Driver_VFOBFrequency
        {
            set
            {
                if (_ignoreQueries == 0 && value > 0)
                {
                    if (_vfoIsSwapped)
                        VFOAFrequency = value;
                    else
                        VFOBFrequency = value;
                }
            }
        }

        /// <summary>
        /// Under the VFO B workaround one reading sets both cached modes, even while changes are
        /// queued; otherwise it follows the same gate and swap as the frequency setters.
        /// </summary>
        protected string Driver_VFOAMode
        {
            set
            {
                if (Option_VFOBHack) 
                {
                    VFOAMode = value;
                    VFOBMode = value;
                    return;
                }

                if (_ignoreQueries == 0)
                {
                    if (_vfoIsSwapped)
                        VFOBMode = value;
                    else
                        VFOAMode = value;
                }
            }
        }

        /// <summary>
        /// Accepted only when no changes are queued; while swapped it updates VFOAMode.
        /// </summary>
        protected string Driver_VFOBMode
        {
            set
            {
                if (_ignoreQueries == 0)
                {
                    if (_vfoIsSwapped)
                        VFOAMode = value;
                    else
                        VFOBMode = value;
                }
            }
        }

        /// <summary>
        /// Split, RIT offset and RIT status readings are all dropped while any change is still
        /// queued.
        /// </summary>
        protected bool Driver_IsSplitMode
        {
            set
            {
                if (_ignoreQueries == 0)
                {
                    IsSplitMode = value;
                }
            }
        }

        protected int Driver_RitOffSet
        {
            set
            {
                if (_ignoreQueries == 0)
                {
                    RitOffSet = value;
                }
            }
        }

        protected bool Driver_RitStatus
        {
            set
            {
                if (_ignoreQueries == 0)
                    RitStatus = value;
            }
        }

        // helpers -----------------------------

        // send a message to the radio
        // set response to TRUE if the radio will answer the command
        protected void Send(string msg, bool response)
        {
            // After the write, a command marked as having a response blocks RunQueue and restarts
            // the 12-tick timeout.
            _comPort.Write(msg);

            // indicate command is in progress and wait for response
            if (response)
            {
                _inProgress = true;
                _ticks = _MAX_TICKS;
            }
        }

        /// <summary>
        /// Byte-array form of Send with the same wait rules; offset and count select the part of
        /// msg that is written.
        /// </summary>
        protected void Send(byte[] msg, int offset, int count, bool response)
        {
            _comPort.Write(msg, offset, count);

            // indicate command is in progress and wait for response
            if (response)
            {
                _inProgress = true;
                _ticks = _MAX_TICKS;
            }
        }

        /// <summary>
        /// Runs on the port's receive path. ProcessRxData decides whether a complete reply has
        /// arrived, and only then is _inProgress cleared. Exceptions are swallowed, so entries left
        /// in the queue wait for the next AddMessage or received data.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {

                lock (_cmdQueue)
                {
                    // If the rx data is good, then a command has finished (message complete)
                    if (ProcessRxData(rxData, rxData.Length))
                    {
                        _inProgress = false;
                    }

                    RunQueue();
                }
            }
            catch (Exception ) { /* Just eat it and get the next round :)*/ }
        }

        /// <summary>
        /// Default never reports a complete reply, so without an override only the watchdog ends a
        /// wait.
        /// </summary>
        public virtual bool ProcessRxData(byte[] buffer, int length) { return false; }

        /// <summary>
        /// Timer callback on a pool thread every 100 ms. It takes the same lock as AddMessage and
        /// ReceiveData, so it never interleaves with them.
        /// </summary>
        private void OnWatchdogEvent(System.Object source, ElapsedEventArgs e)
        {
            lock (_cmdQueue)
            {
                if (_inProgress)
                {
                    // Ticks count down only while a reply is awaited; each Send with a response
                    // refills them to 12.
                    _ticks--;

                    // check if we are waiting for something
                    if (_ticks <= 0)
                    {
                        // stop waiting if we need to
                        _inProgress = false;
                        // After a timeout the change count is reset to the number of changes still
                        // queued, so it reaches zero once they have all been sent.
                        _ignoreQueries = 0;
                        foreach (QueEntry _queued in _cmdQueue)
                            if (_queued.change)
                                _ignoreQueries++;

                        // notify client we had a timeout
                        OnTimeout();

                        // run the queue
                        RunQueue();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the timer, then empties the queue and drops it. Members that lock _cmdQueue need a
        /// fresh Initialization afterwards.
        /// </summary>
        public override void CloseComObjects()
        {
            if (_watchdog != null)
            {
                _watchdog.Enabled = false;
                _watchdog.Close();
            }

            if (_cmdQueue != null)
            {
                lock (_cmdQueue) { _cmdQueue.Clear(); }
            }

            _watchdog = null;
            _cmdQueue = null;

            OnClose();
        }

        // user-supplied client methods

        public virtual void OnTimeout() { }

        /// <summary>
        /// OnClose is the last step of CloseComObjects, after the timer and queue are gone.
        /// </summary>
        public virtual void OnClose() { }
    }

    /// <summary>
    /// Writes each command to the port as soon as it is requested and updates the cache itself,
    /// with no queue, reply tracking or timeout.
    /// </summary>
    public class CAT_THETIS : CATCommon
    {
        public static String RadioID = "Thetis"; // identifier for the radio - should be unique per radio
        public static bool IsRadioClass = true; // should be marked true for Radio classes; so ignored by RadioDataSource
        /// <summary>
        /// rxBuffer collects received characters until a ';' completes a reply; rxBufferOffset is
        /// the next free slot. Data beyond 5000 characters throws, and ReceiveData then discards
        /// the buffer.
        /// </summary>
        private int rxBufferOffset = 0;
        private char[] rxBuffer = new char[5000];

        public CAT_THETIS() { }
                
        /// <summary>
        /// A null port skips Initialization, leaving the port unset and nothing subscribed.
        /// </summary>
        public CAT_THETIS(COMPort comPort)
        {
            if (comPort != null)
                Initialization(comPort);
        }

        /// <summary>
        /// Stores the port and subscribes ReceiveData; it does not check that the port is open.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;

            // register to receive and process incoming data
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);
        }

        /// <summary>
        /// Appends the new bytes, then handles each complete reply in turn; text after the last ';'
        /// stays buffered for the next call.
        /// </summary>
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // append new received data to our inputBuffer
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;

                // look for first complete message
                int cmdEnd = Array.IndexOf(rxBuffer, ';');

                // process message until we finish the receive buffer
                while (cmdEnd >= 0)
                {
                    // Replies are always taken from the front, because Process_rx_buffer shifts
                    // consumed characters out of the buffer.
                    int cmdStart = 0;

                    // if found extract the message
                    Process_rx_buffer(cmdStart, cmdEnd);

                    // proceed to next message (if any)
                    cmdEnd = Array.IndexOf(rxBuffer, ';');
                }
            }
            catch
            {
                // Any failure drops everything buffered, including partial replies.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Copies the reply from the front, including its ';', and shifts the rest down. With
        /// "ZZFB00014074000;ZZ" buffered (offset 18, cmdEnd 15), the 16-character reply is removed
        /// and "ZZ" stays with offset 2.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {

                // create new command buffer for message
                char[] cmdBuffer = new char[cmdEnd - cmdPos + 1];
                Array.Copy(rxBuffer, cmdPos, cmdBuffer, 0, cmdEnd - cmdPos + 1);

                // shift rxBuffer
                char[] shiftBuffer = new char[5000];
                Array.Copy(rxBuffer, cmdEnd + 1, shiftBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = shiftBuffer;

                if (rxBufferOffset < 0) rxBufferOffset = 0;

                //raise the event
                RaiseCommandEvent(new String(cmdBuffer));

                // process the message
                String inputBuffer = (new String(cmdBuffer)).Replace(";", "");

                // The ';' is removed before checking length, so a reply with no data after the
                // four-character ID is ignored.
                if (inputBuffer.Length <= 4) return; // all commands contain 4 ID chars followed by data

                switch (inputBuffer.Substring(0, 4))
                {
                    // ZZIF fields by position: frequency at 4 (11 digits), RIT offset at 19 (6
                    // chars), RIT flag at 25, mode at 31 (2 digits), split flag at 35; shorter
                    // replies are ignored.
                    case "ZZIF": // VFO A received
                        if (inputBuffer.Length < 37) return;

                        double _VFOAFrequency = 0;
                        // A failed parse leaves VFOAFrequency unchanged; "00014074000" gives
                        // 14074000 / 1000 = 14074.
                        if (double.TryParse(inputBuffer.Substring(4, 11), out _VFOAFrequency))
                            VFOAFrequency = _VFOAFrequency / 1000;

                        string _VFOAMode = inputBuffer.Substring(31, 2);
                        switch (_VFOAMode)
                        {
                            case "00": _VFOAMode = "LSB"; break;
                            case "01": _VFOAMode = "USB"; break;
                            case "03": _VFOAMode = "CWR"; break;
                            case "04": _VFOAMode = "CW"; break;
                            case "05": _VFOAMode = "FM"; break;
                            case "06": _VFOAMode = "AM"; break;
                            case "09": _VFOAMode = "RTTY"; break;
                            case "10": _VFOAMode = "AM"; break;
                            default: _VFOAMode = String.Empty; break;
                        }

                        // Codes 06 and 10 both read as AM; an unlisted code leaves the cached mode
                        // as it was.
                        if (_VFOAMode != String.Empty) VFOAMode = _VFOAMode;




                        // update rit status
                        RitStatus = inputBuffer.Substring(25, 1) == "1" && base.ActiveVFO == "A";

                        // RIT counts as on only with flag '1' while ActiveVFO is "A". The offset
                        // field parses with its sign, so "+00150" gives 150; otherwise the offset
                        // is set to 0.
                        int _RitOffset = 0;
                        if (RitStatus
                            && int.TryParse(inputBuffer.Substring(19, 6), out _RitOffset))
                        {
                            RitOffSet = _RitOffset;
                        }
                        else RitOffSet = 0;


                        // update split status
                        IsSplitMode = inputBuffer.Substring(35, 1) == "1";

                        break;

                    // Everything after the ID is parsed, with no length check; "00007100000" gives
                    // 7100.
                    case "ZZFB": // VFO B received
                        double _VFOBFrequency = 0;
                        if (double.TryParse(inputBuffer.Substring(4), out _VFOBFrequency))
                            VFOBFrequency = _VFOBFrequency / 1000;

                        break;

                    case "ZZME": // VFO B Mode received
                        string _VFOBMode;
                        // The VFO B mode codes match the ZZIF codes: here 00 is LSB and 01
                        // is USB, matching the codes that SetVFOBMode sends.
                        switch (inputBuffer.Substring(4))
                        {
                            case "00": _VFOBMode = "LSB"; break;
                            case "01": _VFOBMode = "USB"; break;
                            case "03": _VFOBMode = "CWR"; break;
                            case "04": _VFOBMode = "CW"; break;
                            case "05": _VFOBMode = "FM"; break;
                            case "06": _VFOBMode = "AM"; break;
                            case "09": _VFOBMode = "RTTY"; break;
                            case "10": _VFOBMode = "AM"; break;
                            default: _VFOBMode = String.Empty; break;
                        }
                        // An unlisted code leaves VFOBMode unchanged.
                        if (_VFOBMode != String.Empty) VFOBMode = _VFOBMode;
                        break;
                }
            }
            catch {
                // A malformed reply that throws discards the whole receive buffer.
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
                            }
                        }

        // Requests ---------------------------------------------------------------------

        public override void RequestVFOAFrequency() { Send("ZZIF;"); }
        /// <summary>
        /// Queries only write; the replies are handled by Process_rx_buffer, where one ZZIF reply
        /// updates VFO A frequency, mode, RIT and split together.
        /// </summary>
        public override void RequestVFOBFrequency() { Send("ZZFB;"); }
        public override void RequestVFOBMode() { Send("ZZME;"); }

        // Frequency & Mode Settings ------------------------------------------------------          

        public override void SetVFOAFrequency(double frequency)
        {
            // Caches first, then writes; 14074 is sent as "FA00014074000;ZZRC;".
            VFOAFrequency = frequency;
            Send(String.Format("FA{0:00000000000};ZZRC;", frequency * 1000)); // update passband center freq and reset RIT
        }

        /// <summary>
        /// The value is scaled by 1000 and padded to 11 digits, as for VFO A; ZZTV carries the same
        /// digits only while IsSplitMode is set.
        /// </summary>
        public override void SetVFOBFrequency(double frequency)
        {
            VFOBFrequency = frequency;

            // if in split mode also update the TX frequency!
            string freq = String.Format("{0:00000000000}", frequency * 1000);
            Send("ZZFB" + freq + ";"		// message to change DDSB
                + "ZZRC;");		// message to reset the RIT offset

            if (IsSplitMode)
                Send("ZZTV" + freq + ";");  // message to change DDSA

        }

        /// <summary>
        /// CWR is one of the modes mapped in both directions below.
        /// </summary>
        public override bool HasReverseCW() { return true; }

        /// <summary>
        /// AM is sent as 06, though 10 is also read as AM. An unlisted mode leaves sMode empty, so
        /// the text sent is "ZZMD;".
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;

            string sMode;
            switch (mode)
            {
                case "LSB": sMode = "00"; break;
                case "USB": sMode = "01"; break;
                case "CWR": sMode = "03"; break;
                case "CW": sMode = "04"; break;
                case "FM": sMode = "05"; break;
                case "AM": sMode = "06"; break;
                case "RTTY": sMode = "09"; break;
                default: sMode = String.Empty; break;
            }

            // send the mode changes
            Send("ZZMD" + sMode + ";");
        }

        /// <summary>
        /// Same code table as SetVFOAMode, sent with the ZZME prefix; an unlisted mode sends
        /// "ZZME;".
        /// </summary>
        public override void SetVFOBMode(string mode)
        {
            VFOBMode = mode;

            string sMode;
            switch (mode)
            {
                case "LSB": sMode = "00"; break;
                case "USB": sMode = "01"; break;
                case "CWR": sMode = "03"; break;
                case "CW": sMode = "04"; break;
                case "FM": sMode = "05"; break;
                case "AM": sMode = "06"; break;
                case "RTTY": sMode = "09"; break;
                default: sMode = String.Empty; break;
            }

            // send the mode changes
            Send("ZZME" + sMode + ";");
        }

        /// <summary>
        /// Sends on every call, even if the status is unchanged.
        /// </summary>
        public override void SetDiversityStatus(bool diversityStatus)
        {
            DiversityStatus = diversityStatus;

            if (diversityStatus)
                Send("ZZDE1;");
            else
                Send("ZZDE0;");
        }

        public override void SetSubRxStatus(bool subRxStatus)
        {
            // Commands go out only on an actual change, but the cached SubRxStatus is set on every
            // call.
            if (subRxStatus != SubRxStatus)
            {
                if (subRxStatus)
                    Send("ZZMU1;ZZLB000;ZZLD100;");
                else
                    Send("ZZMU0;ZZLB050;");
            }

            SubRxStatus = subRxStatus;
        }

        // VFO Controls -------------------------------------------------------------------

        public override void SelectVFO(string vfo)
        {
            // needs care: ZZVS2 switches the VFOs
            if (vfo != ActiveVFO)
                Send("ZZVS2;");

            // ActiveVFO is recorded even when nothing is sent; the RIT methods below act only
            // while it is "A", and ZZIF parsing reports RIT on only then.
            ActiveVFO = vfo;
        }

        // Split Mode Controls ------------------------------------------------------------	

        // toggle split mode (we always assume VFO B is on when split is ON)
        public override void SetSplitMode(bool splitStatus) { Send(splitStatus ? "ZZSP1;" : "ZZSP0;"); }

        // RIT & XIT Controls -------------------------------------------------------------

        public override void SetTXStatus(bool txStatus) { Send(txStatus ? "ZZTX1;" : "ZZTX0;"); }

        /// <summary>
        /// With VFO B active, nothing is sent and the cached offset is kept.
        /// </summary>
        public override void ClearRit()
        {
            if (base.ActiveVFO == "A")
            {
                Send("ZZRC;");
                base.RitOffSet = 0;
            }
        }

        /// <summary>
        /// Switching RIT on from off first sends ZZRC; via ClearRit, then ZZRT1; switching it off
        /// sends only ZZRT0;.
        /// </summary>
        public override void SetRitStatus(bool ritStatus)
        {
            if (base.ActiveVFO == "A")
            {
                // clear RIT when switching ON
                if (ritStatus && !base.RitStatus) ClearRit();
                Send(ritStatus ? "ZZRT1;" : "ZZRT0;");
                base.RitStatus = ritStatus;
            }
        }

        /// <summary>
        /// Works from the cached offset. With RIT off and offsetChange 50, the offset restarts at 0
        /// and SetRitAbsolute(50) sends ZZRC;, ZZRT1; and then ZZRF+0050;.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            if (ActiveVFO == "A")
            {
                if (!base.RitStatus) base.RitOffSet = 0;
                SetRitAbsolute(base.RitOffSet + offsetChange);
            }
        }

        public override bool hasRitAbsolute() { return true; }

        /// <summary>
        /// Turns RIT on first if needed, then clamps the offset to ±9999 before sending, so 12000
        /// becomes 9999.
        /// </summary>
        public override void SetRitAbsolute(int absRit)
        {
            if (base.ActiveVFO == "A")
            {
                if (!base.RitStatus)
                {
                    SetRitStatus(true);
                }

                base.RitOffSet = absRit;
                if (base.RitOffSet < -9999) { base.RitOffSet = -9999; }
                if (base.RitOffSet > 9999) { base.RitOffSet = 9999; }

                // The format gives an explicit sign and four digits: 150 becomes "ZZRF+0150;", -20
                // becomes "ZZRF-0020;".
                string rit = String.Format("ZZRF{0:+0000;-0000};", base.RitOffSet);

                Send(rit);
            }
        }

        // Other Controls -----------------------------------------------------------------	

        public override void SendCustomCommand(string chars)
        {
            // Text is passed through unchanged, so the caller supplies the ';' terminators; only
            // the string overload is overridden here.
            Send(chars);
        }

        // Low Level Send ------------------------------------------------------------
        // Send a raw command if:
        // the port is open and the message is not an empty string

        private void Send(string command)
        {
            // Writes only to an open port and drops empty commands without notice; cached values
            // set before the call stay changed either way.
            if (_comPort.IsOpen && command != String.Empty)
            {
                _comPort.Write(command);
            }
        }
    }
}
