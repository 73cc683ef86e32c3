/*
 * Controls a transceiver over a serial port by exchanging binary frames, each made of a two-byte
 * start sign, destination and source addresses, a command byte, data and an end sign. The setter
 * and request methods build frames with the header from InitSigns and pass them to SendCommand.
 * SendCommand writes one command at a time and queues the rest, and each received frame releases
 * the next queued command. ReceiveData collects serial bytes and cuts out complete frames that are
 * addressed to the controller or broadcast to 0x00. process_rx_buffer decodes those frames into
 * the base class's VFO, mode, split, RIT, diversity and TX properties, with swappedVFO, useCIV and
 * the allow/ignore flags linking the sending and receiving sides.
 */
using System;
using System.IO.Ports;
using System.Collections;
using System.Collections.Generic;

namespace DralaZa.CATTRX {
	/// <summary>
	/// The public Has... capability flags are checked by the setters, so they must match the radio
	/// before commands are issued.
	/// </summary>
	public class CAT_ICOM_v20 : CATCommon {
		/// <summary>
		/// Source address in outgoing frames and destination expected in replies; a new value takes
		/// effect only at the next InitSigns call.
		/// </summary>
		public byte _controllerAddress = 0xE0;
		/// <summary>
		/// Radio's address; SetCustomCIVAddress replaces it and rebuilds the headers.
		/// </summary>
		public byte RadioAddress = 0x6E;
		/// <summary>
		/// Exclusive upper bound in Hz for received frequency reports; reports at or above it, or
		/// at zero or below (including the -1 parse failure), are ignored.
		/// </summary>
		public double MaxFrequency = 54000000;

		private readonly byte[] _civtxSign = { 0xFE, 0xFE };
		private readonly byte _endSign = 0xFD;
		/// <summary>
		/// Outgoing header: start sign, radio, controller. All three header arrays stay zero until
		/// InitSigns runs.
		/// </summary>
		private readonly byte[] _txSign = { 0x00, 0x00, 0x00, 0x00 };
		/// <summary>
		/// Header of replies addressed to this controller.
		/// </summary>
		private readonly byte[] _rxSign = { 0x00, 0x00, 0x00, 0x00 };
		/// <summary>
		/// Header of broadcast frames: destination 0x00, source radio.
		/// </summary>
		private readonly byte[] _rxSignCIV = { 0x00, 0x00, 0x00, 0x00 };
		/// <summary>
		/// Collects serial bytes until a full frame is present, with _rxBufferOffset as the write
		/// position. Any exception while appending or decoding replaces it with an empty buffer and
		/// drops partial data.
		/// </summary>
		private byte[] _rxBuffer = new byte[5000];
		private int _rxBufferOffset = 0;

		public bool HasVFOfocus = false;
		public bool HasDiversityMode = false;
		public bool Has2Receivers = false;
		public bool HasDVKPlayback = false;
		/// <summary>
		/// When true, several Request methods stop polling, and received frequency reports raise
		/// the auto-report event and mirror values in diversity.
		/// </summary>
		private bool useCIV = false;
		/// <summary>
		/// Command last written and awaiting a reply; null lets the next SendCommand write straight
		/// away.
		/// </summary>
		private byte[] activeCmd;
		private Queue<byte[]> cmdQueue = new Queue<byte[]>();
		/// <summary>
		/// Number of consecutive TX-off reports needed before a playing message counts as finished.
		/// </summary>
		private const int TXoffCountdown = 2;
		private int countTXoff = TXoffCountdown;
		/// <summary>
		/// Each flag is cleared once a report for its VFO is stored, which stops that poll while
		/// useCIV is on; a focus change sets all four again.
		/// </summary>
		private bool allowFreqAPoll = true;
		private bool allowFreqBPoll = true;
		private bool allowModeAPoll = true;
		private bool allowModeBPoll = true;
		/// <summary>
		/// Set after this class sends a frequency or VFO change, so the next 0x25 report, which may
		/// predate the change, is skipped; any 0x25 report clears it.
		/// </summary>
		private bool ignoreNextFreqPoll = false;
		private bool ignoreNextModePoll = false;
		/// <summary>
		/// Previous RIT state, used to notice RIT being switched off or its offset returning to
		/// zero.
		/// </summary>
		private bool lastRitStatus = false;
		private int lastRitOffset = 0;
		private bool lastFocusWasMain = true;
		/// <summary>
		/// True when VFO B is selected; it inverts the VFO byte in outgoing 0x25/0x26 frames and
		/// the A/B mapping of received reports.
		/// </summary>
		private bool swappedVFO = false;

