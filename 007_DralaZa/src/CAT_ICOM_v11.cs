/*
 * Drives a radio over a serial port with framed byte commands, each built as two 0xFE bytes, a
 * destination and a source address, a command byte, optional data and the 0xFD end byte.
 * Initialization must run first: it stores the port, subscribes ReceiveData and fills the header
 * addresses. Outgoing frames go through SendCommand, which writes a frame only when none is in
 * flight and otherwise queues it. Process_rx_buffer releases the next queued frame each time it
 * handles a complete incoming frame. ReceiveData gathers bytes into rxBuffer and cuts out whole
 * frames, which Process_rx_buffer decodes into the base class's VFO A or B frequency and mode.
 * Frequency, mode and VFO changes raise the ignoreNext flags so the radio's next report of that
 * kind is skipped.
 */
using System;
using System.Collections.Generic;

namespace DralaZa
{
    namespace CATTRX
    {
        // ReSharper disable once UnusedMember.Global
        public class CAT_ICOM_v11 : CATCommon
        {
            /// <summary>
            /// Command most recently written and treated as awaiting a reply; null means nothing is
            /// in flight, so SendCommand may write immediately.
            /// </summary>
            private byte[] activeCmd;
            /// <summary>
            /// Number of valid bytes at the front of rxBuffer, which is also where ReceiveData
            /// appends the next chunk.
            /// </summary>
            private int rxBufferOffset;
            /// <summary>
            /// Placed as source in outgoing headers and as destination in rxHeader; it is 0 unless
            /// set before InitHeaders runs.
            /// </summary>
            public byte ControllerAddress;
            /// <summary>
            /// Capability switches: HasReverseSidebandCW enables mode code 0x07, HasEqualizeVFO
            /// picks the single copy command over a manual copy, HasSplitMode gates SetSplitMode,
            /// and Has4byteFrequency shrinks frequency data from five BCD bytes to four.
            /// </summary>
            public bool HasReverseSidebandCW, HasEqualizeVFO, HasSplitMode, HasCIVPTT, Has4byteFrequency;
            /// <summary>
            /// Raised when a frequency change or VFO switch is sent; the next parsed frequency
            /// frame is then skipped instead of applied, and the flag is cleared.
            /// </summary>
            private bool ignoreNextFreqPoll;
            /// <summary>
            /// Same rule as ignoreNextFreqPoll, for mode frames.
            /// </summary>
            private bool ignoreNextModePoll;
            private const byte endByte = 0xFD;
            /// <summary>
            /// Set through SetCIVMode; when true, 0x00 and 0x01 reports raise the auto-report event
            /// and the poll requests stop after the first applied report.
            /// </summary>
            private bool useCIV;
            /// <summary>
            /// Latches after the first VFO A frequency report is applied; together with
            /// receivedModePoll it makes EqualizeVFO run when the second of the two first reports
            /// arrives.
            /// </summary>
            private bool receivedFreqPoll;
            private bool receivedModePoll;
            /// <summary>
            /// Fixed 500-byte receive store; a chunk that would run past its end makes Array.Copy
            /// throw, and the catch in ReceiveData then drops everything buffered.
            /// </summary>
            private byte[] rxBuffer = new byte[500];
            /// <summary>
            /// Pending outgoing frames, guarded by locking the queue itself; when more than 20 are
            /// waiting SendCommand discards them all.
            /// </summary>
            private readonly Queue<byte[]> cmdQueue = new Queue<byte[]>();
            /// <summary>
            /// Changed through SetCustomCIVAddress, which also rebuilds the headers.
            /// </summary>
            public byte RadioAddress = 0x6E;
            /// <summary>
            /// Bytes 2 and 3 become the radio address (destination) and controller address (source)
            /// in InitHeaders.
            /// </summary>
            private readonly byte[] txHeader = { 0xFE, 0xFE, 0x00, 0x00 };
            /// <summary>
            /// Header of replies addressed to this controller, with the two addresses in the
            /// reverse order of txHeader.
            /// </summary>
            private readonly byte[] rxHeader = { 0xFE, 0xFE, 0x00, 0x00 };
            /// <summary>
            /// Header of frames the radio sends to address 0x00 rather than to this controller.
            /// </summary>
            private readonly byte[] rxHeaderCIV = { 0xFE, 0xFE, 0x00, 0x00 };

