/*
 * Drives a radio over a serial port with semicolon-terminated text commands, most of them prefixed
 * with ZZ. Several setters update the inherited state properties right away and then write a
 * command through Send, which does nothing while the port is closed or the command is empty.
 * Replies arrive in ReceiveData, which collects them in a fixed 5000-char buffer and passes each
 * complete command to Process_rx_buffer. Process_rx_buffer raises the command event and parses
 * known replies back into the same properties. Initialization must attach a port before any
 * command is sent.
 */
using System;

namespace DralaZa.CATTRX
{
	public class CAT_FLEXRADIO : CATCommon
	{
		private char[] rxBuffer = new char[5000];

		private int rxBufferOffset = 0;

		public static string RadioID = "FlexRadio";
		public static bool IsRadioClass = true;

		public CAT_FLEXRADIO()
		{
		}

		public CAT_FLEXRADIO(COMPort comPort)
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

		public override void ReceiveData(byte[] rxData)
		{
			try
			{
				Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
				rxBufferOffset += rxData.Length;
				// Process_rx_buffer removes the command from the front of the buffer, so each pass
				// searches again from index 0. The loop ends once no ';' remains, and any trailing
				// partial command waits for the next chunk.
				for (int num = Array.IndexOf(rxBuffer, ';'); num >= 0; num = Array.IndexOf(rxBuffer, ';'))
				{
					Process_rx_buffer(0, num);
				}
			}
			catch
			{
				// Any failure drops all buffered text, including a chunk that would run past the
				// 5000 chars, where Array.Copy throws.
				rxBuffer = new char[5000];
				rxBufferOffset = 0;
			}
		}

		/// <summary>
		/// Example: with buffer "ZZFA00014074000;ZZT", offset 19 and cmdEnd 15, the 16-char command
		/// is split off, "ZZT" moves to the front of a new buffer and the offset drops to 3. The FA
		/// case then parses 14074000 and stores 14074.0.
		/// </summary>
		private void Process_rx_buffer(int cmdPos, int cmdEnd)
		{
			try
			{
				char[] array = new char[cmdEnd - cmdPos + 1];
				Array.Copy(rxBuffer, cmdPos, array, 0, cmdEnd - cmdPos + 1);
				char[] array2 = new char[5000];
				Array.Copy(rxBuffer, cmdEnd + 1, array2, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));
				rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
				rxBuffer = array2;
				if (rxBufferOffset < 0)
				{
					rxBufferOffset = 0;
				}
				// Listeners get the raw command, semicolon included, before parsing, and also for
				// replies that the switch ignores.
				RaiseCommandEvent(new string(array));
				string text = new string(array).Replace(";", "");
				// Five or more chars leave at least one char for Substring(4) after the prefix and
				// the two-letter code.
				if (text.Length < 5 || !text.StartsWith("ZZ"))
				{
					return;
				}
				double result;
				switch (text.Substring(2, 2))
				{
				case "FA":
					if (double.TryParse(text.Substring(4), out result))
					{
						VFOAFrequency = result / 1000.0;
					}
					break;
				case "FB":
					if (double.TryParse(text.Substring(4), out result))
					{
						VFOBFrequency = result / 1000.0;
					}
					break;
				case "MD":
				{
					// Unlisted mode codes leave modeA empty, so the stored mode stays unchanged.
					string modeA = "";
					switch (text.Substring(4))
					{
					case "00":
						modeA = "LSB";
						break;
					case "01":
						modeA = "USB";
						break;
					case "03":
						modeA = "CWR";
						break;
					case "04":
						modeA = "CW";
						break;
					case "05":
					case "12":
					case "11":
						modeA = "FM";
						break;
					case "06":
					case "10":
						modeA = "AM";
						break;
					}
					if (modeA != string.Empty)
					{
						VFOAMode = modeA;
					}
					break;
				}
				case "ME":
				{
					string modeB = "";
					// Same code table as MD. RTTY's code 30, which SetVFOBMode sends, is not in
					// it, so that reply leaves VFOBMode as set locally.
					switch (text.Substring(4))
					{
					case "00":
						modeB = "LSB";
						break;
					case "01":
						modeB = "USB";
						break;
					case "03":
						modeB = "CWR";
						break;
					case "04":
						modeB = "CW";
						break;
					case "05":
					case "12":
					case "11":
						modeB = "FM";
						break;
					case "06":
					case "10":
						modeB = "AM";
						break;
					}
					if (modeB != string.Empty)
					{
						VFOBMode = modeB;
					}
					break;
				}
				case "RG":
				{
					int ritOffSet = 0;
					// A signed reply parses directly: "-00120" gives -120. A failed parse or RIT
					// being off forces 0. RequestRitStatus asks for RG before RT, so this test
					// uses the RIT state from the previous RT reply.
					if (RitStatus && int.TryParse(text.Substring(4), out ritOffSet))
					{
						RitOffSet = ritOffSet;
					}
					else
					{
						RitOffSet = 0;
					}
					break;
				}
				case "RT":
					RitStatus = text.Substring(4) == "1" && ActiveVFO == "A";
					break;
				case "SW":
					IsSplitMode = text.Substring(4) == "1";
					break;
				case "TX":
					TXStatus = text.Substring(4) == "1";
					break;
				}
			}
			catch
			{
				rxBuffer = new char[5000];
				rxBufferOffset = 0;
			}
		}

		public override bool IsFlexRadio()
		{
			return true;
		}

		public override void SetFlexDAX(bool enable)
		{
			Send(enable ? "ZZDX1;" : "ZZDX0;");
		}

		public override void RequestVFOAFrequency()
		{
			Send("ZZFA;");
		}

		public override void RequestVFOBFrequency()
		{
			Send("ZZFB;");
		}

