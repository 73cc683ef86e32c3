/*
 * Drives a Kenwood TS-480SAT with semicolon-terminated text commands through the same
 * buffer-and-split receive path: ReceiveData gathers port bytes, and Process_rx_buffer parses each
 * complete command into CATCommon state. The active VFO comes from FR replies, split, TX and RIT
 * from IF, and mode from MD. SetVFOAMode sends MD but leaves the cached mode for the reply to set.
 * RIT is cleared before retuning the active VFO or changing VFO. Voice slots 1 to 3 are played
 * with PB and recorded with LM.
 */
using System;

namespace DralaZa.CATTRX
{
	public class CAT_KENWOOD_TS480SAT_OLD : CATCommon
	{
		public static string RadioID = "Kenwood TS-480SAT Old";
		public static bool IsRadioClass = true;

		private int rxBufferOffset = 0;
		private char[] rxBuffer = new char[5000];

		public CAT_KENWOOD_TS480SAT_OLD() {}

		public CAT_KENWOOD_TS480SAT_OLD(COMPort comPort)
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
				// A chunk past the 5000-character capacity throws here, and the catch resets the
				// buffer and loses its contents.
				Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
				rxBufferOffset += rxData.Length;
				int cmdEnd = Array.IndexOf(rxBuffer, ';');
				// Commands are taken one at a time from the front until no ';' remains; a partial
				// command stays buffered.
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
				// This drops the command and its ';' from the count, so 16 chars with ';' at 13
				// leave 2.
				rxBufferOffset -= cmdEnd + 1;
				rxBuffer = newBuffer;
				if (rxBufferOffset < 0)
					rxBufferOffset = 0;
				RaiseCommandEvent(new string(cmd));
				string commandString = new string(cmd).Replace(";", "");
				if (commandString.Length < 3)
					return;
				switch (commandString.Substring(0, 2))
				{
					case "IF":
						if (commandString.Length < 37)
							return;
						else
						{
							// Unlike the TS-2000 parser, the IF reply does not set ActiveVFO here;
							// FR replies do.
							IsSplitMode = commandString.Substring(32, 1) == "1";
							RitStatus = commandString.Substring(23, 1) == "1";
							TXStatus = commandString.Substring(28, 1) == "1";
							// The offset is the five characters at 18 to 22, so the character at
							// 17 is not part of it; "00120" gives 120.
							if (RitStatus && int.TryParse(commandString.Substring(18, 5), out int _ritOffset))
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
					case "FR":
						// Only exactly FR0 means A; any other FR reply, such as FR1, means B.
						string _selVFO = (commandString == "FR0") ? "A" : "B";
						ActiveVFO = _selVFO;
						break;
					case "PB":
						// Only the first three characters are compared, so PB0 followed by more
						// digits still counts as stopped.
						MessageIsPlaying = commandString.Substring(0, 3) != "PB0";
						break;
					case "MD":
						string _mode;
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

		public override void RequestSplitStatus()
		{
			Send("IF;");
		}

		public override void SetVFOAFrequency(double _frequency)
		{
			// A nonzero RIT on VFO A is cleared before the new frequency is cached and sent.
			if (RitOffSet != 0 && ActiveVFO == "A")
				ClearRit();
			VFOAFrequency = _frequency;
			Send($"FA{1000 * _frequency:00000000000};");
		}

		public override void SetVFOBFrequency(double _frequency)
		{
			if (RitOffSet != 0 && ActiveVFO == "B")
				ClearRit();
			VFOBFrequency = _frequency;
			Send($"FB{1000 * _frequency:00000000000};");
		}

		public override bool HasReverseCW()
		{
			return true;
		}

		public override void SetVFOAMode(string mode)
		{
			// The cached mode is not updated here; VFOAMode changes only when an MD reply is
			// parsed.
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
			Send(vfo == "A" ? "FR0;" : "FR1;");
			// RIT is cleared only when it is nonzero and the VFO actually changes.
			if (RitOffSet != 0 && vfo != ActiveVFO)
				ClearRit();
			ActiveVFO = vfo;
		}

		public override void RequestVFOSelection()
		{
			Send("FR;");
		}

		public override void RequestDVKPlayerStatus()
		{
			Send("PB;");
		}

		public override void SetSplitMode(bool splitStatus)
		{
			// FR0 is sent first in both cases, so receive returns to VFO A before FT sets
			// transmit.
			Send(splitStatus ? "FR0;FT1;" : "FR0;FT0;");
		}

		public override void ClearRit()
		{
			RitOffSet = 0;
			Send("RC;");
		}

		public override void SetTXStatus(bool txStatus)
		{
			// CW and CWR key with TX0 and every other mode with TX1, judged on the cached mode of
			// the active VFO.
			string _currentMode = (ActiveVFO == "A") ? VFOAMode : VFOBMode;
			string _vfoStr;
			if (_currentMode == "CW" || _currentMode == "CWR")
				_vfoStr = "TX0;";
			else
				_vfoStr = "TX1;";
			Send(txStatus ? _vfoStr : "RX;");
		}

		public override void SetRitStatus(bool ritStatus)
		{
			RitStatus = ritStatus;
			Send(ritStatus ? "RT1;" : "RT0;");
		}

		public override void SetRit(int offsetChange)
		{
			// Switching RIT on also sends RC, so stepping starts from zero; RU or RD then carries
			// the step, so -30 gives RD00030;.
			if (!RitStatus)
			{
				SetRitStatus(true);
				ClearRit();
			}
			RitOffSet += offsetChange;
			Send(offsetChange < 0 ? $"RD{-offsetChange:00000};" : $"RU{offsetChange:00000};");
		}

		public override bool HasDVK()
		{
			return true;
		}

		public override void PlayVoiceMessage(int msgID)
		{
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
			if (msgID > 0 && msgID < 4)
			{
				recordingMsgID = msgID;
				// The slot and a trailing 2 are sent together, so slot 2 gives LM22;.
				Send($"LM{msgID}2;");
			}
		}

		public override void StopRecordingMessage()
		{
			// recordingMsgID is zeroed before formatting, so this always sends LM00;.
			recordingMsgID = 0;
			Send($"LM{recordingMsgID}0;");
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
