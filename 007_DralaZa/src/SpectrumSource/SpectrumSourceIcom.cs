/*
 * Turns segmented spectrum-scan messages from a CAT-controlled transceiver into byte rows for a
 * display callback, and steers the radio's scope to the requested frequency window. Open reads
 * per-VFO settings, subscribes to the radio's frame event and sizes the buffer by model. Start
 * stores the callback and sends the scope setup commands. SpectrumRequest records the window and
 * sends span or edge commands. ReceivedSpectrumMessage then reassembles each sweep and resamples
 * it onto that window, but emits nothing until SpectrumRequest has stored a nonzero low, high and
 * VFO frequency, and nothing after Stop.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

namespace DralaZa.SpectrumSource
{
	/// <summary>
	/// Summary description for SpectrumSourceIcom.
	/// </summary>
	public class SpectrumSourceIcom : ISpectrumSource, IDisposable
	{
		/// <summary>
		/// Chosen in Open: Centered keeps a span around the marker, Fixed sets absolute edges, and
		/// None makes Start send no mode command and SpectrumRequest send no span or edge command.
		/// </summary>
		private enum SpectrumDisplayType
		{
			Centered,
			Fixed,
			None
		} ;

		private DralaZa.CATTRX.CAT_ICOM_v20 _radio = null;
		private SpectrumDisplayType _displayType = SpectrumDisplayType.None;
		private bool _running = false;
		private bool _opened = false;

		// Other data
		private long low_Hz = 0;
		private long hi_Hz = 0;
		private long vfo_Hz = 0;
		private byte edgeset = 0;
		/// <summary>
		/// Receiver byte put into every command; it is readonly and the constructor does not set
		/// it, so it stays 0 whatever vfo number Open receives.
		/// </summary>
		private readonly byte vfo = 0;
		private bool ChangeBandwidthWithBandmap = false;
		private int FixedModeFixedBandwidth_kHz = 0;
		private bool AutoRefLevel = false;

		/// <summary>
		/// Raw sweep built from segments 2..Messages of one frame; its size is (Messages - 2) *
		/// MessageSize + TailMessageSize, e.g. 13 * 50 + 39 = 689 or 9 * 50 + 25 = 475.
		/// </summary>
		private byte[] SpectrumArray = null;
		private int SpectrumArraySize = 0;
		private int MessageSize = 0;
		private int TailMessageSize = 0;
		private int Messages = 0;
		/// <summary>
		/// Largest raw sample value; samples are scaled by 255 / MaxValue, so 100 with MaxValue 200
		/// becomes (int)(127.5 + 0.5) = 128.
		/// </summary>
		private int MaxValue = 0;
		private double RefLevel = 0.0;
		private int MaxRef = 0;
		private int MinRef = 0;

		/// <summary>
		/// Frame assembly state: framevalid marks that segment 1 was accepted, and previoussegment
		/// is the last segment number copied, so each later segment must be exactly one higher.
		/// </summary>
		private bool framevalid = false;
		private double lowerfreq_Hz = 0.0;
		private double upperfreq_Hz = 0.0;
		private double centerfreq_Hz = 0.0;
		private double halfspanfreq_Hz = 0.0;
		private int previoussegment = 0;

		/// <summary>
		/// Last span sent to the radio, compared before resending; in Centered mode it holds the
		/// half-span in kHz, in Fixed mode the full edge-to-edge width in kHz.
		/// </summary>
		private long currentHalfIcomSpan_kHz = 0;
		/// <summary>
		/// VFO in 100 kHz steps at the last Fixed-mode request; moving into another 100 kHz block
		/// forces the edge commands to be resent.
		/// </summary>
		private long old_vfo_100kHz = 0;

		public SpectrumSourceIcom()
		{ }

		private event FFTByteSamplesAvailableDelegate FFTAvailable = null;

		public override string ToString()
		{
			return DeviceName;
		}

		private double _gainFactor = 0.0;
		public double GainFactor
		{
			get { return _gainFactor; }
			set { _gainFactor = value; }
		}

		private int _offsetDB = 0;
		public int OffsetDB
		{
			get { return _offsetDB; }
			set { _offsetDB = value; }
		}

		/// <summary>
		/// Setting keys end in the vfo number, which is used for nothing else here. The radio
		/// argument must be a CAT_ICOM_v20 or the cast throws InvalidCastException.
		/// </summary>
		public bool Open(Hashtable configInfo, CATCommon radio, int vfo)
		{
			ChangeBandwidthWithBandmap = GetValue(configInfo, vfo, "Spectrum_ICOM_ChangeBandwidth", true);

			bool CenteredMode = GetValue(configInfo, vfo, "Spectrum_ICOM_CenteredMode", false);
			// Centered wins: Fixed is only taken when Centered is off, so enabling both yields
			// Centered.
			bool FixedMode = !CenteredMode && GetValue(configInfo, vfo, "Spectrum_ICOM_FixedMode", false);
			edgeset = (byte)GetValue(configInfo, vfo, "Spectrum_ICOM_Edgeset", 4);
			FixedModeFixedBandwidth_kHz = GetValue(configInfo, vfo, "Spectrum_ICOM_Bandwidth", 25);
			AutoRefLevel = GetValue(configInfo, vfo, "Spectrum_ICOM_AutoRefLevel", false);

			if (CenteredMode)
			{
				_displayType = SpectrumDisplayType.Centered;
			}
			else if (FixedMode)
			{
				_displayType = SpectrumDisplayType.Fixed;
			}
			else
			{
				_displayType = SpectrumDisplayType.None;
			}

			_radio = (DralaZa.CATTRX.CAT_ICOM_v20)radio;
			_radio.SpectrumByteFrameReceived += new CATCommon.SpectrumByteFrameRec(ReceivedSpectrumMessage);

			// These Contains checks only match when a derived class overrides DeviceName with a
			// name holding one of these model strings; the base name matches none of them.
			if (DeviceName.Contains("7610") || DeviceName.Contains("7850") || DeviceName.Contains("7851") || DeviceName.Contains("7760"))
			{
				SpectrumArraySize = 689;
				MaxValue = 200;
				MessageSize = 50;
				TailMessageSize = 39;
				Messages = 15;
			}
			else
			{
				SpectrumArraySize = 475;
				MaxValue = 160;
				MessageSize = 50;
				TailMessageSize = 25;
				Messages = 11;
			}

			if (DeviceName.Contains("7610") || DeviceName.Contains("7760"))
			{
				// 7610 reference level supposedly supports more range (-30 to +10), but don't know exact min/max values
				MinRef = -30;
				MaxRef = 10;
			}
			else
			{
				MinRef = -20;
				MaxRef = 20;
			}

			// Allocated on each Open, which also resets the reference level to 0.
			SpectrumArray = new byte[SpectrumArraySize];
			RefLevel = 0.0;

			_opened = true;
			return true;
		}

		/// <summary>
		/// Restarts if already running, then sends the mode command, the model-specific command and
		/// the output commands in this order; it returns true without checking any reply.
		/// </summary>
		public bool Start(FFTByteSamplesAvailableDelegate callback)
		{
			if (_running) Stop();
			FFTAvailable = callback;
			_running = true;

			// Start Spectrum and Wave Output
			if (_displayType == SpectrumDisplayType.Centered)
			{
				_radio.SendSpectrumCommand(new byte[] { 0x27, 0x14, vfo, 0x00 });
			}
			else if (_displayType == SpectrumDisplayType.Fixed)
			{
				_radio.SendSpectrumCommand(new byte[] { 0x27, 0x14, vfo, 0x03 });
			}

			if (DeviceName.Contains("7610") || DeviceName.Contains("7760"))
			{
				_radio.SendSpectrumCommand(new byte[] { 0x27, 0x1F, vfo, 0x02 });
			}

			_radio.SendSpectrumCommand(new byte[] { 0x27, 0x1D, vfo, 0x00 });
			_radio.SendSpectrumCommand(new byte[] { 0x27, 0x10, 0x01 });
			_radio.SendSpectrumCommand(new byte[] { 0x27, 0x11, 0x01 });

			return true;
		}

		/// <summary>
		/// Clearing _running makes the frame handler drop later messages, so the nulled callback is
		/// not invoked from there.
		/// </summary>
		public void Stop()
		{
			_radio.SendSpectrumCommand(new byte[] { 0x27, 0x11, 0x00 });
			FFTAvailable = null;
			_running = false;
		}

		public void Close()
		{
			// Unsubscribing with a new delegate instance works because delegates compare equal by
			// target and method.
			_radio.SpectrumByteFrameReceived -= new CATCommon.SpectrumByteFrameRec(ReceivedSpectrumMessage);
			_opened = false;
		}

		/// <summary>
		/// Segment 1 carries the frequency header, segments 2..Messages carry samples, and the last
		/// segment triggers scaling, optional reference adjustment and the callback. An
		/// out-of-order segment, a wrongly sized one or a mismatched total discards the frame in
		/// progress.
		/// </summary>
		private unsafe void ReceivedSpectrumMessage(int radionr, byte[] _civMessage)
		{
			if (!_running) return;
			if (low_Hz == 0 || hi_Hz == 0 || vfo_Hz == 0) return;

			try
			{
				// Bytes 7 and 8 hold the segment number and segment total in BCD, e.g. 0x11 reads
				// as 11; a total other than Messages means a different layout and the message is
				// ignored.
				int messageCount = ByteBCDtoInt(_civMessage[7]);
				int messagesExpected = ByteBCDtoInt(_civMessage[8]);
				if (messageCount == 1 && messagesExpected == Messages)
				{
					// Byte 20 must be 0 for the header to be accepted; otherwise no segments are
					// taken until the next segment 1.
					framevalid = (_civMessage[20] == 0);
					if (framevalid)
					{
						// Byte 9 selects the header layout: 0 gives a 5-byte BCD center and a
						// 6-byte BCD half-span, anything else gives 5-byte BCD lower and upper
						// edges; both paths fill all four frequency fields.
						if (_civMessage[9] == 0)
						{
							centerfreq_Hz = ByteBCDtoLong(_civMessage, 10, 5);
							halfspanfreq_Hz = ByteBCDtoLong(_civMessage, 15, 6);
							lowerfreq_Hz = centerfreq_Hz - halfspanfreq_Hz;
							upperfreq_Hz = centerfreq_Hz + halfspanfreq_Hz;
							// previoussegment becomes 1 only for positive frequencies, so a header
							// that failed to parse (ByteBCDtoLong returns -1) blocks the following
							// segments.
							previoussegment = (centerfreq_Hz > 0 && halfspanfreq_Hz > 0) ? 1 : 0;
						}
						else
						{
							lowerfreq_Hz = ByteBCDtoLong(_civMessage, 10, 5);
							upperfreq_Hz = ByteBCDtoLong(_civMessage, 15, 5);
							halfspanfreq_Hz = (upperfreq_Hz - lowerfreq_Hz) / 2.0;
							centerfreq_Hz = (upperfreq_Hz + lowerfreq_Hz) / 2.0;
							previoussegment = (lowerfreq_Hz > 0 && upperfreq_Hz > 0) ? 1 : 0;
						}

					}
					else
					{
						previoussegment = 0;
					}

				}
				else if (framevalid && messagesExpected == Messages)
				{
					// The copy takes bytes 9 through Length - 2, leaving out the final byte.
					int datalength = _civMessage.Length - 10;

					if (messageCount == previoussegment + 1)
					{
						if (datalength == TailMessageSize || datalength == MessageSize)
						{
							previoussegment = previoussegment + 1;

							// Segment n lands at offset (n - 2) * 50, e.g. segment 3 at 50; the
							// tail segment fills the last TailMessageSize bytes.
							Array.Copy(_civMessage, 9, SpectrumArray, (messageCount - 2) * MessageSize, datalength);

							if (messageCount == messagesExpected)
							{
								// Pixels per Hz over the radio's full span, e.g. 475 / 50000 =
								// 0.0095 for a 25 kHz half-span; a 20 kHz requested window then
								// yields (int)(190 + 0.5) = 190 output bytes.
								double HzToPixelScaling = SpectrumArraySize / (2.0 * halfspanfreq_Hz);

								int outputLength = (int)(((hi_Hz - low_Hz) * HzToPixelScaling) + 0.5);
								byte[] dataFormat = new byte[outputLength];

								// Rounded position of low_Hz in the sweep; when the window starts
								// below the radio's lower edge the output is shifted right
								// instead, and output bytes with no sample stay 0.
								double ArrayStart =((low_Hz - lowerfreq_Hz) * HzToPixelScaling) + 0.5;
								int startIndex, start;
								if (ArrayStart < 0)
								{
									startIndex = (int)-ArrayStart;
									start = 0;
								}
								else
								{
									startIndex = 0;
									start = (int)(ArrayStart);
								}
								for (int s = start, t = startIndex; s < SpectrumArraySize && t < outputLength; ++s, ++t)
									dataFormat[t] = (byte)(((255.0 * SpectrumArray[s]) / MaxValue) + 0.5);

								// Steers the share of zero samples from start onward into 0.4..0.6
								// by moving the level 0.5 per sweep, clamped to MinRef..MaxRef; a
								// command is sent only when the clamped level differs.
								if (AutoRefLevel)
								{
									double newRefLevel = RefLevel;
									int countZeroes = 0;
									for (int s = start; s < SpectrumArraySize; ++s)
										countZeroes += SpectrumArray[s] == 0 ? 1 : 0;
									double ratioZeroes = (double)countZeroes / (double)(SpectrumArraySize - start);
									if (ratioZeroes > 0.6)
										newRefLevel = RefLevel + 0.5;
									else if (ratioZeroes < 0.4)
										newRefLevel = RefLevel - 0.5;
									newRefLevel = newRefLevel > MaxRef ? MaxRef : (newRefLevel < MinRef ? MinRef : newRefLevel);
									if (RefLevel != newRefLevel)
									{
										// Encodes the magnitude times 100 as two BCD bytes plus a
										// sign byte, e.g. -2.5 gives 250, so 0x02, 0x50 and sign
										// 1.
										int newSign = newRefLevel < 0 ? 1 : 0;
										int newLevel = ((int)((newRefLevel < 0 ? -newRefLevel : newRefLevel) * 100.0));
										byte newMS = IntToByteBCD(newLevel / 100);
										byte newLS = IntToByteBCD(newLevel % 100);
										RefLevel = newRefLevel;
										_radio.SendSpectrumCommand(new byte[] { 0x27, 0x19, vfo, newMS, newLS, (byte)newSign });
									}
								}

								// fixed pins the array so the callback can read it through a
								// pointer; a zero-length window is not passed on.
								if (dataFormat.Length > 0)
									fixed (byte* DF = &dataFormat[0])
										FFTAvailable(this, DF, 0, outputLength, low_Hz, hi_Hz, false);

								// Resetting here makes the next sweep start again from segment 1.
								framevalid = false;
								previoussegment = 0;
							}
						}
						else
						{
							framevalid = false;
							previoussegment = 0;
						}
					}
					else
					{
						framevalid = false;
						previoussegment = 0;
					}

				}
			}
			catch
			{
				// Any exception, such as a message too short for the indexed header bytes,
				// discards the frame in progress.
				framevalid = false;
				previoussegment = 0;
			}
		}

		private int _ifFreq_Hz = 0;
		public int IFfreq_Hz
		{
			get { return _ifFreq_Hz; }
			set { _ifFreq_Hz = value; }
		}

		private int _ifOffset_Hz = 0;
		public int IFoffset_Hz
		{
			get { return _ifOffset_Hz; }
			set { _ifOffset_Hz = value; }
		}

		/// <summary>
		/// Returns false when not running or when any frequency is zero, otherwise true without
		/// checking the radio; commands go out only when span or edges differ from the last ones
		/// sent.
		/// </summary>
		public bool SpectrumRequest(long requestLow_Hz, long requestHi_Hz, long requestVfo_Hz, int if_Hz, int bins)
		{
			if (!_running) return false;

			// arguments: lo_Hz - lowest display frequency
			//				   hi_Hz - highest display frequency
			//				   vfo_Hz - location of marker
			// Display type:	0 - centered
			//					1 - fixed

			// Send messages to IC-7xxx to determine spectrum display.

			if (requestLow_Hz == 0.0 || requestHi_Hz == 0.0 || requestVfo_Hz == 0.0)
				return false;

			low_Hz = requestLow_Hz;
			hi_Hz = requestHi_Hz;
			vfo_Hz = requestVfo_Hz;

			// Full width a span centered on the marker needs to reach both edges, e.g. low
			// 14,000,000, high 14,030,000 and VFO 14,010,000 give 2 * 20000 = 40000.
			long desiredBandWidth_Hz = 2 * Math.Max(vfo_Hz - low_Hz,
									hi_Hz - vfo_Hz);

			if (_displayType == SpectrumDisplayType.Centered)
			{

				int newSpan_Hz = 0;
				// Define display bandwidth:
				int[] defaultSpans = new int[] { 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000 };
				// Picks the smallest half-span whose double exceeds the desired width: 40000 first
				// fits 2 * 25000, so 25000. Widths of 1,000,000 Hz or more match none, leaving 0,
				// so nothing is sent.
				for (int k = 0; k < defaultSpans.Length; ++k)
					if (desiredBandWidth_Hz < 2 * defaultSpans[k])
					{
						newSpan_Hz = defaultSpans[k];
						break;
					}

				if (newSpan_Hz / 1000 != currentHalfIcomSpan_kHz && newSpan_Hz != 0)
				{
					// Five BCD bytes, lowest digits first, e.g. 25000 becomes 00 50 02 00 00.
					byte[] freqarr = LongToByteBCD(newSpan_Hz, 5);
					byte[] messagearr = new byte[] { 0x27, 0x15, vfo, freqarr[0], freqarr[1], freqarr[2], freqarr[3], freqarr[4] };
					_radio.SendSpectrumCommand(messagearr);
				}
				currentHalfIcomSpan_kHz = newSpan_Hz / 1000;

			}
			else if (_displayType == SpectrumDisplayType.Fixed)
			{

				long minFixedSpan_Hz = low_Hz;
				long maxFixedSpan_Hz = hi_Hz;

				int[] bandEdges = new int[] {
						0,
						1800,   3500,    5300,    7000,    10100,   14000,
						18068,  21000,   24890, 28000,  50000,   70000,
						144000, 222000, 430000, 902000, 1240000, 2300000,
						5650000,10000000
				};

				// The first edge in kHz above the VFO anchors the lower edge at the previous
				// entry, e.g. 14010 kHz gives 14,000,000 Hz. A VFO at or above the last entry
				// leaves low_Hz and hi_Hz as the edges.
				for (int i = 0; i < bandEdges.Length; ++i)
				{
					if (vfo_Hz / 1000 < bandEdges[i])
					{
						minFixedSpan_Hz = bandEdges[i - 1] * 1000L;
						if (ChangeBandwidthWithBandmap)
						{
							maxFixedSpan_Hz = minFixedSpan_Hz + (hi_Hz - low_Hz);
							break;
						}
						else
						{
							maxFixedSpan_Hz = minFixedSpan_Hz + FixedModeFixedBandwidth_kHz * 1000;
							break;
						}
					}
				}

				int[] edgeArray;
				if (DeviceName.Contains("IC-905"))
				{
					edgeArray = new int[] {
									       0, // first entry, don't edit it
									       148000, 450000, 1300000, 2450000, 5925000, 10600000 // last entry, don't edit it
						};
				}
				else if (DeviceName.Contains("IC-9700"))
				{
					edgeArray = new int[] {
									       0, // first entry, don't edit it
									       148000, 450000, 1310000
						};
				}
				else
				{
					edgeArray = new int[] {
									       0,
									       1600,   2000,   6000,   8000,   11000,  15000,
									       20000,  22000,  26000,  30000,  45000,  60000,
									       74800, 108000, 137000, 400000, 480000
						};
				}

				// Set transceiver to respond in Fixed spectrum mode
				int edge_Index = 0; // first entry, don't edit it
				long vfo_kHz = vfo_Hz / 1000;
				// edge_Index is the index of the first entry above the VFO, e.g. 14010 kHz gives 6
				// (15000) in the default table; above the last entry it stays 0.
				for (int i = 0; i < edgeArray.Length; ++i)
				{
					if (vfo_kHz < edgeArray[i])
					{
						edge_Index = i;
						break;
					}
				}

				long newSpan_kHz = (maxFixedSpan_Hz - minFixedSpan_Hz) / 1000;
				long vfo_100kHz = vfo_kHz / 100;

				// Small tuning steps within one 100 kHz block at an unchanged width send nothing.
				if (newSpan_kHz != currentHalfIcomSpan_kHz || vfo_100kHz != old_vfo_100kHz)
				{
					// The edgeset byte is sent first, then the edge command carrying edge_Index,
					// edgeset and both edges as 5-byte BCD.
					_radio.SendSpectrumCommand(new byte[] { 0x27, 0x16, vfo, edgeset });
					byte edge_IndexBCD = IntToByteBCD(edge_Index);
					byte[] lo_HzBCD = LongToByteBCD(minFixedSpan_Hz, 5);
					byte[] hi_HzBCD = LongToByteBCD(maxFixedSpan_Hz, 5);
					byte[] requestBytes = new byte[] { 0x27, 0x1E, edge_IndexBCD, edgeset,
											   lo_HzBCD[0], lo_HzBCD[1], lo_HzBCD[2], lo_HzBCD[3], lo_HzBCD[4],
											   hi_HzBCD[0], hi_HzBCD[1], hi_HzBCD[2], hi_HzBCD[3], hi_HzBCD[4] };
					_radio.SendSpectrumCommand(requestBytes);
				}

				currentHalfIcomSpan_kHz = newSpan_kHz;
				old_vfo_100kHz = vfo_100kHz;
			}
			return true;
		}

		#region private functions
		/// <summary>
		/// Reads BCD stored lowest byte first by concatenating hex digits from the last byte back
		/// to start, e.g. 00 50 02 00 00 gives "0000025000" = 25000; a non-decimal nibble or a bad
		/// index yields -1.
		/// </summary>
		private long ByteBCDtoLong(byte[] bytes, int start, int length)
		{
			string result_str = string.Empty;
			try
			{
				for (int i = start + length - 1; i > start - 1; i--)
				{
					result_str = result_str + bytes[i].ToString("X2");
				}
				return long.Parse(result_str);
			}
			catch
			{
				return (long)-1;
			}
		}
		/// <summary>
		/// Decodes one BCD byte through its hex text, e.g. 0x47 gives 47; nibbles above 9 give -1.
		/// </summary>
		private int ByteBCDtoInt(byte bytes)
		{
			int result;
			if (!int.TryParse(bytes.ToString("X2"), out result))
				return -1;
			return result;
		}
		/// <summary>
		/// Formats num as 2 * length zero-padded digits and packs digit pairs from the end, so
		/// result[0] holds the two lowest digits, the layout ByteBCDtoLong reads.
		/// </summary>
		private byte[] LongToByteBCD(long num, int length)
		{
			byte[] result = new byte[length];
			string formatString = string.Empty;
			for (int i = 0; i < length; i++)
			{
				formatString = formatString + "00";
			}
			string numAsString = num.ToString(formatString);
			for (int i = 0; i < length; i++)
			{
				result[i] = byte.Parse(numAsString.Substring(2 * (length - 1 - i), 2), NumberStyles.AllowHexSpecifier);
			}
			return result;
		}
		/// <summary>
		/// Packs 0..99 into one BCD byte, e.g. 47 gives 0x47.
		/// </summary>
		private byte IntToByteBCD(int num)
		{
			return (byte)(((num / 10) << 4) + (num % 10));
		}
		/// <summary>
		/// Only the exact string "true" counts as true, so a stored "True" gives false.
		/// </summary>
		private bool GetValue(Hashtable configInfo, int vfo, string key, bool defval)
		{
			string fullkey = key + vfo.ToString();
			if (configInfo.ContainsKey(fullkey))
				return (string)configInfo[fullkey] == "true";
			return defval;
		}
		/// <summary>
		/// Falls back to defval when the key is missing or its value does not parse as an int.
		/// </summary>
		private int GetValue(Hashtable configInfo, int vfo, string key, int defval)
		{
			string fullkey = key + vfo.ToString();
			int value;
			if (configInfo.ContainsKey(fullkey) && int.TryParse((string)configInfo[fullkey], out value))
				return value;
			return defval;
		}
		#endregion

		#region public members
		public bool IsOpened
		{
			get { return _opened; }
		}
		public bool IsStarted
		{
			get { return _running; }
		}
		/// <summary>
		/// Virtual so a derived class can return a model name; every model check in this class
		/// tests this string.
		/// </summary>
		public virtual string DeviceName
		{
			get { return "ICOM CI-V"; }
		}
		public int FFTBandwidth_Hz { get; }

		public int FFTCenterFrequency_Hz { get; }

		public int FFTBufferLength { get; set; }

		public long VFO_Hz
		{
			get
			{
				return vfo_Hz;
			}
			set
			{
				vfo_Hz = value;
			}
		}

		public bool ListensIF { get; set; } = false;

		/// <summary>
		/// Shows the configuration form modally; this instance reads configuration only in Open.
		/// </summary>
		public void Setup(Hashtable radioConfig, CATCommon radio, int vfo)
		{
			FrmSpectrumSourceICOMConfig frmConfig = new FrmSpectrumSourceICOMConfig(radioConfig, radio, vfo);
			frmConfig.ShowDialog();
		}

		public void ShowSettingGUI(IWin32Window parent)
		{
        }
		public void HideSettingGUI()
        {
        }
        public void Dispose()
		{}
		#endregion
	}
}