            /// <summary>
            /// The header arrays are readonly references but their contents are rewritten here, so
            /// this must run again whenever RadioAddress or ControllerAddress changes.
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
            /// Must run before any command is sent, since SendCommand and Process_rx_buffer use
            /// _comPort and the headers set here.
            /// </summary>
            public void Initialization(COMPort comPort)
            {
                _comPort = comPort;
                _comPort.DataReceivedEvent += ReceiveData;
                InitHeaders();
            }

            /// <summary>
            /// Appends the chunk, then processes every complete frame in turn: a start is searched
            /// with rxHeader first and with rxHeaderCIV only when no controller-addressed frame
            /// exists. The end is the first 0xFD after the four header bytes. A start with no end
            /// byte yet stays buffered until later chunks complete it.
            /// </summary>
            public override void ReceiveData(byte[] rxData)
            {
                try
                {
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
                        // Searching from cmdPos + 4 skips the header, so the end byte found closes
                        // this frame's command and data.
                        var cmdEnd = ByteSearch(rxBuffer, new[] { endByte }, cmdPos + 4);
                        while (cmdPos >= 0 && cmdEnd >= 0)
                        {
                            // Process_rx_buffer replaces rxBuffer with the remainder, so both
                            // searches below restart from index 0 of the new buffer.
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
                    // Any failure, including an overflowing chunk, discards every buffered byte
                    // and restarts at offset 0.
                    rxBuffer = new byte[500];
                    rxBufferOffset = 0;
                }
            }

            /// <summary>
            /// Returns the index of the first occurrence of searchBytes in searchIn at or after
            /// start, or -1 when there is none, either array is empty or start leaves too little
            /// room. For example, searching { 0xFD } from start 4 in a buffer beginning FE FE 00 6E
            /// 03 FD returns 5.
            /// </summary>
            private static int ByteSearch(byte[] searchIn, byte[] searchBytes, int start = 0)
            {
                var found = -1;
                // Candidates run only up to searchIn.Length - searchBytes.Length, so the inner
                // comparison at i + sBytes never reads past the end.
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
                            // The first byte already matched; this records whether the rest of
                            // searchBytes matches too, and a mismatch resumes the scan at i + 1.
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
            /// The frame is written at once only when it is the sole queued frame and none is in
            /// flight; otherwise it waits until Process_rx_buffer handles an incoming frame.
            /// Exceptions are swallowed, so a failed write is silent.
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
                            // Past 20 pending frames the whole queue, including the frame just
                            // added, is dropped and activeCmd is cleared, so the next call starts
                            // sending again right away.
                            cmdQueue.Clear();
                            activeCmd = null;
                        }
                    }

