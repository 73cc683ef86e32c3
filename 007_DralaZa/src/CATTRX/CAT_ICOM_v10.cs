/*
 * Drives Icom-style radios over a serial port: it builds framed byte commands and parses framed
 * replies into the shared VFO frequency and mode state. Outgoing frames go through SendCommand,
 * which keeps at most one command awaiting a reply and queues the rest; each reply handled by
 * Process_rx_buffer releases the next queued command. Bytes from the port event collect in
 * rxBuffer through ReceiveData, which cuts out every complete frame between a header and the end
 * byte. InitHeaders must run after an address changes, because every frame copies the header
 * bytes. The model classes at the end derive from CAT_ICOM_v20 and only set an address and
 * capability values before initialising.
 */
using System;
using System.Collections.Generic;

namespace DralaZa.CATTRX
{
    public class CAT_ICOM_v10 : CATCommon
    {
        /// <summary>
        /// The command written to the port and still awaiting a reply; while it is non-null,
        /// SendCommand queues new commands instead of writing them.
        /// </summary>
        private byte[] activeCmd;
        /// <summary>
        /// Commands waiting for the active one to be answered; it is also the lock object for every
        /// queue access.
        /// </summary>
        private readonly Queue<byte[]> cmdQueue = new Queue<byte[]>();
        private const byte endByte = 0xFD;

        // Headers
        public byte ControllerAddress;
        /// <summary>
        /// The model constructors overwrite this and SetCustomCIVAddress replaces it at run time;
        /// frames use it only after InitHeaders copies it in.
        /// </summary>
        public byte RadioAddress = 0x6E;
        public bool HasSplitMode = false;
        public bool HasSubReceiver = false;
        /// <summary>
        /// Outgoing frame prefix: two preamble bytes, then destination (radio) and source
        /// (controller), filled by InitHeaders.
        /// </summary>
        private byte[] txHeader = { 0xFE, 0xFE, 0x00, 0x00 };
        /// <summary>
        /// Prefix of replies addressed to this controller: the same two bytes as txHeader,
        /// mirrored.
        /// </summary>
        private byte[] rxHeader = { 0xFE, 0xFE, 0x00, 0x00 };
        /// <summary>
        /// Matches frames from the radio whose destination byte is 0x00, so they are accepted as
        /// well.
        /// </summary>
        private byte[] rxHeaderCIV = { 0xFE, 0xFE, 0x00, 0x00 };
        /// <summary>
        /// Receive accumulator; rxBufferOffset is where the next chunk is appended. A chunk that
        /// would run past 500 bytes makes Array.Copy throw, and the catch in ReceiveData then drops
        /// everything buffered.
        /// </summary>
        private byte[] rxBuffer = new byte[500];
        private int rxBufferOffset = 0;

        /// <summary>
        /// Set when this class sends a frequency or mode change, so the next matching report from
        /// the radio is skipped once instead of overwriting the value just set locally.
        /// </summary>
        private bool ignoreNextFreqPoll = false;
        private bool ignoreNextModePoll = false;
        private bool useCIV;
        /// <summary>
        /// Set by the first frequency or mode report while VFO A is active; that first report also
        /// seeds VFO B, and in CIV mode it stops further polling requests.
        /// </summary>
        private bool receivedFreqPoll = false;
        private bool receivedModePoll = false;

        public CAT_ICOM_v10()
        {
        }

        private void InitHeaders()
        {
            txHeader[2] = RadioAddress;
            txHeader[3] = ControllerAddress;

            rxHeader[2] = ControllerAddress;
            rxHeader[3] = RadioAddress;

            rxHeaderCIV[2] = 0x00;
            rxHeaderCIV[3] = RadioAddress;
        }

