using System;
using System.Collections.Generic;

namespace DralaZa
{
    namespace CATTRX
    {
        // ReSharper disable once UnusedMember.Global
        public class CAT_ICOM_v12 : CATCommon
        {
            /// <summary>
            /// The frame most recently written to the port; while it is non-null, SendCommand only
            /// queues and the next frame goes out after a reply is processed.
            /// </summary>
            private byte[] activeCmd;
            private int rxBufferOffset;
            public byte ControllerAddress;
            private bool ignoreNextFreqPoll;
            private bool ignoreNextModePoll;
            private const byte endByte = 0xFD;
            private bool useCIV;
            private bool receivedFreqPoll;
            private bool receivedModePoll;
            /// <summary>
            /// Fixed 500-byte accumulation buffer; incoming data that would run past its end throws
            /// in ReceiveData, which then discards everything buffered.
            /// </summary>
            private byte[] rxBuffer = new byte[500];
            private readonly Queue<byte[]> cmdQueue = new Queue<byte[]>();
            public byte RadioAddress = 0x6E;
            /// <summary>
            /// Frame header layout: two 0xFE preamble bytes, destination address, source address.
            /// InitHeaders fills the address bytes.
            /// </summary>
            private readonly byte[] txHeader = { 0xFE, 0xFE, 0x00, 0x00 };
            private readonly byte[] rxHeader = { 0xFE, 0xFE, 0x00, 0x00 };
            /// <summary>
            /// Matches frames sent to address 0x00 by the radio, tried only when no frame addressed
            /// to ControllerAddress is found.
            /// </summary>
            private readonly byte[] rxHeaderCIV = { 0xFE, 0xFE, 0x00, 0x00 };
            private bool swappedVFO;

            /// <summary>
            /// Must run again whenever RadioAddress or ControllerAddress changes, because every
            /// outgoing frame copies its address bytes from txHeader.
            /// </summary>
            private void InitHeaders()
            {
                // for civ headers, substitute RadioAddress to the front of txHeader - at the ControllerAddress position
                txHeader[2] = RadioAddress;
                txHeader[3] = ControllerAddress;
                rxHeader[2] = ControllerAddress;
                rxHeader[3] = RadioAddress;
                rxHeaderCIV[2] = 0x00;
                rxHeaderCIV[3] = RadioAddress;
            }

            /// <summary>
            /// Subscribes before building the headers, so data arriving in between is matched
            /// against headers whose address bytes are still zero.
            /// </summary>
            public void Initialization(COMPort comPort)
            {
                _comPort = comPort;
                _comPort.DataReceivedEvent += ReceiveData;
                InitHeaders();
            }

            /// <summary>
            /// Appends the new bytes, then handles every complete frame (header through 0xFD) now
            /// in the buffer; an incomplete trailing frame stays buffered for the next call.
            /// </summary>
            public override void ReceiveData(byte[] rxData)
            {
                try
                {
                    // Throws when rxBufferOffset plus the new length exceeds 500; the catch below
                    // then drops all buffered bytes, including any partial frame.
                    Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.GetLength(0));
                    rxBufferOffset += rxData.GetLength(0);
                    var cmdPos = ByteSearch(rxBuffer, rxHeader);
                    if (cmdPos < 0)
                    {
                        // if it is CIV or we receive a CIV frame, raise event for CAT data frobbing to happen
                        cmdPos = ByteSearch(rxBuffer, rxHeaderCIV);
                    }
                    if (cmdPos >= 0)
                    {
                        // The end search begins after the 4 header bytes, so a 0xFD inside the
                        // header cannot end the frame early.
                        var cmdEnd = ByteSearch(rxBuffer, new[] { endByte }, cmdPos + 4);
                        // Each pass removes the handled frame from rxBuffer, so the header search
                        // restarts at index 0 every time.
                        while (cmdPos >= 0 && cmdEnd >= 0)
                        {
                            Process_rx_buffer(cmdPos, cmdEnd);
                            cmdPos = ByteSearch(rxBuffer, rxHeader);
                            if (cmdPos < 0)
                            {
                                // if it is CIV or we receive a CIV frame, raise event for CAT data frobbing to happen
                                cmdPos = ByteSearch(rxBuffer, rxHeaderCIV);
                            }
                            if (cmdPos >= 0)
                            {
                                // starting from cmdPos+4 th byte find 0xFD
                                cmdEnd = ByteSearch(rxBuffer, new[] { endByte }, cmdPos + 4);
                            }
                        }
                    }
                }
                catch
                {
                    rxBuffer = new byte[500];
                    rxBufferOffset = 0;
                }
            }