		public override void RequestVFOAMode()
		{
			Send("ZZMD;");
		}

		public override void RequestVFOBMode()
		{
			Send("ZZME;");
		}

		public override void RequestVFOSelection()
		{
			Send("ZZTX;");
		}

		public override void RequestRitStatus()
		{
			Send("ZZRG;ZZRT;");
		}

		public override void RequestSplitStatus()
		{
			Send("ZZSW;");
		}

		public override void SetVFOAFrequency(double frequency)
		{
			VFOAFrequency = frequency;
			// The value times 1000 is rounded and zero-padded to 11 digits, so 14074.0 becomes
			// "ZZFA00014074000;", the inverse of the FA parse. ZZRC, the command ClearRit sends,
			// follows it.
			Send(string.Format("ZZFA{0:00000000000};ZZRC;", frequency * 1000.0));
		}

		public override void SetVFOBFrequency(double frequency)
		{
			VFOBFrequency = frequency;
			Send(string.Format("ZZFB{0:00000000000};ZZRW+00000;", frequency * 1000.0));
		}

		public override bool HasReverseCW()
		{
			return true;
		}

		public override void SetVFOAMode(string mode)
		{
			VFOAMode = mode;
			// VFOAMode is stored first. An unlisted mode yields an empty command, which Send
			// drops, so the radio itself is left unchanged.
			string command = mode switch
			{
				"LSB" => "ZZMD00;", 
				"USB" => "ZZMD01;", 
				"CWR" => "ZZMD03;", 
				"CW" => "ZZMD04;", 
				"FM" => "ZZMD05;", 
				"AM" => "ZZMD06;", 
				"RTTY" => "ZZMD30;", 
				_ => "", 
			};
			Send(command);
		}

		public override void SetVFOBMode(string mode)
		{
			VFOBMode = mode;
			string command = mode switch
			{
				"LSB" => "ZZME00;", 
				"USB" => "ZZME01;", 
				"CWR" => "ZZME03;", 
				"CW" => "ZZME04;", 
				"FM" => "ZZME05;", 
				"AM" => "ZZME06;", 
				"RTTY" => "ZZME30;", 
				_ => "", 
			};
			Send(command);
		}

		public override bool HasDiversity()
		{
			return true;
		}

		public override void SetDiversityStatus(bool diversityStatus)
		{
			DiversityStatus = diversityStatus;
			Send(diversityStatus ? "ZZDE1;" : "ZZDE0;");
		}

		public override void SetSubVfoFocus(bool vfoKnobFocusIsB)
		{
			ActiveVFO = (vfoKnobFocusIsB ? "B" : "A");
			Send(vfoKnobFocusIsB ? "FR1;" : "FR0;");
		}

		public override void SetSubRxStatus(bool subRxStatus)
		{
			if (subRxStatus != SubRxStatus)
			{
				Send(subRxStatus ? "ZZLB000;ZZLF100;ZZMA0;ZZMB0;" : "ZZLB050;ZZLF050;ZZMA0;ZZMB1;");
			}
			SubRxStatus = subRxStatus;
		}

		public override void SelectVFO(string vfo)
		{
			ActiveVFO = vfo;
			// Any value other than "A" takes the VFO B path. That path first resends the stored
			// VFO B frequency, with ZZRW+00000, and only then switches.
			if (vfo == "A")
			{
				Send("FR0;ZZSW0;ZZRC;ZZLB050;ZZMA0;ZZMB1;");
				return;
			}
			SetVFOBFrequency(VFOBFrequency);
			Send("FR1;ZZSW1;ZZRW+00000;ZZLF050;ZZMA1;ZZMB0;");
		}

		public override void SetSplitMode(bool splitStatus)
		{
			if (splitStatus)
			{
				SetVFOBFrequency(VFOBFrequency);
			}
			Send(splitStatus ? "ZZSW1;" : "ZZSW0;");
		}

		public override void ClearRit()
		{
			// RIT commands are issued only while VFO A is active; on any other VFO this call does
			// nothing.
			if (ActiveVFO == "A")
			{
				RitOffSet = 0;
				Send("ZZRC;");
			}
		}

		public override void SetTXStatus(bool txStatus)
		{
			Send(txStatus ? "ZZTX1;" : "ZZTX0;");
		}

		public override void SetRitStatus(bool ritStatus)
		{
			if (ActiveVFO == "A")
			{
				Send(ritStatus ? "ZZRT1;" : "ZZRT0;");
			}
		}

		public override void SetRit(int offsetChange)
		{
			if (ActiveVFO == "A")
			{
				// With RIT off the offset restarts from 0. A stored 50 plus a change of 10 sends
				// 60 when RIT is on and 10 when it is off.
				if (!RitStatus)
				{
					RitOffSet = 0;
				}
				SetRitAbsolute(RitOffSet + offsetChange);
			}
		}

		public override void SetRitAbsolute(int rit)
		{
			if (ActiveVFO == "A")
			{
				// The value is clamped to five digits and written with an explicit sign: -120
				// gives "ZZRG-00120;" and 150000 gives "ZZRG+99999;".
				rit = Math.Max(rit, -99999);
				rit = Math.Min(rit, 99999);
				string command = $"ZZRG{rit:+00000;-00000};";
				RitOffSet = rit;
				// RitStatus changes only when an RT reply is parsed, so ZZRT1 precedes the offset
				// on every call until that reply arrives.
				if (!RitStatus)
				{
					SetRitStatus(ritStatus: true);
				}
				Send(command);
			}
		}

		public override bool hasRitAbsolute()
		{
			return true;
		}

		public override void SendCustomCommand(string chars)
		{
			Send(chars);
		}

		private void Send(string command)
		{
			if (_comPort.IsOpen && command != string.Empty)
			{
				_comPort.Write(command);
			}
		}
	}
}