		public CAT_ICOM_v20() {
		}

		/// <summary>
		/// Builds the three headers from the current addresses; every command copies _txSign bytes,
		/// so this must run after any address change.
		/// </summary>
		private void InitSigns() {
		  _txSign[0] = _civtxSign[0];
		  _txSign[1] = _civtxSign[1];
		  _txSign[2] = RadioAddress;
		  _txSign[3] = _controllerAddress;
		  _rxSign[0] = _civtxSign[0];
		  _rxSign[1] = _civtxSign[1];
		  _rxSign[2] = _controllerAddress;
		  _rxSign[3] = RadioAddress;
		  _rxSignCIV[0] = _civtxSign[0];
		  _rxSignCIV[1] = _civtxSign[1];
		  _rxSignCIV[2] = (byte)0x00;
		  _rxSignCIV[3] = RadioAddress;
		}

		/// <summary>
		/// Subscribes ReceiveData to the port, resets polling and focus state, then builds the
		/// headers; commands sent before this carry a zero header.
		/// </summary>
		public void Initialization(COMPort comPort) {
			// Passing trough params
			_comPort = comPort;
			_comPort.DataReceivedEvent += new COMPort.DataReceived(ReceiveData);

			allowFreqAPoll = true;
			allowFreqBPoll = true;
			allowModeAPoll = true;
			allowModeBPoll = true;
			MainVFOFocused = true;
			lastFocusWasMain = true;
			ignoreNextFreqPoll = false;
			ignoreNextModePoll = false;

		   InitSigns();
		}

		// COM port received data
		public override void ReceiveData(byte[] rxData) {
			try {
				// If the new bytes do not fit in the 5000-byte buffer, Array.Copy throws and the
				// catch below drops everything buffered.
				Array.Copy(rxData, 0, _rxBuffer, _rxBufferOffset, rxData.GetLength(0));
				_rxBufferOffset = _rxBufferOffset + rxData.GetLength(0);

				// The earliest frame is taken, whether it is addressed to this controller or is a
				// broadcast frame, whose destination is 0x00.
				int _cmdPos = ByteSearch(_rxBuffer, _rxSign);
				int _civPos = ByteSearch(_rxBuffer, _rxSignCIV);
				// Picks the earlier valid position: _cmdPos 12 with _civPos 3 gives 3; _cmdPos -1
				// with _civPos 7 gives 7.
				if ((_cmdPos < 0) || ((_civPos >= 0) && (_civPos < _cmdPos)))
					_cmdPos = _civPos;

				if (_cmdPos >= 0) {

					// The end sign is searched from past the four header bytes, so a header byte
					// cannot end the frame; with no end found, the partial frame waits for the
					// next call.
					int _cmdEnd = ByteSearch(_rxBuffer, new byte[] { _endSign }, _cmdPos + 4);

					// process_rx_buffer removes each handled frame, so every search restarts at
					// index 0 on the shortened buffer; the loop stops when no complete frame
					// remains.
					while ((_cmdPos >= 0) && (_cmdEnd >= 0)) {
						process_rx_buffer(_cmdPos, _cmdEnd);

						_cmdPos = ByteSearch(_rxBuffer, _rxSign);
						_civPos = ByteSearch(_rxBuffer, _rxSignCIV);
						if ((_cmdPos < 0) || ((_civPos >= 0) && (_civPos < _cmdPos)))
							_cmdPos = _civPos;

						if (_cmdPos >= 0)
							_cmdEnd = ByteSearch(_rxBuffer, new byte[] { _endSign }, _cmdPos + 4);
					}
				}
			} catch {
				_rxBuffer = new byte[5000];
				_rxBufferOffset = 0;
			}
		}

