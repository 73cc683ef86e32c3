using System;
using System.Collections.Generic;

namespace DralaZa.CATTRX {
    /// <summary>
    /// Driver that keeps at most one command in flight and routes each frequency or mode reply to
    /// VFO A or B from the request it answers, not from the reply's own VFO byte.
    /// </summary>
    public class CAT_XIEGU3 : CATCommon {
        public byte RadioAddress = 0x70;
        public byte ControllerAddress;
        public double MaxFrequency = 55000000;
        /// <summary>
        /// Bytes 2 and 3 stay zero until InitHeaders runs, so RadioAddress must be set before
        /// Initialization or SetCustomCIVAddress is called.
        /// </summary>
        private readonly byte[] txHeader = new byte[] { 0xFE, 0xFE, 0x00, 0x00 };// addresses initialized in the Initialization method
        private readonly byte[] rxHeader = new byte[] { 0xFE, 0xFE, 0x00, 0x00 };
        /// <summary>
        /// Also accepts replies addressed to controller 0x00 from this radio, for when the
        /// controller address does not match.
        /// </summary>
        private readonly byte[] rxHeaderCIV = new byte[] { 0xFE, 0xFE, 0x00, 0x00 };

        // parser vars
        private byte[] rxBuffer = new byte[5000];
        /// <summary>
        /// Commands wait here while activeCmd holds the one that has been sent and is not yet
        /// answered.
        /// </summary>
        private readonly Queue<byte[]> cmdQueue = new Queue<byte[]>();
        private byte[] activeCmd;
        private int rxBufferOffset;
        private const byte endByte = 0xfd;
        /// <summary>
        /// Set after a local frequency change so the next frequency reply, which may predate the
        /// change, is dropped rather than overwriting the value just set.
        /// </summary>
        private bool ignoreNextFreqPoll;
        private bool ignoreNextModePoll;
        /// <summary>
        /// True while VFO B is the selected VFO. Every A/B byte sent, and every reply routed, is
        /// inverted by it.
        /// </summary>
        private bool swappedVFO = false;

        /// <summary>
        /// Deals with rig echoing CAT commands instead of one wayting for loop backs
        /// </summary>
        private bool expectVFOA = true;

        /// <summary>
        /// Setup request and reply message headers
        /// </summary>
        private void InitHeaders() {
            // Outgoing frames carry the radio address first and the controller second. Replies
            // carry them in the reverse order.
            txHeader[2] = RadioAddress;
            txHeader[3] = ControllerAddress;
            rxHeader[2] = ControllerAddress;
            rxHeader[3] = RadioAddress;
            rxHeaderCIV[2] = 0x00;
            rxHeaderCIV[3] = RadioAddress;
        }

        /// <summary>
        /// Instantionate CAT COM port class, setup RaiseDataEvent method to be called by incoming data event
        /// </summary>
        /// <param name="comPort"></param>
        public void Initialization(COMPort comPort) {
            _comPort = comPort;
            // The handler is added each time this runs, so calling it twice processes every reply
            // twice.
            _comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);
            ignoreNextFreqPoll = false;
            ignoreNextModePoll = false;
            InitHeaders();
        }

        /// <summary>
        /// Process incoming serial CAT data assemble into packets and extract Rx Frequency info, mode, etc.
        /// </summary>
        public override void ReceiveData(byte[] rxData) {
            // adds runt data to rxBuffer then processes contents of rxBuffer for command sequences
            try {
                // Throws when the accumulated bytes would pass 5000. The catch below then drops
                // everything buffered.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.GetLength(0));
                rxBufferOffset += rxData.GetLength(0);

                // The searches cover the whole 5000-byte buffer, not just up to rxBufferOffset.
                int cmdPos = ByteSearch(rxBuffer, rxHeader);
                if (cmdPos < 0) {
                    cmdPos = ByteSearch(rxBuffer, rxHeaderCIV);
                }
                if (cmdPos >= 0) {
                    // The end marker is searched from past the 4-byte header, so a 0xFD inside the
                    // header is not taken as the end.
                    int cmdEnd = ByteSearch(rxBuffer, new byte[1] { endByte }, cmdPos + 4);
                    // Each complete frame is removed from the buffer, so the searches are repeated
                    // on the shifted buffer until no complete frame is left.
                    while (cmdPos >= 0 && cmdEnd >= 0) {
                        //extract command & remove from main buffer & move runt bytes to start of buffer
                        Process_rx_buffer(cmdPos, cmdEnd);
                        cmdPos = ByteSearch(rxBuffer, rxHeader);
                        if (cmdPos < 0) {
                            cmdPos = ByteSearch(rxBuffer, rxHeaderCIV);
                        }
                        if (cmdPos >= 0) {
                            cmdEnd = ByteSearch(rxBuffer, new byte[1] { endByte }, cmdPos + 4);
                        }
                    }
                }
            }
            catch {
                // On any failure all partial data is discarded and assembly restarts from empty.
                rxBuffer = new byte[5000];
                rxBufferOffset = 0;
            }
        } //end rxData_Recieved