            /// <summary>
            /// Returns the index of the first occurrence of searchBytes in searchIn at or after
            /// start, or -1 if there is none or start is past the last possible position.
            /// </summary>
            private static int ByteSearch(byte[] searchIn, byte[] searchBytes, int start = 0)
            {
                var found = -1;
                if (searchIn.Length != 0 && searchBytes.Length != 0 && (start <= searchIn.Length - searchBytes.Length) &&
                    searchIn.Length >= searchBytes.Length)
                {
                    // potential cmdPos upto  (searchIn) - (searchBytes - start) from start
                    for (var i = start; i <= searchIn.Length - searchBytes.Length; i++)
                    {
                        // look for sequence match at each point from start to the point where they can no longer match
                        if (searchIn[i] != searchBytes[0]) continue;
                        // we found first match at cmdPos i
                        if (searchIn.Length > 1)
                        {
                            var matched = true;
                            // no need to handle 0 index - first match is already found when code reaches here
                            for (var sBytes = 1; sBytes <= searchBytes.Length - 1; sBytes++)
                            {
                                // look for rest of the match - no need to repeat checking searchIn[i]
                                if (searchIn[i + sBytes] == searchBytes[sBytes]) continue;
                                // search is broken - look further
                                matched = false;
                                break;
                            }
                            if (!matched) continue;
                            found = i;
                            break;
                        }
                        found = i;
                        break;
                    }
                }
                return found;
            }