		// Search for byte sequence in a byte array
		private static int ByteSearch(byte[] searchIn, byte[] searchBytes, int start = 0) {
			// Returns the first index at or after start where searchBytes occurs, or -1 for empty
			// arrays, a start too near the end, or no match; searching {0xFD} in {0x01,0xFD,0xFD}
			// from start 2 gives 2.
			int found = -1;
			if ((searchIn.Length == 0) || (searchBytes.Length == 0))
				return found;

			if (start > searchIn.Length - searchBytes.Length)
				return found;

			if (searchIn.Length < searchBytes.Length)
				return found;

			// The upper bound keeps i + y inside searchIn for the inner compare.
			for (int i = start; i <= searchIn.Length - searchBytes.Length; i++) {
				if (searchIn[i] == searchBytes[0]) {
					if (searchIn.Length > 1) {
						bool matched = true;
						for (int y = 1; y <= searchBytes.Length - 1; y++) {
							if (searchIn[i + y] != searchBytes[y]) {
								matched = false;
								break;
							}
						}
						if (matched == false)
							continue;

						found = i;
						break;

					} else {
						found = i;
						break;
					}
				}
			}
			return found;
		}

		// Send command to CIV controller
		private void SendCommand(byte[] command) {
			// Only one command is on the wire at a time: the new one is queued and written here
			// only if it is alone and no reply is pending; otherwise process_rx_buffer sends it
			// after a later received frame.
			try {
				byte[] commandToSend = null;

				lock (cmdQueue) {
					cmdQueue.Enqueue(command);
					if ((cmdQueue.Count == 1) && (activeCmd == null))
						commandToSend = cmdQueue.Dequeue();
					else if (cmdQueue.Count > 20) // There is some problem, prevent buffer from overflowing
					{
						// Over 20 waiting commands empties the queue, including the one just
						// added, and forgets the pending command so the next call writes at once.
						cmdQueue.Clear();
						activeCmd = null;
					}
				}

				// If the port is closed, the dequeued command is dropped and activeCmd stays null.
				if ((commandToSend != null) && (_comPort.IsOpen)) {
					activeCmd = commandToSend;
					_comPort.Write(commandToSend, 0, commandToSend.Length);
				}
			} catch {
			}
		}

