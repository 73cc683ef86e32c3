/*
 * Drives a Kenwood TS-2000 with semicolon-terminated text commands. ReceiveData gathers port bytes
 * into rxBuffer, and Process_rx_buffer cuts out and parses one command at a time into CATCommon
 * state. Unlike the ELAD class, the mode comes from MD replies and the RIT offset from the IF
 * reply, and RIT counts as on only while VFO A is active. Retuning the active VFO or switching VFO
 * clears RIT first. Voice slots 1 to 3 are played with PB and recorded with LM.
 */
using System;

namespace DralaZa.CATTRX
{
	public class CAT_KENWOOD_TS2000_OLD : CATCommon
	{
		public static string RadioID = "Kenwood TS-2000 Old";
		public static bool IsRadioClass = true;

		private int rxBufferOffset = 0;
		private char[] rxBuffer = new char[5000];

		public CAT_KENWOOD_TS2000_OLD() {}

		public CAT_KENWOOD_TS2000_OLD(COMPort comPort)
		{
			if (comPort != null)
				Initialization(comPort);
		}

		public void Initialization(COMPort comPort)
		{
			_comPort = comPort;
			_comPort.DataReceivedEvent += ReceiveData;
		}

		public override void ReceiveData(byte[] rxData)
		{
			try
			{
				// A chunk that would run past the 5000-character capacity makes Array.Copy throw,
				// and the catch below discards everything buffered.
				Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
				rxBufferOffset += rxData.Length;
				int cmdEnd = Array.IndexOf(rxBuffer, ';');
				// Each pass removes the first complete command, so searching from 0 again finds
				// the next one; a trailing partial command waits for more data.
				while (cmdEnd >= 0)
				{
					Process_rx_buffer(0, cmdEnd);
					cmdEnd = Array.IndexOf(rxBuffer, ';');
				}
			}
			catch
			{
				rxBuffer = new char[5000];
				rxBufferOffset = 0;
			}
		}

