/*
 * Drives an Icom radio over CI-V binary frames, queueing outgoing commands so that each one is
 * written only after a reply frame arrives. Incoming bytes collect in a buffer. ReceiveData finds
 * the earliest frame addressed to the controller or broadcast, and process_rx_buffer decodes
 * frequency and mode reports into the VFO A or B properties before sending the next queued
 * command. Setters that target the VFO not currently in use queue a switch, the change and a
 * switch back. Ignore flags discard the echo reports that these changes cause.
 */
using System;
using System.Collections.Generic;

namespace DralaZa.CATTRX
{
    public class CAT_ICOM : CATCommon
    {
        /// <summary>
        /// The command written and awaiting a reply frame. While it is non-null, new commands wait
        /// in cmdQueue.
        /// </summary>
        private byte[] activeCmd;
        private int _rxBufferOffset;
        /// <summary>
        /// When true, "main VFO" is decided by MainVFOFocused and VFO switching uses the dual-watch
        /// codes. When false, it is decided by ActiveVFO == "A".
        /// </summary>
        public bool _hasDualWatch;
        /// <summary>
        /// Set by SetFrequency and SetVFO so that the next frequency frame, which reports the
        /// radio's reaction to our own change, does not overwrite local state.
        /// </summary>
        private bool ignoreNextFreqPoll;
        private bool ignoreNextModePoll;
        /// <summary>
        /// Set only through SetCIVMode. When on, the Request methods stop polling once a report has
        /// arrived, and unsolicited frequency frames raise the auto-report event.
        /// </summary>
        private bool useCIV;
        /// <summary>
        /// Becomes true on the first main-VFO frequency report, which is also copied to VFO B.
        /// SetCustomCIVAddress clears it.
        /// </summary>
        private bool receivedFreqPoll;
        private bool receivedModePoll;
        private byte[] _rxBuffer = new byte[5000];
        /// <summary>
        /// Outgoing frames waiting for activeCmd to be answered. All access happens under a lock on
        /// the queue itself.
        /// </summary>
        private Queue<byte[]> cmdQueue = new Queue<byte[]>();
        /// <summary>
        /// Default controller and radio addresses. Changing either requires InitSigns to rebuild
        /// the frame headers.
        /// </summary>
        public byte _controllerAddress = 224;
        public byte _radioAddress = 110;
        private readonly byte[] _civtxSign = {0xFE, 0xFE};
        /// <summary>
        /// Frame terminator byte (0xFD) that closes every sent and received frame.
        /// </summary>
        private readonly byte _endSign = 253;

        /// <summary>
        /// Frame headers built by InitSigns. They stay all zero until Initialization or
        /// SetCustomCIVAddress runs.
        /// </summary>
        private readonly byte[] _txSign = new byte[4];
        private readonly byte[] _rxSign = new byte[4];
        private readonly byte[] _rxSignCIV = new byte[4];

        public CAT_ICOM()
        {
        }

        /// <summary>
        /// Builds the outgoing header (FE FE, radio, controller), the reply header with the
        /// addresses swapped, and the broadcast header with 0 as the destination.
        /// </summary>
        private void InitSigns()
        {
            _txSign[0] = _civtxSign[0];
            _txSign[1] = _civtxSign[1];
            _txSign[2] = _radioAddress;
            _txSign[3] = _controllerAddress;

            _rxSign[0] = _civtxSign[0];
            _rxSign[1] = _civtxSign[1];
            _rxSign[2] = _controllerAddress;
            _rxSign[3] = _radioAddress;

            _rxSignCIV[0] = _civtxSign[0];
            _rxSignCIV[1] = _civtxSign[1];
            _rxSignCIV[2] = 0;
            _rxSignCIV[3] = _radioAddress;
        }