		// Proccess received buffer
		void process_rx_buffer(int _cmdPos, int _cmdEnd) {
			// The frame is removed from _rxBuffer before decoding, so a decode exception resets
			// the buffer and the same frame is never handled twice.
			try {
				byte[] cmdBuffer = new byte[_cmdEnd - _cmdPos + 1];
				Array.Copy(_rxBuffer, _cmdPos, cmdBuffer, 0, cmdBuffer.GetUpperBound(0) + 1);

				byte[] rxBuffer = new byte[5000];
				Array.Copy(_rxBuffer, _cmdEnd + 1, rxBuffer, 0, _rxBufferOffset - (_cmdEnd - _cmdPos + 1));
				_rxBufferOffset = _rxBufferOffset - (_cmdEnd - _cmdPos + 1) - _cmdPos;
				_rxBuffer = rxBuffer;
				// Kept at 0 or above so the next append cannot start at a negative index.
				if (_rxBufferOffset < 0)
				  _rxBufferOffset = 0;

				RaiseCommandEvent(cmdBuffer);

				double receivedValue;
				// Bytes 0-3 are the header, byte 4 the command and byte 5 onward the data; a frame
				// too short for the indexes read throws and resets the buffer.
				switch (cmdBuffer[4]) {
					case 0x00:
						// Load operating frequency (transferred from the transceiver)
						receivedValue = (double)ByteBCDtoInt(cmdBuffer, 5, 5);
						// Five BCD bytes give Hz and are stored as kHz: 00 50 07 14 00 read back
						// to front is 14075000, stored as 14075.0.
						if ((receivedValue > 0) && (receivedValue < MaxFrequency)) {
							// Main focus without a swap, or sub focus with a swap, updates A; the
							// other two combinations update B. In diversity with useCIV, both VFOs
							// follow.
							if (MainVFOFocused != swappedVFO) {
								VFOAFrequency = (receivedValue / 1000);
								if (DiversityStatus && useCIV)
										VFOBFrequency = VFOAFrequency;
							} else {
								VFOBFrequency = (receivedValue / 1000);
								if (DiversityStatus && useCIV)
										VFOAFrequency = VFOBFrequency;
							}

							if (useCIV)
								RaiseAutoReportEvent();
						}
						break;
					case 0x07:
						// Select VFO
						if (cmdBuffer[5] == 0xD2) {
							// 0xd0 0xD1 0xd2 (always 0xD2 from F8)
							MainVFOFocused = (cmdBuffer[6] == 0x00);
							// Only a real focus change re-enables polling, so the following
							// requests fetch both VFOs again.
							if ((MainVFOFocused != lastFocusWasMain) && useCIV) {
								lastFocusWasMain = MainVFOFocused;
								allowFreqAPoll = true;
								allowFreqBPoll = true;
								allowModeAPoll = true;
								allowModeBPoll = true;
							}
						}
						break;
					case 0x0F:
						// Split ON/OFF
						IsSplitMode = (cmdBuffer[5] == 0x01);
						break;
					case 0x16:
						// Diversity
						if (cmdBuffer[5] == 0x5E)
							DiversityStatus = (cmdBuffer[6] == 0x01);
						break;
					case 0x01:
						// Load mode and filter (transferred from the transceiver)
						string mode = string.Empty;
						switch (cmdBuffer[5]) {
							case 0x00:
								mode = "LSB";
								break;
							case 0x01:
								mode = "USB";
								break;
							case 0x02:
								mode = "AM";
								break;
							case 0x03:
							case 0x07:
								mode = "CW";
								break;
							case 0x04:
							case 0x08:
								mode = "RTTY";
								break;
							case 0x05:
								mode = "FM";
								break;
						}
						if (mode != string.Empty) {
							if (MainVFOFocused != swappedVFO) {
								VFOAMode = mode;
								if (DiversityStatus && useCIV)
									VFOBMode = mode;
							} else {
								VFOBMode = mode;
								if (DiversityStatus && useCIV)
									VFOAMode = mode;
							}
						}
						break;
					case 0x1C:
						// Transceiver mode
						if (cmdBuffer[5] == 0x00) {
							// While a message plays, each TX-on report resets the countdown to 2;
							// the first TX-off lowers it to 1, and the second consecutive one ends
							// MessageIsPlaying and resets it.
							TXStatus = (cmdBuffer[6] == 0x01);
							if (MessageIsPlaying) {
								if (TXStatus)
									countTXoff = TXoffCountdown;
								else if (countTXoff > 1)
									countTXoff--;
								else {
									MessageIsPlaying = false;
									countTXoff = TXoffCountdown;
								}
							}
						}
						break;
					case 0x21:
						// RIT function
						if (cmdBuffer[5] == 0x01) {
							// In diversity, VFO B is reset to A when RIT turns from on to off, or
							// when the offset stored at the previous status frame was nonzero and
							// is now zero.
							RitStatus = (cmdBuffer[6] == 0x01);
							if (DiversityStatus)
								if ((!RitStatus && lastRitStatus) || ((lastRitOffset != 0) && (RitOffSet == 0)))
									SetVFOBFrequency(VFOAFrequency);
							lastRitStatus = RitStatus;
							lastRitOffset = RitOffSet;
						} else if (cmdBuffer[5] == 0x0) {
							// Two BCD bytes give the magnitude in Hz and byte 8 the sign: 50 02 00
							// is +250, 50 02 01 is -250. While RIT is off the offset is stored as
							// 0.
							int offset = ByteBCDtoInt(cmdBuffer, 6, 2);
							if (RitStatus)
								RitOffSet = (cmdBuffer[8] == 0x00) ? offset : -1 * offset;
							else
								RitOffSet = 0;
						}
						// VFO B tracks A plus the offset in kHz, rounded to 3 places: A 14075.000
						// with offset 250 gives 14075.25; a command is sent only when B differs.
						if (DiversityStatus && RitStatus && (RitOffSet != 0)) {
							double B = Math.Round(VFOAFrequency + (RitOffSet / 1000.0), 3);
							if (B != VFOBFrequency)
								SetVFOBFrequency(B);
						}
						break;
					case 0x25:
						// b. operating frequency of unselected VFO (transferred from the transceiver)
						receivedValue = (double)ByteBCDtoInt(cmdBuffer, 6, 5);
						// Byte 5 selects the VFO and the frequency starts one byte later than in
						// command 0x00; one report is skipped after a change sent by this class.
						if ((receivedValue > 0) && (receivedValue < MaxFrequency) && !ignoreNextFreqPoll) {
							// Byte 0x00 means VFO A unless the VFOs are swapped.
							if ((cmdBuffer[5] == 0x00) != swappedVFO) {
								VFOAFrequency = (receivedValue / 1000);
								allowFreqAPoll = false;
							} else {
								VFOBFrequency = (receivedValue / 1000);
								allowFreqBPoll = false;
							}
						}
						ignoreNextFreqPoll = false;
						break;
					case 0x26:
						// b. mode and filter of unselected VFO
						string mode2 = string.Empty;
						switch (cmdBuffer[6]) {
							case 0x00:
								mode2 = "LSB";
								break;
							case 0x01:
								mode2 = "USB";
								break;
							case 0x02:
								mode2 = "AM";
								break;
							case 0x03:
							case 0x07:
								mode2 = "CW";
								break;
							case 0x04:
							case 0x08:
								mode2 = "RTTY";
								break;
							case 0x05:
								mode2 = "FM";
								break;
						}
						// Byte 6 is the mode, and byte 7 must be zero for the report to be used;
						// one report is skipped after SelectVFO.
						if (mode2 != string.Empty && cmdBuffer[7] == 0 && !ignoreNextModePoll ) {
							if ((cmdBuffer[5] == 0x00) != swappedVFO) {
								VFOAMode = mode2;
								allowModeAPoll = false;
							} else {
								VFOBMode = mode2;
								allowModeBPoll = false;
							}
						}
						ignoreNextModePoll = false;
						break;
					case 0x27:
						// Receiving of spectrum stream
						if (cmdBuffer[5] == 0x00)
							RaiseSpectrumByteEvent(cmdBuffer);
						break;
				}
			} catch {
				_rxBuffer = new byte[5000];
				_rxBufferOffset = 0;
			}

			// Every received frame, solicited or not, frees the line: the next queued command is
			// written, or activeCmd is cleared when the queue is empty.
			try {
				// Check for more commands in queue to send
				byte[] commandToSend = null;

				lock (cmdQueue) {
					if (cmdQueue.Count > 0) {
						commandToSend = cmdQueue.Dequeue();
						activeCmd = commandToSend;
					} else {
						activeCmd = null;
					}
				}

				if ((commandToSend != null) && (_comPort.IsOpen))
					_comPort.Write(commandToSend, 0, commandToSend.Length);
			} catch {
			}
		}