        /// <summary>
        /// Search array for value of specified length from starting position, returns index or -1 if not found
        /// </summary>
        /// <param name="searchIn"></param>
        /// <param name="searchBytes"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        private static int ByteSearch(byte[] searchIn, byte[] searchBytes, int start = 0) {
            int found = -1;
            if (searchIn.Length == 0)
                return -1;
            if (searchBytes.Length == 0)
                return -1;
            if (start > searchIn.Length - searchBytes.Length)
                return -1;
            if (searchIn.Length < searchBytes.Length)
                return -1;
            for (int index = start; index <= searchIn.Length - searchBytes.Length; index++) {
                if (searchIn[index] == searchBytes[0]) {
                    if (searchIn.Length > 1) {
                        bool match = true;
                        for (int index2 = 1; index2 <= searchBytes.Length - 1; index2++) {
                            if (searchIn[index + index2] != searchBytes[index2]) {
                                match = false;
                                break;
                            }
                        }
                        if (match) {
                            found = index;
                            break;
                        }
                    }
                    else {
                        found = index;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// True when the request in flight for this command asked for VFO byte 0x00; expectVFOA,
        /// set by the last Request call, when no such request is in flight.
        /// </summary>
        private bool RequestedVFOA(byte command) {
            byte[] request = activeCmd;
            return (request != null && request.Length > 5 && request[4] == command) ? request[5] == 0x00 : expectVFOA;
        }

        /// <summary>
        /// Write command to serial port
        /// </summary>
        /// <param name="command"></param>
        private void SendCommand(byte[] command) {
            // Sends only when nothing is queued and nothing is in flight. Otherwise the command
            // waits until Process_rx_buffer handles a reply.
            try {
                byte[] txCmd = null;
                lock (cmdQueue) {
                    cmdQueue.Enqueue(command);
                    if (cmdQueue.Count == 1 && activeCmd == null) {
                        txCmd = cmdQueue.Dequeue();
                    }
                    else if (cmdQueue.Count > 20) {
                        cmdQueue.Clear();
                        activeCmd = null;
                    }
                }

                // A command dequeued while the port is closed is lost, and activeCmd stays null.
                if (txCmd != null && _comPort.IsOpen) {
                    activeCmd = txCmd;
                    _comPort.Write(txCmd, 0, txCmd.Length);
                }
            }
            catch {; }
        }

        /// <summary>
        /// Extract command sequence captured from serial port data and place values in class variables
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd) {

            // extract bytes between end codes & reformat rxBuffer
            try {
                //extract bytes between end codes & place in cmd
                byte[] cmd = new byte[cmdEnd - cmdPos + 1];
                // cmd holds the frame from the first 0xFE through the 0xFD inclusive.
                Array.Copy(rxBuffer, cmdPos, cmd, 0, cmd.GetUpperBound(0) + 1);
                byte[] tempArray = new byte[5000];
                // Bytes after the frame move to index 0. Any bytes before cmdPos are discarded.
                Array.Copy(rxBuffer, cmdEnd + 1, tempArray, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                // For example, with offset 20, cmdPos 2 and cmdEnd 11, the frame is 10 bytes and
                // 20 - 10 - 2 = 8 bytes remain.
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = tempArray;
                if (rxBufferOffset < 0) rxBufferOffset = 0;

                RaiseCommandEvent(cmd);

                //processes confirmed good command sequences for TRX CAT control
                switch (cmd[4]) {
                    case 0x0F: // split status
                    if (cmd[5] == 1)
                        IsSplitMode = true;
                    else
                        IsSplitMode = false;
                    break;
                case 0x21:
                    // Check for clarifier on / off
                    if (cmd[5] == 1) {
                        RitStatus = cmd[6] == 1;
                        break;
                    }
                    // Sub-command 0 carries the offset as 2 BCD bytes at cmd[6..7], and cmd[8] is
                    // 1 when it is negative.
                    if (cmd[5] != 0) break;
                    int ritOffset = ByteBCDtoInt(cmd, 6, 2);
                    if (RitStatus) {
                        // The offset is only taken while the clarifier is believed on. Otherwise
                        // it reads as zero.
                        RitOffSet = (cmd[8] == 0) ? ritOffset : -ritOffset;
                    }
                    else {
                        RitOffSet = 0;
                    }

                    break;
                case 0x25:
                    // Five BCD bytes, least significant first, give Hz. For example, 00 00 10 14
                    // 00 is 14100000, stored as 14100 after dividing by 1000.
                    double freq = ByteBCDtoInt(cmd, 6, 5);
                    // A parse failure gives -1 and is rejected by freq > 0. MaxFrequency is
                    // compared in Hz, before the divide.
                    if ((freq > 0) && (freq < MaxFrequency) && !ignoreNextFreqPoll) {
                        // The destination is chosen from the request this reply answers, not
                        // from cmd[5].
                        if (RequestedVFOA(0x25) ^ swappedVFO) {
                            VFOAFrequency = freq / 1000;
                        }
                        else {
                            VFOBFrequency = freq / 1000;
                        }
                    }
                    // The skip applies to exactly one reply, even one that was rejected.
                    ignoreNextFreqPoll = false;
                    break;
                case 0x26:
                    string newMode;
                    // Mode codes are the same as in ModeByte. Any other code leaves both modes
                    // unchanged.
                    switch (cmd[6]) {
                        case 0:
                        newMode = "LSB";
                        break;
                        case 1:
                        newMode = "USB";
                        break;
                        case 2:
                        newMode = "AM";
                        break;
                        case 3:
                        newMode = "CW";
                        break;
                        case 7:
                        newMode = "CWR";
                        break;
                        default:
                        newMode = string.Empty;
                        break;
                    }
                    // Only replies with cmd[7] equal to 0 update the mode.
                    if (newMode != string.Empty && cmd[7] == 0 && !ignoreNextModePoll) {
                        if (RequestedVFOA(0x26) ^ swappedVFO) {
                            VFOAMode = newMode;
                        }
                        else {
                            VFOBMode = newMode;
                        }
                    }
                    ignoreNextModePoll = false;
                    break;
                case 0xFA:
                    break;
                case 0xFB:
                    break;
                case 0xFC:
                    break;
            }
            }catch {
                rxBuffer = new byte[5000];
                rxBufferOffset = 0;
            }

            // try to process another command from the queue
            try {
                byte[] txCmd = null;
                lock (cmdQueue) {
                    if (cmdQueue.Count > 0) {
                        txCmd = cmdQueue.Dequeue();
                        activeCmd = txCmd;
                    }
                    else {
                        activeCmd = null;
                    }
                }
                if (txCmd != null) {
                    if (_comPort.IsOpen) {
                        _comPort.Write(txCmd, 0, txCmd.Length);
                    }
                }
            }
            catch {; }

        }//end Process_buffer

        /// <summary>
        /// Converts BCD bytes (least significant first) to int, returns -1 on failure
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private int ByteBCDtoInt(byte[] bytes, int start, int length) {
            string result = string.Empty; ;
            try {
                for (int n = start + length - 1; n > start - 1; n--) {
                    result = result + bytes[n].ToString("X2");
                }
                return Int32.Parse(result);
            }
            catch {; }
            return -1;
        }

        /// <summary>
        /// Converts int data to BCD binary data (least significant first) in a length specified array
        /// </summary>
        /// <param name="num"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private byte[] IntToByteBCD(int num, int length) {
            // Only lengths 0 to 5 are valid, and num must be non-negative and have at most 2 *
            // length digits. Otherwise the parse or indexing throws.
            string[] BCD = new string[6] { "", "00", "0000", "000000", "00000000", "0000000000" };
            byte[] resultingBCD = new byte[length];
            string freqString;
            // For example, 14100000 with length 5 formats as "0014100000", which gives bytes 00 00
            // 10 14 00, least significant pair first.
            freqString = num.ToString(BCD[length]);
            for (int i = 0; i < length; i++) {
                resultingBCD[i] = byte.Parse(freqString.Substring((length - 1 - i) * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            return resultingBCD;
        }

        /// <summary>
        /// Send command to request rig frequency
        /// </summary>
        public override void RequestVFOAFrequency() {
            // Must be set before sending, because the reply is routed by this flag.
            expectVFOA = true;
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x25, 0x00, 0xfd }); //rigFrequencyQueryCmd
        }

        /// <summary>
        /// Send command to request rig frequency
        /// </summary>
        public override void RequestVFOBFrequency() {
            expectVFOA = false;
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x25, 0x01, 0xfd }); //rigFrequencyQueryCmd
        }

        /// <summary>
        /// Send command to set rig frequency
        /// </summary>
        /// <param name="frequency"></param>
        public override void SetVFOAFrequency(double frequency) {
            VFOAFrequency = frequency;
            // The clarifier is only cleared when the VFO being set is the selected one.
            if ((RitOffSet != 0) && (!swappedVFO))
                ClearRit();

            // The value is in kHz and is scaled to whole Hz by truncation. For example, 14074.5
            // becomes 14074500.
            byte[] freq = IntToByteBCD((int)(frequency * 1000), 5);

            // The VFO byte is inverted while B is selected, so "A" always means the VFO the caller
            // treats as A.
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x25, Convert.ToByte(swappedVFO ? 0x01 : 0x00), freq[0], freq[1], freq[2], freq[3], freq[4], 0xfd });
            // Set after queuing, so a reply already being processed can clear it first.
            ignoreNextFreqPoll = true;
        }

        public override void SetVFOBFrequency(double frequency) {
            VFOBFrequency = frequency;
            if ((RitOffSet != 0) && (swappedVFO))
                ClearRit();
            byte[] freq = IntToByteBCD((int)(frequency * 1000), 5);

            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x25, Convert.ToByte(swappedVFO ? 0x00 : 0x01), freq[0], freq[1], freq[2], freq[3], freq[4], 0xfd }); //FreqCmd
            ignoreNextFreqPoll = true;
        }

        /// <summary>
        /// True if rig has dedicated reverse CW mode
        /// </summary>
        /// <returns></returns>
        public override bool HasReverseCW() {
            return true;
        }

        /// <summary>
        /// 0xFF marks an unknown mode, and callers send nothing for it.
        /// </summary>
        private byte ModeByte(string mode) {
            switch (mode) {
                case "LSB":
                    return 0x00;
                case "USB":
                    return 0x01;
                case "AM":
                    return 0x02;
                case "CW":
                    return 0x03;
                case "CWR":
                    return 0x07;
                default:
                    return 0xff;
            }
        }
        /// <summary>
        /// Send command to set rig VFO mode (LSB-USB-AM-CW-CWR)
        /// </summary>
        /// <param name="newMode"></param>
        public override void SetVFOAMode(string newMode) {
            byte op_mode = ModeByte(newMode);

            if (op_mode != 0xff)
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x26, Convert.ToByte(swappedVFO ? 0x01 : 0x00), op_mode, 0xfd });
        }

        public override void SetVFOBMode(string newMode) {
            byte op_mode = ModeByte(newMode);

            if (op_mode != 0xff)
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x26, Convert.ToByte(swappedVFO ? 0x00 : 0x01), op_mode, 0xfd });
        }

        /// <summary>
        /// Send command to request rig's VFO A mode
        /// </summary>
        public override void RequestVFOAMode() {
            expectVFOA = true;
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x26, 0x00, 0xfd });
        }

        /// <summary>
        /// Send command to request rig's VFO B mode
        /// </summary>
        public override void RequestVFOBMode() {
            expectVFOA = false;
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x26, 0x01, 0xfd });
        }

        /// <summary>
        /// Send command to select rig A/B VFO
        /// </summary>
        /// <param name="newVFO"></param>
        public override void SelectVFO(string newVFO) {
            // Any value other than "B" means A.
            bool newSwappedVFO = newVFO == "B";
            ActiveVFO = newVFO;
            if (swappedVFO != newSwappedVFO) {
                swappedVFO = newSwappedVFO;
                // 0x07 0xB0 swaps the VFOs, so it is sent only when the selection actually
                // changes, and the flag flips first so later frames use the new mapping.
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x07, 0xb0, 0xfd });
                if (RitOffSet != 0)
                    ClearRit();
                // Replies already on their way describe the old mapping, so one of each is
                // discarded.
                ignoreNextModePoll = true;
                ignoreNextFreqPoll = true;
            }
        }

        /// <summary>
        /// Send command to turn split on or off
        /// </summary>
        /// <param name="splitStatus"></param>
        public override void SetSplitMode(bool splitStatus) {
            IsSplitMode = splitStatus;
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x0F, Convert.ToByte((splitStatus) ? 0x01 : 0x00), 0xfd });
        }

        /// <summary>
        /// Sends command to rig to get current state of split mode
        /// </summary>
        public override void RequestSplitStatus() {
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x0F, 0xfd });
        } //End of RequestSplitStatus

        /// <summary>
        /// Zero RIT offset
        /// </summary>
        public override void ClearRit() {
            RitOffSet = 0;
            SetRit(0);
        }

        /// <summary>
        /// offsetChange is relative to the current offset. With the clarifier off, it starts from
        /// zero.
        /// </summary>
        public override void SetRit(int offsetChange) {
            if (!RitStatus) {
                RitOffSet = 0;
            }
            SetRitAbsolute(RitOffSet + offsetChange);
        }

        public override void SetRitAbsolute(int rit) {

            RitOffSet = rit;
            // The offset is clamped to plus or minus 9999, because the frame carries only 4 BCD
            // digits plus a sign byte.
            if (RitOffSet > 9999)
                RitOffSet = 9999;
            if (RitOffSet < -9999)
                RitOffSet = -9999;

            // The magnitude is encoded and the sign goes in the next byte, 1 for negative. For
            // example, -250 is sent as 50 02 01.
            byte[] rawOffset = IntToByteBCD(RitOffSet < 0 ? -RitOffSet : RitOffSet, 2);
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x21, 0x00,
            rawOffset[0], rawOffset[1],
            Convert.ToByte((RitOffSet < 0) ? 0x01 : 0x00), 0xfd });

            // Setting an offset also switches the clarifier on, after the offset frame has been
            // queued.
            if (!RitStatus) {
                SetRitStatus(true);
            }
        }

        public override bool hasRitAbsolute() {
            return true;
        }

        public override void SetRitStatus(bool ritStatus) {
            RitStatus = ritStatus;
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x21, 0x01, Convert.ToByte((ritStatus) ? 0x01 : 0x00), 0xfd }); //RITCmd
        }

        /// <summary>
        /// Send query command for RIT status used for drawing concurrency during polling
        /// </summary>
        public override void RequestRitStatus() {
            // The on/off state is queried before the offset, because the offset reply is only kept
            // while RitStatus is true.
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x21, 0x01, 0xfd });
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x21, 0x00, 0xfd });
        }

        /// <summary>
        /// Used to inform CAT software of custom CI-V address setting in rig
        /// </summary>
        /// <param name="CIVAddress"></param>
        public override void SetCustomCIVAddress(byte CIVAddress) {
            // The headers are rebuilt, then split is turned off and VFO A is selected, so the
            // radio and local state agree; swappedVFO is cleared to match.
            RadioAddress = CIVAddress;
            InitHeaders();

            // setup a couple defaults on the radio
            SetSplitMode(false);
            ActiveVFO = "A";
            swappedVFO = false;
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x07, 0x00, 0xfd });  // select A
        }

        /// <summary>
        /// Returns the CI-V address of the rig
        /// </summary>
        public override byte GetCIVAddress() {
            return RadioAddress;
        }

        public override void SetTXStatus(bool txStatus) {
            // 0x1C 0x00 0x00/0x01
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x1C, 0x00, Convert.ToByte((txStatus) ? 0x01 : 0x00), 0xfd });
        }

        public override void SetPhoneDataMode(bool isOn) {
            // 0x1A 0x06 0x00/0x01
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x1A, 0x06, Convert.ToByte((isOn) ? 0x01 : 0x00), 0xfd });
        }

        public override void SendCustomCommand(byte[] bytes) {
            // The frame is the 4 header bytes, then the payload, then 0xFD. For example, 2 payload
            // bytes make 7 bytes.
            byte[] commnad = new byte[5 + bytes.Length];
            Array.Copy(txHeader, 0, commnad, 0, 4);
            Array.Copy(bytes, 0, commnad, 4, bytes.Length);
            commnad[commnad.Length - 1] = 0xfd;
            SendCommand(commnad);
        }

    } //End of Class CAT    
}
