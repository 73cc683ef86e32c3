/*
 * Drives Xiegu transceivers using frames made of FE FE, a destination address, a source address, a
 * command byte, data and FD. Commands pass through a queue so that only one is outstanding:
 * SendCommand writes immediately only when nothing is pending, and each frame handled in
 * Process_rx_buffer releases the next queued command. ReceiveData appends incoming bytes and finds
 * a header addressed to the controller (or to address 0) plus the FD after it. Process_rx_buffer
 * then cuts that frame out, raises it as a command event and decodes frequency and mode replies
 * into whichever VFO ActiveVFO names. Setting the other VFO means switching the radio's VFO,
 * sending, and switching back, and two flags make the next frequency or mode reply after such a
 * change be skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DralaZa.CATTRX
{
    /* CAT interface to control Xiegu radios - G90, X6100, X6200 */

    public class CAT_XIEGU1 : CATCommon
    {
        /// <summary>
        /// Radio address written into every outgoing header and expected as the source in replies.
        /// After changing it InitHeaders must run, which SetCustomCIVAddress does.
        /// </summary>
        public byte RadioAddress = 0x70; // 0x70. Can be changed - https://xiegu.freshdesk.com/support/solutions/articles/39000114693-how-to-set-the-cat-address-of-g90-using-cat-address-control-commands-
        /// <summary>
        /// Command written and awaiting a reply. Null means nothing is outstanding, so SendCommand
        /// may write at once.
        /// </summary>
        byte[] activeCmd;
        /// <summary>
        /// Set by SetFrequency and SetVFO. The next 0x03 reply is then skipped and the flag
        /// cleared.
        /// </summary>
        private bool ignoreNextFreqPoll;
        /// <summary>
        /// Works the same way for the next 0x04 mode reply; set by SetMode and SetVFO.
        /// </summary>
        private bool ignoreNextModePoll;
        const byte endByte = 0xFD;
        /// <summary>
        /// Unframed received bytes; rxBufferOffset counts the valid ones at the front.
        /// </summary>
        private byte[] rxBuffer = new byte[5000];
        int rxBufferOffset;
        /// <summary>
        /// The controller's own address, 0 unless assigned. It reaches the headers only through
        /// InitHeaders.
        /// </summary>
        public byte ControllerAddress;
        /// <summary>
        /// Commands waiting behind activeCmd, accessed under its own lock by both SendCommand and
        /// Process_rx_buffer.
        /// </summary>
        readonly Queue<byte[]> cmdQueue = new Queue<byte[]>();
        private readonly byte[] txHeader = new byte[] { 0xFE, 0xFE, 0, 0 }; // will include civ address, update in InitHeaders method below
        readonly byte[] rxHeader = new byte[] { 0xFE, 0xFE, 0, 0 };  //rx header - will include civ address, update in InitHeaders method below
        readonly byte[] rxHeaderCIV = new byte[] { 0xFE, 0xFE, 0, 0 };  //rx header with 0 in 3rd byte - will include civ address, update in InitHeaders method below
        // default constructor
        public CAT_XIEGU1()
        {
            // Nothing to do here
        }
        /// <summary>
        /// Copies the addresses into the three headers. Example: radio 0x70 and controller 0xE0
        /// give tx FE FE 70 E0 and rx FE FE E0 70, with FE FE 00 70 also accepted.
        /// </summary>
        private void InitHeaders()
        {
            txHeader[2] = RadioAddress;
            txHeader[3] = ControllerAddress;

            rxHeader[2] = ControllerAddress;
            rxHeader[3] = RadioAddress;

            rxHeaderCIV[2] = 0;
            rxHeaderCIV[3] = RadioAddress;
        }
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            // ReceiveData runs on every chunk from now on. Calling Initialization again adds a
            // second subscription.
            _comPort.DataReceivedEvent += this.ReceiveData;
            ignoreNextFreqPoll = false;
            ignoreNextModePoll = false;
            // Until this runs the headers hold zero addresses, so the constructor alone does not
            // prepare the instance.
            InitHeaders();
        }
        // static variables which indentify radio class
        public static string RadioID = "Xiegu Radio";
        public static bool IsRadioClass = true;

        // receive data event -- is triggered when data has been received
        public override void ReceiveData(byte[] rxData)
        {
            try
            {
                // append the received data to buffer
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.GetLength(0));
                rxBufferOffset += rxData.GetLength(0);
                //see if there is a header in the buffer
                int headerPos = ByteSearch(rxBuffer, rxHeader);
                //but we need to look out for CIV echo, which will have 0 in 3rd position, rather than the controller address.
                if (headerPos < 0)
                {
                    headerPos = ByteSearch(rxBuffer, rxHeaderCIV);
                }
                if (headerPos >= 0)
                {
                    // The search for FD begins at headerPos + 4, past FE FE and both addresses.
                    var endByteOffset = ByteSearch(rxBuffer, new byte[] { endByte }, headerPos + 4);

                    // Loops while a whole frame is buffered. A header whose FD has not arrived
                    // stops the loop, and its bytes stay for the next chunk.
                    while ((headerPos >= 0) && (endByteOffset >= 0))
                    {
                        //We have a full message, so process it
                        Process_rx_buffer(headerPos, endByteOffset);
                        //check next message.
                        headerPos = ByteSearch(rxBuffer, rxHeader);
                        if (headerPos < 0)
                        {
                            headerPos = ByteSearch(rxBuffer, rxHeaderCIV);
                        }

                        if (headerPos >= 0)
                        {
                            endByteOffset = ByteSearch(rxBuffer, new byte[] { endByte }, headerPos + 4);
                        }
                    }
                }
            }
            catch
            {
                // Any exception, such as a chunk overflowing the 5000-byte buffer, drops
                // everything buffered.
                rxBuffer = new byte[5000];
                rxBufferOffset = 0;
            }
        }

        /// <summary>
        /// Returns the first index at or after start where searchBytes occurs in searchIn, or -1.
        /// Example: searching for FE FE E0 70 in 00 FE FE E0 70 03 returns 1.
        /// </summary>
        static int ByteSearch(byte[] searchIn, byte[] searchBytes, int start = 0)
        {
            int found = -1;
            //Empty search buffer, or invalid starting position, just return
            if (searchIn.Length == 0 || searchBytes.Length == 0 || start > searchIn.Length - searchBytes.Length || searchIn.Length < searchBytes.Length)
            {
                return found;
            }

            {
                bool matched;
                // Stops at the last index where the whole pattern still fits, so searchIn[x + y]
                // stays inside the array.
                for (var x = start; x <= searchIn.Length - searchBytes.Length; x++)
                {
                    if (searchIn[x] != searchBytes[0])
                    {
                        //not match
                    }
                    else if (searchIn.Length > 1)
                    {
                        matched = true;
                        // Compares the remaining pattern bytes. A single-byte pattern skips this
                        // loop and matches on its first byte.
                        for (var y = 1; y <= searchBytes.Length - 1; y++)
                        {
                            if (searchIn[x + y] != searchBytes[y])
                            {
                                matched = false;
                                break;
                            }
                        }
                        if (!matched)
                        {
                            continue;
                        }

                        found = x;
                        break; //stop searching
                    }
                    else
                    {
                        found = x;
                        break; //stop searching
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Queues the command and writes it only when it is the sole entry and nothing is
        /// outstanding. Otherwise it waits until Process_rx_buffer releases it after the next
        /// reply.
        /// </summary>
        private void SendCommand(byte[] command)
        {
            try
            {
                byte[] byteCommand = null;
                lock (cmdQueue)
                {
                    cmdQueue.Enqueue(command);
                    // Example: with an empty queue and no activeCmd, this command is dequeued at
                    // once. With one command outstanding, it stays queued.
                    if ((cmdQueue.Count == 1) && (activeCmd == null))
                    {
                        byteCommand = cmdQueue.Dequeue();
                    }
                    else if (cmdQueue.Count > 20)
                    {
                        // More than 20 waiting clears the whole queue, including the command just
                        // added, and forgets the outstanding one, so the next call writes
                        // immediately.
                        cmdQueue.Clear();
                        activeCmd = null;
                    }
                }

                // The write happens outside the lock, and activeCmd is set only when the port is
                // open. With a closed port the command is dropped, and the next call tries to
                // write directly.
                if (byteCommand != null && (_comPort.IsOpen))
                {
                    activeCmd = byteCommand;
                    _comPort.Write(byteCommand, 0, byteCommand.Length);
                }
            }
            catch
            {
            }
        }

        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            // removed check for header and endByte. This check happens elsewhere
            try
            {
                byte[] rxFrame = new byte[cmdEnd - cmdPos + 1];
                // Copies the frame from the header through FD inclusive; GetUpperBound(0) + 1 is
                // its length.
                Array.Copy(rxBuffer, cmdPos, rxFrame, 0, rxFrame.GetUpperBound(0) + 1);

                // shift the buffer by one frame length
                byte[] buf = new byte[5000];
                Array.Copy(rxBuffer, cmdEnd + 1, buf, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));

                // Subtracting cmdPos also drops any bytes that came before the header. Example: 20
                // buffered, header at 2, FD at 12 (an 11-byte frame) leaves 20 - 11 - 2 = 7, the
                // bytes after index 12.
                rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                rxBuffer = buf;

                if (rxBufferOffset < 0)
                {
                    rxBufferOffset = 0;
                }
                // Every frame, decoded or not, is passed to RaiseCommandEvent before the switch.
                RaiseCommandEvent(rxFrame);

                //rxFrame[0] & [1] were FE FE, rxFrame[2] is the destination address (us)
                switch (rxFrame[4])  // command ID
                {
                    case 0x03:  // VFO A Frequency Response
                        {
                            try
                            {
                                double _frequency;
                                // Bytes 5 to 9 hold ten decimal digits as BCD, least significant
                                // pair first, so writing them in reverse as hex text gives the
                                // decimal number. Example: 00 40 07 14 00 give "0014074000" =
                                // 14074000, stored as 14074.
                                if (double.TryParse(rxFrame[9].ToString("X2") + rxFrame[8].ToString("X2") + rxFrame[7].ToString("X2") + rxFrame[6].ToString("X2") + rxFrame[5].ToString("X2"), out _frequency))
                                {
                                    // A reply that follows a local frequency change or VFO switch
                                    // is skipped once; the flag is cleared below either way.
                                    if (!ignoreNextFreqPoll)
                                    {
                                        // The reply is credited to ActiveVFO; any value other than
                                        // "A" updates VFO B.
                                        if (ActiveVFO == "A")
                                        {
                                            VFOAFrequency = _frequency / 1000.0D;
                                        }
                                        else
                                        {
                                            VFOBFrequency = _frequency / 1000.0D;
                                        }
                                    }
                                }
                                // Cleared on every 0x03 frame, even one that did not parse.
                                ignoreNextFreqPoll = false;
                            }
                            catch
                            {
                            }
                            break;
                        }

                    case 0x04:  // VFO Mode Response?
                        {
                            var x = rxFrame[5];
                            // 0x05 decodes as FM, which SetMode has no code for. Unknown bytes
                            // give an empty string and no update.
                            string _mode =
                                x switch
                                {
                                    0x00 => "LSB",
                                    0x01 => "USB",
                                    0x02 => "AM",
                                    0x03 => "CW",
                                    0x07 => "CWR",
                                    0x05 => "FM",
                                    _ => string.Empty,
                                };

                            if (_mode != string.Empty)
                            {
                                if (!ignoreNextModePoll)
                                {
                                    if (ActiveVFO == "A")
                                    {
                                        VFOAMode = _mode;
                                    }
                                    else
                                    {
                                        VFOBMode = _mode;
                                    }
                                }
                            }
                            // Cleared on every 0x04 frame, even one with an unknown mode byte.
                            ignoreNextModePoll = false;
                        }
                        break;

                    // Acknowledgement frames change no state but still release the next queued
                    // command below.
                    case 0xFA:   // NACK Response
                        break;

                    case 0xFB:   // ACK Response
                        break;

                    case 0xFC:   // Reject Response
                        break;

                    default:
                        //Command not handled.
                        break;
                }
            }
            catch
            {
                rxBuffer = new byte[5000];
                rxBufferOffset = 0;
            }
            // Runs after every frame, including ones that threw above. The next queued command
            // becomes activeCmd, or activeCmd is cleared when none are waiting.
            try
            {
                byte[] byteCommand = null;
                lock (cmdQueue)
                {
                    if (cmdQueue.Count > 0)
                    {
                        byteCommand = cmdQueue.Dequeue();
                        activeCmd = byteCommand;
                    }
                    else
                    {
                        activeCmd = null;
                    }
                }

                if (byteCommand != null && (_comPort.IsOpen))
                {
                    _comPort.Write(byteCommand, 0, byteCommand.Length);
                }
            }
            catch
            {
            }
        }

        public override void RequestVFOAFrequency()
        {
            //for one off sends, this is fine, but setting freq contains the header.
            byte[] msg = new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x03, endByte }; //0x03 is the cmd
            // Queued like every other command; the 0x03 reply carries the frequency of the radio's
            // current VFO.
            SendCommand(msg);
        }

        // set frequency
        private void SetFrequency(double frequency)
        {
            // Ten-digit integer text of the value times 1000. Example: 14074 gives "0014074000".
            string freqtemp = (frequency * 1000.0D).ToString("0000000000");
            byte[] byteCommand = new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x05, 0, 0, 0, 0, 0, 253 }; //0x05 = cmd for set freq, next 5 places freq (rev. order - lowest digits first). Last one = endbyte
            for (int i = 0; i < 5; ++i)
            {
                // Each two-digit decimal pair parsed as hex gives one BCD byte, taken from the
                // right: i=0 reads "00", i=1 "40", i=2 "07", i=3 "14" and i=4 "00", giving 00 40
                // 07 14 00.
                byteCommand[5 + i] = (byte)int.Parse(freqtemp.Substring(8 - (2 * i), 2), NumberStyles.AllowHexSpecifier);
            }
            // Makes Process_rx_buffer skip the next 0x03 reply, which leaves the locally stored
            // value in place.
            ignoreNextFreqPoll = true;
            SendCommand(byteCommand);
        }

        public override void SetVFOAFrequency(double frequency)
        {
            // Stored locally before sending, so the property changes even when the port is closed.
            VFOAFrequency = frequency;
            if (ActiveVFO == "A")
            {
                SetFrequency(frequency);
            }
            else
            {
                // When ActiveVFO is not "A", the radio is switched to A, set, and switched back to
                // B; the queue keeps these three commands in order. ActiveVFO itself is not
                // changed.
                SetVFO("A");
                SetFrequency(frequency);
                SetVFO("B");
            }
        }

        public override void SetVFOBFrequency(double frequency)
        {
            VFOBFrequency = frequency;
            if (ActiveVFO == "A")
            {
                // Mirror of SetVFOAFrequency for VFO B: switch to B, set, then return to A.
                SetVFO("B");
                SetFrequency(frequency);
                SetVFO("A");
            }
            else
            {
                SetFrequency(frequency);
            }
        }

        public override bool HasReverseCW() // when setting VFOA or VFOB mode to CW, use CWR instead to get reverse sideband.
        {
            return true;
        }

        private void SetMode(string mode)
        {
            int modeBytes;
            switch (mode)
            {
                case "LSB":
                    modeBytes = 0x00;
                    break;
                case "USB":
                    modeBytes = 0x01;
                    break;
                case "AM":
                    modeBytes = 0x02;
                    break;
                case "CW":
                    modeBytes = 0x03;
                    break;
                case "CWR":
                    modeBytes = 0x07;
                    break;
                default:
                    // Modes without a code, including FM and RTTY, map to 0xFF and are not sent.
                    modeBytes = 0xFF;
                    break;
            }
            if (modeBytes != 0xFF)
            {
                // Makes Process_rx_buffer skip the next 0x04 reply, keeping the locally stored
                // mode.
                ignoreNextModePoll = true;
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x06, (byte)(modeBytes), endByte });
            }
        }

        public override void SetVFOAMode(string mode)
        {
            // Same switch-and-return pattern as SetVFOAFrequency, using SetMode.
            VFOAMode = mode;
            if (ActiveVFO == "A")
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
            if (ActiveVFO == "A")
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

        // request vfo mode
        public override void RequestVFOAMode()
        {
            // Command 0x04 with no data; the reply's mode byte is at index 5.
            byte[] msg = new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x04, endByte };
            SendCommand(msg);
        }

        private void SetVFO(string newVFO)
        {
            // Raises both flags, so the next frequency reply and the next mode reply are skipped.
            // ActiveVFO is not changed here.
            ignoreNextFreqPoll = true;
            ignoreNextModePoll = true;
            // Command 0x07, with 0x00 for "A" and 0x01 for any other string.
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x07, (byte)(newVFO == "A" ? 0x00 : 0x01), endByte });
        }

        public override void SelectVFO(string newVFO)
        {
            SetVFO(newVFO);
            // Only SelectVFO updates ActiveVFO, which decides the VFO that incoming replies are
            // credited to.
            ActiveVFO = newVFO;
        }

        public override void SetSplitMode(bool splitStatus)
        {
            // Set locally before the 0x0F command is queued.
            IsSplitMode = splitStatus;
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x0F, (byte)(splitStatus ? 0x01 : 0x00), endByte });

        }

        public override void SetCustomCIVAddress(byte CIVAddress)
        {
            RadioAddress = CIVAddress;
            //update the data header
            InitHeaders();
            // Also queues a VFO A selection using the new headers and sets ActiveVFO to "A".
            SelectVFO("A");
        }

        public override byte GetCIVAddress()
        {
            return RadioAddress;
        }

        public override void SetTXStatus(bool txStatus)
        {
            //CS - Sends a request to switch into transmit or receive mode , or to return the current transceiver status.
            SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], 0x1C, 0x00, (byte)(txStatus ? 0x01 : 0x00), endByte });
        }
        public override void SendCustomCommand(byte[] bytes)
        {
            //User supplied body of the command - prepend the header and append the end byte
            var prefix = new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3] };
            // Leaves room for 4 header bytes, the body and FD. Example: body {0x03} gives FE FE
            // radio controller 03 FD, 6 bytes.
            var fullmsg = new byte[5 + bytes.Length];
            Array.Copy(prefix, 0, fullmsg, 0, 4);
            Array.Copy(bytes, 0, fullmsg, 4, bytes.Length);


            fullmsg[fullmsg.Length - 1] = endByte;
            SendCommand(fullmsg);
        }
    }
}