		// Convert CIV BCD to Integer
		private int ByteBCDtoInt(byte[] bytes, int start, int length) {
			// Reads bytes from last to first as two hex digits each and parses the digits as
			// decimal, so 0x14 counts as 14; a nibble above 9 or an index past the end gives -1.
			string h = string.Empty;
			try {
				for (int i = start + length - 1; i > start - 1; i--)
					h += bytes[i].ToString("X2");

				return Int32.Parse(h);
			} catch {
				return -1;
			}
		}

		// Convert Integer to CIV BCD
		private Byte[] IntToByteBCD(int num, int length) {
			// Pads num to 2*length digits and takes digit pairs from the right, least significant
			// first: 14075000 with length 5 gives 00 50 07 14 00. length must be at most 5 to
			// index formatZeros.
			string[] formatZeros = { "", "00", "0000", "000000", "00000000", "0000000000" };
			Byte[] z = new Byte[length];
			string s = num.ToString(formatZeros[length]);

			for (int i = 0; i < length; i++) {
				z[i] = Byte.Parse(s.Substring(2 * (length - 1 - i), 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			}
			return z;
		}

		// Command Sets

		//Read Operating  Frequency
		public override void RequestVFOAFrequency() {
			// With useCIV on, polling stops once a report for VFO A has been stored.
			if (!useCIV || allowFreqAPoll)
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x25, (byte)0x00, _endSign });
		}