        /// <summary>
        /// Must run before any command is built, since the send methods copy their headers from
        /// _txSign. It also resets the poll flags so the first reports are treated as fresh.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
            ignoreNextFreqPoll = false;
            ignoreNextModePoll = false;
            receivedFreqPoll = false;
            receivedModePoll = false;
            InitSigns();
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Appends the chunk at the current offset. A chunk that would pass 5000 bytes
                // throws, and the catch drops all buffered data.
                Buffer.BlockCopy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.GetLength(0));
                _rxBufferOffset += rxData.GetLength(0);
                // The earliest frame is taken, whether it is a reply addressed to this
                // controller or a broadcast frame.
                var startPos = ByteSearch(_rxBuffer, _rxSign, 0);
                var civPos = ByteSearch(_rxBuffer, _rxSignCIV, 0);
                if (startPos < 0 || (civPos >= 0 && civPos < startPos)) startPos = civPos;
                if (startPos >= 0)
                {
                    // The terminator search starts after the 4-byte header, so an address byte
                    // cannot be taken as the end of the frame.
                    var endPos = ByteSearch(_rxBuffer, new[] {_endSign}, startPos + 4);
                    // Frames are consumed one at a time until no complete frame is left. A header
                    // without a terminator stays buffered for the next chunk.
                    while (startPos >= 0 && endPos >= 0)
                    {
                        process_rx_buffer(startPos, endPos);
                        startPos = ByteSearch(_rxBuffer, _rxSign, 0);
                        civPos = ByteSearch(_rxBuffer, _rxSignCIV, 0);
                        if (startPos < 0 || (civPos >= 0 && civPos < startPos)) startPos = civPos;
                        if (startPos >= 0) endPos = ByteSearch(_rxBuffer, new[] {_endSign}, startPos + 4);
                    }
                }
            }
            catch
            {
                // On any error the receive buffer is discarded and collection starts over.
                _rxBuffer = new byte[5000];
                _rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Returns the index of the first full occurrence of searchBytes at or after start, or -1.
        /// It scans the whole array, not just up to the fill offset.
        /// </summary>
        private static int ByteSearch(byte[] searchIn, byte[] searchBytes, int start = 0)
        {
            var found = -1;
            // Empty inputs, a pattern longer than the array, or a start past the last possible
            // match position all return -1 without scanning.
            if (searchIn.Length > 0 && searchBytes.Length > 0 && start <= searchIn.Length - searchBytes.Length &&
                searchIn.Length >= searchBytes.Length)
                for (var pos = start; pos <= searchIn.Length - searchBytes.Length; pos++)
                    if (searchIn[pos] == searchBytes[0])
                    {
                        if (searchIn.Length > 1)
                        {
                            var matched = true;
                            for (var x = 1; x <= searchBytes.Length - 1; x++)
                                if (searchIn[pos + x] != searchBytes[x])
                                {
                                    matched = false;
                                    break;
                                }

                            if (!matched) continue;
                            found = pos;
                        }
                        else
                        {
                            found = pos;
                        }

                        break;
                    }

            return found;
        }

        /// <summary>
        /// Queues a frame and writes it at once only if it is the sole entry and nothing is
        /// awaiting a reply. Otherwise process_rx_buffer sends it when a reply arrives.
        /// </summary>
        private void SendCommand(byte[] command)
        {
            try
            {
                byte[] cmd = null;
                lock (cmdQueue)
                {
                    cmdQueue.Enqueue(command);
                    if (cmdQueue.Count == 1 && activeCmd == null)
                    {
                        cmd = cmdQueue.Dequeue();
                    }
                    else if (cmdQueue.Count > 20)
                    {
                        // More than 20 waiting frames are all dropped, including this one, and the
                        // reply wait is cancelled so the next SendCommand writes immediately.
                        cmdQueue.Clear();
                        activeCmd = null;
                    }
                }
                // The write happens outside the lock. If the port is closed, the dequeued frame is
                // lost and activeCmd stays null.
                if (cmd != null && _comPort.IsOpen)
                {
                    activeCmd = cmd;
                    _comPort.Write(cmd, 0, cmd.Length);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Removes the frame from _cmdPos through _cmdEnd, together with any bytes before it,
        /// decodes byte 4 as the command and bytes 5 onward as data, and then releases the next
        /// queued command.
        /// </summary>
        private void process_rx_buffer(int _cmdPos, int _cmdEnd)
        {
            try
            {
                var _command = new byte[_cmdEnd - _cmdPos + 1];
                Buffer.BlockCopy(_rxBuffer, _cmdPos, _command, 0, _command.GetUpperBound(0) + 1);
                var _newBuffer = new byte[5000];
                Buffer.BlockCopy(_rxBuffer, _cmdEnd + 1, _newBuffer, 0, _rxBufferOffset - (_cmdEnd - _cmdPos + 1));
                // Example: 2 stray bytes, then an 11-byte frame, with offset 13 gives _cmdPos 2,
                // _cmdEnd 12, and a new offset of 13 - 11 - 2 = 0.
                _rxBufferOffset = _rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
                _rxBuffer = _newBuffer;
                if (_rxBufferOffset < 0) _rxBufferOffset = 0;
                // Listeners receive every frame, including OK, NG and unknown commands, before any
                // decoding.
                RaiseCommandEvent(_command);
                double freq;
                string mode;
                // Process Message

                switch (_command[4])
                {
                    // Codes 0x00 and 0x03 both carry a frequency. Only 0x00 also raises the
                    // auto-report event when useCIV is set.
                    case 0x00:
                    case 0x03:
                        freq = 0;
                        try
                        {
                            // Bytes 5 to 9 are BCD with the least significant byte first. For
                            // example 00 40 07 14 00 is read back to front as "0014074000", which
                            // gives 14074000 and then 14074 after the division below.
                            double.TryParse(_command[9].ToString("X2") + _command[8].ToString("X2") +
                                            _command[7].ToString("X2") +
                                            _command[6].ToString("X2") + _command[5].ToString("X2"), out freq);
                        }
                        catch
                        {
                            // ignored
                        }

                        // Zero frequencies and the single frame right after our own change are
                        // skipped. The ignore flag is cleared below in either case.
                        if (freq > 0 && !ignoreNextFreqPoll)
                        {
                            if ((!_hasDualWatch && ActiveVFO == "A") || (_hasDualWatch && MainVFOFocused))
                            {
                                VFOAFrequency = freq / 1000;
                                // The first main-VFO report is mirrored to VFO B, which queues
                                // commands that write it to the radio.
                                if (!receivedFreqPoll) SetVFOBFrequency(VFOAFrequency);
                                receivedFreqPoll = true;
                            }
                            else
                            {
                                VFOBFrequency = freq / 1000;
                            }

                            if (useCIV && _command[4] == 0x00) RaiseAutoReportEvent();
                        }

                        // Any frequency frame, even a skipped one, uses up the ignore flag.
                        ignoreNextFreqPoll = false;
                        break;

                    case 0x01:
                    case 0x04:
                        mode = string.Empty;
                        // Byte 5 is the mode code. Codes 3 and 7 both map to CW and 4 and 8 to
                        // RTTY. Unknown codes change nothing but still clear the ignore flag.
                        switch (_command[5])
                        {
                            case 0:
                                mode = "LSB";
                                break;
                            case 1:
                                mode = "USB";
                                break;
                            case 2:
                                mode = "AM";
                                break;
                            case 3:
                            case 7:
                                mode = "CW";
                                break;
                            case 4:
                            case 8:
                                mode = "RTTY";
                                break;
                            case 5:
                                mode = "FM";
                                break;
                        }

                        if (mode != string.Empty && !ignoreNextModePoll)
                        {
                            if ((!_hasDualWatch && ActiveVFO == "A") || (_hasDualWatch && MainVFOFocused))
                            {
                                VFOAMode = mode;
                                if (!receivedModePoll) SetVFOBMode(VFOAMode);
                                receivedModePoll = true;
                            }
                            else
                            {
                                VFOBMode = mode;
                            }
                        }

                        ignoreNextModePoll = false;
                        break;

                    case 0x02: //Transde Interrupt
                        break;

                    case 0xfa: //Error from TRX: NG
                        break;

                    case 0xfb: //OK from TRX
                        break;

                    case 0xfc: //NG due to Time-Out
                        break;
                }
            }
            catch
            {
                // After a decoding error the buffer is dropped, but the queue step below still
                // runs so sending does not stall.
                _rxBuffer = new byte[5000];
                _rxBufferOffset = 0;
            }

            // Each received frame, whatever its type, releases the next queued command. This is
            // the only place besides SendCommand that writes.
            try
            {
                byte[] cmd = null;
                lock (cmdQueue)
                {
                    if (cmdQueue.Count > 0)
                    {
                        cmd = cmdQueue.Dequeue();
                        activeCmd = cmd;
                    }
                    else
                    {
                        // With nothing queued, the next SendCommand writes immediately.
                        activeCmd = null;
                    }
                }
                if (cmd != null && _comPort.IsOpen)
                {
                    _comPort.Write(cmd, 0, cmd.Length);
                }
            }
            catch
            {
                // ignored
            }
        }

        public override void RequestVFOAFrequency()
        {
            // In CIV mode, polling stops after the first frequency report because later ones
            // arrive on their own.
            var cmd = new byte[] {_txSign[0], _txSign[1], _txSign[2], _txSign[3], 0x03, _endSign};
            if (!useCIV || !receivedFreqPoll)
                SendCommand(cmd);
        }

        private void SetFrequency(double frequency)
        {
            // Example: 14074 becomes "0014074000". Pairs are taken from the right ("00", "40",
            // "07", "14", "00") and parsed as hex, giving BCD bytes in the order the decoder above
            // expects.
            var hex = (frequency * 1000).ToString("0000000000");
            var cmd = new byte[] {_txSign[0], _txSign[1], _txSign[2], _txSign[3], 5, 0, 0, 0, 0, 0, _endSign};
            for (var i = 0; i < 5; i++)
                cmd[i + 5] = (byte) int.Parse(hex.Substring((8 - 2 * i), 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            // The radio's report of this change will be ignored once.
            ignoreNextFreqPoll = true;
            SendCommand(cmd);
        }

        public override void SetVFOAFrequency(double frequency)
        {
            VFOAFrequency = frequency;
            // If VFO A is not the one being tuned, three frames are queued: switch to A, set the
            // frequency, and switch back to B.
            if ((!_hasDualWatch && ActiveVFO == "A") || (_hasDualWatch && MainVFOFocused))
                SetFrequency(frequency);
            else
            {
                SetVFO("A");
                SetFrequency(frequency);
                SetVFO("B");
            }
        }
        public override void SetVFOBFrequency(double frequency)
        {
            VFOBFrequency = frequency;
            // Mirror of SetVFOAFrequency: when VFO A is the one being tuned, B is selected, set,
            // and A is reselected.
            if ((!_hasDualWatch && ActiveVFO == "A") || (_hasDualWatch && MainVFOFocused))
            {
                SetVFO("B");
                SetFrequency(frequency);
                SetVFO("A");
            }
            else
                SetFrequency(frequency);
        }

        /// <summary>
        /// Maps a mode name to its code. Unknown names return without sending anything.
        /// </summary>
        private void SetMode(string mode)
        {
            byte modeCode;
            switch (mode)
            {
                case "LSB":
                    modeCode = 0;
                    break;
                case "USB":
                    modeCode = 1;
                    break;
                case "AM":
                    modeCode = 2;
                    break;
                case "CW":
                    modeCode = 3;
                    break;
                case "RTTY":
                    modeCode = 4;
                    break;
                case "FM":
                    modeCode = 5;
                    break;
                default:
                    return;
            }

            // The next mode report is ignored because it will only reflect this change.
            var cmd = new byte[] {_txSign[0], _txSign[1], _txSign[2], _txSign[3], 0x06, modeCode, _endSign};
            ignoreNextModePoll = true;
            SendCommand(cmd);
        }

        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            // As with frequencies, changing the VFO not in use queues a switch, the mode change
            // and a switch back.
            if ((!_hasDualWatch && ActiveVFO == "A") || (_hasDualWatch && MainVFOFocused))
            {
                SetMode(mode);
            }
            else
            {
                SetVFO("A");
                SetMode(mode);
                SetVFO("B");
            }
        }

        public override void SetVFOBMode(string mode)
        {
            VFOBMode = mode;
            if ((!_hasDualWatch && ActiveVFO == "A") || (_hasDualWatch && MainVFOFocused))
            {
                SetVFO("B");
                SetMode(mode);
                SetVFO("A");
            }
            else
            {
                SetMode(mode);
            }
        }

        /// <summary>
        /// Same CIV-mode rule as RequestVFOAFrequency, using receivedModePoll.
        /// </summary>
        public override void RequestVFOAMode()
        {
            var cmd = new byte[] {_txSign[0], _txSign[1], _txSign[2], _txSign[3], 0x04, _endSign};
            if (!useCIV || !receivedModePoll)
                SendCommand(cmd);
        }

        /// <summary>
        /// Dual-watch radios take 0xD0 or 0xD1 and others take 0 or 1. Both ignore flags are set
        /// because a VFO switch makes the radio report frequency and mode again.
        /// </summary>
        private void SetVFO(string newVFO)
        {
            byte vfoByte;
            if (_hasDualWatch)
            {
                vfoByte = (byte) (newVFO == "A" ? 0xD0 : 0xD1);
            }
            else
            {
                vfoByte = (byte) (newVFO == "A" ? 0 : 1);
            }

            var cmd = new byte[] {_txSign[0], _txSign[1], _txSign[2], _txSign[3], 7, vfoByte, _endSign};
            ignoreNextFreqPoll = true;
            ignoreNextModePoll = true;
            SendCommand(cmd);
        }

        public override void SelectVFO(string newVFO)
        {
            SetVFO(newVFO);
            // Only dual-watch radios track MainVFOFocused. ActiveVFO is updated in every case.
            if (_hasDualWatch) MainVFOFocused = newVFO == "A";
            ActiveVFO = newVFO;
        }

        public override void SetSubVfoFocus(bool focusSubVFO)
        {
            // Without dual watch this does nothing. It changes MainVFOFocused but not ActiveVFO.
            if (_hasDualWatch)
            {
                SetVFO(focusSubVFO ? "B" : "A");
                MainVFOFocused = !focusSubVFO;
            }
        }

        public override void SetSplitMode(bool splitStatus)
        {
            var status = (byte) (splitStatus ? 1 : 0);
            var cmd = new byte[] {_txSign[0], _txSign[1], _txSign[2], _txSign[3], 0x0F, status, _endSign};
            // Local split state is set before the reply arrives and is not corrected by any
            // decoded frame.
            IsSplitMode = splitStatus;
            SendCommand(cmd);
        }

        public override void SetSubRxStatus(bool subRxStatus)
        {
            // Without dual watch the call is ignored and SubRxStatus keeps its value.
            if (_hasDualWatch)
            {
                var status = (byte) (subRxStatus ? 0xC1 : 0xC0);
                var cmd = new byte[] {_txSign[0], _txSign[1], _txSign[2], _txSign[3], 0x07, status, _endSign};
                SubRxStatus = subRxStatus;
                SendCommand(cmd);
            }
        }

        public override bool IsICOM()
        {
            return true;
        }

        public override void SetCustomCIVAddress(byte CIVAddress)
        {
            // The new address takes effect only after InitSigns rebuilds all three headers. The
            // first-poll flags are reset so the radio at the new address is polled again.
            _radioAddress = CIVAddress;
            InitSigns();
            SelectVFO("A");
            receivedFreqPoll = false;
            receivedModePoll = false;
        }

        public override byte GetCIVAddress()
        {
            return _radioAddress;
        }

        public override void SetTXStatus(bool txStatus)
        {
            var status = (byte) (txStatus ? 1 : 0);
            // The 0 after 0x1C is a sub-command byte, which makes this frame one byte longer than
            // the single-value setters.
            var cmd = new byte[] {_txSign[0], _txSign[1], _txSign[2], _txSign[3], 0x1C, 0, status, _endSign};
            SendCommand(cmd);
        }

        public override void SetCIVMode(bool civMode)
        {
            // Only stores the flag. It affects later polling and auto-report handling.
            useCIV = civMode;
        }

        public override void SetPhoneDataMode(bool isOn)
        {
            var status = (byte) (isOn ? 1 : 0);
            // Uses the same two-byte command layout as SetTXStatus, with the status byte last.
            var cmd = new byte[] {_txSign[0], _txSign[1], _txSign[2], _txSign[3], 0x1A, 0x06, status, _endSign};
            SendCommand(cmd);
        }

        /// <summary>
        /// Sends a Custom for Radio not known by the program, Add CI-V Preamble and Post-Amble
        /// </summary>
        /// <param name="bytes"></param>
        public override void SendCustomCommand(byte[] bytes)
        {
            // Example: two command bytes give a 7-byte frame of four header bytes, the two bytes,
            // and the terminator. An empty array still produces a 5-byte frame.
            var cmd = new byte[5 + bytes.Length];
            Array.Copy(_txSign, 0, cmd, 0, 4); //Copy Preamble Bytes into Command ByteStream
            Array.Copy(bytes, 0, cmd, 4, bytes.Length); //Add Cummand bytes to Command ByteStream
            cmd[cmd.Length - 1] = _endSign; //Add Post Ambel into Command ByteStream
            SendCommand(cmd);
        }
    }
}