            /// <summary>
            /// Allows one command in flight: a frame is written only when the queue was empty and
            /// nothing is active; otherwise it waits for Process_rx_buffer to send it after the
            /// next reply.
            /// </summary>
            private void SendCommand(byte[] command)
            {
                try
                {
                    byte[] cmdToSend = null;
                    lock (cmdQueue)
                    {
                        cmdQueue.Enqueue(command);
                        if (cmdQueue.Count == 1 && activeCmd == null)
                        {
                            cmdToSend = cmdQueue.Dequeue();
                        }
                        else if (cmdQueue.Count > 20)
                        {
                            cmdQueue.Clear();
                            activeCmd = null;
                        }
                    }

                    // If the port is closed the dequeued frame is dropped and activeCmd stays
                    // null.
                    if (cmdToSend != null && _comPort.IsOpen)
                    {
                        activeCmd = cmdToSend;
                        _comPort.Write(cmdToSend, 0, cmdToSend.Length);
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Copies one frame out of rxBuffer, shifts the rest of the buffer to the front,
            /// decodes the frame, then sends the next queued command.
            /// </summary>
            private void Process_rx_buffer(int cmdPos, int cmdEnd)
            {
                try
                {
                    // get command bytes
                    var rcvdCommand = new byte[cmdEnd - cmdPos + 1];
                    Array.Copy(rxBuffer, cmdPos, rcvdCommand, 0, rcvdCommand.GetUpperBound(0) + 1);

                    //'remove command bytes from buffer
                    var tmpBuffer = new byte[500];
                    // Copies the bytes after the frame to the front of a fresh buffer; bytes
                    // before cmdPos are left out.
                    Array.Copy(rxBuffer, cmdEnd + 1, tmpBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                    // Subtracts both the frame length and the skipped prefix. Example: offset 20,
                    // frame at 2..12 (11 bytes) gives 20 - 11 - 2 = 7.
                    rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                    rxBuffer = tmpBuffer;
                    if (rxBufferOffset < 0) rxBufferOffset = 0;

                    // if it is CIV or we receive a CIV frame, raise event for CAT data frobbing to happen
                    RaiseCommandEvent(rcvdCommand);

                    // Byte 4 is the command code; bytes 0..3 are the preamble and the two
                    // addresses.
                    switch (rcvdCommand[4])
                    {
                        // get operating frequnecy of selected VFO/memory channel
                        case 0x00: // operating frequency data in BCD format (lower byte first)
                        case 0x03: // this is same as above code according to cameditor source
                            // Five BCD bytes, least significant first. Printed as hex and reversed
                            // they form the decimal digits: 00 50 34 14 00 becomes "0014345000",
                            // which is 14345000, stored as 14345 after the divide by 1000.
                            if (double.TryParse(rcvdCommand[9].ToString("X2") +
                                                rcvdCommand[8].ToString("X2") +
                                                rcvdCommand[7].ToString("X2") +
                                                rcvdCommand[6].ToString("X2") +
                                                rcvdCommand[5].ToString("X2"), out var RXFreq))
                            {
                                // A frame that arrives while the flag is set is taken as the echo
                                // of our own change and skipped. The flag is cleared below in
                                // either case.
                                if (!ignoreNextFreqPoll)
                                {
                                    // sometimes we receive frames even without a poll being sent due to
                                    // automatic settings for ICOM high speed radios - that is why ignoreNextFreqPoll check
                                    if (MainVFOFocused != swappedVFO)
                                    {
                                        VFOAFrequency = RXFreq / 1000;
                                        // Runs EqualizeVFO only once, on the first frequency frame
                                        // that arrives after a mode frame has already been
                                        // received.
                                        if (!receivedFreqPoll && receivedModePoll)
                                            // equalize vfo once we receive both mode and frequency updates
                                            EqualizeVFO();
                                        receivedFreqPoll = true;
                                    }
                                    else VFOBFrequency = RXFreq / 1000;

                                    // if civmode use the received poll to update CAT, otherwise use sent CAT poll
                                    if (useCIV && rcvdCommand[4] == 0) RaiseAutoReportEvent();
                                }
                                // mark that we have handled the ignored poll
                                ignoreNextFreqPoll = false;
                            }
                            break;

                        // get operating mode and filter selection of selected VFO/memory channel
                        case 0x01: // the mode data
                        case 0x04: // mode data - this is same as above code according to cameditor source
                            string RXMode;
                            // Mode codes not listed here give an empty string, and the frame is
                            // then ignored without clearing ignoreNextModePoll.
                            switch (rcvdCommand[5]) // determine mode
                            {
                                case 0x00:
                                    RXMode = "LSB";
                                    break;
                                case 0x01:
                                    RXMode = "USB";
                                    break;
                                case 0x02:
                                    RXMode = "AM";
                                    break;
                                case 0x03:
                                    RXMode = "CW";
                                    break;
                                case 0x07:
                                    RXMode = "CWR";
                                    break;
                                case 0x04:
                                    RXMode = "RTTY";
                                    break;
                                case 0x05:
                                    RXMode = "FM";
                                    break;
                                default:
                                    RXMode = string.Empty;
                                    break;
                            }
                            if (RXMode != string.Empty)
                            {
                                if (!ignoreNextModePoll)
                                {
                                    // sometimes we receive frames even without a poll being sent due to
                                    // automatic settings for ICOM high speed radios - that is why ignoreNextModePoll check
                                    if (MainVFOFocused != swappedVFO)
                                    {
                                        VFOAMode = RXMode;
                                        // Runs EqualizeVFO only once, on the first mode frame that
                                        // arrives after a frequency frame has already been
                                        // received.
                                        if (!receivedModePoll && receivedFreqPoll)
                                            // equalize vfo once we receive both mode and frequency updates
                                            EqualizeVFO();
                                        receivedModePoll = true;
                                    }
                                    else VFOBMode = RXMode;

                                    // if civmode use the received poll to update CAT, otherwise use sent CAT poll
                                    if (useCIV && rcvdCommand[4] == 0x01) RaiseAutoReportEvent();
                                }
                                // mark that we have handled the ignored poll
                                ignoreNextModePoll = false;
                            }

                            break;

                        // get operating transfer frequency of selected VFO/memory channel (MD-100 only)
                        case 0x02: break;

                        // read operating frequency echoback (CI-V transceive or data dump only)
                        case 0xFA: break;

                        // read operation mode and filter selection echoback (CI-V transceive or data dump only)
                        case 0xFB: break;

                        // read transfer frequency echoback (MD-100 only, CI-V transceive or data dump only)
                        case 0xFC: break;
                    }
                }
                catch
                {
                    rxBuffer = new byte[500];
                    rxBufferOffset = 0;
                }
                // Each frame received counts as the reply to activeCmd, so the next queued frame
                // is sent here whether or not this frame was decoded.
                try
                {
                    byte[] cmdToSend = null;
                    lock (cmdQueue)
                    {
                        if (cmdQueue.Count > 0)
                        {
                            cmdToSend = cmdQueue.Dequeue();
                            activeCmd = cmdToSend;
                        }
                        else activeCmd = null;
                    }

                    if (cmdToSend != null && _comPort.IsOpen) _comPort.Write(cmdToSend, 0, cmdToSend.Length);
                }
                catch
                {
                }
            }

            public override void RequestVFOAFrequency()
            {
                // In CI-V mode the radio reports changes on its own, so polling stops once the
                // first frequency frame has been received.
                if (useCIV && receivedFreqPoll) return;
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], /*command*/ 0x03, endByte });
                return;
            }

            private void SetFrequency(double frequency)
            {
                // Hz as ten decimal digits, e.g. 14345.0 gives "0014345000"; values above
                // 9,999,999,999 Hz give more digits and shift the byte pairs.
                var Frequency = (frequency * 1000).ToString("0000000000");
                var freqCmd = new byte[]
                {
                    txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                    /*command*/ 0x05, /*lower byte first*/0x00, 0x00, 0x00, 0x00, 0x00, // stub out frequency bytes
                    endByte
                };
                // Takes digit pairs from the right end of the string, so the first frequency byte
                // carries the lowest two digits. Parsing each pair as hex gives a byte whose hex
                // form is the BCD value.
                for (var i = 0; i < 5; i++)
                    freqCmd[5 + i] = Convert.ToByte(int.Parse(Frequency.Substring(8 - 2 * i, 2), System.Globalization.NumberStyles.AllowHexSpecifier));

                // Set so the radio's echo of the new frequency is not read back as a change.
                ignoreNextFreqPoll = true;
                SendCommand(freqCmd);
                return;
            }

            public override void SetVFOAFrequency(double frequency)
            {
                VFOAFrequency = frequency;
                // When the focused VFO is not VFO A, focus moves to the main VFO for the write and
                // then returns; the three frames are queued in order.
                if (MainVFOFocused != swappedVFO)
                    SetFrequency(frequency);
                else
                {
                    SetSubVfoFocus(false);
                    SetFrequency(frequency);
                    SetSubVfoFocus(true);
                }
            }

            public override void SetVFOBFrequency(double frequency)
            {
                VFOBFrequency = frequency;
                if (MainVFOFocused != swappedVFO)
                {
                    SetSubVfoFocus(true);
                    SetFrequency(frequency);
                    SetSubVfoFocus(false);
                }
                else SetFrequency(frequency);
            }

            public override bool HasReverseCW()
            {
                // CAT interface documentation lists CW-R as supported
                return true;
            }

            /// <summary>
            /// Mode names not listed here are ignored and nothing is sent.
            /// </summary>
            private void SetMode(string mode)
            {
                int modeSwitch;
                switch (mode)
                {
                    case "LSB": modeSwitch = 0x00; break;
                    case "USB": modeSwitch = 0x01; break;
                    case "AM": modeSwitch = 0x02; break;
                    case "CW": modeSwitch = 0x03; break;
                    case "CWR": modeSwitch = 0x07; break;
                    case "RTTY": modeSwitch = 0x04; break;
                    case "FM": modeSwitch = 0x05; break;
                    default: modeSwitch = 0xFF; break;
                }
                if (modeSwitch != 0xFF)
                {
                    ignoreNextModePoll = true;
                    SendCommand(new byte[]
                    {
                        txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                        /*command*/ 0x06, Convert.ToByte(modeSwitch), endByte
                    });
                }
            }

            public override void SetVFOAMode(string mode)
            {
                VFOAMode = mode;
                if (MainVFOFocused != swappedVFO)
                    SetMode(mode);
                else
                {
                    SetSubVfoFocus(false);
                    SetMode(mode);
                    SetSubVfoFocus(true);
                }
            }

            public override void SetVFOBMode(string mode)
            {
                VFOBMode = mode;
                // Like SetVFOBFrequency this checks MainVFOFocused against swappedVFO.
                if (MainVFOFocused != swappedVFO)
                {
                    SetSubVfoFocus(true);
                    SetMode(mode);
                    SetSubVfoFocus(false);
                }
                else SetMode(mode);
            }

            public override void RequestVFOAMode()
            {
                if (useCIV && receivedModePoll) return;
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], /*command*/ 0x04, endByte });
                return;
            }

            /// <summary>
            /// Copies the displayed VFO A values to VFO B locally after queueing the 0x07 0xB1
            /// command, and sets both ignore flags so the echo frames are skipped.
            /// </summary>
            private void EqualizeVFO()
            {
                SendCommand(new byte[]
                {
                    txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                    /*command*/ 0x07, 0xB1, endByte
                });
                ignoreNextFreqPoll = true;
                ignoreNextModePoll = true;
                VFOBFrequency = VFOAFrequency;
                VFOBMode = VFOAMode;
                // when receiver updates occur assume the radio interface has done the right thing
                return;
            }

            /// <summary>
            /// this.swappedVFO is the stored state. The command is sent only when the selection
            /// actually changes.
            /// </summary>
            public override void SelectVFO(string newVFO)
            {
                var wantSwapped = (newVFO == "B");
                ActiveVFO = newVFO;
                if (this.swappedVFO != wantSwapped)
                {
                    this.swappedVFO = wantSwapped;
                    ignoreNextFreqPoll = true;
                    ignoreNextModePoll = true;
                    SendCommand(new byte[]
                    {
                        txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                        /*command*/ 0x07, 0xB0, endByte
                    });
                }
            }

            public override void SetSubVfoFocus(bool focusSubVFO)
            {
                ignoreNextFreqPoll = true;
                ignoreNextModePoll = true;
                SendCommand(new byte[]
                    {
                        txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                        /*command*/ 0x07, focusSubVFO ? (byte)0xD1 : (byte)0xD0, endByte
                    });
                // Set immediately rather than on confirmation from the radio; frequency and mode
                // frames that follow are routed by this value.
                MainVFOFocused = !focusSubVFO;
            }

            public override void SetSplitMode(bool status)
            {
                SendCommand(new byte[]
                {
                    txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                    /*command*/ 0x0F, Convert.ToByte(status ? 0x01 : 0x00), endByte
                });
                IsSplitMode = status;
                return;
            }

            public override void SetSubRxStatus(bool status)
            {
                SendCommand(new byte[]{
                    txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                    /*command*/ 0x07, status ? (byte)0xC1 : (byte)0xC0, endByte
                });
                SubRxStatus = status;
            }

            public override bool IsICOM()
            {
                return true;
            }

            /// <summary>
            /// After rebuilding the headers, the focus and sub-receiver commands go out to the new
            /// address before the polling state is reset.
            /// </summary>
            public override void SetCustomCIVAddress(byte CIVAddress)
            {
                RadioAddress = CIVAddress;
                InitHeaders();
                SetSubVfoFocus(focusSubVFO: false);
                SetSubRxStatus(status: false);
                // Reset after the two commands above, so the first frequency and mode frames from
                // the new radio trigger EqualizeVFO again.
                swappedVFO = false;
                receivedFreqPoll = false;
                receivedModePoll = false;
                ignoreNextFreqPoll = false;
                ignoreNextModePoll = false;
            }

            public override byte GetCIVAddress()
            {
                return RadioAddress;
            }

            public override void SetTXStatus(bool status)
            {
                SendCommand(new byte[]
                {
                    txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                    /*command*/ 0x1C, 0x00, Convert.ToByte(status ? 0x01 : 0x00), endByte
                });
            }

            public override void SetCIVMode(bool civMode)
            {
                useCIV = civMode;
            }

            public override void SetPhoneDataMode(bool status)
            {
                SendCommand(new byte[]{
                        txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                        /*command*/ 0x1A, 0x06, Convert.ToByte(status?0x01:0x00), endByte
                    });
            }

            /// <summary>
            /// bytes holds the command code and data only; the header and 0xFD are added here.
            /// Example: { 0x03 } becomes FE FE addr ctrl 03 FD.
            /// </summary>
            public override void SendCustomCommand(byte[] bytes)
            {
                var CustomCmd = new byte[4 + 1 + bytes.Length];
                Array.Copy(txHeader, 0, CustomCmd, 0, 4);
                Array.Copy(bytes, 0, CustomCmd, 4, bytes.Length);
                CustomCmd[CustomCmd.Length - 1] = endByte;
                SendCommand(CustomCmd);
            }
        }
    }
}