		// Request operating frequency from VFO B
		public override void RequestVFOBFrequency() {
			if (!useCIV || allowFreqBPoll)
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x25, (byte)0x01, _endSign });
		}

		// Set operating frequency to VFO A
		public override void SetVFOAFrequency(double frequency) {
			// Frequency is in kHz, and 1000 * frequency is sent as Hz: 14075.25 becomes 14075250.
			// Nonzero RIT is cleared first while A is selected, and in diversity the same
			// frequency also goes to B.
			VFOAFrequency = frequency;
			if ((RitOffSet != 0) && !swappedVFO)
				ClearRit();

			byte[] bytes = this.IntToByteBCD((int)(1000 * frequency), 5);
			byte VFOActive = swappedVFO ? (byte)0x01 : (byte)0x00;
			SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x25, VFOActive, bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], _endSign });

			if (DiversityStatus)
				SetVFOBFrequency(frequency);

			// Skips the next 0x25 report, which may still carry the old value.
			ignoreNextFreqPoll = true;
		}

		// Set operating frequency to VFO B
		public override void SetVFOBFrequency(double frequency) {
			VFOBFrequency = frequency;
			// RIT is cleared only when B is selected; the VFO byte is the inverse of the one in
			// SetVFOAFrequency.
			if ((RitOffSet != 0) && swappedVFO)
				ClearRit();
			byte[] bytes = this.IntToByteBCD((int)(1000 * frequency), 5);
			byte VFOActive = swappedVFO ? (byte)0x00 : (byte)0x01;
			SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x25, VFOActive, bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], _endSign });
			ignoreNextFreqPoll = true;
		}

		// Parse mode string to byte
		private byte modeByte(string mode) {
			// 0xFF marks an unknown mode, and callers send nothing for it. Received 0x07 and 0x08
			// decode to CW and RTTY, but this method never produces them.
			switch (mode) {
				case "LSB":
					return 0x00;
				case "USB":
					return 0x01;
				case "AM":
					return 0x02;
				case "CW":
					return 0x03;
				case "RTTY":
					return 0x04;
				case "FM":
					return 0x05;
				default: return 0xFF;
			}
		}

		// Set Mode to VFO A
		public override void SetVFOAMode(string newMode) {
			// Local state changes here only with useCIV on; otherwise it comes from polled
			// reports.
			if (useCIV) {
				VFOAMode = newMode;
				if (DiversityStatus)
					VFOBMode = newMode;
			}
			byte bytes = modeByte(newMode);
			byte VFOActive = swappedVFO ? (byte)0x01 : (byte)0x00;
			if (bytes != 0xFF)
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x26, VFOActive, bytes, _endSign });
		}
		// Set Mode to VFO B
		public override void SetVFOBMode(string newMode) {
			if (useCIV) {
				VFOBMode = newMode;
				if (DiversityStatus)
					VFOAMode = newMode;
			}
			byte bytes = modeByte(newMode);
			byte VFOActive = swappedVFO ? (byte)0x00 : (byte)0x01;
			if (bytes != 0xFF)
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x26, VFOActive, bytes, _endSign });
		}

		// Request Mode from VFO A
		public override void RequestVFOAMode() {
			if (!useCIV || allowModeAPoll)
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x26, (byte)0x00, _endSign });
		}

		// Request Mode from VFO B
		public override void RequestVFOBMode() {
			if (!useCIV || allowModeBPoll)
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x26, (byte)0x01, _endSign });
		}

		// Select VFO
		public override void SelectVFO(string newVFO) {
			// A frame is sent only when the selection changes: with two receivers one fixed
			// sub-command serves both directions, otherwise 0x00 or 0x01 selects A or B. RIT is
			// then cleared and the next frequency and mode reports are skipped.
			bool swap = newVFO == "B";
			ActiveVFO = newVFO;
			if (swappedVFO != swap) {
				swappedVFO = swap;
				if (Has2Receivers)
					SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x07, (byte)0xB0, _endSign });
				else
					SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x07, swap ? (byte)0x01 : (byte)0x00, _endSign });
				if (RitOffSet != 0) ClearRit();
				ignoreNextModePoll = true;
				ignoreNextFreqPoll = true;
			}
		}

		// Request current VFO
		public override void RequestVFOSelection() {
			// These status queries are polled only when useCIV is off and the radio has the
			// feature.
			if (HasVFOfocus && !useCIV)
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x07, (byte)0xD2, _endSign });

			if (HasDiversityMode && !useCIV)
				SendCommand(new byte[] { _txSign[0],_txSign[1],_txSign[2],_txSign[3], (byte)0x16, (byte)0x5E, _endSign });
		}

		// Select Split status (ON/OFF)
		public override void SetSplitMode(bool splitStatus) {
			IsSplitMode = splitStatus;
			byte status = splitStatus ? (byte)0x01 : (byte)0x00;
			SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x0F, status, _endSign });
		}

		// Request Split Status
		public override void RequestSplitStatus() {
			if (!useCIV)
			   SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x0F, _endSign });
		}

		// RIT
		//Clears RIT Offset
		public override void ClearRit() {
			// RitOffSet is zeroed before SetRit, so offset 0 is sent and the diversity
			// SetVFOBFrequency call sees no offset and does not call ClearRit again.
			// SetRitAbsolute also switches RIT on if it was off.
			RitOffSet = 0;
			SetRit(0);
			if (DiversityStatus)
				SetVFOBFrequency(VFOAFrequency);
		}
		//Sets the RIT offset by adding offsetChange to RitOffSet
		public override void SetRit(int offsetChange) {
			// The change is relative to the current offset, taken as 0 while RIT is off: with RIT
			// off, offsetChange 100 gives 100.
			if (!RitStatus)
				RitOffSet = 0;
			SetRitAbsolute(RitOffSet + offsetChange);
		}
		//Sets the RIT offset directly
		public override void SetRitAbsolute(int rit) {
			// Clamped to ±9999 Hz and sent as a two-byte BCD magnitude plus a sign byte: -250
			// gives 50 02 01. RIT is switched on if off, and with useCIV and diversity VFO B
			// follows A plus the offset.
			RitOffSet = rit;
			if (RitOffSet > 9999) RitOffSet = 9999;
			if (RitOffSet < -9999) RitOffSet = -9999;
			byte[] bytes = this.IntToByteBCD(RitOffSet < 0 ? -RitOffSet : RitOffSet, 2);
			byte ritNSF = RitOffSet < 0 ? (byte)0x01 : (byte)0x00;
			SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x21, (byte)0x00, bytes[0], bytes[1], ritNSF, _endSign });
			if (!RitStatus)
				SetRitStatus(true);
			if (useCIV & DiversityStatus)
				SetVFOBFrequency(Math.Round(VFOAFrequency + (RitOffSet / 1000.0), 3));
		}
		// Returns true if transceiver has ability to adjust RIT in 1Hz steps
		public override bool hasRitAbsolute() {
				return true;
		}
		//Sets RIT status ON or OFF
		public override void SetRitStatus(bool ritStatus) {
			RitStatus = ritStatus;
			byte ritOn = ritStatus ? (byte)0x01 : (byte)0x00;
			SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x21, (byte)0x01, ritOn, _endSign });
		}
		//Request RIT Status (ON or OFF)
		public override void RequestRitStatus() {
			// Queues two requests, status then offset, whose replies are decoded in case 0x21.
			if (!useCIV) {
				// Request RIT status
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x21, (byte)0x01, _endSign });
				// Request RIT offset
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x21, (byte)0x00, _endSign });
			}
		}

		// Return true if radio is ICOM
		public override bool IsICOM() {
			return true;
		}

		// Set custom CI-V transceiver address
		public override void SetCustomCIVAddress(byte CIVAddress) {
			// The address and headers change first, so every reset below reaches the new radio:
			// split off, VFO A (or sub receiver off with two receivers), main focus, one fixed
			// 0x27 frame, and a fresh TX-off countdown.
			RadioAddress = CIVAddress;
			InitSigns();
			SetSplitMode(false);
			if (!Has2Receivers) {
				ActiveVFO = "A";
				swappedVFO = false;
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x07, (byte)0x00, _endSign });
			} else {
				swappedVFO = false;
				SetSubRxStatus(false);
			}
			if (HasVFOfocus)
				SetSubVfoFocus(false);
			SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x27, (byte)0x11, (byte)0x00, _endSign });
			countTXoff = TXoffCountdown;
		}

		// Radio CIV address getter
		public override byte GetCIVAddress() {
			return RadioAddress;
		}

		// Set TX status
		public override void SetTXStatus(bool txStatus) {
			byte stat = txStatus ? (byte)0x01 : (byte)0x00;
			SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x1C, (byte)0x00, stat, _endSign });
		}

		// Set usage of CIV output
		public override void SetCIVMode(bool civMode) {
			// Only stores the flag; polling and mirroring read it on their next use.
			useCIV = civMode;
		}

		// Select Diversity receiving (VFO B monitoring)
		public override void SetDiversityStatus(bool diversityStatus) {
			// Ignored unless HasDiversityMode. Switching on with useCIV sets B to A plus the RIT
			// offset; the sub receiver call does nothing without Has2Receivers.
			if (HasDiversityMode) {
				DiversityStatus = diversityStatus;
				byte stat = diversityStatus ? (byte)0x01 : (byte)0x00;
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x16, (byte)0x5E, stat, _endSign });
				if (useCIV & diversityStatus)
					SetVFOBFrequency(Math.Round(VFOAFrequency + (RitOffSet / 1000.0), 3));
				SetSubRxStatus(diversityStatus); // must turnon RX to get its frequency and mode
			}
		}

		// Select SUB RX ON/OFF
		public override void SetSubRxStatus(bool subRxStatus) {
			if (Has2Receivers) {
				SubRxStatus = subRxStatus;
				byte subRX = subRxStatus ? (byte)0xc1 : (byte)0xc0;
				SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x07, subRX, _endSign });
			}
		}

		// Set SUB VFO focus (requires 2 receivers)
		public override void SetSubVfoFocus(bool focusSubVFO) {
		  if(HasVFOfocus) {
			 // MainVFOFocused changes locally at once; a later 0x07 0xD2 report can overwrite it.
			 MainVFOFocused = (!focusSubVFO);
			 byte subRX = focusSubVFO ? (byte)0xd1 : (byte)0xd0;
			 SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x07, subRX, _endSign });
		  }
		}

	   // Return TRUE if DVK player is availible
	   public override bool HasDVK() {
		 return HasDVKPlayback;
	   }

	  // Start playing given DVK message (1-8)
	  public override void PlayVoiceMessage(int msgID) {
		 // The flag is set before the checks, so it is true even when no frame is sent; the TX-off
		 // countdown in case 0x1C clears it.
		 MessageIsPlaying = true;
		 if (HasDVKPlayback)
			 if ((msgID >= 1) && (msgID <= 8))
				 SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], 0x28, 0x00, (byte)msgID, _endSign });
	  }

	  // Stop playing DVK message
	  public override void StopPlayingMessage() {
		if (HasDVKPlayback)
			 SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x28, 0x00, 0x00, _endSign });
	  }

	  // Request DVK player status
	  public override void RequestDVKPlayerStatus() {
		   // Sent with no capability check; the reply is decoded as a TX status report in case
		   // 0x1C.
		   SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x1c, (byte)0x00, _endSign });
	  }

	  // Set phone data mode - Showing phone data in monitor window (Icom)
	  public override void SetPhoneDataMode(bool isOn) {
		byte stat = isOn ? (byte)0x01: (byte)0x00;
		SendCommand(new byte[] { _txSign[0], _txSign[1], _txSign[2], _txSign[3], (byte)0x1a, (byte)0x06, stat, _endSign });
	   }

      // Sending custom command to Rig
      public override void SendCustomCommand(byte[] bytes) {
         // Wraps the payload in the header and end sign, 5 bytes longer in all: payload {0x03}
         // gives start sign, radio, controller, 0x03, end sign.
         byte[] txBytes = new byte[5 + bytes.Length];
         Array.Copy(_txSign, 0, txBytes, 0, 4);
         Array.Copy(bytes, 0, txBytes, 4, bytes.Length);
         txBytes[txBytes.Length - 1] = _endSign;
         SendCommand(txBytes);
      }
   }
}