		private void Process_rx_buffer(int cmdPos, int cmdEnd)
		{
			try
			{
				char[] cmd = new char[cmdEnd - cmdPos + 1];
				Array.Copy(rxBuffer, cmdPos, cmd, 0, cmdEnd - cmdPos + 1);
				char[] newBuffer = new char[5000];
				Array.Copy(rxBuffer, cmdEnd + 1, newBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
				// This drops the command and its ';': 16 buffered chars with ';' at 13 leave 2.
				rxBufferOffset -= cmdEnd + 1;
				rxBuffer = newBuffer;
				if (rxBufferOffset < 0)
					rxBufferOffset = 0;
				RaiseCommandEvent(new string(cmd));
				string commandString = new string(cmd).Replace(";", "");
				// Bare echoes such as "FA" are too short to carry data.
				if (commandString.Length < 3)
					return;
				switch (commandString.Substring(0, 2))
				{
					case "IF":
						if (commandString.Length < 37)
							return;
						else
						{
							ActiveVFO = (commandString.Substring(30, 1) == "0") ? "A" : "B";
							IsSplitMode = commandString.Substring(32, 1) == "1";
							// RIT counts as on only when the flag at 23 is set and VFO A is
							// active, so with B active the offset is cached as 0.
							RitStatus = commandString.Substring(23, 1) == "1" && ActiveVFO == "A";
							TXStatus = commandString.Substring(28, 1) == "1";
							// Six characters from 17 are parsed as a signed integer, so "+00120"
							// gives 120.
							if (RitStatus && int.TryParse(commandString.Substring(17, 6), out int _ritOffset))
								RitOffSet = _ritOffset;
							else
								RitOffSet = 0;
						}
						break;
					case "FA":
						if (double.TryParse(commandString.Substring(2), out double _fA))
							VFOAFrequency = _fA / 1000;
						break;
					case "FB":
						if (double.TryParse(commandString.Substring(2), out double _fB))
							VFOBFrequency = _fB / 1000;
						break;
					case "MD":
						string _mode;
						// The digit after MD maps to a mode name that both VFOs take; an unknown
						// digit changes nothing.
						switch (commandString.Substring(2))
						{
							case "1":
								_mode = "LSB";
								break;
							case "2":
								_mode = "USB";
								break;
							case "3":
								_mode = "CW";
								break;
							case "4":
								_mode = "FM";
								break;
							case "5":
								_mode = "AM";
								break;
							case "6":
								_mode = "RTTY";
								break;
							case "7":
								_mode = "CWR";
								break;
							default:
								_mode = string.Empty;
								break;
						}
						if (_mode != string.Empty)
							VFOAMode = VFOBMode = _mode;
						break;
					case "PB":
						// Any PB reply other than exactly PB0 counts as playing.
						MessageIsPlaying = commandString != "PB0";
						break;
				}
			}
			catch
			{
				rxBuffer = new char[5000];
				rxBufferOffset = 0;
			}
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

		public override void RequestRitStatus()
		{
			// RIT state and offset come back in the IF reply.
			Send("IF;");
		}

		public override void RequestDVKPlayerStatus()
		{
			Send("PB;");
		}

		public override void SetVFOAFrequency(double frequency)
		{
			VFOAFrequency = frequency;
			// A nonzero RIT on the VFO being tuned is cleared with RC before the new FA command
			// goes out.
			if (RitOffSet != 0 && ActiveVFO == "A")
				ClearRit();
			Send($"FA{1000 * frequency:00000000000};");
		}

		public override void SetVFOBFrequency(double frequency)
		{
			VFOBFrequency = frequency;
			if (RitOffSet != 0 && ActiveVFO == "B")
				ClearRit();
			Send($"FB{1000 * frequency:00000000000};");
		}

		public override bool HasReverseCW()
		{
			return true;
		}

		public override void SetVFOAMode(string mode)
		{
			VFOAMode = VFOBMode = mode;
			string command;
			switch (mode)
			{
				case "LSB":
					command = "MD1;";
					break;
				case "USB":
					command = "MD2;";
					break;
				case "CW":
					command = "MD3;";
					break;
				case "FM":
					command = "MD4;";
					break;
				case "AM":
					command = "MD5;";
					break;
				case "RTTY":
					command = "MD6;";
					break;
				case "CWR":
					command = "MD7;";
					break;
				default:
					command = string.Empty;
					break;
			}
			Send(command);
		}

		public override void SetVFOBMode(string mode)
		{
			SetVFOAMode(mode);
		}

		public override void SelectVFO(string vfo)
		{
			// Receive and transmit both move to the chosen VFO. RIT is cleared only when the VFO
			// actually changes, checked before ActiveVFO is updated.
			Send(vfo == "A" ? "FR0;FT0;" : "FR1;FT1;");
			if (ActiveVFO != vfo)
				ClearRit();
			ActiveVFO = vfo;
		}

		public override void SetSplitMode(bool splitStatus)
		{
			// Split on gives FT1 with A active and FT0 with B active; split off gives the reverse.
			Send((splitStatus != (ActiveVFO == "A")) ? "FT0;" : "FT1;");
		}

		public override void SetTXStatus(bool txStatus)
		{
			// TX1 is used when split with A active or not split with B active, and TX0 otherwise.
			// Turning TX off always sends RX.
			string sendStatus = (IsSplitMode != (ActiveVFO == "A")) ? "TX0;" : "TX1;";
			Send(txStatus ? sendStatus : "RX;");
		}

		public override void ClearRit()
		{
			RitOffSet = 0;
			Send("RC;");
		}

		public override void SetRitStatus(bool ritStatus)
		{
			RitStatus = ritStatus;
			Send(ritStatus ? "RT1;" : "RT0;");
		}

		public override void SetRit(int offsetChange)
		{
			// The offset is tracked locally and sent as a relative step: -30 becomes RD00030; and
			// 50 becomes RU00050;.
			RitOffSet += offsetChange;
			if (!RitStatus)
				SetRitStatus(true);
			Send(offsetChange < 0 ? $"RD{-offsetChange:00000};" : $"RU{offsetChange:00000};");
		}

		public override bool HasDVK()
		{
			return true;
		}

		public override void PlayVoiceMessage(int msgID)
		{
			// Only slots 1 to 3 are sent, but the playing flag is set for any msgID.
			if (msgID > 0 && msgID < 4)
				Send($"PB{msgID};");
			MessageIsPlaying = true;
		}

		public override void StopPlayingMessage()
		{
			MessageIsPlaying = false;
			Send("PB0;");
		}

		public override bool HasDVKrecording(int msgID)
		{
			return msgID > 0 && msgID < 4;
		}

		public override void RecordVoiceMessage(int msgID)
		{
			// An out-of-range slot leaves recordingMsgID unchanged and sends nothing.
			if (msgID > 0 && msgID < 4)
			{
				recordingMsgID = msgID;
				Send($"LM{msgID};");
			}
		}

		public override void StopRecordingMessage()
		{
			recordingMsgID = 0;
			Send("LM0;");
		}

		public override void SendCustomCommand(string chars)
		{
			Send(chars);
		}

		private void Send(string command)
		{
			if (_comPort.IsOpen && command != string.Empty)
				_comPort.Write(command);
		}
	}
}