                    // If the port is closed the dequeued frame is lost and activeCmd stays null.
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
            /// Treats the frame from cmdPos to cmdEnd as the reply to the in-flight command. It
            /// cuts the frame out, raises the command event and decodes frequency or mode reports.
            /// Afterwards it always sends the next queued frame, even when decoding failed.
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
                    // The bytes after cmdEnd move to the front of a fresh 500-byte array; any
                    // bytes before cmdPos are dropped along with the frame.
                    Array.Copy(rxBuffer, cmdEnd + 1, tmpBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
                    // Example: 20 buffered bytes with a frame at 2..12 (11 bytes) leave 20 - 11 -
                    // 2 = 7 bytes, those formerly at 13..19.
                    rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
                    rxBuffer = tmpBuffer;
                    if (rxBufferOffset < 0) rxBufferOffset = 0;

                    // if it is CIV or we receive a CIV frame, raise event for CAT data frobbing to happen
                    RaiseCommandEvent(rcvdCommand);

                    // Byte 4 is the command byte that follows the four header bytes.
                    switch (rcvdCommand[4])
                    {
                        // get operating frequnecy of selected VFO/memory channel
                        case 0x00: // operating frequency data in BCD format (lower byte first)
                        // 0x03 is the command RequestVFOAFrequency sends; only 0x00 raises the
                        // auto-report event below.
                        case 0x03: // this is same as above code according to cameditor source
                            {
                                // Data bytes are BCD, lowest byte first, so printing them as hex
                                // from the highest byte down gives decimal digits. Bytes 00 50 07
                                // 14 00 at positions 5..9 give "0014075000", parsed as 14075000
                                // and stored as 14075 after dividing by 1000. With
                                // Has4byteFrequency byte 9 is left out.
                                var frequencyString = Has4byteFrequency ? "" : rcvdCommand[9].ToString("X2");
                                frequencyString += rcvdCommand[8].ToString("X2") +
                                                    rcvdCommand[7].ToString("X2") +
                                                    rcvdCommand[6].ToString("X2") +
                                                    rcvdCommand[5].ToString("X2");

                                // A byte holding a non-decimal nibble prints a letter, TryParse
                                // fails, and the frame is ignored without clearing
                                // ignoreNextFreqPoll.
                                if (double.TryParse(frequencyString, out var RXFreq))
                                {
                                    if (!ignoreNextFreqPoll)
                                    {
                                        // sometimes we receive frames even without a poll being sent due to
                                        // automatic settings for ICOM high speed radios - that is why ignoreNextFreqPoll check
                                        if (ActiveVFO == "A")
                                        {
                                            // The value goes to whichever VFO ActiveVFO names; any
                                            // value other than "A" means VFO B.
                                            VFOAFrequency = RXFreq / 1000;
                                            // Only the first pair of reports triggers this,
                                            // because both latches stay true until
                                            // SetCustomCIVAddress clears them.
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
                            }


                        // get operating mode and filter selection of selected VFO/memory channel
                        case 0x01: // the mode data
                        case 0x04: // this is same as above code according to cameditor source
                            {
                                string RXMode;
                                // The mode code is the first data byte: 0x05 and 0x06 both read as
                                // FM, 0x07 reads as CWR only with HasReverseSidebandCW, and any
                                // other code gives an empty string.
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
                                    case 0x04:
                                        RXMode = "RTTY";
                                        break;
                                    case 0x05:
                                    case 0x06:
                                        RXMode = "FM";
                                        break;
                                    case 0x07:
                                        RXMode = HasReverseSidebandCW ? "CWR" : "";
                                        break;
                                    default:
                                        RXMode = "";
                                        break;
                                }
                                // An empty mode skips the frame entirely, leaving
                                // ignoreNextModePoll raised for a later frame.
                                if (RXMode != "")
                                {
                                    if (!ignoreNextModePoll)
                                    {
                                        // sometimes we receive frames even without a poll being sent due to
                                        // automatic settings for ICOM high speed radios - that is why ignoreNextModePoll check
                                        if (ActiveVFO == "A")
                                        {
                                            VFOAMode = RXMode;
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
                            }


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
                    // A frame too short for the bytes read above, such as a frequency frame under
                    // ten bytes in five-byte mode, lands here and discards the rest of the buffer;
                    // the queued-command step below still runs.
                    rxBuffer = new byte[500];
                    rxBufferOffset = 0;
                }
                try
                {
                    byte[] cmdToSend = null;
                    lock (cmdQueue)
                    {
                        // The handled frame counts as the reply to activeCmd whatever its content,
                        // so the next queued frame is released here; an empty queue marks the line
                        // idle for SendCommand.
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
                // In CIV mode polling stops once a frequency report has been applied, leaving
                // updates to incoming 0x00 reports.
                if (useCIV && receivedFreqPoll) return;
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], /*command*/ 0x03, endByte });
            }

            /// <summary>
            /// Converts a value in kHz, the unit the decoder stores, to whole Hz as a zero-padded
            /// decimal string and packs it as BCD, lowest byte first.
            /// </summary>
            private void SetFrequency(double frequency)
            {
                var Frequency = (frequency * 1000).ToString(Has4byteFrequency ? "00000000" : "0000000000");
                byte[] freqCmd;
                if (Has4byteFrequency)
                    freqCmd = new byte[]
                    {
                        txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                        /*command*/ 0x05, /*lower byte first*/0x00, 0x00, 0x00, 0x00,// stub out frequency bytes
                        endByte
                    };
                else freqCmd = new byte[]
                    {
                        txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                        /*command*/ 0x05, /*lower byte first*/0x00, 0x00, 0x00, 0x00, 0x00, // stub out frequency bytes
                        endByte
                    };

                // Each pass takes two digits from the right end and parses them as hex, turning
                // decimal digits into BCD nibbles: 14075 kHz gives "0014075000", and offsets 8, 6,
                // 4, 2, 0 yield 00 50 07 14 00. In four-byte mode "14075000" at offsets 6, 4, 2, 0
                // yields 00 50 07 14.
                for (var i = 0; i < (Has4byteFrequency ? 4 : 5); i++)
                    freqCmd[5 + i] = Convert.ToByte(int.Parse(Frequency.Substring((Has4byteFrequency ? 6 : 8) - 2 * i, 2), System.Globalization.NumberStyles.AllowHexSpecifier));

                ignoreNextFreqPoll = true;
                SendCommand(freqCmd);
            }

            /// <summary>
            /// The local value is stored first; when B is active the radio is switched to A, set
            /// and switched back, three frames the queue sends in order. ActiveVFO itself is not
            /// changed.
            /// </summary>
            public override void SetVFOAFrequency(double frequency)
            {
                VFOAFrequency = frequency;
                if (ActiveVFO == "A") SetFrequency(frequency);
                else
                {
                    SetVFO("A");
                    SetFrequency(frequency);
                    SetVFO("B");
                }
            }

            /// <summary>
            /// Mirror of SetVFOAFrequency: with A active the radio is moved to B for the change and
            /// then back to A.
            /// </summary>
            public override void SetVFOBFrequency(double frequency)
            {
                VFOBFrequency = frequency;
                if (ActiveVFO == "A")
                {
                    SetVFO("B");
                    SetFrequency(frequency);
                    SetVFO("A");
                }
                else SetFrequency(frequency);
            }

            public override bool HasReverseCW()
            {
                return HasReverseSidebandCW;
            }
            /// <summary>
            /// Maps mode names to the codes the decoder reads. CWR falls back to the CW code 0x03
            /// without HasReverseSidebandCW. An unknown name sends nothing and leaves
            /// ignoreNextModePoll unchanged.
            /// </summary>
            private void SetMode(string mode)
            {
                int modeSwitch;
                switch (mode)
                {
                    //'mode switch
                    case "LSB": modeSwitch = 0x00; break;
                    case "USB": modeSwitch = 0x01; break;
                    case "AM": modeSwitch = 0x02; break;
                    case "CW": modeSwitch = 0x03; break;
                    case "CWR": modeSwitch = HasReverseSidebandCW ? 0x07 : 0x03; break;
                    case "RTTY": modeSwitch = 0x04; break;
                    case "FM": modeSwitch = 0x05; break;
                    default: modeSwitch = 0xFF; break;
                }
                if (modeSwitch != 0xFF)
                {
                    SendCommand(new byte[]
                    {
                        txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                        /*command*/ 0x06, Convert.ToByte(modeSwitch), endByte
                    });
                    // Raised after the frame is queued, so the next mode report is skipped.
                    ignoreNextModePoll = true;
                }
            }

            public override void SetVFOAMode(string mode)
            {
                VFOAMode = mode;
                if (ActiveVFO == "A") SetMode(mode);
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
                else SetMode(mode);
            }

            public override void RequestVFOAMode()
            {
                // Same rule as RequestVFOAFrequency for mode reports; 0x04 is the mode poll
                // command.
                if (useCIV && receivedModePoll) return;
                SendCommand(new byte[] { txHeader[0], txHeader[1], txHeader[2], txHeader[3], /*command*/ 0x04, endByte });
            }

            /// <summary>
            /// Command 0x07 carries 0x00 for "A" and 0x01 for any other name; both ignore flags are
            /// raised because the next reports follow the switch.
            /// </summary>
            private void SetVFO(string newVFO)
            {
                ignoreNextFreqPoll = true;
                ignoreNextModePoll = true;
                SendCommand(new byte[]{
                    txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                    /*command*/ 0x07, Convert.ToByte(newVFO != "A" ? 0x01 : 0x00), endByte
                });
            }

            /// <summary>
            /// Copies VFO A to VFO B, either with the single 0x07 0xA0 frame or by selecting B,
            /// sending A's mode and frequency and reselecting A. The local VFO B values are set at
            /// once, without waiting for the radio.
            /// </summary>
            private void EqualizeVFO()
            {
                ignoreNextFreqPoll = true;
                ignoreNextModePoll = true;
                if (HasEqualizeVFO)
                {
                    SendCommand(new byte[]
                    {
                        txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                        /*command*/ 0x07, 0xA0, endByte
                    });
                }
                else
                {
                    SetVFO("B");
                    SetMode(VFOAMode);
                    SetFrequency(VFOAFrequency);
                    SetVFO("A");
                }
                VFOBFrequency = VFOAFrequency;
                VFOBMode = VFOAMode;
                // when receiver updates occur assume the radio interface has done the right thing
            }

            /// <summary>
            /// ActiveVFO is updated after the switch frame is queued; it decides where later
            /// reports and setters go.
            /// </summary>
            public override void SelectVFO(string newVFO)
            {
                SetVFO(newVFO);
                ActiveVFO = newVFO;
            }

            public override void SetSplitMode(bool status)
            {
                // Does nothing, not even updating IsSplitMode, when HasSplitMode is false;
                // otherwise 0x0F carries 1 for on and 0 for off.
                if (!HasSplitMode) return;
                IsSplitMode = status;
                SendCommand(new byte[]
                {
                    txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                    /*command*/ 0x0F, Convert.ToByte(status ? 0x01 : 0x00), endByte
                });
            }

            public override bool IsICOM()
            {
                return true;
            }

            public override void SetCustomCIVAddress(byte CIVAddress)
            {
                // The new address enters all headers and VFO A is selected with it. The flags
                // SelectVFO raised and both first-report latches are then cleared, so the next
                // reports are applied and EqualizeVFO can run again.
                RadioAddress = CIVAddress;
                InitHeaders();
                SelectVFO("A");
                ignoreNextFreqPoll = false;
                ignoreNextModePoll = false;
                receivedFreqPoll = false;
                receivedModePoll = false;
            }

            public override byte GetCIVAddress()
            {
                return RadioAddress;
            }

            public override void SetTXStatus(bool status)
            {
                // Command 0x1C with subcommand 0x00 and data 1 or 0.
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

            public override void SetPhoneDataMode(bool isOn)
            {
                // Command 0x1A with subcommand 0x06, data 1 for on and 0 for off.
                SendCommand(new byte[]
                    {
                        txHeader[0], txHeader[1], txHeader[2], txHeader[3],
                        /*command*/ 0x1A, 0x06, Convert.ToByte(isOn?0x01:0x00), endByte
                    });
            }

            public override void SendCustomCommand(byte[] bytes)
            {
                // The caller supplies the command byte and any data, and the header and end byte
                // are added: { 0x03 } becomes FE FE, radio address, controller address, 03, FD,
                // six bytes in all.
                var CustomCmd = new byte[4+1 + bytes.Length];
                Array.Copy(txHeader, 0, CustomCmd, 0, 4);
                Array.Copy(bytes, 0, CustomCmd, 4, bytes.Length);
                CustomCmd[CustomCmd.Length - 1] = endByte;
                SendCommand(CustomCmd);
            }
        }
    }
}
