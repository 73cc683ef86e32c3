/*
 * Drives an ELAD FDM-DUO over a serial port with semicolon-terminated text commands. Bytes from
 * the port's DataReceivedEvent collect in rxBuffer. ReceiveData cuts out each complete command,
 * and Process_rx_buffer raises it as an event and updates the shared CATCommon state: frequencies,
 * mode, VFO, split, RIT and TX. Setters send a command and usually update the cached state at once
 * instead of waiting for a reply. Initialization must run before any Send, because Send uses
 * _comPort.
 */
using System;

namespace DralaZa.CATTRX
{
	public class CAT_ELAD : CATCommon
	{
		public static string RadioID = "ELAD FDM-DUO";
		public static bool IsRadioClass = true;

		/// <summary>
		/// rxBufferOffset counts the unparsed characters at the front of rxBuffer; every slot after
		/// them is '\0', so a ';' search over the whole array finds only real terminators.
		/// </summary>
		private int rxBufferOffset = 0;
		private char[] rxBuffer = new char[5000];

		public CAT_ELAD() {}

		public CAT_ELAD(COMPort comPort)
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
				// Each pass removes the first complete command from the front, so the search
				// starts at index 0 again; a trailing partial command waits for the next chunk.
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
				// The remainder moves into a fresh zeroed buffer: 16 buffered chars
				// "FA00014025000;IF" with ';' at 13 keep "IF", and the offset drops to 2.
				Array.Copy(rxBuffer, cmdEnd + 1, newBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
				rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
				rxBuffer = newBuffer;
				if (rxBufferOffset < 0)
					rxBufferOffset = 0;
				// The raw command, ';' included, is raised before parsing, so subscribers also see
				// replies this class ignores.
				RaiseCommandEvent(new string(cmd));
				string commandString = new string(cmd).Replace(";", "");
				// Bare echoes such as "FA" carry no data and are too short.
				if (commandString.Length < 3)
					return;
				switch (commandString.Substring(0, 2))
				{
					case "IF":
						// The IF reply is read by fixed positions: 23 RIT, 28 TX, 29 mode digit,
						// 30 active VFO, 32 split.
						if (commandString.Length < 37)
							return;
						else
						{
							string tempMode;
							switch (commandString.Substring(29, 1))
							{
								case "1":
									tempMode = "LSB";
									break;
								case "2":
									tempMode = "USB";
									break;
								case "3":
									tempMode = "CW";
									break;
								case "4":
									tempMode = "FM";
									break;
								case "5":
									tempMode = "AM";
									break;
								case "6":
									tempMode = "RTTY";
									break;
								case "7":
									tempMode = "CWR";
									break;
								default:
									tempMode = string.Empty;
									break;
							}
							// An unknown mode digit leaves both cached modes unchanged; a known
							// one is copied to both VFOs.
							if (tempMode != string.Empty)
								VFOAMode = VFOBMode = tempMode;
							ActiveVFO = (commandString.Substring(30, 1) == "0") ? "A" : "B";
							IsSplitMode = commandString.Substring(32, 1) == "1";
							RitStatus = commandString.Substring(23, 1) == "1";
							TXStatus = commandString.Substring(28, 1) == "1";
						}
						break;
					case "FA":
						// The frequency arrives in Hz and is cached in kHz, so FA00014025000 gives
						// 14025.
						if (double.TryParse(commandString.Substring(2), out double _fA))
							VFOAFrequency = _fA / 1000;
						break;
					case "FB":
						if (double.TryParse(commandString.Substring(2), out double _fB))
							VFOBFrequency = _fB / 1000;
						break;
					case "RV":
						// RitStatus is whatever the last IF reply set; while RIT is off the offset
						// is forced to 0.
						if (RitStatus && int.TryParse(commandString.Substring(2), out int tempRit))
							RitOffSet = tempRit;
						else
							RitOffSet = 0;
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
			// Mode has no separate query here and comes back inside the IF reply.
			Send("IF;");
		}

		public override void RequestRitStatus()
		{
			Send("RV;");
		}

		public override void SetVFOAFrequency(double frequency)
		{
			// kHz is scaled to Hz and zero-padded to 11 digits, so 14025 becomes FA00014025000;.
			Send($"FA{1000 * frequency:00000000000};");
			VFOAFrequency = frequency;
		}

		public override void SetVFOBFrequency(double frequency)
		{
			Send($"FB{1000 * frequency:00000000000};");
			VFOBFrequency = frequency;
		}

		public override bool HasReverseCW()
		{
			return true;
		}

		public override void SetVFOAMode(string mode)
		{
			// The cached mode is set even for names the switch does not map; those names send
			// nothing because Send drops empty strings.
			VFOAMode = mode;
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
		}

		public override void SetSplitMode(bool splitStatus)
		{
			// Split on gives FT1 with A active and FT0 with B active; split off gives the reverse,
			// so the FT digit differs from the FR digit of SelectVFO only while split.
			Send((splitStatus == (ActiveVFO == "A")) ? "FT1;" : "FT0;");
		}

		public override void ClearRit()
		{
			RitOffSet = 0;
			Send("RC;");
		}

		public override void SetTXStatus(bool txStatus)
		{
			Send(txStatus ? "TX1;" : "RX;");
		}

		public override void SetRitStatus(bool ritStatus)
		{
			RitStatus = ritStatus;
			Send(ritStatus ? "RT1;" : "RT0;");
		}

		public override void SetRit(int offsetChange)
		{
			// With RIT off, the step starts from zero and not from a stale offset.
			if (!RitStatus)
				RitOffSet = 0;
			SetRitAbsolute(RitOffSet + offsetChange);
		}

		public override void SetRitAbsolute(int absRit)
		{
			// The offset is clamped to ±50000 and sent with a sign and six digits, so -120 becomes
			// RV-000120;. RIT is switched on afterwards if it was off.
			absRit = Math.Max(absRit, -50000);
			absRit = Math.Min(absRit, 50000);
			RitOffSet = absRit;
			string commandString = $"RV{absRit:+000000;-000000};";
			Send(commandString);
			if (!RitStatus)
				SetRitStatus(true);
		}

		public override bool hasRitAbsolute()
		{
			return true;
		}

		public override void SendCustomCommand(string commandString)
		{
			Send(commandString);
		}

		private void Send(string commandString)
		{
			if (_comPort.IsOpen && commandString != string.Empty)
				_comPort.Write(commandString);
		}
	}
}