        /// <summary>
        /// Must run after RadioAddress is set, as the model constructors do, because InitHeaders
        /// copies the address into the headers.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
            InitHeaders();
        }

        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // Appends the new chunk at the current offset; overflow past 500 bytes throws into
                // the catch below.
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.GetLength(0));
                rxBufferOffset += rxData.GetLength(0);
                // Looks for a reply addressed to this controller first, then for a frame with the
                // 0x00 destination.
                int cmdPos = ByteSearch(rxBuffer, rxHeader, 0);
                if (cmdPos < 0)
                    cmdPos = ByteSearch(rxBuffer, rxHeaderCIV);
                if (cmdPos >= 0)
                {
                    // The end byte is searched from cmdPos + 4, so a match inside the four header
                    // bytes cannot end the frame.
                    int cmdEnd = ByteSearch(rxBuffer, new byte[] { endByte }, cmdPos + 4);
                    // Each pass hands one complete frame to Process_rx_buffer, which removes it,
                    // so the search restarts at 0 on the compacted buffer; a header whose end byte
                    // has not arrived yet stays buffered for the next chunk.
                    while (cmdPos >= 0 && cmdEnd >= 0)
                    {
                        Process_rx_buffer(cmdPos, cmdEnd);                          // Process response
                        cmdPos = ByteSearch(rxBuffer, rxHeader, 0);                 // Do we have another response
                        if (cmdPos < 0)
                            cmdPos = ByteSearch(rxBuffer, rxHeaderCIV);
                        if (cmdPos >= 0)
                            cmdEnd = ByteSearch(rxBuffer, new byte[] { endByte }, cmdPos + 4);
                    }
                }
            }
            catch
            {
                rxBuffer = new byte[500];
                rxBufferOffset = 0;
            }
        }

        // Find position of a specified byte sequence
        private static int ByteSearch(byte[] searchIn, byte[] searchBytes, int start = 0)
        {
            // Returns the index of the first match at or after start, or -1 when an array is empty
            // or start leaves no room for a full match; e.g. searching {0xFD} from 4 in FE FE 00
            // 94 00 FD returns 5.
            int found = -1;

            if (searchIn.Length > 0 && searchBytes.Length > 0 && start <= (searchIn.Length - searchBytes.Length) && searchIn.Length >= searchBytes.Length)
            {
                for (int pos = start; pos <= searchIn.Length - searchBytes.Length; pos++)
                {
                    if (searchIn[pos] == searchBytes[0])
                    {
                        if (searchIn.Length > 1)
                        {
                            bool matched = true;
                            for (int index = 1; index <= searchBytes.Length - 1; index++)
                            {
                                if (searchIn[pos + index] != searchBytes[index])
                                {
                                    matched = false;
                                    break;
                                }
                            }
                            if (matched)
                            {
                                found = pos;
                                break;
                            }
                        }
                        else
                        {
                            found = pos;
                            break;
                        }
                    }
                }
            }
            return found;
        }

        // Send a command to the radio
        private void SendCommand(byte[] command)
        {
            try
            {
                // Queue up new requests if another request is still pending
                byte[] outputCmd = null;
                // The new command is written only when it is the sole queued entry and nothing is
                // awaiting a reply.
                lock (cmdQueue)
                {
                    cmdQueue.Enqueue(command);
                    if (cmdQueue.Count == 1 && activeCmd == null)              // Send the command if the send queue is clear
                        outputCmd = cmdQueue.Dequeue();
                    else if (cmdQueue.Count > 20)
                    {
                        // With more than 20 commands backed up, the whole queue, this command
                        // included, is dropped and activeCmd cleared, so the next SendCommand
                        // writes at once.
                        cmdQueue.Clear();
                        activeCmd = null;
                    }
                }
                // Send the command
                if (outputCmd != null && _comPort.IsOpen)
                {
                    activeCmd = outputCmd;
                    _comPort.Write(outputCmd, 0, outputCmd.Length);
                }
            }
            catch { }
        }

        // Process any responses from the radio
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                // Copy packet out of rx buffer
                byte[] rxPacket = new byte[cmdEnd - cmdPos + 1];
                // The packet spans cmdPos to cmdEnd inclusive, header and end byte included, so
                // rxPacket[4] is the command byte.
                Array.Copy(rxBuffer, cmdPos, rxPacket, 0, rxPacket.GetUpperBound(0) + 1);

                // Remove packet from rx buffer
                byte[] tempBuffer = new byte[500];
                Array.Copy(rxBuffer, cmdEnd + 1, tempBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                // Bytes before cmdPos are dropped along with the packet. Example: offset 20,
                // cmdPos 2, cmdEnd 12 gives an 11-byte packet and a new offset of 20 - 11 - 2 = 7,
                // the bytes that were at 13 to 19.
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = tempBuffer;
                if (rxBufferOffset < 0) rxBufferOffset = 0;

                // The raw packet is raised before decoding, including packets with command bytes
                // not handled below.
                RaiseCommandEvent(rxPacket);
                if (rxPacket[4] == 0x00 || rxPacket[4] == 0x03)                  // Received frequency
                {
                    // Bytes 5 to 9 hold two decimal digits each, lowest pair first; printing them
                    // in hex in reverse order yields the digits. Example: 00 40 07 14 00 gives
                    // "0014074000", parsed as 14074000 and stored as 14074.
                    if (Double.TryParse(rxPacket[9].ToString("X2") + rxPacket[8].ToString("X2") + rxPacket[7].ToString("X2") + rxPacket[6].ToString("X2") + rxPacket[5].ToString("X2"), out double value))
                    {
                        if (!ignoreNextFreqPoll)
                        {
                            // Only the active VFO is updated; the first report while on A also
                            // copies the value to B.
                            if (ActiveVFO == "A")
                            {
                                VFOAFrequency = value / 1000;
                                if (!receivedFreqPoll)
                                    VFOBFrequency = value / 1000;
                                receivedFreqPoll = true;
                            }
                            else
                                VFOBFrequency = value / 1000;
                            // In CIV mode only command 0x00 raises the auto-report event; 0x03 is
                            // the reply to the request sent by RequestVFOAFrequency.
                            if (useCIV && rxPacket[4] == 0x00)
                                RaiseAutoReportEvent();
                        }
                        // Any parsed frequency consumes the skip flag, whether it was applied or
                        // not.
                        ignoreNextFreqPoll = false;
                    }
                }
                else if (rxPacket[4] == 0x01 || rxPacket[4] == 0x04)              // Received mode
                {
                    string mode = rxPacket[5] switch
                    {
                        0x00 => "LSB",
                        0x01 => "USB",
                        0x02 => "AM",
                        0x03 => "CW",
                        0x04 => "RTTY",
                        0x05 => "FM",
                        _ => ""
                    };
                    // Unknown mode bytes map to "" and are ignored without consuming
                    // ignoreNextModePoll.
                    if (mode != "")
                    {
                        if (!ignoreNextModePoll)
                        {
                            if (ActiveVFO == "A")
                            {
                                VFOAMode = mode;
                                if (!receivedModePoll)
                                    VFOBMode = mode;
                                receivedModePoll = true;
                            }
                            else
                                VFOBMode = mode;
                            // As with frequency, only 0x01 raises the event; 0x04 answers
                            // RequestVFOAMode.
                            if (useCIV && rxPacket[4] == 0x01)
                                RaiseAutoReportEvent();
                        }
                        ignoreNextModePoll = false;
                    }
                }
                else if (rxPacket[4] == 0x02) { }                               // Received Band
                else if (rxPacket[4] == 0xFA) { }                               // Bad cmd
                else if (rxPacket[4] == 0xFB) { }                               // OK response
                else if (rxPacket[4] == 0xFC) { }                               // NG response
            }
            catch
            {
                // A packet too short for the indexes read above, or a failed copy, resets the
                // receive buffer.
                rxBuffer = new byte[500];
                rxBufferOffset = 0;
            }
            // This is a separate try, so the next queued command is sent even when decoding threw;
            // any received frame counts as the reply to activeCmd.
            try
            {
                // Send any pending TX requests
                byte[] outputCmd = null;
                lock (cmdQueue)
                {
                    if (cmdQueue.Count > 0)
                    {
                        outputCmd = cmdQueue.Dequeue();
                        activeCmd = outputCmd;
                    }
                    else
                        activeCmd = null;
                }
                // Send the command
                if (outputCmd != null && _comPort.IsOpen)
                    _comPort.Write(outputCmd, 0, outputCmd.Length);
            }
            catch { }
        }

        // Request Frequency from radio
        public override void RequestVFOAFrequency()
        {
            // In CIV mode, polling stops after the first frequency report; otherwise every call
            // queues request 0x03.
            if (!useCIV || !receivedFreqPoll)
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x03, endByte });
        }

        // Set frequency of the radio
        private void SetFrequency(double frequency)
        {
            // The value is multiplied by 1000 and zero-padded to 10 digits. Example: 14074.0 gives
            // "0014074000", and i = 0..4 take "00", "40", "07", "14", "00". Each pair is parsed as
            // hex, so 0x40 carries the digits 4 and 0, giving 00 40 07 14 00.
            string hz = (frequency * 1000).ToString("0000000000");
            var txBytes = new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x05, 0x00, 0x00, 0x00, 0x00, 0x00, endByte };
            for (int i = 0; i < 5; i++)
                txBytes[i + 5] = byte.Parse(hz.Substring(8 - (i * 2), 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            // The next frequency frame is skipped, so the stored VFO value keeps what was set
            // here.
            ignoreNextFreqPoll = true;
            SendCommand(txBytes);
        }

        // Set the frequency of VFO A
        public override void SetVFOAFrequency(double frequency)
        {
            // The stored value changes even for the inactive VFO; the radio is told only when this
            // VFO is active, otherwise SelectVFO sends it later.
            VFOAFrequency = frequency;
            if (ActiveVFO == "A")
                SetFrequency(frequency);
        }

        // Set the frequency of VFO B
        public override void SetVFOBFrequency(double frequency)
        {
            VFOBFrequency = frequency;
            if (ActiveVFO == "B")
                SetFrequency(frequency);
        }

        // Set the mode of the radio
        private void SetMode(string mode)
        {
            byte modeByte = mode switch
            {
                "LSB" => 0x00,
                "USB" => 0x01,
                "AM" => 0x02,
                "CW" => 0x03,
                "RTTY" => 0x04,
                "FM" => 0x05,
                _ => 0xFF
            };
            // Unknown mode names map to 0xFF and send nothing.
            if (modeByte != 0xFF)
            {
                ignoreNextModePoll = true;
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x06, modeByte, endByte });
            }
        }

        // Set the mode of VFO A
        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            if (ActiveVFO == "A")
                SetMode(mode);
        }

        // Set the mode of VFO B
        public override void SetVFOBMode(string mode)
        {
            VFOBMode = mode;
            if (ActiveVFO == "B")
                SetMode(mode);
        }

        // Request the mode from the radio
        public override void RequestVFOAMode()
        {
            if (!useCIV || !receivedModePoll)
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x04, endByte });
        }

        // Select a VFO
        public override void SelectVFO(string newVFO)
        {
            // Switching VFO overwrites the radio's single frequency with the stored value of the
            // new VFO, and sends the mode only when it differs; selecting the current VFO or
            // another name just records it.
            if (ActiveVFO == "A" && newVFO == "B")
            {
                SetFrequency(VFOBFrequency);
                if (VFOAMode != VFOBMode)
                    SetMode(VFOBMode);
            }
            else if (ActiveVFO == "B" && newVFO == "A")
            {
                SetFrequency(VFOAFrequency);
                if (VFOBMode != VFOAMode)
                    SetMode(VFOAMode);
            }
            ActiveVFO = newVFO;
        }

        public override void SetSplitMode(bool status)
        {
            // Nothing is stored or sent when HasSplitMode is false.
            if (HasSplitMode)
            {
                IsSplitMode = status;
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x0F, (byte)(status ? 0x01 : 0x00), endByte });
            }
        }
        public override void SetSubRxStatus(bool status)
        {
            SubRxStatus = status;
            // Unlike split mode, this sends regardless of HasSubReceiver; the literal 0xFD equals
            // endByte.
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x07, status ? (byte)0xC1 : (byte)0xC0, 0xFD });
        }

        public override bool IsICOM() { return true; }
        public override void SetCustomCIVAddress(byte CIVAddress)
        {
            // Rebuilds the headers and resets VFO selection and every poll flag, so the first
            // reports from the new address seed both VFOs again.
            RadioAddress = CIVAddress;
            InitHeaders();
            ActiveVFO = "A";
            ignoreNextFreqPoll = false;
            ignoreNextModePoll = false;
            receivedFreqPoll = false;
            receivedModePoll = false;
            if(HasSubReceiver)
                SetSubRxStatus(false);
        }
        public override byte GetCIVAddress() { return RadioAddress; }
        public override void SetCIVMode(bool civMode)
        {
            // Controls whether the request methods keep polling after the first report, and
            // whether 0x00 and 0x01 frames raise the auto-report event.
            useCIV = civMode;
        }
        public override void SendCustomCommand(byte[] bytes)
        {
            // Wraps the caller's bytes between the tx header and the end byte: 4 + n + 1 bytes, so
            // 2 bytes give a 7-byte frame.
            var outputBuffer = new byte[5 + bytes.Length];
            Array.Copy(txHeader, 0, outputBuffer, 0, 4);
            Array.Copy(bytes, 0, outputBuffer, 4, bytes.Length);
            outputBuffer[outputBuffer.Length - 1] = endByte;
            SendCommand(outputBuffer);
        }
    }

    public class CAT_ICOM_705 : CAT_ICOM_v20
    {
        /// <summary>
        /// RadioID and IsRadioClass are static, so they can be read without creating an instance.
        /// </summary>
        public static string RadioID = "ICOM IC-705";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Sets the address and capability values first, then initialises only when a port is
        /// given; with null, no port is attached.
        /// </summary>
        public CAT_ICOM_705(COMPort comPort)
        {
            RadioAddress = 0xA4;
            HasVFOfocus = false;
            HasDiversityMode = false;
            Has2Receivers = false;
            HasDVKPlayback = true;
            MaxFrequency = 450e6;
            if (comPort != null)
                Initialization(comPort);
        }
        /// <summary>
        /// CAT_ICOM_705, CAT_ICOM_9700 and CAT_ICOM_7610 override both of these to return true;
        /// CAT_ICOM_7300 and CAT_ICOM_7100 do not.
        /// </summary>
        public override bool hasUserName()
        {
            return true;
        }
        public override bool hasPassword()
        {
            return true;
        }
    }
    public class CAT_ICOM_9700 : CAT_ICOM_v20
    {
        public static string RadioID = "ICOM IC-9700";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Same pattern as CAT_ICOM_705, with its own address and maximum frequency.
        /// </summary>
        public CAT_ICOM_9700(COMPort comPort)
        {
            RadioAddress = 0xA2;
            HasVFOfocus = false;
            HasDiversityMode = false;
            Has2Receivers = false;
            HasDVKPlayback = true;
            MaxFrequency = 1300e6;
            if (comPort != null)
                Initialization(comPort);
        }
        public override bool hasUserName()
        {
            return true;
        }
        public override bool hasPassword()
        {
            return true;
        }
    }
    public class CAT_ICOM_7300 : CAT_ICOM_v20
    {
        public static string RadioID = "ICOM IC-7300";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Same pattern as CAT_ICOM_705, but this class leaves hasUserName and hasPassword as
        /// inherited.
        /// </summary>
        public CAT_ICOM_7300(COMPort comPort)
        {
            RadioAddress = 0x94;
            HasVFOfocus = false;
            HasDiversityMode = false;
            Has2Receivers = false;
            HasDVKPlayback = true;
            MaxFrequency = 74.8e6;
            if (comPort != null)
                Initialization(comPort);
        }
    }
    public class CAT_ICOM_7100 : CAT_ICOM_v20
    {
        public static string RadioID = "ICOM IC-7100";
        public static bool IsRadioClass = true;

        public CAT_ICOM_7100(COMPort comPort)
        {
            RadioAddress = 0x88;
            HasVFOfocus = false;
            HasDiversityMode = false;
            Has2Receivers = false;
            // Among the models here, this is the only one without DVK playback.
            HasDVKPlayback = false;
            MaxFrequency = 450e6;
            if (comPort != null)
                Initialization(comPort);
        }
    }
    public class CAT_ICOM_7610 : CAT_ICOM_v20
    {
        public static string RadioID = "ICOM IC-7610";
        public static bool IsRadioClass = true;
        /// <summary>
        /// This is the only model here that sets HasVFOfocus, HasDiversityMode and Has2Receivers to
        /// true.
        /// </summary>
        public CAT_ICOM_7610(COMPort comPort)
        {
            RadioAddress = 0x98;
            HasVFOfocus = true;
            HasDiversityMode = true;
            Has2Receivers = true;
            HasDVKPlayback = true;
            MaxFrequency = 54e6;
            if (comPort != null)
                Initialization(comPort);
        }
        public override bool hasUserName()
        {
            return true;
        }
        public override bool hasPassword()
        {
            return true;
        }
    }
}
