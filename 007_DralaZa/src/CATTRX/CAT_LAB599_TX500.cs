/*
 * Drives a radio over a CAT link of ';'-terminated text commands, with no login step. ReceiveData
 * buffers the incoming bytes and Process_rx_buffer cuts off each complete command. The command is
 * raised, then parsed into the shared CATCommon state from IF, FA, FB and MD replies. The radio
 * keeps one operating mode, so an MD reply or a mode change applies to both VFOs. Send writes a
 * command whenever the port is open and the command is not empty.
 */
using System;
using System.Timers;
using System.Windows;

namespace DralaZa.CATTRX
{
    public class CAT_LAB599_TX500 : CATCommon
    {
        public static String RadioID = "Lab599 TX-500";
        public static Boolean IsRadioClass = true;
        /// <summary>
        /// Holds received chars until a ';' arrives; 5000 slots, reset whenever processing throws.
        /// </summary>
        private char[] rxBuffer = new char[5000];
        /// <summary>
        /// Number of chars currently held in rxBuffer.
        /// </summary>
        private int rxBufferOffset = 0;

        public CAT_LAB599_TX500()
        {
        }

        public CAT_LAB599_TX500(COMPort comPort)
        {
            if (comPort != null)
            {
                Initialization(comPort);
            }
        }

        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;
            _comPort.DataReceivedEvent += ReceiveData;
        }

        /// <summary>
        /// Appends the bytes and processes each complete command in order. Overrunning 5000 chars
        /// throws, and the catch clears the buffer.
        /// </summary>
        public override void ReceiveData(Byte[] rxData)
        {
            try
            {
                Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
                rxBufferOffset += rxData.Length;
                var end = Array.IndexOf(rxBuffer, ';');
                while (end >= 0)
                {
                    Process_rx_buffer(0, end);
                    end = Array.IndexOf(rxBuffer, ';');
                }
            }
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
            return;
        }
        /// <summary>
        /// Copies the command through cmdEnd, ';' included, and moves the remainder to the front of
        /// a fresh buffer. It raises the raw text, then parses it. For example, "FA00014025000;FB0"
        /// leaves "FB0" with offset 3.
        /// </summary>
        private void Process_rx_buffer(int cmdPos, int cmdEnd)
        {
            try
            {
                var command = new Char[(cmdEnd - cmdPos + 1)];
                Array.Copy(rxBuffer, cmdPos, command, 0, (cmdEnd - cmdPos + 1));

                var tmpBuffer = new Char[5000];
                Array.Copy(rxBuffer, (cmdEnd + 1), tmpBuffer, 0, (rxBufferOffset - (cmdEnd - cmdPos + 1)));
                rxBufferOffset -= (cmdEnd + 1);
                rxBuffer = tmpBuffer;
                if (rxBufferOffset < 0)
                {
                    rxBufferOffset = 0;
                }

                RaiseCommandEvent(new String(command));

                string commandString = new String(command).Replace(";", "");

                if (commandString.Length < 3)
                {
                    return;
                }

                string commandStart = commandString.Substring(0, 2);

                switch (commandStart)
                {
                    // Fixed positions: index 30 "0" selects A and any other value B, index 32 "1"
                    // means split, and index 28 "1" means TX. Replies under 37 chars are ignored.
                    case "IF":
                        if (commandString.Length < 37)
                        {
                            return;
                        }
                        ActiveVFO = commandString.Substring(30, 1) == "0" ? "A" : "B";
                        IsSplitMode = (commandString.Substring(32, 1) == "1");
                        TXStatus = (commandString.Substring(28, 1) == "1");
                        break;
                    case "FA":
                        double vfoAFreq;
                        if (Double.TryParse(commandString.Substring(2), out vfoAFreq))
                        {
                            // For example, "FA00014025000" is stored as 14025.
                            VFOAFrequency = (vfoAFreq / 1000d);
                        }
                        break;
                    case "FB":
                        double vfoBFreq;
                        if (Double.TryParse(commandString.Substring(2), out vfoBFreq))
                        {
                            VFOBFrequency = (vfoBFreq / 1000d);
                        }
                        break;
                    case "MD":
                        // Codes 1 to 6 only; any other value leaves both modes unchanged.
                        string mode = commandString.Substring(2) switch
                        {
                            "1" => CATDefinitions.CATMode.LSB,
                            "2" => CATDefinitions.CATMode.USB,
                            "3" => CATDefinitions.CATMode.CW,
                            "4" => CATDefinitions.CATMode.FM,
                            "5" => CATDefinitions.CATMode.AM,
                            "6" => CATDefinitions.CATMode.RTTY,
                            _ => String.Empty
                        };
                        if (mode != String.Empty)
                        {
                            VFOAMode = mode;
                            VFOBMode = mode;
                        }
                        break;
                }
            }
            catch
            {
                rxBuffer = new char[5000];
                rxBufferOffset = 0;
            }
            return;
        }

        public override void RequestVFOAFrequency()
        {
            Send("FA;");
        }
        public override void RequestVFOBFrequency()
        {
            Send("FB;");
        }
        public override void RequestVFOAMode()
        {
            Send("MD;");
        }
        public override void RequestSplitStatus()
        {
            Send("IF;");
        }
        /// <summary>
        /// Caches the value, then sends 11 digits; for example, 14025 becomes "FA00014025000;". No
        /// RIT handling is done here.
        /// </summary>
        public override void SetVFOAFrequency(double freq)
        {
            VFOAFrequency = freq;
            String tx_string = String.Format("FA{0:00000000000};", freq * 1000d);
            Send(tx_string);
        }
        public override void SetVFOBFrequency(double freq)
        {
            VFOBFrequency = freq;
            String tx_string = String.Format("FB{0:00000000000};", freq * 1000d);
            Send(tx_string);
        }

        /// <summary>
        /// Caches the mode for both VFOs. CWR and other unlisted modes produce an empty command,
        /// which Send drops.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            VFOAMode = mode;
            VFOBMode = mode;
            var vfoMode = mode switch
            {
                CATDefinitions.CATMode.LSB => "MD1;",
                CATDefinitions.CATMode.USB => "MD2;",
                CATDefinitions.CATMode.CW => "MD3;",
                CATDefinitions.CATMode.FM => "MD4;",
                CATDefinitions.CATMode.AM => "MD5;",
                CATDefinitions.CATMode.RTTY => "MD6;",
                _ => String.Empty
            };
            Send(vfoMode);
        }
        /// <summary>
        /// One shared mode, so B delegates to A.
        /// </summary>
        public override void SetVFOBMode(string mode)
        {
            SetVFOAMode(mode);
        }

        /// <summary>
        /// Both commands go out in a single write. ActiveVFO is set locally afterwards, and a later
        /// IF reply may overwrite it.
        /// </summary>
        public override void SelectVFO(string vfo)
        {
            Send(vfo == "A" ? "FR0;FT0;" : "FR1;FT1;");
            ActiveVFO = vfo;
        }

        /// <summary>
        /// Always selects FR0 before setting FT.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            Send(splitStatus ? "FR0;FT1;" : "FR0;FT0;");
        }
        public override void SetTXStatus(bool txStatus)
        {
            // Sends TX; regardless of mode.
            Send(txStatus ? "TX;" : "RX;");
        }
        public override void SendCustomCommand(string chars)
        {
            Send(chars);
        }

        /// <summary>
        /// Writes the command only while the port is open and the command is not empty.
        /// </summary>
        private void Send(string command)
        {
            if (_comPort.IsOpen && command != String.Empty)
            {
                _comPort.Write(command);
            }
        }
    }
}
