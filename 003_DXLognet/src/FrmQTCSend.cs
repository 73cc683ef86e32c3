/*
 * Shows the QTC rows of one contact in a form with ten fixed rows. The operator can send the rows
 * over CW or RTTY through the main form, one at a time or all at once, and edited and newly typed
 * rows are written back into the QTC's list. The constructor sizes the controls from the font size
 * and hides rows beyond the list. It then calls FillQTCData, which colours the rows and sets
 * GroupNumber, and only after that InitializeMessages, which builds the F2 text from GroupNumber.
 * Sending goes through SendCWMessage or btnCtrl_Click into MacroProcessor, which expands $ tokens
 * from the row text and moves the highlighted row; _lineStatus and _lineWithFocus are shared by
 * all of these, and SaveQTC runs before every close with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;

namespace DXLog.net
{
	public class FrmQTCSend : KForm2
	{
		#region Variables and Properties
		/// <summary>
		/// Highest QTC ID known to the caller; SaveQTC increments it once for each appended row and
		/// uses the new value as that row's IDQTC.
		/// </summary>
		private int _lastQTCID;
		private ContestData _cdata;
		private bool _remapKeys;
		private bool _remapKeyboardKeys;
		/// <summary>
		/// The QTC being shown; SaveQTC changes its existing entries in place and appends new ones
		/// to QTCList.
		/// </summary>
		public QTC editQTC = null;
		/// <summary>
		/// Row counter used by FillQTCData; once that has run it is one past the last filled row.
		/// Rows below it belong to existing list entries, and rows from it up to 10 are treated as
		/// new input. With 4 entries it ends at 5.
		/// </summary>
		private int _last_qtc_line = 1;
		/// <summary>
		/// The contact whose Mode decides whether messages go out as CW, as RTTY, or not at all.
		/// </summary>
		private DXQSO _qso = null;
		private FrmMain _mainForm;

		/// <summary>
		/// Background for rows whose status is 2, and the default in the setter for any status
		/// other than 0 or 1.
		/// </summary>
		private System.Drawing.Color _colorSent = System.Drawing.Color.Beige;
		private System.Drawing.Color _colorActive = System.Drawing.Color.Yellow;
		private System.Drawing.Color _colorNotSent = System.Drawing.Color.Green;
		/// <summary>
		/// Background for rows of older groups, and for rows of the last group when the form is
		/// opened show-only.
		/// </summary>
		private System.Drawing.Color _colorSentBefore = System.Drawing.Color.Gray;
		/// <summary>
		/// Position stored by SetLocation and applied in FrmQTCSend_Load.
		/// </summary>
		private System.Drawing.Point _location;

		/// <summary>
		/// Set only when the contact is RTTY; MacroProcessor also uses it being non-null to choose
		/// "-" as the field separator and to end each row with a carriage return.
		/// </summary>
		private FrmMMVARI mmVariForm = null;
		/// <summary>
		/// The "group/number" text of the last filled row, set by FillQTCData and used in the F2
		/// message and the $SENDALL header.
		/// </summary>
		private string GroupNumber = string.Empty;
		/// <summary>
		/// One-based number of the highlighted row; the array below is indexed with this value
		/// minus one.
		/// </summary>
		private int _lineWithFocus = 1;
		/// <summary>
		/// Status of rows 1 to 10 at indices 0 to 9. FillQTCData sets it only for rows of the last
		/// group, so rows of older groups stay -1 like empty rows.
		/// </summary>
		private int[] _lineStatus = new int[]{ -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 }; // -1=Unused, 0=SentBefore, 1=NotSent, 2=Sent

		/// <summary>
		/// Moving the highlight recolours the row being left according to its status and paints the
		/// new row yellow. A target row with status -1 is ignored and the highlight stays where it
		/// was.
		/// </summary>
		private int LineWithFocus
		{
			get { return _lineWithFocus; }
			set
			{
				// This returns before anything is repainted, which is why callers that step past
				// the last used row leave the highlight unchanged.
				if (_lineStatus[value-1] == -1) return;
					
				System.Drawing.Color clr;
				switch (_lineStatus[_lineWithFocus-1])
				{
					case 0:
						clr = _colorSentBefore; break;
					case 1:
						clr = _colorNotSent; break;
					default:
						clr = _colorSent; break;
				}
				((TextBox)Controls["txtGRNum" + _lineWithFocus.ToString()]).BackColor = clr;
				((TextBox)Controls["txtQTCTime" + _lineWithFocus.ToString()]).BackColor = clr;
				((TextBox)Controls["txtQTCCall" + _lineWithFocus.ToString()]).BackColor = clr;
				((TextBox)Controls["txtQTCSerial" + _lineWithFocus.ToString()]).BackColor = clr;

				// The field must change between the two paint passes: the first pass paints the
				// old row and the second paints the new one.
				_lineWithFocus = value;

				((TextBox)Controls["txtGRNum" + _lineWithFocus.ToString()]).BackColor = _colorActive;
				((TextBox)Controls["txtQTCTime" + _lineWithFocus.ToString()]).BackColor = _colorActive;
				((TextBox)Controls["txtQTCCall" + _lineWithFocus.ToString()]).BackColor = _colorActive;
				((TextBox)Controls["txtQTCSerial" + _lineWithFocus.ToString()]).BackColor = _colorActive;
			}
		}

		/// <summary>
		/// Message templates chosen by number in SendCWMessage: 1, 2, 5, 6 and 7 for the F keys,
		/// and 11 to 14 for Enter, TU, Insert and Send All. $ tokens in them are expanded by
		/// MacroProcessor.
		/// </summary>
		private string CWMsg1 = "QRV?";
		/// <summary>
		/// Has no value until InitializeMessages builds it from GroupNumber.
		/// </summary>
		private string CWMsg2;
		private string CWMsg5 = "$TIME";
		private string CWMsg6 = "$CALL";
		private string CWMsg7 = "$NR";

		private string CWMsgCR = "$QTC";
		private string CWMsgPlus = "TU";
		/// <summary>
		/// $QTC sends the highlighted row and $NEWROW then moves the highlight down, so each press
		/// sends the next row.
		/// </summary>
		private string CWMsgIns = "$QTC $NEWROW";
		private string CWMsgAll = "$SENDALL";

		/// <summary>
		/// When true, FillQTCData marks the last group as sent before (status 0) rather than not
		/// sent, so only the first row is highlighted and the others stay grey.
		/// </summary>
		private bool _showOnly = false;
		#endregion

		#region Constructors and Initialization

		/// <summary>
		/// Parameterless constructor that only builds the designer controls; it fills no data and
		/// sets no layout.
		/// </summary>
		public FrmQTCSend()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Stores the collaborators, builds the controls, sizes and places everything from
		/// fontSize, hides rows beyond the list, then fills the rows and builds the messages.
		/// FillQTCData has to run before InitializeMessages because the F2 text reads the
		/// GroupNumber that FillQTCData sets.
		/// </summary>
		public FrmQTCSend(
			QTC _editQTC, DXQSO qso, int lastQTCID, FrmMain mainForm, ContestData cdata, 
			bool RemapKeys, bool RemapKeyboardKeys, bool ShowOnly, int fontSize)
		{
			editQTC = _editQTC;
			_qso = qso;
			_lastQTCID = lastQTCID;
			_mainForm = mainForm;
			_cdata = cdata;
			_remapKeys = RemapKeys;
			_remapKeyboardKeys = RemapKeyboardKeys;
			_showOnly = ShowOnly;

			InitializeComponent();


			// Enable Send All if RTTY
			if (qso != null && qso.Mode == "RTTY")
			{
				// Only in RTTY mode is a digital-mode window fetched for the focused radio; in
				// other modes mmVariForm stays null, which MacroProcessor and SendCWMessage rely
				// on.
				mmVariForm = mainForm.GetMMVARIForm(cdata.FocusedRadio);
				btnSendAll.Visible = true;
			}
			else
				btnSendAll.Visible = false;

			// Buttons on the right side and the vertical gap after each of them
			Control[] button = new Control[10] { btnF1, btnF2, btnF5, btnF6, btnF7, btnIns, btnCR, btnSendAll, btnTU, btnSave };
			// Gap added below each side button, matched by index with the array above. The
			// 23-pixel gaps after F2, F7, Send All and TU split the buttons into groups, and Save
			// is last, so its gap only enters the final height.
			int[] topStep = new int[10] { 6, 23, 6, 6, 23, 6, 6, 23, 23, 0 };

			#region Dynamic Resize
			// Buttons and titles never scale below size 10, while row text follows fontSize. At
			// fontSize 8, for example, rows are 8*2+3 = 19 pixels high but buttons are 10*2+3 =
			// 23.
			int MinFontSize = Math.Max(fontSize, 10);
			System.Drawing.Font normalFont = new System.Drawing.Font("Microsoft Sans Serif", ((float)fontSize) * 0.825f);
			System.Drawing.Font titleFont = new System.Drawing.Font("Consolas", ((float)MinFontSize) * 1.425f);
			// Bold font shared by all forty row text boxes.
			System.Drawing.Font lineFont = Helper.GetSpecialFont(System.Drawing.FontStyle.Bold, fontSize);
			System.Drawing.Font buttonFont = new System.Drawing.Font("Microsoft Sans Serif", ((float)MinFontSize) * 0.825f);

			// 1. Calculations and deciding positions (i) and size (s)
			int rowHeight = fontSize * 2 + 3;
			// Also used as the vertical step between rows (plus rowTopStep), so rows are spaced by
			// button height even when the text boxes are shorter.
			int buttonHeight = MinFontSize * 2 + 3;
			int lbQTCWidth = fontSize * 2 + 3;
			// Widths round to the nearest pixel by adding 0.5 before truncating; at fontSize 10
			// this gives 57 for group, time and serial and 92 for call.
			int txtGRNumWidth = (int)((float)fontSize * 5.7f + 0.5f);
			int txtQTCTimeWidth = (int)((float)fontSize * 5.7f + 0.5f);
			int txtQTCCallWidth = (int)((float)fontSize * 9.2f + 0.5f);
			int txtQTCSerialWidth = (int)((float)fontSize * 5.7f + 0.5f);
			int buttonWidth = (int)((float)MinFontSize * 6.1f + 0.5f);
			// At size 10 this is (int)(99 + 0.5) = 99 pixels for each button in the right-hand
			// column.
			int sideButtonWidth = (int)((float)MinFontSize * 9.9 + 0.5);
			int rowTopStep = 4; int lbQTCLeft = 18;
			int gbStationLeftStep = 25;

			gbStation.Font = normalFont;
			gbStation.Size = new System.Drawing.Size(MinFontSize * 20, (int)((float)MinFontSize * 3.7f + 0.5f));
			lbCallsign.Font = titleFont;
			lbCallsign.Size = new System.Drawing.Size((int)((float)MinFontSize * 14.9f + 0.5f), MinFontSize * 2 + 3);
			gbQTCGroup.Font = normalFont;
			gbQTCGroup.Location = new System.Drawing.Point(gbStationLeftStep, gbStation.Height + 3);
			gbQTCGroup.Size = new System.Drawing.Size(MinFontSize * 20, (int)((float)MinFontSize * 3.7f + 0.5f));
			lbQTCGroup.Font = titleFont;
			lbQTCGroup.Size = new System.Drawing.Size((int)((float)MinFontSize * 14.9f + 0.5f), MinFontSize * 2 + 3);

			// Small per-size nudges for the row buttons' top and height. Sizes that are not listed
			// keep 0 and the designer label positions; 11 and above also move the two title
			// labels.
			int smallFontHeightMovementTop = 0;
			int smallFontHeightMovementBottom = 0;
			switch (fontSize)
			{
				case 6:
					smallFontHeightMovementBottom = -3;
					break;
				case 7:
					smallFontHeightMovementBottom = -2;
					break;
				case 8:
					smallFontHeightMovementBottom = -2;
					break;
				case 10:
					smallFontHeightMovementBottom = -1;
					break;
				case 11:
					lbCallsign.Location = new System.Drawing.Point(gbStationLeftStep, 14);
					lbQTCGroup.Location = new System.Drawing.Point(gbStationLeftStep, 14);
					smallFontHeightMovementBottom = -1;
					break;
				case 12:
					lbCallsign.Location = new System.Drawing.Point(gbStationLeftStep, 15);
					lbQTCGroup.Location = new System.Drawing.Point(gbStationLeftStep, 15);
					smallFontHeightMovementBottom = -1;
					break;
				case 14:
					lbCallsign.Location = new System.Drawing.Point(gbStationLeftStep, 19);
					lbQTCGroup.Location = new System.Drawing.Point(gbStationLeftStep, 19);
					smallFontHeightMovementTop = -1;
					smallFontHeightMovementBottom = -1;
					break;
				case 16:
					lbCallsign.Location = new System.Drawing.Point(gbStationLeftStep, 21);
					lbQTCGroup.Location = new System.Drawing.Point(gbStationLeftStep, 21);
					smallFontHeightMovementTop = -2;
					smallFontHeightMovementBottom = -1;
					break;
				case 20:
					lbCallsign.Location = new System.Drawing.Point(gbStationLeftStep, 23);
					lbQTCGroup.Location = new System.Drawing.Point(gbStationLeftStep, 23);
					smallFontHeightMovementTop = -4;
					smallFontHeightMovementBottom = -1;
					break;
			}
			// 2. Setting top-positions
			int TitleTop = gbQTCGroup.Location.Y + gbQTCGroup.Size.Height - 7;
			// The column headers sit on the line computed above, each column starting where the
			// previous one ends plus a gap, and the row boxes below reuse these X positions.
			lbGrNum.Font = normalFont;
			lbGrNum.Location = new System.Drawing.Point(lbQTCLeft + lbQTCWidth + 6, TitleTop);
			lbGrNum.Size = new System.Drawing.Size(txtGRNumWidth, rowHeight);
			lbTime.Font = normalFont;
			lbTime.Location = new System.Drawing.Point(lbGrNum.Location.X + txtGRNumWidth + 10, TitleTop);
			lbTime.Size = new System.Drawing.Size(txtQTCTimeWidth, rowHeight);
			lbCall.Font = normalFont;
			lbCall.Location = new System.Drawing.Point(lbTime.Location.X + txtQTCTimeWidth + 6, TitleTop);
			lbCall.Size = new System.Drawing.Size(txtQTCCallWidth, rowHeight);
			lbSerial.Font = normalFont;
			lbSerial.Location = new System.Drawing.Point(lbCall.Location.X + txtQTCCallWidth + 6, TitleTop);
			lbSerial.Size = new System.Drawing.Size(txtQTCSerialWidth, rowHeight);

			// First row starts one row height plus three pixels below the headers; RowTop ends one
			// step below the tenth row and feeds the form height.
			int RowTop = TitleTop + rowHeight + 3;
			// Lays out all ten rows whether or not they will be shown. The ControlCollection
			// string indexer matches names without regard to case, so "txtGrNum" finds the
			// txtGRNum boxes.
			for (int i = 1; i <= 10; i++)
			{
				Control c = Controls["lbQTC" + i.ToString()];
				c.Font = normalFont;
				c.Location = new System.Drawing.Point(18, RowTop);
				c.Size = new System.Drawing.Size(lbQTCWidth, rowHeight);

				c = Controls["txtGrNum" + i.ToString()];
				c.Font = lineFont;
				c.Location = new System.Drawing.Point(lbQTCLeft + lbQTCWidth + 6, RowTop);
				c.Size = new System.Drawing.Size(txtGRNumWidth, rowHeight);

				c = Controls["txtQTCTime" + i.ToString()];
				c.Font = lineFont;
				c.Location = new System.Drawing.Point(lbGrNum.Location.X + txtGRNumWidth + 10, RowTop);
				c.Size = new System.Drawing.Size(txtQTCTimeWidth, rowHeight);

				c = Controls["txtQTCCall" + i.ToString()];
				c.Font = lineFont;
				c.Location = new System.Drawing.Point(lbTime.Location.X + txtQTCTimeWidth + 6, RowTop);
				c.Size = new System.Drawing.Size(txtQTCCallWidth, rowHeight);

				c = Controls["txtQTCSerial" + i.ToString()];
				c.Font = lineFont;
				c.Location = new System.Drawing.Point(lbCall.Location.X + txtQTCCallWidth + 6, RowTop);
				c.Size = new System.Drawing.Size(txtQTCSerialWidth, rowHeight);

				c = Controls["btnCtrlF" + i.ToString()];
				c.Font = buttonFont;
				// The per-row send button sits right of the serial box and is shifted and resized
				// by the font-size nudges from the switch above.
				c.Location = new System.Drawing.Point(lbSerial.Location.X + txtQTCSerialWidth + 6, RowTop + smallFontHeightMovementBottom);
				c.Size = new System.Drawing.Size(buttonWidth, buttonHeight + smallFontHeightMovementTop);

				// Stepping by buttonHeight + 4 keeps the per-row buttons from overlapping; at size
				// 10 rows are 27 pixels apart.
				RowTop += buttonHeight + rowTopStep;
			}

			// Button Height and Widht Changes
			int buttonFirstLeft = btnCtrlF1.Location.X + buttonWidth + 34;
			// The right-hand button column starts 34 pixels right of the per-row buttons; each
			// button's top advances by its height plus its gap from topStep.
			int buttonFirstTop = 14;
			for (int i = 0; i < button.Length; i++)
			{
				button[i].Font = buttonFont;
				button[i].Size = new System.Drawing.Size(sideButtonWidth, buttonHeight);
				button[i].Location = new System.Drawing.Point(buttonFirstLeft, buttonFirstTop);
				buttonFirstTop += buttonHeight + topStep[i];
			}

			// The form is wide enough for the right-hand column plus a margin, and tall enough for
			// whichever is longer, the button column or the ten rows.
			this.Size = new System.Drawing.Size(buttonFirstLeft + sideButtonWidth + 35, Math.Max(buttonFirstTop + 54, RowTop + 56));
			#endregion //Dynamic Resize

			// Hide unused QTC rows
			int j = 10;
			// Hides the label and text boxes of rows past the list length, counting down from 10;
			// with 4 entries, rows 10 to 5 are hidden. Per-row buttons are hidden later by
			// FillQTCData.
			while (j > _editQTC.QTCList.Count)
			{
				this.Controls["lbQTC" + j.ToString()].Visible = false;

				this.Controls["txtGRNum" + j.ToString()].Visible = false;
				this.Controls["txtQTCTime" + j.ToString()].Visible = false;
				this.Controls["txtQTCCall" + j.ToString()].Visible = false;
				this.Controls["txtQTCSerial" + j.ToString()].Visible = false;

				j--;
			}

			FillQTCData();
			InitializeMessages();
		}

		/// <summary>
		/// Must be called before the form loads, because FrmQTCSend_Load reads the stored point at
		/// that time.
		/// </summary>
		public void SetLocation(System.Drawing.Point location)
		{
			_location = location;
		}

		/// <summary>
		/// Copies each list entry into the next row as read-only text. Only rows in the same group
		/// as the last entry get a status, and the first of them becomes the highlighted row in
		/// yellow; rows of older groups turn grey and lose their send button. It then sets
		/// GroupNumber, hides the send buttons of unfilled rows, and enables the message buttons
		/// only for CW or RTTY.
		/// </summary>
		private void FillQTCData()
		{
			if (editQTC == null)
				return;

			lbCallsign.Text = editQTC.Callsign;

			QTCData lastQTC = null;
			if (editQTC.QTCList.Count > 0)
			{
				// The group of the last entry decides which rows count as the current group.
				lastQTC = editQTC.QTCList[editQTC.QTCList.Count - 1];
			}

			bool firstOne = false;
			foreach (QTCData qtcData in editQTC.QTCList)
			{
				this.Controls["txtGRNum" + _last_qtc_line.ToString()].Text = string.Format("{0}/{1}", qtcData.Group, qtcData.Number);
				this.Controls["txtQTCTime" + _last_qtc_line.ToString()].Text = qtcData.QTCTime;
				this.Controls["txtQTCCall" + _last_qtc_line.ToString()].Text = qtcData.QTCCallsign;
				this.Controls["txtQTCSerial" + _last_qtc_line.ToString()].Text = qtcData.QTCSerial;

				((TextBox)Controls["txtGRNum" + _last_qtc_line.ToString()]).ReadOnly = true;
				((TextBox)Controls["txtQTCTime" + _last_qtc_line.ToString()]).ReadOnly = true;
				((TextBox)Controls["txtQTCCall" + _last_qtc_line.ToString()]).ReadOnly = true;
				((TextBox)Controls["txtQTCSerial" + _last_qtc_line.ToString()]).ReadOnly = true;

				System.Drawing.Color clrSent = _colorSentBefore;
				if (lastQTC.Group == qtcData.Group)
				{
					// Current-group rows become not sent (1) unless the form is show-only, in
					// which case they count as sent before (0).
					_lineStatus[_last_qtc_line - 1] = this._showOnly ? 0 : 1;

					if (!firstOne)
					{
						firstOne = true;
						clrSent = _colorActive;
						// Writes the field directly rather than through the setter, so no earlier
						// row is repainted while rows are still being coloured.
						_lineWithFocus = _last_qtc_line;
					}
					else
					{
						if (!this._showOnly)
							clrSent = _colorNotSent;
					}
				}
				else
				{
					// Rows of older groups cannot be resent from their own button; with status -1
					// the highlight cannot move onto them either.
					Button d = (Button)this.Controls["btnCtrlF" + _last_qtc_line.ToString()];
					d.Enabled = false;
				}

				((TextBox)Controls["txtGRNum" + _last_qtc_line.ToString()]).BackColor = clrSent;
				((TextBox)Controls["txtQTCTime" + _last_qtc_line.ToString()]).BackColor = clrSent;
				((TextBox)Controls["txtQTCCall" + _last_qtc_line.ToString()]).BackColor = clrSent;
				((TextBox)Controls["txtQTCSerial" + _last_qtc_line.ToString()]).BackColor = clrSent;

				_last_qtc_line++;
			}

			if (_last_qtc_line > 1)
			{
				// Taken from the last filled row, so it is the last group's "group/number" text.
				GroupNumber = this.Controls["txtGRNum" + (_last_qtc_line-1).ToString()].Text;
				lbQTCGroup.Text = GroupNumber;
			}
			else
				lbQTCGroup.Text = "";

			// Covers every unfilled row, from 10 down to _last_qtc_line; with an empty list all
			// ten buttons are hidden.
			for (int i = 10; i >= _last_qtc_line; i--)
			{
				Button d = (Button)this.Controls["btnCtrlF" + i.ToString()];
				d.Enabled = false;
				d.Visible = false;
			}

			// F1 to F7, Ins and Enter are usable only for CW or RTTY. Send All was already shown
			// or hidden in the constructor.
			bool IsQTCModeCodes = (_qso.Mode == "CW" || _qso.Mode == "RTTY");
			btnF1.Enabled = IsQTCModeCodes;
			btnF2.Enabled = IsQTCModeCodes;
			btnF5.Enabled = IsQTCModeCodes;
			btnF6.Enabled = IsQTCModeCodes;
			btnF7.Enabled = IsQTCModeCodes;
			btnIns.Enabled = IsQTCModeCodes;
			btnCR.Enabled = IsQTCModeCodes;

			// Leaves focus on the Enter button so a key press sends the current row through the
			// form's AcceptButton.
			btnCR.Select();
		}
		#endregion

		#region SendCWMessage - Send messages for CW and DIGI
		/// <summary>
		/// Looks up the template for msgNo, expands it against the highlighted row, and sends it as
		/// CW, or as RTTY through the digital window. Unknown numbers leave the text empty and
		/// nothing is sent; other modes also send nothing.
		/// </summary>
		private void SendCWMessage(int msgNo)
		{
			string tmpMsg = string.Empty;
			switch (msgNo)
			{
				case 1: tmpMsg = CWMsg1; break;
				case 2: tmpMsg = CWMsg2; break;
				case 5: tmpMsg = CWMsg5; break;
				case 6: tmpMsg = CWMsg6; break;
				case 7: tmpMsg = CWMsg7; break;

				case 11: tmpMsg = CWMsgCR; break;
				case 12: tmpMsg = CWMsgPlus; break;
				case 13: tmpMsg = CWMsgIns; break;
				case 14: tmpMsg = CWMsgAll; break;
			}
			if (tmpMsg != string.Empty)
			{
				switch (_qso.Mode)
				{
					case "CW":
						// MacroProcessor runs before sending and may move the highlight and mark
						// rows as sent as it goes.
						_mainForm.SendCW("QTC", MacroProcessor(tmpMsg, _lineWithFocus), -1, true);
						break;
					case "RTTY":
						if (mmVariForm != null)
						{
							_mainForm.SendDigiMsg("QTC", mmVariForm, MacroProcessor(tmpMsg, _lineWithFocus), true);
						}
						break;
				}
			}
		}
		#endregion

		#region Button.Click event handlers
		/// <summary>
		/// Closes with OK only when SaveQTC accepts every entered row; otherwise the form stays
		/// open with the bad group box selected.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (SaveQTC())
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// Writes the row text back into the existing entries and then appends complete new rows.
		/// It returns false at the first new row whose group box has no '/', after focusing and
		/// selecting that box.
		/// </summary>
		private bool SaveQTC()
		{
			for (int i = 1; i < _last_qtc_line; i++)
			{
				// Save existing ones
				QTCData qtcData = editQTC.QTCList[i-1];
				// The group box must hold "group/number"; "7/10", for example, gives Group 7 and
				// Number 10.
				string[] GRxx = this.Controls["txtGRNum" + i.ToString()].Text.Split('/');
				qtcData.Group = int.Parse(GRxx[0]);
				qtcData.Number = int.Parse(GRxx[1]);
				qtcData.QTCTime = this.Controls["txtQTCTime" + i.ToString()].Text;
				qtcData.QTCCallsign = this.Controls["txtQTCCall" + i.ToString()].Text;
				qtcData.QTCSerial = this.Controls["txtQTCSerial" + i.ToString()].Text;
			}

			// Reading new rows stops at the first one with any field blank, so rows after a gap
			// are not saved.
			for (int i = _last_qtc_line; i <= 10; i++)
			{
				if (this.Controls["txtGRNum" + i.ToString()].Text.Trim() == string.Empty ||
					this.Controls["txtQTCTime" + i.ToString()].Text.Trim() == string.Empty ||
					this.Controls["txtQTCCall" + i.ToString()].Text.Trim() == string.Empty ||
					this.Controls["txtQTCSerial" + i.ToString()].Text.Trim() == string.Empty)
					break;

				if (!this.Controls["txtGRNum" + i.ToString()].Text.Contains('/'))
				{
					TextBox txtBox = (TextBox)this.Controls["txtGRNum" + i.ToString()];
					txtBox.Focus();
					txtBox.SelectAll();
					return false;
				}

				// Add after existing ones
				_lastQTCID++;

				QTCData qtcData = new QTCData();
				qtcData.IDQTC = _lastQTCID;
				// Band, frequency and mode come from the focused radio at save time, and Time is
				// the current UTC time, not the QTC time typed in the row.
				qtcData.Band = _cdata.FocusedRadioBand;
				qtcData.Freq = _cdata.FocusedRadioFreq;
				qtcData.Mode = _cdata.FocusedRadioMode;
				qtcData.Callsign = _qso.Callsign;
				qtcData.Time = System.DateTime.UtcNow;

				string[] GRxx = this.Controls["txtGRNum" + i.ToString()].Text.Split('/');
				qtcData.Group = int.Parse(GRxx[0]);
				qtcData.Number = int.Parse(GRxx[1]);
				qtcData.QTCTime = this.Controls["txtQTCTime" + i.ToString()].Text;
				qtcData.QTCCallsign = this.Controls["txtQTCCall" + i.ToString()].Text;
				qtcData.QTCSerial = this.Controls["txtQTCSerial" + i.ToString()].Text;

				editQTC.QTCList.Add(qtcData);
			}
			return true;
		}
		/// <summary>
		/// Each F-key button sends its numbered message and returns focus to the Enter button so
		/// the keyboard keeps driving the form.
		/// </summary>
		private void btnF1_Click(object sender, System.EventArgs e)
		{
			SendCWMessage(1);
			btnCR.Select();
		}

		private void btnF2_Click(object sender, System.EventArgs e)
		{
			SendCWMessage(2);
			btnCR.Select();
		}

		private void btnF5_Click(object sender, System.EventArgs e)
		{
			SendCWMessage(5);
			btnCR.Select();
		}

		private void btnF6_Click(object sender, System.EventArgs e)
		{
			SendCWMessage(6);
			btnCR.Select();
		}

		private void btnF7_Click(object sender, System.EventArgs e)
		{
			SendCWMessage(7);
			btnCR.Select();
		}

		private void btnCR_Click(object sender, System.EventArgs e)
		{
			SendCWMessage(11);
			btnCR.Select();
		}

		/// <summary>
		/// Saves first and sends TU only if the save succeeded, then closes with OK.
		/// </summary>
		private void btnTU_Click(object sender, System.EventArgs e)
		{
			if (SaveQTC())
			{
				SendCWMessage(12);
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
		}
		#endregion

		#region KeyDown and MacroProcessor
		/// <summary>
		/// Runs before the focused control sees the key because KeyPreview is set. It first puts
		/// focus on the Enter button, then dispatches by exact modifier set (Ctrl+Alt, Alt, Ctrl,
		/// Shift or none), so a combination with extra modifiers matches none of the blocks.
		/// </summary>
		private void FrmQTC_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			btnCR.Select();

			#region Ctrl+Alt
			if (e.Alt && !e.Shift && e.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.A:
						_mainForm.listenRadio1_Click(sender, e);
						e.SuppressKeyPress = true;
						break;
					case Keys.T:
						_mainForm.listenRadio2_Click(sender, e);
						e.SuppressKeyPress = true;
						break;
					case Keys.S:
						_mainForm.listenBothRadio_Click(sender, e);
						e.SuppressKeyPress = true;
						break;
					case Keys.L:
						_mainForm.ListenFocusedRadio_Click(sender, e);
						e.SuppressKeyPress = true;
						break;
				}
			}
			#endregion Ctrl+Alt

			#region Alt
			if (e.Alt && !e.Control && !e.Shift)
			{
				switch (e.KeyCode)
				{
					case Keys.K:
						// Opens the CW keyboard modally for the focused radio; this form waits
						// until it closes.
						FrmCWKeyboard frm = new FrmCWKeyboard(_mainForm, _qso.Mode, _cdata.FocusedRadio, _remapKeyboardKeys);
						frm.ShowDialog();
						e.SuppressKeyPress = true;
						break;
					case Keys.S:
						if (SaveQTC())
						{
							this.DialogResult = System.Windows.Forms.DialogResult.OK;
							this.Close();
						}
						e.SuppressKeyPress = true;
						break;
					case Keys.V:
						_mainForm.QtcSetSpeed();
						e.SuppressKeyPress = true;
						break;
					case Keys.F9:
						// Keyer speed changes only when the main form has a CW keyer.
						if (_mainForm._cwKeyer != null) _mainForm._cwKeyer.DecreaseSpeed(_cdata.FocusedRadio);
						e.SuppressKeyPress = true;
						break;
					case Keys.F10:
						if (_mainForm._cwKeyer != null) _mainForm._cwKeyer.IncreaseSpeed(_cdata.FocusedRadio);
						e.SuppressKeyPress = true;
						break;
				}
			}
			#endregion Alt

			#region Ctrl
			if (e.Control && !e.Alt && !e.Shift)
			{
				switch (e.KeyCode)
				{
					case Keys.L:
						// Ctrl+L closes with Cancel and does not save.
						this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
						this.Close();
						e.SuppressKeyPress = true;
						break;

					case Keys.F1:
						e.SuppressKeyPress = true;
						// Ctrl+F1 to Ctrl+F10 click the matching row button only if it is enabled,
						// so rows of older groups and empty rows do nothing.
						if (btnCtrlF1.Enabled) btnCtrlF1.PerformClick();
						break;
					case Keys.F2:
						e.SuppressKeyPress = true;
						if (btnCtrlF2.Enabled) btnCtrlF2.PerformClick();
						break;
					case Keys.F3:
						e.SuppressKeyPress = true;
						if (btnCtrlF3.Enabled) btnCtrlF3.PerformClick();
						break;
					case Keys.F4:
						e.SuppressKeyPress = true;
						if (btnCtrlF4.Enabled) btnCtrlF4.PerformClick();
						break;
					case Keys.F5:
						e.SuppressKeyPress = true;
						if (btnCtrlF5.Enabled) btnCtrlF5.PerformClick();
						break;
					case Keys.F6:
						e.SuppressKeyPress = true;
						if (btnCtrlF6.Enabled) btnCtrlF6.PerformClick();
						break;
					case Keys.F7:
						e.SuppressKeyPress = true;
						if (btnCtrlF7.Enabled) btnCtrlF7.PerformClick();
						break;
					case Keys.F8:
						e.SuppressKeyPress = true;
						if (btnCtrlF8.Enabled) btnCtrlF8.PerformClick();
						break;
					case Keys.F9:
						e.SuppressKeyPress = true;
						if (btnCtrlF9.Enabled) btnCtrlF9.PerformClick();
						break;
					case Keys.F10:
						e.SuppressKeyPress = true;
						if (btnCtrlF10.Enabled) btnCtrlF10.PerformClick();
						break;

				}
			}
			#endregion Ctrl

			#region Shift
			if (!e.Control && !e.Alt && e.Shift)
			{
				switch (e.KeyCode)
				{
					case Keys.Escape:
						// Shift+Escape calls the main form's SendAbortMessage, whereas plain
						// Escape below calls EscStopKeying.
						_mainForm.SendAbortMessage();
						e.SuppressKeyPress = true;
						break;
					case Keys.Oemplus:
						if (SaveQTC())
						{
							SendCWMessage(12);
							this.DialogResult = System.Windows.Forms.DialogResult.OK;
							this.Close();
						}
						e.SuppressKeyPress = true;
						break;
				}
			}
			#endregion Shift

			#region Nothing
			if (!e.Control && !e.Alt && !e.Shift)
			{
				switch (e.KeyCode)
				{
					case Keys.F1:
						SendCWMessage(1);
						e.SuppressKeyPress = true;
						break;
					case Keys.F2:
						SendCWMessage(2);
						e.SuppressKeyPress = true;
						break;
					case Keys.F5:
						SendCWMessage(5);
						e.SuppressKeyPress = true;
						break;
					case Keys.F6:
						SendCWMessage(6);
						e.SuppressKeyPress = true;
						break;
					case Keys.F7:
						SendCWMessage(7);
						e.SuppressKeyPress = true;
						break;
					case Keys.F10:
						// F10 sends the whole group only when Send All is visible, which happens
						// only in RTTY mode; otherwise the key is not suppressed.
						if (this.btnSendAll.Visible)
						{
							SendCWMessage(14);
							e.SuppressKeyPress = true;
						}
						break;
					case Keys.Return:
						// Enter sends the highlighted row without moving on, while Insert sends it
						// and advances.
						SendCWMessage(11);
						e.SuppressKeyPress = true;
						break;
					case Keys.Add:
					case Keys.Oemplus:
						if (SaveQTC())
						{
							SendCWMessage(12);
							this.DialogResult = System.Windows.Forms.DialogResult.OK;
							this.Close();
						}
						e.SuppressKeyPress = true;
						break;
					case Keys.Insert:
						SendCWMessage(13);
						e.SuppressKeyPress = true;
						break;
					case Keys.Multiply:
						// The asterisk key calls the main form's SwapFocus(true).
						_mainForm.SwapFocus(true);
						e.SuppressKeyPress = true;
						break;
					case Keys.Escape:
						_mainForm.EscStopKeying();
						e.SuppressKeyPress = true;
						break;
				}
			}
			#endregion Nothing
		}

		/// <summary>
		/// The main form's keyboard modifiers get the first chance at every command key; if they
		/// handle it, nothing else runs. Otherwise the key is rebuilt from the message and the
		/// current modifiers, processed normally, and a Tab in a group box fills the following rows
		/// of that group.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			KeyboardModifiers m = _mainForm.Modifiers;
			if (m.PreProcess(ref msg, _mainForm, false, _remapKeys))
				return true;
			else
			{
				// The key is rebuilt from the raw WParam plus the modifiers tracked by the main
				// form, so remapped modifiers are seen here.
				keyData = (Keys)((int)msg.WParam | (int)m.ModifierKeys);
				bool handled = base.ProcessCmdKey(ref msg, keyData);

				// Tab on "group/number" copies the text into the next number-1 group boxes and
				// disables them, then clears and enables every later box. "5/4" in row 3, for
				// example, fills rows 4 to 6 and clears rows 7 to 10.
				if (keyData == Keys.Tab)
				{
					if (this.ActiveControl.Name.StartsWith("txtGRNum"))
					{
						TextBox t1 = (TextBox)(this.ActiveControl);
						// Text without '/', a non-numeric count, or a group that would run past
						// row 10 is selected again and the Tab is consumed, so focus stays on that
						// box.
						if (!t1.Text.Contains('/'))
						{
							t1.SelectAll();
							return true;
						}

						string[] p = t1.Text.Split('/');
						int count = 0;
						if (!int.TryParse(p[1], out count))
						{
							t1.SelectAll();
							return true;
						}
						// Row number taken from the control name, for example 3 from "txtGRNum3".
						int idx = int.Parse(t1.Name.Replace("txtGRNum", ""));
						if (count > 10 || idx + count - 1 > 10)
						{
							t1.SelectAll();
							return true;
						}

						for (int i = 1; i < count; i++)
						{
							TextBox t2 = (TextBox)this.Controls["txtGRNum" + (idx + i).ToString()];
							t2.Text = t1.Text;
							t2.Enabled = false;
						}
						for (int i = idx + count; i <= 10; i++)
						{
							TextBox t3 = (TextBox)this.Controls["txtGRNum" + i.ToString()];
							t3.Text = "";
							t3.Enabled = true;
						}
					}
				}

				return handled;
			}
		}
		/// <summary>
		/// Puts focus on the highlighted row's group box once the form is visible; its Enter
		/// handler then moves focus to the group label.
		/// </summary>
		private void FrmQTC_Shown(object sender, System.EventArgs e)
		{
			Controls["txtGRNum" + _lineWithFocus.ToString()].Focus();
		}

		/// <summary>
		/// Repeatedly takes the first '$' token, which runs up to the next space or the end of the
		/// text, and replaces every occurrence of it together with one trailing space. For "$QTC
		/// $NEWROW" the first pass yields the row text followed by "$NEWROW", and the second pass
		/// removes that token and moves the highlight. Unrecognised tokens become empty, which
		/// removes them and lets the loop finish.
		/// </summary>
		private string MacroProcessor(string inText, int aFocusLine)
		{
			int posMacro;
			string replaceTo, macroFound;
			string outText = inText;

			while (outText.Contains("$"))
			{
				posMacro = outText.IndexOf("$");
				int posMacroEnd = posMacro + 1;
				while (posMacroEnd < outText.Length && outText[posMacroEnd] != ' ')
				{
					posMacroEnd++;
				}
				macroFound = outText.Substring(posMacro, posMacroEnd - posMacro);
				replaceTo = string.Empty;

				// A non-null digital window means RTTY, where fields are joined with "-" instead
				// of a space.
				string FieldSeperator = (mmVariForm != null ? "-" : " ");
				switch (macroFound)
				{
					case "$FIELD":
						// Names the field of the active control; a control that matches none of
						// the prefixes leaves it empty.
						if (this.ActiveControl.Name.StartsWith("txtGR"))
							replaceTo = "GROUP";
						if (this.ActiveControl.Name.StartsWith("txtQTCTime"))
							replaceTo = "TIME";
						if (this.ActiveControl.Name.StartsWith("txtQTCCall"))
							replaceTo = "CL";
						if (this.ActiveControl.Name.StartsWith("txtQTCSerial"))
							replaceTo = "NR";
						break;
					case "$TIME":
						// Time and serial go through the main form's CWAbbrev; the call sign is
						// sent exactly as typed.
						replaceTo = _mainForm.CWAbbrev(((TextBox)Controls["txtQTCTime" + aFocusLine.ToString()]).Text);
						break;
					case "$CALL":
						replaceTo = ((TextBox)Controls["txtQTCCall" + aFocusLine.ToString()]).Text;
						break;
					case "$NR":
						replaceTo = _mainForm.CWAbbrev(((TextBox)Controls["txtQTCSerial" + aFocusLine.ToString()]).Text);
						break;
					case "$QTC":
						replaceTo = _mainForm.CWAbbrev(((TextBox)Controls["txtQTCTime" + aFocusLine.ToString()]).Text);
						replaceTo += FieldSeperator + ((TextBox)Controls["txtQTCCall" + aFocusLine.ToString()]).Text;
						replaceTo += FieldSeperator + _mainForm.CWAbbrev(((TextBox)Controls["txtQTCSerial" + aFocusLine.ToString()]).Text);
						if (mmVariForm != null) replaceTo += "\r";
						// Sending a row changes status 1 to 2 so its colour becomes Beige when the
						// highlight leaves it; rows with status 0 stay as they are.
						if (_lineStatus[aFocusLine - 1] == 1) _lineStatus[aFocusLine - 1] = 2;
						break;
					case "$NEWROW":
						// Goes through the setter, so stepping onto an unused row leaves the
						// highlight where it is.
						if (_lineWithFocus < 10)
						{
							LineWithFocus++;
						}
						break;
					case "$SENDALL":
						// With no rows filled, the token is replaced by nothing.
						if (_last_qtc_line <= 1) break;
						replaceTo = "QTC " + GroupNumber + "\r";
						aFocusLine = _last_qtc_line - 1;
						// Steps back from the last filled row while the group text matches, to
						// find where the last group starts. If rows 1 to 2 read "3/2" and rows 3
						// to 5 read "4/3", the walk stops at 2 and the start becomes row 3.
						string currGRXX = ((TextBox)Controls["txtGRNum" + aFocusLine.ToString()]).Text.Trim();
						while (aFocusLine > 0 &&
							((TextBox)Controls["txtGRNum" + aFocusLine.ToString()]).Text == currGRXX)
						{
							aFocusLine--;
						}
						aFocusLine++;
						LineWithFocus = aFocusLine;

						// Sends rows from the group start until a blank group box, stopping at row
						// 10, and marks each one as sent while the highlight follows.
						while (((TextBox)Controls["txtGRNum" + aFocusLine.ToString()]).Text.Trim() != "")
						{
							replaceTo += _mainForm.CWAbbrev(((TextBox)Controls["txtQTCTime" + aFocusLine.ToString()]).Text);
							replaceTo += FieldSeperator + ((TextBox)Controls["txtQTCCall" + aFocusLine.ToString()]).Text;
							replaceTo += FieldSeperator + _mainForm.CWAbbrev(((TextBox)Controls["txtQTCSerial" + aFocusLine.ToString()]).Text);
							if (mmVariForm != null) replaceTo += "\r";
							if (_lineStatus[aFocusLine - 1] == 1) _lineStatus[aFocusLine - 1] = 2;
							if (aFocusLine == 10) break; // Never go beyond the last row
							aFocusLine++;
							LineWithFocus++;
						}
						break;
				}
				// Replacing the token with its trailing space first keeps single spacing between
				// the remaining parts.
				outText = outText.Replace(macroFound + " ", replaceTo).Replace(macroFound, replaceTo);
			}

			return outText;
		}
		#endregion

		#region InitializeMessages
		/// <summary>
		/// Builds the F2 message and button caption from GroupNumber, so it must run after
		/// FillQTCData; RTTY adds a carriage return to end the line.
		/// </summary>
		private void InitializeMessages()
		{
			this.CWMsg2 = "QTC " + GroupNumber +  (_qso.Mode == "RTTY" ? "\r" : "");
			this.btnF2.Text = "F2 ... QTC " + GroupNumber;
		}
		#endregion

		private void btnIns_Click(object sender, System.EventArgs e)
		{
			SendCWMessage(13);
			btnCR.Select();
		}

		/// <summary>
		/// In CW only, clicking a non-empty time, call or serial box keys its text at once; the
		/// call is sent as typed and the others go through CWAbbrev.
		/// </summary>
		private void txtBoxClicked(object sender, System.EventArgs e)
		{
			TextBox focusTabBox = (TextBox)sender;
			if (focusTabBox.Text != string.Empty && this._qso.Mode == "CW")
			{
				if (focusTabBox.Name.StartsWith("txtQTCCall"))
					_mainForm.SendCW("QTC", focusTabBox.Text, -1, true);
				else
					_mainForm.SendCW("QTC", _mainForm.CWAbbrev(focusTabBox.Text), -1, true);
			}
		}

		/// <summary>
		/// Every row box redirects focus to the group label on entry, so the only highlight is the
		/// one painted by LineWithFocus.
		/// </summary>
		private void txtEnter(object sender, System.EventArgs e)
		{
			lbQTCGroup.Focus(); // Prevent Yellow boxes
		}

		private void lbQTCGroup_Leave(object sender, System.EventArgs e)
		{
			lbQTCGroup.Focus(); // Prevent Yellow boxes
		}

		/// <summary>
		/// Up and Down move the highlight and wrap between 1 and 10, but the setter ignores unused
		/// rows. With four rows, Down on row 4 aims at row 5 and the highlight stays on row 4.
		/// </summary>
		private void FrmQTCSend_DownUpPressed(Keys keycode)
		{
			switch (keycode)
			{
				case Keys.Down:
					if (LineWithFocus == 10)
						LineWithFocus = 1;
					else
						LineWithFocus++;
					break;
				case Keys.Up:
					if (LineWithFocus == 1)
						LineWithFocus = 10;
					else
						LineWithFocus--;
					break;
			}
		}

		/// <summary>
		/// Takes the row number from the end of the button's name, where "10" is the only two-digit
		/// case, highlights that row, and sends "$QTC $NEWROW" for it so the highlight moves to the
		/// next row afterwards.
		/// </summary>
		private void btnCtrl_Click(object sender, EventArgs e)
		{
			Button tempBtn = (Button)sender;
			string focusLight = tempBtn.Name.EndsWith("10") ? "10" : tempBtn.Name.Substring(tempBtn.Name.Length - 1);
			LineWithFocus = int.Parse(focusLight);
			switch (_qso.Mode)
			{
				case "CW":
					_mainForm.SendCW("QTC", MacroProcessor("$QTC $NEWROW", int.Parse(focusLight)), -1, true); // No save at the end
					break;
				case "RTTY":
					if (mmVariForm != null)
						_mainForm.SendDigiMsg("QTC", mmVariForm, MacroProcessor("$QTC $NEWROW", int.Parse(focusLight)), true);
					break;
			}
			btnCR.Select();
		}

		private void btnSendAll_Click(object sender, System.EventArgs e)
		{
			SendCWMessage(14);
			btnCR.Select();
		}

		/// <summary>
		/// Applies the position from SetLocation; any exception while setting Location is ignored.
		/// </summary>
		private void FrmQTCSend_Load(object sender, EventArgs e)
		{
			try
			{
				Location = _location;
			}
			catch { }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Container disposed with the form in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label lbQTC1;
		private System.Windows.Forms.TextBox txtGRNum1;
		private System.Windows.Forms.TextBox txtQTCTime1;
		private System.Windows.Forms.TextBox txtQTCCall1;
		private System.Windows.Forms.TextBox txtQTCSerial1;
		private System.Windows.Forms.Label lbGrNum;
		private System.Windows.Forms.Label lbTime;
		private System.Windows.Forms.Label lbCall;
		private System.Windows.Forms.Label lbSerial;
		private System.Windows.Forms.TextBox txtQTCSerial2;
		private System.Windows.Forms.TextBox txtQTCCall2;
		private System.Windows.Forms.TextBox txtQTCTime2;
		private System.Windows.Forms.TextBox txtGRNum2;
		private System.Windows.Forms.Label lbQTC2;
		private System.Windows.Forms.TextBox txtQTCSerial3;
		private System.Windows.Forms.TextBox txtQTCCall3;
		private System.Windows.Forms.TextBox txtQTCTime3;
		private System.Windows.Forms.TextBox txtGRNum3;
		private System.Windows.Forms.Label lbQTC3;
		private System.Windows.Forms.TextBox txtQTCSerial4;
		private System.Windows.Forms.TextBox txtQTCCall4;
		private System.Windows.Forms.TextBox txtQTCTime4;
		private System.Windows.Forms.TextBox txtGRNum4;
		private System.Windows.Forms.Label lbQTC4;
		private System.Windows.Forms.TextBox txtQTCSerial5;
		private System.Windows.Forms.TextBox txtQTCCall5;
		private System.Windows.Forms.TextBox txtQTCTime5;
		private System.Windows.Forms.TextBox txtGRNum5;
		private System.Windows.Forms.Label lbQTC5;
		private System.Windows.Forms.TextBox txtQTCSerial6;
		private System.Windows.Forms.TextBox txtQTCCall6;
		private System.Windows.Forms.TextBox txtQTCTime6;
		private System.Windows.Forms.TextBox txtGRNum6;
		private System.Windows.Forms.Label lbQTC6;
		private System.Windows.Forms.TextBox txtQTCSerial7;
		private System.Windows.Forms.TextBox txtQTCCall7;
		private System.Windows.Forms.TextBox txtQTCTime7;
		private System.Windows.Forms.TextBox txtGRNum7;
		private System.Windows.Forms.Label lbQTC7;
		private System.Windows.Forms.TextBox txtQTCSerial8;
		private System.Windows.Forms.TextBox txtQTCCall8;
		private System.Windows.Forms.TextBox txtQTCTime8;
		private System.Windows.Forms.TextBox txtGRNum8;
		private System.Windows.Forms.Label lbQTC8;
		private System.Windows.Forms.TextBox txtQTCSerial9;
		private System.Windows.Forms.TextBox txtQTCCall9;
		private System.Windows.Forms.TextBox txtQTCTime9;
		private System.Windows.Forms.TextBox txtGRNum9;
		private System.Windows.Forms.Label lbQTC9;
		private System.Windows.Forms.TextBox txtQTCSerial10;
		private System.Windows.Forms.TextBox txtQTCCall10;
		private System.Windows.Forms.TextBox txtQTCTime10;
		private System.Windows.Forms.TextBox txtGRNum10;
		private System.Windows.Forms.Label lbQTC10;
		private System.Windows.Forms.Button btnF1;
		private System.Windows.Forms.Button btnF2;
		private System.Windows.Forms.Button btnF5;
		private System.Windows.Forms.Button btnF6;
		private System.Windows.Forms.Button btnF7;
		private System.Windows.Forms.Button btnCR;
		private System.Windows.Forms.Button btnTU;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCtrlF1;
		private System.Windows.Forms.Button btnCtrlF2;
		private System.Windows.Forms.Button btnCtrlF3;
		private System.Windows.Forms.Button btnCtrlF4;
		private System.Windows.Forms.Button btnCtrlF5;
		private System.Windows.Forms.Button btnCtrlF6;
		private System.Windows.Forms.Button btnCtrlF7;
		private System.Windows.Forms.Button btnCtrlF8;
		private System.Windows.Forms.Button btnCtrlF9;
		private System.Windows.Forms.Button btnCtrlF10;
		private System.Windows.Forms.Button btnIns;
		private System.Windows.Forms.Button btnSendAll;
		private System.Windows.Forms.GroupBox gbStation;
		private System.Windows.Forms.Label lbCallsign;
		private System.Windows.Forms.GroupBox gbQTCGroup;
		private System.Windows.Forms.Label lbQTCGroup;

		/// <summary>
		/// Disposes the designer container when disposing is true, then lets the base class release
		/// the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls and loads their properties from resources. Group boxes get only the
		/// Enter handler, and time, call and serial boxes also get txtBoxClicked; call boxes force
		/// upper case. All ten row buttons share btnCtrl_Click, the side buttons are left out of
		/// tab order, btnCR is the AcceptButton, and KeyPreview routes keys to FrmQTC_KeyDown
		/// first.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmQTCSend));
			this.lbQTC1 = new System.Windows.Forms.Label();
			this.txtGRNum1 = new System.Windows.Forms.TextBox();
			this.txtQTCCall1 = new System.Windows.Forms.TextBox();
			this.lbGrNum = new System.Windows.Forms.Label();
			this.lbTime = new System.Windows.Forms.Label();
			this.lbCall = new System.Windows.Forms.Label();
			this.lbSerial = new System.Windows.Forms.Label();
			this.txtQTCCall2 = new System.Windows.Forms.TextBox();
			this.txtGRNum2 = new System.Windows.Forms.TextBox();
			this.lbQTC2 = new System.Windows.Forms.Label();
			this.txtQTCCall3 = new System.Windows.Forms.TextBox();
			this.txtGRNum3 = new System.Windows.Forms.TextBox();
			this.lbQTC3 = new System.Windows.Forms.Label();
			this.txtQTCCall4 = new System.Windows.Forms.TextBox();
			this.txtGRNum4 = new System.Windows.Forms.TextBox();
			this.lbQTC4 = new System.Windows.Forms.Label();
			this.txtQTCCall5 = new System.Windows.Forms.TextBox();
			this.txtGRNum5 = new System.Windows.Forms.TextBox();
			this.lbQTC5 = new System.Windows.Forms.Label();
			this.txtQTCCall6 = new System.Windows.Forms.TextBox();
			this.txtGRNum6 = new System.Windows.Forms.TextBox();
			this.lbQTC6 = new System.Windows.Forms.Label();
			this.txtQTCCall7 = new System.Windows.Forms.TextBox();
			this.txtGRNum7 = new System.Windows.Forms.TextBox();
			this.lbQTC7 = new System.Windows.Forms.Label();
			this.txtQTCCall8 = new System.Windows.Forms.TextBox();
			this.txtGRNum8 = new System.Windows.Forms.TextBox();
			this.lbQTC8 = new System.Windows.Forms.Label();
			this.txtQTCCall9 = new System.Windows.Forms.TextBox();
			this.txtGRNum9 = new System.Windows.Forms.TextBox();
			this.lbQTC9 = new System.Windows.Forms.Label();
			this.txtQTCCall10 = new System.Windows.Forms.TextBox();
			this.txtGRNum10 = new System.Windows.Forms.TextBox();
			this.lbQTC10 = new System.Windows.Forms.Label();
			this.btnF1 = new System.Windows.Forms.Button();
			this.btnF2 = new System.Windows.Forms.Button();
			this.btnF5 = new System.Windows.Forms.Button();
			this.btnF6 = new System.Windows.Forms.Button();
			this.btnF7 = new System.Windows.Forms.Button();
			this.btnCR = new System.Windows.Forms.Button();
			this.btnTU = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.txtQTCSerial10 = new System.Windows.Forms.TextBox();
			this.txtQTCTime10 = new System.Windows.Forms.TextBox();
			this.txtQTCSerial9 = new System.Windows.Forms.TextBox();
			this.txtQTCTime9 = new System.Windows.Forms.TextBox();
			this.txtQTCSerial8 = new System.Windows.Forms.TextBox();
			this.txtQTCTime8 = new System.Windows.Forms.TextBox();
			this.txtQTCSerial7 = new System.Windows.Forms.TextBox();
			this.txtQTCTime7 = new System.Windows.Forms.TextBox();
			this.txtQTCSerial6 = new System.Windows.Forms.TextBox();
			this.txtQTCTime6 = new System.Windows.Forms.TextBox();
			this.txtQTCSerial5 = new System.Windows.Forms.TextBox();
			this.txtQTCTime5 = new System.Windows.Forms.TextBox();
			this.txtQTCSerial4 = new System.Windows.Forms.TextBox();
			this.txtQTCTime4 = new System.Windows.Forms.TextBox();
			this.txtQTCSerial3 = new System.Windows.Forms.TextBox();
			this.txtQTCTime3 = new System.Windows.Forms.TextBox();
			this.txtQTCSerial2 = new System.Windows.Forms.TextBox();
			this.txtQTCTime2 = new System.Windows.Forms.TextBox();
			this.txtQTCSerial1 = new System.Windows.Forms.TextBox();
			this.txtQTCTime1 = new System.Windows.Forms.TextBox();
			this.btnCtrlF1 = new System.Windows.Forms.Button();
			this.btnCtrlF2 = new System.Windows.Forms.Button();
			this.btnCtrlF3 = new System.Windows.Forms.Button();
			this.btnCtrlF4 = new System.Windows.Forms.Button();
			this.btnCtrlF5 = new System.Windows.Forms.Button();
			this.btnCtrlF6 = new System.Windows.Forms.Button();
			this.btnCtrlF7 = new System.Windows.Forms.Button();
			this.btnCtrlF8 = new System.Windows.Forms.Button();
			this.btnCtrlF9 = new System.Windows.Forms.Button();
			this.btnCtrlF10 = new System.Windows.Forms.Button();
			this.btnIns = new System.Windows.Forms.Button();
			this.btnSendAll = new System.Windows.Forms.Button();
			this.gbStation = new System.Windows.Forms.GroupBox();
			this.lbCallsign = new System.Windows.Forms.Label();
			this.gbQTCGroup = new System.Windows.Forms.GroupBox();
			this.lbQTCGroup = new System.Windows.Forms.Label();
			this.gbStation.SuspendLayout();
			this.gbQTCGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbQTC1
			// 
			resources.ApplyResources(this.lbQTC1, "lbQTC1");
			this.lbQTC1.Name = "lbQTC1";
			// 
			// txtGRNum1
			// 
			resources.ApplyResources(this.txtGRNum1, "txtGRNum1");
			this.txtGRNum1.Name = "txtGRNum1";
			this.txtGRNum1.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCCall1
			// 
			this.txtQTCCall1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall1, "txtQTCCall1");
			this.txtQTCCall1.Name = "txtQTCCall1";
			this.txtQTCCall1.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall1.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbGrNum
			// 
			resources.ApplyResources(this.lbGrNum, "lbGrNum");
			this.lbGrNum.Name = "lbGrNum";
			// 
			// lbTime
			// 
			resources.ApplyResources(this.lbTime, "lbTime");
			this.lbTime.Name = "lbTime";
			// 
			// lbCall
			// 
			resources.ApplyResources(this.lbCall, "lbCall");
			this.lbCall.Name = "lbCall";
			// 
			// lbSerial
			// 
			resources.ApplyResources(this.lbSerial, "lbSerial");
			this.lbSerial.Name = "lbSerial";
			// 
			// txtQTCCall2
			// 
			this.txtQTCCall2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall2, "txtQTCCall2");
			this.txtQTCCall2.Name = "txtQTCCall2";
			this.txtQTCCall2.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall2.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtGRNum2
			// 
			resources.ApplyResources(this.txtGRNum2, "txtGRNum2");
			this.txtGRNum2.Name = "txtGRNum2";
			this.txtGRNum2.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbQTC2
			// 
			resources.ApplyResources(this.lbQTC2, "lbQTC2");
			this.lbQTC2.Name = "lbQTC2";
			// 
			// txtQTCCall3
			// 
			this.txtQTCCall3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall3, "txtQTCCall3");
			this.txtQTCCall3.Name = "txtQTCCall3";
			this.txtQTCCall3.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall3.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtGRNum3
			// 
			resources.ApplyResources(this.txtGRNum3, "txtGRNum3");
			this.txtGRNum3.Name = "txtGRNum3";
			this.txtGRNum3.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbQTC3
			// 
			resources.ApplyResources(this.lbQTC3, "lbQTC3");
			this.lbQTC3.Name = "lbQTC3";
			// 
			// txtQTCCall4
			// 
			this.txtQTCCall4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall4, "txtQTCCall4");
			this.txtQTCCall4.Name = "txtQTCCall4";
			this.txtQTCCall4.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall4.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtGRNum4
			// 
			resources.ApplyResources(this.txtGRNum4, "txtGRNum4");
			this.txtGRNum4.Name = "txtGRNum4";
			this.txtGRNum4.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbQTC4
			// 
			resources.ApplyResources(this.lbQTC4, "lbQTC4");
			this.lbQTC4.Name = "lbQTC4";
			// 
			// txtQTCCall5
			// 
			this.txtQTCCall5.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall5, "txtQTCCall5");
			this.txtQTCCall5.Name = "txtQTCCall5";
			this.txtQTCCall5.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall5.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtGRNum5
			// 
			resources.ApplyResources(this.txtGRNum5, "txtGRNum5");
			this.txtGRNum5.Name = "txtGRNum5";
			this.txtGRNum5.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbQTC5
			// 
			resources.ApplyResources(this.lbQTC5, "lbQTC5");
			this.lbQTC5.Name = "lbQTC5";
			// 
			// txtQTCCall6
			// 
			this.txtQTCCall6.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall6, "txtQTCCall6");
			this.txtQTCCall6.Name = "txtQTCCall6";
			this.txtQTCCall6.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall6.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtGRNum6
			// 
			resources.ApplyResources(this.txtGRNum6, "txtGRNum6");
			this.txtGRNum6.Name = "txtGRNum6";
			this.txtGRNum6.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbQTC6
			// 
			resources.ApplyResources(this.lbQTC6, "lbQTC6");
			this.lbQTC6.Name = "lbQTC6";
			// 
			// txtQTCCall7
			// 
			this.txtQTCCall7.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall7, "txtQTCCall7");
			this.txtQTCCall7.Name = "txtQTCCall7";
			this.txtQTCCall7.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall7.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtGRNum7
			// 
			resources.ApplyResources(this.txtGRNum7, "txtGRNum7");
			this.txtGRNum7.Name = "txtGRNum7";
			this.txtGRNum7.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbQTC7
			// 
			resources.ApplyResources(this.lbQTC7, "lbQTC7");
			this.lbQTC7.Name = "lbQTC7";
			// 
			// txtQTCCall8
			// 
			this.txtQTCCall8.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall8, "txtQTCCall8");
			this.txtQTCCall8.Name = "txtQTCCall8";
			this.txtQTCCall8.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall8.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtGRNum8
			// 
			resources.ApplyResources(this.txtGRNum8, "txtGRNum8");
			this.txtGRNum8.Name = "txtGRNum8";
			this.txtGRNum8.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbQTC8
			// 
			resources.ApplyResources(this.lbQTC8, "lbQTC8");
			this.lbQTC8.Name = "lbQTC8";
			// 
			// txtQTCCall9
			// 
			this.txtQTCCall9.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall9, "txtQTCCall9");
			this.txtQTCCall9.Name = "txtQTCCall9";
			this.txtQTCCall9.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall9.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtGRNum9
			// 
			resources.ApplyResources(this.txtGRNum9, "txtGRNum9");
			this.txtGRNum9.Name = "txtGRNum9";
			this.txtGRNum9.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbQTC9
			// 
			resources.ApplyResources(this.lbQTC9, "lbQTC9");
			this.lbQTC9.Name = "lbQTC9";
			// 
			// txtQTCCall10
			// 
			this.txtQTCCall10.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.txtQTCCall10, "txtQTCCall10");
			this.txtQTCCall10.Name = "txtQTCCall10";
			this.txtQTCCall10.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCCall10.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtGRNum10
			// 
			resources.ApplyResources(this.txtGRNum10, "txtGRNum10");
			this.txtGRNum10.Name = "txtGRNum10";
			this.txtGRNum10.Enter += new System.EventHandler(this.txtEnter);
			// 
			// lbQTC10
			// 
			resources.ApplyResources(this.lbQTC10, "lbQTC10");
			this.lbQTC10.Name = "lbQTC10";
			// 
			// btnF1
			// 
			resources.ApplyResources(this.btnF1, "btnF1");
			this.btnF1.Name = "btnF1";
			this.btnF1.TabStop = false;
			this.btnF1.UseVisualStyleBackColor = true;
			this.btnF1.Click += new System.EventHandler(this.btnF1_Click);
			// 
			// btnF2
			// 
			resources.ApplyResources(this.btnF2, "btnF2");
			this.btnF2.Name = "btnF2";
			this.btnF2.TabStop = false;
			this.btnF2.UseVisualStyleBackColor = true;
			this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
			// 
			// btnF5
			// 
			resources.ApplyResources(this.btnF5, "btnF5");
			this.btnF5.Name = "btnF5";
			this.btnF5.TabStop = false;
			this.btnF5.UseVisualStyleBackColor = true;
			this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
			// 
			// btnF6
			// 
			resources.ApplyResources(this.btnF6, "btnF6");
			this.btnF6.Name = "btnF6";
			this.btnF6.TabStop = false;
			this.btnF6.UseVisualStyleBackColor = true;
			this.btnF6.Click += new System.EventHandler(this.btnF6_Click);
			// 
			// btnF7
			// 
			resources.ApplyResources(this.btnF7, "btnF7");
			this.btnF7.Name = "btnF7";
			this.btnF7.TabStop = false;
			this.btnF7.UseVisualStyleBackColor = true;
			this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
			// 
			// btnCR
			// 
			resources.ApplyResources(this.btnCR, "btnCR");
			this.btnCR.Name = "btnCR";
			this.btnCR.TabStop = false;
			this.btnCR.UseVisualStyleBackColor = true;
			this.btnCR.Click += new System.EventHandler(this.btnCR_Click);
			// 
			// btnTU
			// 
			resources.ApplyResources(this.btnTU, "btnTU");
			this.btnTU.Name = "btnTU";
			this.btnTU.TabStop = false;
			this.btnTU.UseVisualStyleBackColor = true;
			this.btnTU.Click += new System.EventHandler(this.btnTU_Click);
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.TabStop = false;
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// txtQTCSerial10
			// 
			resources.ApplyResources(this.txtQTCSerial10, "txtQTCSerial10");
			this.txtQTCSerial10.Name = "txtQTCSerial10";
			this.txtQTCSerial10.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial10.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime10
			// 
			resources.ApplyResources(this.txtQTCTime10, "txtQTCTime10");
			this.txtQTCTime10.Name = "txtQTCTime10";
			this.txtQTCTime10.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime10.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCSerial9
			// 
			resources.ApplyResources(this.txtQTCSerial9, "txtQTCSerial9");
			this.txtQTCSerial9.Name = "txtQTCSerial9";
			this.txtQTCSerial9.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial9.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime9
			// 
			resources.ApplyResources(this.txtQTCTime9, "txtQTCTime9");
			this.txtQTCTime9.Name = "txtQTCTime9";
			this.txtQTCTime9.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime9.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCSerial8
			// 
			resources.ApplyResources(this.txtQTCSerial8, "txtQTCSerial8");
			this.txtQTCSerial8.Name = "txtQTCSerial8";
			this.txtQTCSerial8.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial8.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime8
			// 
			resources.ApplyResources(this.txtQTCTime8, "txtQTCTime8");
			this.txtQTCTime8.Name = "txtQTCTime8";
			this.txtQTCTime8.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime8.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCSerial7
			// 
			resources.ApplyResources(this.txtQTCSerial7, "txtQTCSerial7");
			this.txtQTCSerial7.Name = "txtQTCSerial7";
			this.txtQTCSerial7.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial7.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime7
			// 
			resources.ApplyResources(this.txtQTCTime7, "txtQTCTime7");
			this.txtQTCTime7.Name = "txtQTCTime7";
			this.txtQTCTime7.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime7.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCSerial6
			// 
			resources.ApplyResources(this.txtQTCSerial6, "txtQTCSerial6");
			this.txtQTCSerial6.Name = "txtQTCSerial6";
			this.txtQTCSerial6.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial6.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime6
			// 
			resources.ApplyResources(this.txtQTCTime6, "txtQTCTime6");
			this.txtQTCTime6.Name = "txtQTCTime6";
			this.txtQTCTime6.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime6.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCSerial5
			// 
			resources.ApplyResources(this.txtQTCSerial5, "txtQTCSerial5");
			this.txtQTCSerial5.Name = "txtQTCSerial5";
			this.txtQTCSerial5.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial5.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime5
			// 
			resources.ApplyResources(this.txtQTCTime5, "txtQTCTime5");
			this.txtQTCTime5.Name = "txtQTCTime5";
			this.txtQTCTime5.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime5.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCSerial4
			// 
			resources.ApplyResources(this.txtQTCSerial4, "txtQTCSerial4");
			this.txtQTCSerial4.Name = "txtQTCSerial4";
			this.txtQTCSerial4.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial4.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime4
			// 
			resources.ApplyResources(this.txtQTCTime4, "txtQTCTime4");
			this.txtQTCTime4.Name = "txtQTCTime4";
			this.txtQTCTime4.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime4.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCSerial3
			// 
			resources.ApplyResources(this.txtQTCSerial3, "txtQTCSerial3");
			this.txtQTCSerial3.Name = "txtQTCSerial3";
			this.txtQTCSerial3.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial3.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime3
			// 
			resources.ApplyResources(this.txtQTCTime3, "txtQTCTime3");
			this.txtQTCTime3.Name = "txtQTCTime3";
			this.txtQTCTime3.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime3.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCSerial2
			// 
			resources.ApplyResources(this.txtQTCSerial2, "txtQTCSerial2");
			this.txtQTCSerial2.Name = "txtQTCSerial2";
			this.txtQTCSerial2.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial2.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime2
			// 
			resources.ApplyResources(this.txtQTCTime2, "txtQTCTime2");
			this.txtQTCTime2.Name = "txtQTCTime2";
			this.txtQTCTime2.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime2.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCSerial1
			// 
			resources.ApplyResources(this.txtQTCSerial1, "txtQTCSerial1");
			this.txtQTCSerial1.Name = "txtQTCSerial1";
			this.txtQTCSerial1.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCSerial1.Enter += new System.EventHandler(this.txtEnter);
			// 
			// txtQTCTime1
			// 
			resources.ApplyResources(this.txtQTCTime1, "txtQTCTime1");
			this.txtQTCTime1.Name = "txtQTCTime1";
			this.txtQTCTime1.Click += new System.EventHandler(this.txtBoxClicked);
			this.txtQTCTime1.Enter += new System.EventHandler(this.txtEnter);
			// 
			// btnCtrlF1
			// 
			resources.ApplyResources(this.btnCtrlF1, "btnCtrlF1");
			this.btnCtrlF1.Name = "btnCtrlF1";
			this.btnCtrlF1.TabStop = false;
			this.btnCtrlF1.UseVisualStyleBackColor = true;
			this.btnCtrlF1.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnCtrlF2
			// 
			resources.ApplyResources(this.btnCtrlF2, "btnCtrlF2");
			this.btnCtrlF2.Name = "btnCtrlF2";
			this.btnCtrlF2.TabStop = false;
			this.btnCtrlF2.UseVisualStyleBackColor = true;
			this.btnCtrlF2.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnCtrlF3
			// 
			resources.ApplyResources(this.btnCtrlF3, "btnCtrlF3");
			this.btnCtrlF3.Name = "btnCtrlF3";
			this.btnCtrlF3.TabStop = false;
			this.btnCtrlF3.UseVisualStyleBackColor = true;
			this.btnCtrlF3.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnCtrlF4
			// 
			resources.ApplyResources(this.btnCtrlF4, "btnCtrlF4");
			this.btnCtrlF4.Name = "btnCtrlF4";
			this.btnCtrlF4.TabStop = false;
			this.btnCtrlF4.UseVisualStyleBackColor = true;
			this.btnCtrlF4.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnCtrlF5
			// 
			resources.ApplyResources(this.btnCtrlF5, "btnCtrlF5");
			this.btnCtrlF5.Name = "btnCtrlF5";
			this.btnCtrlF5.TabStop = false;
			this.btnCtrlF5.UseVisualStyleBackColor = true;
			this.btnCtrlF5.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnCtrlF6
			// 
			resources.ApplyResources(this.btnCtrlF6, "btnCtrlF6");
			this.btnCtrlF6.Name = "btnCtrlF6";
			this.btnCtrlF6.TabStop = false;
			this.btnCtrlF6.UseVisualStyleBackColor = true;
			this.btnCtrlF6.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnCtrlF7
			// 
			resources.ApplyResources(this.btnCtrlF7, "btnCtrlF7");
			this.btnCtrlF7.Name = "btnCtrlF7";
			this.btnCtrlF7.TabStop = false;
			this.btnCtrlF7.UseVisualStyleBackColor = true;
			this.btnCtrlF7.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnCtrlF8
			// 
			resources.ApplyResources(this.btnCtrlF8, "btnCtrlF8");
			this.btnCtrlF8.Name = "btnCtrlF8";
			this.btnCtrlF8.TabStop = false;
			this.btnCtrlF8.UseVisualStyleBackColor = true;
			this.btnCtrlF8.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnCtrlF9
			// 
			resources.ApplyResources(this.btnCtrlF9, "btnCtrlF9");
			this.btnCtrlF9.Name = "btnCtrlF9";
			this.btnCtrlF9.TabStop = false;
			this.btnCtrlF9.UseVisualStyleBackColor = true;
			this.btnCtrlF9.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnCtrlF10
			// 
			resources.ApplyResources(this.btnCtrlF10, "btnCtrlF10");
			this.btnCtrlF10.Name = "btnCtrlF10";
			this.btnCtrlF10.TabStop = false;
			this.btnCtrlF10.UseVisualStyleBackColor = true;
			this.btnCtrlF10.Click += new System.EventHandler(this.btnCtrl_Click);
			// 
			// btnIns
			// 
			resources.ApplyResources(this.btnIns, "btnIns");
			this.btnIns.Name = "btnIns";
			this.btnIns.TabStop = false;
			this.btnIns.UseVisualStyleBackColor = true;
			this.btnIns.Click += new System.EventHandler(this.btnIns_Click);
			// 
			// btnSendAll
			// 
			resources.ApplyResources(this.btnSendAll, "btnSendAll");
			this.btnSendAll.Name = "btnSendAll";
			this.btnSendAll.TabStop = false;
			this.btnSendAll.UseVisualStyleBackColor = true;
			this.btnSendAll.Click += new System.EventHandler(this.btnSendAll_Click);
			// 
			// gbStation
			// 
			this.gbStation.Controls.Add(this.lbCallsign);
			resources.ApplyResources(this.gbStation, "gbStation");
			this.gbStation.Name = "gbStation";
			this.gbStation.TabStop = false;
			// 
			// lbCallsign
			// 
			resources.ApplyResources(this.lbCallsign, "lbCallsign");
			this.lbCallsign.Name = "lbCallsign";
			// 
			// gbQTCGroup
			// 
			this.gbQTCGroup.Controls.Add(this.lbQTCGroup);
			resources.ApplyResources(this.gbQTCGroup, "gbQTCGroup");
			this.gbQTCGroup.Name = "gbQTCGroup";
			this.gbQTCGroup.TabStop = false;
			// 
			// lbQTCGroup
			// 
			resources.ApplyResources(this.lbQTCGroup, "lbQTCGroup");
			this.lbQTCGroup.Name = "lbQTCGroup";
			// 
			// FrmQTCSend
			// 
			this.AcceptButton = this.btnCR;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbQTCGroup);
			this.Controls.Add(this.gbStation);
			this.Controls.Add(this.btnSendAll);
			this.Controls.Add(this.btnIns);
			this.Controls.Add(this.btnCtrlF10);
			this.Controls.Add(this.btnCtrlF9);
			this.Controls.Add(this.btnCtrlF8);
			this.Controls.Add(this.btnCtrlF7);
			this.Controls.Add(this.btnCtrlF6);
			this.Controls.Add(this.btnCtrlF5);
			this.Controls.Add(this.btnCtrlF4);
			this.Controls.Add(this.btnCtrlF3);
			this.Controls.Add(this.btnCtrlF2);
			this.Controls.Add(this.btnCtrlF1);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnTU);
			this.Controls.Add(this.btnCR);
			this.Controls.Add(this.btnF7);
			this.Controls.Add(this.btnF6);
			this.Controls.Add(this.btnF5);
			this.Controls.Add(this.btnF2);
			this.Controls.Add(this.btnF1);
			this.Controls.Add(this.txtQTCSerial10);
			this.Controls.Add(this.txtQTCCall10);
			this.Controls.Add(this.txtQTCTime10);
			this.Controls.Add(this.txtGRNum10);
			this.Controls.Add(this.lbQTC10);
			this.Controls.Add(this.txtQTCSerial9);
			this.Controls.Add(this.txtQTCCall9);
			this.Controls.Add(this.txtQTCTime9);
			this.Controls.Add(this.txtGRNum9);
			this.Controls.Add(this.lbQTC9);
			this.Controls.Add(this.txtQTCSerial8);
			this.Controls.Add(this.txtQTCCall8);
			this.Controls.Add(this.txtQTCTime8);
			this.Controls.Add(this.txtGRNum8);
			this.Controls.Add(this.lbQTC8);
			this.Controls.Add(this.txtQTCSerial7);
			this.Controls.Add(this.txtQTCCall7);
			this.Controls.Add(this.txtQTCTime7);
			this.Controls.Add(this.txtGRNum7);
			this.Controls.Add(this.lbQTC7);
			this.Controls.Add(this.txtQTCSerial6);
			this.Controls.Add(this.txtQTCCall6);
			this.Controls.Add(this.txtQTCTime6);
			this.Controls.Add(this.txtGRNum6);
			this.Controls.Add(this.lbQTC6);
			this.Controls.Add(this.txtQTCSerial5);
			this.Controls.Add(this.txtQTCCall5);
			this.Controls.Add(this.txtQTCTime5);
			this.Controls.Add(this.txtGRNum5);
			this.Controls.Add(this.lbQTC5);
			this.Controls.Add(this.txtQTCSerial4);
			this.Controls.Add(this.txtQTCCall4);
			this.Controls.Add(this.txtQTCTime4);
			this.Controls.Add(this.txtGRNum4);
			this.Controls.Add(this.lbQTC4);
			this.Controls.Add(this.txtQTCSerial3);
			this.Controls.Add(this.txtQTCCall3);
			this.Controls.Add(this.txtQTCTime3);
			this.Controls.Add(this.txtGRNum3);
			this.Controls.Add(this.lbQTC3);
			this.Controls.Add(this.txtQTCSerial2);
			this.Controls.Add(this.txtQTCCall2);
			this.Controls.Add(this.txtQTCTime2);
			this.Controls.Add(this.txtGRNum2);
			this.Controls.Add(this.lbQTC2);
			this.Controls.Add(this.lbSerial);
			this.Controls.Add(this.lbCall);
			this.Controls.Add(this.lbTime);
			this.Controls.Add(this.lbGrNum);
			this.Controls.Add(this.txtQTCSerial1);
			this.Controls.Add(this.txtQTCCall1);
			this.Controls.Add(this.txtQTCTime1);
			this.Controls.Add(this.txtGRNum1);
			this.Controls.Add(this.lbQTC1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.Name = "FrmQTCSend";
			this.ShowInTaskbar = false;
			this.DownUpPressed += new KForm2.DownUpPressedCB(this.FrmQTCSend_DownUpPressed);
			this.Load += new System.EventHandler(this.FrmQTCSend_Load);
			this.Shown += new System.EventHandler(this.FrmQTC_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmQTC_KeyDown);
			this.gbStation.ResumeLayout(false);
			this.gbQTCGroup.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
