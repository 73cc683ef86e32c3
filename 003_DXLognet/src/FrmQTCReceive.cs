/*
 * A dialog for entering up to ten received QTC lines for one QSO, each line holding a
 * group/number, a time, a callsign and a serial number. The constructor stores the caller's
 * context, sizes and places every control from the font size, then calls FillQTCData to restore an
 * unsaved draft or lines already in the log. Buttons and keys go through SendCWMessage, which
 * expands $ macros in canned texts and sends them in CW or RTTY; the Enter message also moves
 * focus through the grid. SaveQTC writes lines back into editQTC.QTCList, and closing without OK
 * keeps a draft in tmpQTC. _last_qtc_line, lineWithFocus, ActiveGRNum and CWMsg8 are state shared
 * across these handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace DXLog.net
{
    public partial class FrmQTCReceive : Form
    {
        /// <summary>
        /// Callback signature for callsign lookups: Callsign_TextChanged passes the cleaned call
        /// box text, and txtBox_Enter passes the call text or null, each together with
        /// _qso.RadioNumber.
        /// </summary>
        public delegate void QTCSCPDelegate(string message, int radionNumber);
        /// <summary>
        /// Invoked with the null-conditional operator, so the dialog works with no subscriber
        /// attached.
        /// </summary>
        public QTCSCPDelegate QtcScp;

        /// <summary>
        /// Extra pixels added to heights derived from the font size; with fontSize 12 a row is
        /// 12*2+3 = 27 pixels high.
        /// </summary>
        private const int FUDGE = 3;

        /// <summary>
        /// Last QTC id handed out; SaveQTC increments it before each new line, so new ids start at
        /// lastQTCID+1 and run on in line order.
        /// </summary>
        private int _lastQTCID;
        /// <summary>
        /// Screen position stored by SetLocation and applied in the Load handler; it stays at (0,0)
        /// if SetLocation is never called.
        /// </summary>
        private Point _location;

        private FrmMain _mainForm;
        private ContestData _cdata;
        /// <summary>
        /// Passed to the main form's KeyboardModifiers.PreProcess in ProcessCmdKey.
        /// </summary>
        private bool _remapKeys;
        /// <summary>
        /// Passed on to the CW keyboard dialog opened with Alt+K.
        /// </summary>
        private bool _remapKeyboardKeys;
        /// <summary>
        /// Enables carrying the hour of one line's time into the next line, and makes SaveQTC treat
        /// a time equal to just the previous hour as blank.
        /// </summary>
        private bool _copyHours;
        /// <summary>
        /// QTC record being edited: FillQTCData shows its Callsign and QTCList, and SaveQTC updates
        /// and appends to that list.
        /// </summary>
        public QTC editQTC = null;
        /// <summary>
        /// Unsaved draft lines. FillQTCData consumes and then clears it; FormClosing fills it again
        /// when the dialog closes without OK, and the caller can read it back from this public
        /// field.
        /// </summary>
        public List<QTCTmpData> tmpQTC = null;
        public string tmpCallsign = string.Empty;
        /// <summary>
        /// Group text cached by the $GRNUM macro; once non-empty it is reused for later expansions,
        /// since nothing in this class clears it.
        /// </summary>
        private string ActiveGRNum = string.Empty;
        /// <summary>
        /// QSO the QTCs are received from; its Mode picks CW or RTTY sending and button enabling,
        /// and its Callsign goes into each new QTC line.
        /// </summary>
        private DXQSO _qso = null;
        /// <summary>
        /// Digital-mode window used for RTTY sending; assigned only for RTTY QSOs, and
        /// SendCWMessage sends nothing in RTTY while it is null.
        /// </summary>
        private FrmMMVARI mmVariForm = null;

        /// <summary>
        /// Creates only the designer controls; _qso, _mainForm and the other context fields stay
        /// null here.
        /// </summary>
        public FrmQTCReceive()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the context before InitializeComponent, lays out every control from fontSize,
        /// fills in saved data and sets the title with the number of QTCs needed.
        /// </summary>
        public FrmQTCReceive(QTC _editQTC, List<QTCTmpData> _tmpQTC, DXQSO qso,
            int lastQTCID, FrmMain mainForm, ContestData cdata,
            bool RemapKeys, bool RemapKeyboardKeys, bool CopyHours, int qtcNeeded, int fontSize)
        {
            editQTC = _editQTC;
            tmpQTC = _tmpQTC;
            tmpCallsign = qso.Callsign;
            _qso = qso;
            _lastQTCID = lastQTCID;
            _mainForm = mainForm;
            _cdata = cdata;
            _remapKeys = RemapKeys;
            _remapKeyboardKeys = RemapKeyboardKeys;
            _copyHours = CopyHours;

            // RTTY QSOs get the MMVARI window of the focused radio so that messages can go out as
            // digital text.
            if (qso != null && qso.Mode == "RTTY")
            {
                mmVariForm = mainForm.GetMMVARIForm(cdata.FocusedRadio);
            }

            // Controls must exist before the layout code below and FillQTCData can touch them.
            InitializeComponent();

            // Array order is the top-to-bottom stacking order of the buttons in the right-hand
            // column.
            Control[] buttons =
            {
                btnF1, btnF2, btnF4, btnF5, btnF6, btnF7,
                btnF8, btnF9, btnF10, btnIns,
                btnCR, btnTU, btnSave
            };

            // Lower bound on the size used for the callsign area and buttons; fontSize 8 still
            // lays them out as if it were 10.
            int minWidth = Math.Max(fontSize, 10);

            // Button and header font scaled from fontSize; fontSize 12 gives 9.9 points.
            Font buttonFont = new Font("Microsoft Sans Serif", fontSize * 0.825f);
            // Monospaced font for the callsign label; fontSize 12 gives 17.1 points.
            Font textFont = new Font("Consolas", minWidth * 1.425f);
            // The grid text boxes below all use this font from Helper.
            Font textSpecialFont = Helper.GetSpecialFont(FontStyle.Bold, fontSize);

            // Text boxes and labels share one height, so each grid row lines up with its row
            // label.
            int textBoxHeight = fontSize * 2 + FUDGE;
            int labelHeight = fontSize * 2 + FUDGE;

            // Widths are rounded to the nearest pixel: fontSize 12 gives 12*5.7+0.5 = 68.9,
            // truncated to 68, for the group, time and serial columns.
            int labelGrNumWidth = (int)(fontSize * 5.7f + 0.5f);
            int lbQTCWidth = fontSize * 2 + FUDGE;
            int tbSerialWidth = (int)(fontSize * 5.7f + 0.5f);
            // Callsign column is wider; fontSize 12 gives 110.
            int tbCallWidth = (int)(fontSize * 9.2f + 0.5f);
            int lbTimeWidth = (int)(fontSize * 5.7f + 0.5f);

            // Despite the name, this is the vertical gap between grid rows; labelHSpacing is the
            // vertical gap under the header row.
            const int buttonVSpacing = 4;
            const int labelHSpacing = 3;
            const int textBoxHSpacing = 6;
            const int hSpacing = 10;

            // Both deltas are used as horizontal offsets: labelDeltaX before the group column and
            // labelDeltaY before the serial column.
            const int labelDeltaX = 6;
            const int labelDeltaY = 6;

            // Top of the header row; the grid rows start just below it.
            const int qtcLabelY = 76;

            // Used as the left margin (x = 18) for the row labels and the callsign label.
            const int callWidthScalingFactor = 18;

            gbCallsign.Font = buttonFont;
            // Group box height is capped at 75; fontSize 12 gives a 240 by 53 box.
            gbCallsign.Size = new System.Drawing.Size(minWidth * 20, Math.Min((int)(minWidth * 4.4f + 0.5f), 75));

            lbCallsign.Font = textFont;
            // fontSize 12 gives a label of 179 by 27.
            lbCallsign.Size = new System.Drawing.Size((int)(minWidth * 14.9f + 0.5f), minWidth * 2 + FUDGE);

            // Only sizes 12, 14, 16 and 20 move the callsign label; any other size keeps the
            // position from the form resources.
            switch (fontSize)
            {
                case 12:
                    lbCallsign.Location = new Point(callWidthScalingFactor, 18);
                    break;
                case 13:
                    break;
                case 14:
                    lbCallsign.Location = new Point(callWidthScalingFactor, 21);
                    break;
                case 15:
                    break;
                case 16:
                    lbCallsign.Location = new Point(callWidthScalingFactor, 22);
                    break;
                case 20:
                    lbCallsign.Location = new Point(callWidthScalingFactor, 23);
                    break;
            }

            lbGrNum.Font = buttonFont;
            // Header columns are chained left to right; with fontSize 12 the group header sits at
            // 18+27+6 = 51, time at 51+68+10 = 129, call at 129+68+6 = 203 and serial at 203+110+6
            // = 319.
            lbGrNum.Location = new Point(callWidthScalingFactor + lbQTCWidth + labelDeltaX, qtcLabelY);
            lbGrNum.Size = new System.Drawing.Size(labelGrNumWidth, labelHeight);

            lbTime.Font = buttonFont;
            lbTime.Location = new Point(lbGrNum.Location.X + labelGrNumWidth + hSpacing, qtcLabelY);
            lbTime.Size = new System.Drawing.Size(lbTimeWidth, labelHeight);

            lbCall.Font = buttonFont;
            lbCall.Location = new Point(lbTime.Location.X + lbTimeWidth + textBoxHSpacing, qtcLabelY);
            lbCall.Size = new System.Drawing.Size(tbCallWidth, labelHeight);

            lbSerial.Font = buttonFont;
            lbSerial.Location = new Point(lbCall.Location.X + tbCallWidth + labelDeltaY, qtcLabelY);
            lbSerial.Size = new System.Drawing.Size(tbSerialWidth, labelHeight);

            // First grid row sits under the header; fontSize 12 gives 76+27+3 = 106.
            int fieldsY = qtcLabelY + labelHeight + labelHSpacing;
            // Places the ten rows, reusing the header x positions so each column lines up with its
            // title.
            for (int i = 1; i <= 10; i++)
            {
                // Controls are found by name plus line number, which is why every grid control
                // name ends in its line number 1 to 10.
                Control lb = Controls["lbQTC" + i.ToString()];
                lb.Font = buttonFont;
                lb.Location = new Point(callWidthScalingFactor, fieldsY);
                lb.Size = new System.Drawing.Size(lbQTCWidth, labelHeight);

                // The Controls string indexer matches names without regard to case, so this key
                // finds the designer's txtGRNum boxes.
                Control tbGrNum = Controls["txtGrNum" + i.ToString()];
                tbGrNum.Font = textSpecialFont;
                tbGrNum.Location = new Point(callWidthScalingFactor + lbQTCWidth + labelDeltaX, fieldsY);
                tbGrNum.Size = new System.Drawing.Size(labelGrNumWidth, textBoxHeight);

                Control tbTime = Controls["txtQTCTime" + i.ToString()];
                tbTime.Font = textSpecialFont;
                tbTime.Location = new Point(lbGrNum.Location.X + labelGrNumWidth + hSpacing, fieldsY);
                tbTime.Size = new System.Drawing.Size(lbTimeWidth, textBoxHeight);

                Control tbCall = Controls["txtQTCCall" + i.ToString()];
                tbCall.Font = textSpecialFont;
                tbCall.Location = new Point(lbTime.Location.X + lbTimeWidth + textBoxHSpacing, fieldsY);
                tbCall.Size = new System.Drawing.Size(tbCallWidth, textBoxHeight);

                Control tbSerNum = Controls["txtQTCSerial" + i.ToString()];
                tbSerNum.Font = textSpecialFont;
                tbSerNum.Location = new Point(lbCall.Location.X + tbCallWidth + labelDeltaY, fieldsY);
                tbSerNum.Size = new System.Drawing.Size(tbSerialWidth, textBoxHeight);

                // Rows step by the box height plus 4; with fontSize 12 row 10 lands at 106+9*31 =
                // 385.
                fieldsY += textBoxHeight + buttonVSpacing;
            }

            // Same size as buttonFont once fontSize is at least 10, but never smaller than 8.25
            // points.
            Font smallFont = new Font("Microsoft Sans Serif", minWidth * 0.825f);
            int buttonHeight = minWidth * 2 + FUDGE;
            // fontSize 12 gives 119-pixel-wide buttons.
            int buttonWidth = (int)( minWidth * 9.9 + 0.5);
            const int buttonHSpacing = 5;
            // Button column starts 61 pixels right of the serial column; with fontSize 12 that is
            // 319+68+61 = 448.
            int startButtonsAtX = txtQTCSerial1.Location.X + tbSerialWidth + 49 + 12;
            int startButtonsAtY = 14;
            // Stacks the buttons downward; after 13 buttons at fontSize 12, startButtonsAtY has
            // grown from 14 to 14+13*32 = 430.
            foreach (Control button in buttons)
            {
                button.Font = smallFont;
                button.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
                button.Location = new System.Drawing.Point(startButtonsAtX, startButtonsAtY);
                startButtonsAtY += buttonHeight + buttonHSpacing;
            }

            // The form size follows the button column: fontSize 12 gives 448+119+35 = 602 wide and
            // 430+63-5 = 488 high.
            int formWidth = startButtonsAtX + buttonWidth + 35;
            int formHeight = startButtonsAtY + 63 - buttonHSpacing;
            Size = new System.Drawing.Size(formWidth, formHeight);

            // Runs after the layout so restored text lands in boxes that are already sized.
            FillQTCData();

            this.Text = String.Format("Receive QTC (QTC needed: {0})", qtcNeeded);
        }

        /// <summary>
        /// Must be called before the form loads, because the Load handler applies the stored point.
        /// </summary>
        public void SetLocation(System.Drawing.Point location)
        {
            _location = location;
        }

        private void FillQTCData()
        {
            if (tmpQTC != null)
            {
                int i = 1;
                foreach (QTCTmpData tmpData in tmpQTC)
                {
                    this.Controls["txtGRNum" + i.ToString()].Text = tmpData.GroupNumber;
                    this.Controls["txtQTCTime" + i.ToString()].Text = tmpData.QTCTime;
                    this.Controls["txtQTCCall" + i.ToString()].Text = tmpData.QTCCallsign;
                    this.Controls["txtQTCSerial" + i.ToString()].Text = tmpData.QTCSerial;
                    i++;
                }
            }
            // Clearing the draft lets FormClosing tell that a new draft must be stored when the
            // dialog is cancelled.
            tmpQTC = null;

            //Load QTC from log
            if (editQTC == null)
                return;

            // With no QTC record the method returns before this point, so the message buttons keep
            // their designer enabled state.
            lbCallsign.Text = editQTC.Callsign;

            // _last_qtc_line starts at 1 and ends one past the last logged line; with 3 logged
            // QTCs it is 4, and SaveQTC and FrmQTC_Shown treat lines from there on as new.
            foreach (QTCData qtc in editQTC.QTCList)
            {
                // Shown as "group/number" (Group 7, Number 10 gives "7/10"), the form
                // ReadGroupNumber parses back when saving.
                this.Controls["txtGRNum" + _last_qtc_line.ToString()].Text = qtc.Group.ToString() + '/' + qtc.Number.ToString();
                this.Controls["txtQTCTime" + _last_qtc_line.ToString()].Text = qtc.QTCTime;
                this.Controls["txtQTCCall" + _last_qtc_line.ToString()].Text = qtc.QTCCallsign;
                this.Controls["txtQTCSerial" + _last_qtc_line.ToString()].Text = qtc.QTCSerial;
                ((TextBox)this.Controls["txtGRNum" + _last_qtc_line.ToString()]).ReadOnly = false;
                ((TextBox)this.Controls["txtQTCTime" + _last_qtc_line.ToString()]).ReadOnly = false;
                ((TextBox)this.Controls["txtQTCCall" + _last_qtc_line.ToString()]).ReadOnly = false;
                ((TextBox)this.Controls["txtQTCSerial" + _last_qtc_line.ToString()]).ReadOnly = false;
                // Logged lines are shaded gray but stay editable; SaveQTC writes their edits back
                // into the existing QTCData objects.
                Color backColor = Color.LightGray;
                ((TextBox)this.Controls["txtGRNum" + _last_qtc_line.ToString()]).BackColor = backColor;
                ((TextBox)this.Controls["txtQTCTime" + _last_qtc_line.ToString()]).BackColor = backColor;
                ((TextBox)this.Controls["txtQTCCall" + _last_qtc_line.ToString()]).BackColor = backColor;
                ((TextBox)this.Controls["txtQTCSerial" + _last_qtc_line.ToString()]).BackColor = backColor;
                _last_qtc_line++;
            }

            // Message buttons work only in CW and RTTY; in other modes the function keys still
            // call SendCWMessage, which then transmits nothing.
            bool isCW = _qso.Mode == "CW" || _qso.Mode == "RTTY";
            btnF1.Enabled = isCW;
            btnF2.Enabled = isCW;
            btnF4.Enabled = isCW;
            btnF5.Enabled = isCW;
            btnF6.Enabled = isCW;
            btnF7.Enabled = isCW;
            btnF8.Enabled = isCW;
            btnF9.Enabled = isCW;
            btnF10.Enabled = isCW;
            btnIns.Enabled = isCW;
        }

        /// <summary>
        /// Canned texts indexed by SendCWMessage; $ words are expanded by MacroProcessor before
        /// sending.
        /// </summary>
        private readonly string CWMsg1 = "QTC?";
        private readonly string CWMsg2 = "QRV";
        private readonly string CWMsg4 = "DE $MYCALL";
        private readonly string CWMsg5 = "TIME?";
        private readonly string CWMsg6 = "CL?";
        private readonly string CWMsg7 = "NR?";
        /// <summary>
        /// Not readonly: holding Ctrl switches it to "AGN $ROWNUM" in FrmQTC_KeyDown, and releasing
        /// Ctrl restores it in FrmQTCReceive_KeyUp.
        /// </summary>
        private string CWMsg8 = "AGN";
        private readonly string CWMsg9 = "QSL $GRNUM";
        private readonly string CWMsg10 = "QSL ALL";
        private readonly string CWMsgCR = "++R--";
        private readonly string CWMsgPlus = "TU";
        private readonly string CWMsgIns = "$FIELD ?";

        /// <summary>
        /// Maps a message number to its text and sends it; number 3 has no text and sends nothing,
        /// and number 11 (Enter or the CR button) also checks the current field and moves focus.
        /// </summary>
        private void SendCWMessage(int msgNo)
        {
            string strMsg = string.Empty;
            switch (msgNo)
            {
                case 1:
                    strMsg = CWMsg1;
                    break;
                case 2:
                    strMsg = CWMsg2;
                    break;
                case 4:
                    strMsg = CWMsg4;
                    break;
                case 5:
                    strMsg = CWMsg5;
                    break;
                case 6:
                    strMsg = CWMsg6;
                    break;
                case 7:
                    strMsg = CWMsg7;
                    break;
                case 8:
                    strMsg = CWMsg8;
                    break;
                case 9:
                    strMsg = CWMsg9;
                    break;
                case 10:
                    strMsg = CWMsg10;
                    break;
                case 11:
                    strMsg = CWMsgCR;
                    break;
                case 12:
                    strMsg = CWMsgPlus;
                    break;
                case 13:
                    strMsg = CWMsgIns;
                    break;  
            }

            // Only CW and RTTY transmit; RTTY also needs the MMVARI window found in the
            // constructor.
            if (strMsg != string.Empty)
            {
                switch (_qso.Mode)
                {
                    case "CW":
                        _mainForm.SendCW("QTC", MacroProcessor(strMsg), -1, true);
                        break;
                    case "RTTY":
                        if (mmVariForm != null)
                        {
                            _mainForm.SendDigiMsg("QTC", mmVariForm, MacroProcessor(strMsg), true);
                        }
                        break;
                }
            }

            // Enter handling: check a group entry, then move to the next field of the row or to
            // the next row.
            if (msgNo == 11)
            {
                if (this.ActiveControl != null)
                {
                    if (this.ActiveControl.Name.StartsWith("txtGRNum"))
                    {
                        TextBox thisGR = (TextBox)this.ActiveControl;
                        // Without a slash the entry is selected for retyping and focus stays put.
                        if (!thisGR.Text.Contains('/'))
                        {
                            thisGR.SelectAll();
                            return;
                        }

                        string[] splt = thisGR.Text.Split('/');
                        int grNoX;
                        // Text after the slash must be an integer; "7/" fails here.
                        if (!int.TryParse(splt[1], out grNoX))
                        {
                            thisGR.SelectAll();
                            return;
                        }

                        int grNo = int.Parse(thisGR.Name.Replace("txtGRNum", ""));
                        if (grNoX > 10 || grNo + grNoX - 1 > 10)
                        {
                            thisGR.SelectAll();
                            return;
                        }

                        for (int i = 1; i < grNoX; i++)
                        {
                            TextBox tb = (TextBox)this.Controls["txtGRNum" + (grNo + i).ToString()];
                            tb.Text = thisGR.Text;
                            tb.Enabled = false;
                        }

                        for (int i = grNo + grNoX; i <= 10; i++)
                        {
                            TextBox tbGRNumXX = (TextBox)this.Controls["txtGRNum" + i.ToString()];
                            TextBox tbCallXX = (TextBox)this.Controls["txtQTCCall" + i.ToString()];
                            if (tbCallXX.Text == string.Empty)
                            {
                                tbGRNumXX.Text = "";
                            }
                            tbGRNumXX.Enabled = true;
                        }
                    }

                    string txtBoxName = string.Empty;
                    // An empty grid box stops Enter from moving focus.
                    if (this.ActiveControl.Name.StartsWith("txt"))
                    {
                        TextBox tbX = (TextBox)this.ActiveControl;
                        if (tbX.Text == string.Empty)
                            return;
                    }

                    string fieldName = string.Empty;
                    // Next field within the row: group to time, time to call, call to serial; the
                    // serial box sets no target here and is handled below.
                    if (this.ActiveControl.Name.StartsWith("txtGRNum"))
                    {
                        fieldName = "txtGRNum";
                        txtBoxName = this.ActiveControl.Name.Replace("txtGRNum", "txtQTCTime");
                    }

                    if (this.ActiveControl.Name.StartsWith("txtQTCTime"))
                    {
                        fieldName = "txtQTCTime";
                        txtBoxName = this.ActiveControl.Name.Replace("txtQTCTime", "txtQTCCall");
                    }

                    if (this.ActiveControl.Name.StartsWith("txtQTCCall"))
                    {
                        fieldName = "txtQTCCall";
                        txtBoxName = this.ActiveControl.Name.Replace("txtQTCCall", "txtQTCSerial");
                    }

                    if (this.ActiveControl.Name.StartsWith("txtQTCSerial"))
                    {
                        fieldName = "txtQTCSerial";
                    }

                    // Line number is the name's tail after the field prefix, so "txtQTCCall10"
                    // gives "10"; a control outside the grid leaves fieldName empty and returns.
                    string lineNo = this.ActiveControl.Name.Substring(fieldName.Length);
                    if (lineNo == string.Empty || fieldName == string.Empty)
                        return;

                    TextBox txtBoxTime = (TextBox)this.Controls["txtQTCTime" + lineNo];
                    TextBox txtBoxCall = (TextBox)this.Controls["txtQTCCall" + lineNo];
                    TextBox txtBoxSerial = (TextBox)this.Controls["txtQTCSerial" + lineNo];

                    // A row whose time, call and serial boxes are all filled jumps straight to the
                    // next row.
                    bool lineComplete = txtBoxTime.Text != string.Empty && txtBoxCall.Text != string.Empty && txtBoxSerial.Text != string.Empty;

                    if (this.ActiveControl.Name.StartsWith("txtQTCSerial") || lineComplete)
                    {
                        txtBoxName = this.ActiveControl.Name.Replace(fieldName, "txtQTCTime");

                        string timeFromActiveControl = ((TextBox)this.Controls[txtBoxName]).Text;

                        if (!txtBoxName.EndsWith("10"))
                        {
                            txtBoxName = txtBoxName.Substring(0, txtBoxName.Length - 1) +
                                         (int.Parse(txtBoxName.Substring(txtBoxName.Length - 1, 1)) + 1).ToString();

                            TextBox txtBoxTime2 = (TextBox)this.Controls[txtBoxName];
                            string txtBoxGrNum = txtBoxName.Replace("txtQTCTime", "txtGRNum");
                            TextBox txtBoxGrNum2 = (TextBox)this.Controls[txtBoxGrNum];

                            // With copy-hours on, a next row that already has a group but no time
                            // gets the hour of this row; time "1423" puts "14" in the next time
                            // box.
                            if (_copyHours && txtBoxGrNum2.Text != string.Empty && txtBoxTime2.Text == string.Empty)
                            {
                                txtBoxTime2.Text = timeFromActiveControl.Length > 1
                                    ? timeFromActiveControl.Substring(0, 2)
                                    : "";
                            }
                        }
                    }

                    // Focus moves with the caret at the end of any existing text, so typing
                    // continues it.
                    if (txtBoxName != string.Empty)
                    {
                        TextBox txtBox = (TextBox)this.Controls[txtBoxName];
                        txtBox.Focus();

                        if (txtBox.Text != string.Empty)
                        {
                            txtBox.Select(txtBox.Text.Length, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes with OK only when SaveQTC accepts the grid; otherwise focus sits on the field
        /// that failed.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (SaveQTC())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Runs in four steps: write logged lines back, check new lines up to the first blank one,
        /// trim the list back to the logged lines, then append new QTCData. Logged lines are
        /// updated before new lines are checked, so a false return can still leave those updates in
        /// editQTC.
        /// </summary>
        private bool SaveQTC()
        {
            // First, update the QTCs that already exist in the log.
            for (int i = 1; i < _last_qtc_line; i++)
            {
                // Line i of the grid corresponds to list index i-1.
                QTCData qtc = editQTC.QTCList[i - 1];
                // A logged line's group box must read "group/number" too; otherwise nothing is saved.
                if (!ReadGroupNumber(i, out int group, out int number))
                    return false;
                qtc.Group = group;
                qtc.Number = number;
                qtc.QTCTime = this.Controls["txtQTCTime" + i.ToString()].Text;
                qtc.QTCCallsign = this.Controls["txtQTCCall" + i.ToString()].Text;
                qtc.QTCSerial = this.Controls["txtQTCSerial" + i.ToString()].Text;
            }

            // only complete QTC's can be added to log
            for (int i = _last_qtc_line; i <= 10; i++)
            {
                // With copy-hours on, a time that is only the previous line's hour (previous
                // "1423", this "14") counts as blank, so an auto-filled hour alone does not make a
                // line.
                string time = this.Controls["txtQTCTime" + i.ToString()].Text.Trim();
                if (_copyHours && i > 1)
                {
                    string prevTime = this.Controls["txtQTCTime" + (i - 1).ToString()].Text.Trim();
                    if (prevTime.Length > 2 && prevTime.Substring(0, 2) == time)
                    {
                        time = string.Empty;
                    }
                }
                // The first blank line ends the scan; lines below it are neither checked nor
                // saved.
                if (time == string.Empty
                    && this.Controls["txtQTCCall" + i.ToString()].Text.Trim() == string.Empty
                    && this.Controls["txtQTCSerial" + i.ToString()].Text.Trim() == string.Empty)
                {
                    break;
                }

                // Every new line needs time, call and serial; the first missing one is focused and
                // selected.
                if (this.Controls["txtQTCTime" + i.ToString()].Text.Trim() == string.Empty)
                {
                    TextBox txt = (TextBox)this.Controls["txtQTCTime" + i.ToString()];
                    txt.Focus();
                    txt.SelectAll();
                    return false;
                }

                if (this.Controls["txtQTCCall" + i.ToString()].Text.Trim() == string.Empty)
                {
                    TextBox txt = (TextBox)this.Controls["txtQTCCall" + i.ToString()];
                    txt.Focus();
                    txt.SelectAll();
                    return false;
                }

                if (this.Controls["txtQTCSerial" + i.ToString()].Text.Trim() == string.Empty)
                {
                    TextBox txt = (TextBox)this.Controls["txtQTCSerial" + i.ToString()];
                    txt.Focus();
                    txt.SelectAll();
                    return false;
                }
            }

            // Removes list entries beyond the logged lines; with _last_qtc_line 4 the list is cut
            // to 3 entries, so a repeated save does not add the new lines twice.
            while (editQTC.QTCList.Count >= _last_qtc_line) // delete excess
            {
                editQTC.QTCList.RemoveAt(editQTC.QTCList.Count - 1);
            }

            // Add new QTC to the _editQTC object.

            DateTime qsoDateTime = DateTime.UtcNow;
            // Repeats the blank-line test to stop at the same line as the check above; each new
            // QTC in this pass shares the same UTC timestamp. If a group box fails to parse, lines
            // already appended stay in the list until the next call trims them.
            for (int i = _last_qtc_line; i <= 10; i++)
            {
                string time = this.Controls["txtQTCTime" + i.ToString()].Text.Trim();
                if (_copyHours && i > 1)
                {
                    string prevTime = this.Controls["txtQTCTime" + (i - 1).ToString()].Text.Trim();
                    if (prevTime.Length > 2 && prevTime.Substring(0, 2) == time)
                    {
                        time = string.Empty;
                    }
                }
                if (time == string.Empty
                     && this.Controls["txtQTCCall" + i.ToString()].Text.Trim() == string.Empty
                     && this.Controls["txtQTCSerial" + i.ToString()].Text.Trim() == string.Empty)
                {
                    break;
                }

                if (!ReadGroupNumber(i, out int group, out int number))
                    return false;

                // Ids are handed out in line order, one per new line.
                _lastQTCID++;

                QTCData newQTC = new QTCData();
                newQTC.IDQTC = _lastQTCID;
                // Band and frequency come from the focused radio at save time, and the mode from
                // the contest header rather than from the QSO.
                newQTC.Band = _cdata.FocusedRadioBand;
                newQTC.Freq = _cdata.FocusedRadioFreq;
                newQTC.Mode = _cdata.dalHeader.ContestMode;
                newQTC.Callsign = _qso.Callsign;
                newQTC.Time = qsoDateTime;

                newQTC.Group = group;
                newQTC.Number = number;

                // Stored as typed, untrimmed, although the checks above used trimmed text.
                newQTC.QTCTime = this.Controls["txtQTCTime" + i.ToString()].Text;
                newQTC.QTCCallsign = this.Controls["txtQTCCall" + i.ToString()].Text;
                newQTC.QTCSerial = this.Controls["txtQTCSerial" + i.ToString()].Text;

                editQTC.QTCList.Add(newQTC);
            }
            return true;
        }

        /// <summary>
        /// Reads line i's group box as "group/number", both integers ("7/1"); otherwise the box is
        /// focused with its text selected and false is returned.
        /// </summary>
        private bool ReadGroupNumber(int i, out int group, out int number)
        {
            // Only the first two parts count, so "7/1/2" reads as group 7, number 1.
            string[] token = this.Controls["txtGRNum" + i.ToString()].Text.Split('/');
            // Zeroing matters when a missing slash short-circuits the condition before TryParse
            // runs.
            group = number = 0;
            if (token.Length > 1 && int.TryParse(token[0], out group) && int.TryParse(token[1], out number))
                return true;
            TextBox txt = (TextBox)this.Controls["txtGRNum" + i.ToString()];
            txt.Focus();
            txt.SelectAll();
            return false;
        }

        /// <summary>
        /// Saves all ten lines, blank ones included, so FillQTCData can restore them by position.
        /// </summary>
        private void SaveTmpQTC()
        {
            tmpQTC = new List<QTCTmpData>();
            for (int i = 1; i <= 10; i++)
            {
                QTCTmpData tmpData = new QTCTmpData();
                tmpData.Callsign = _qso.Callsign;
                tmpData.GroupNumber = this.Controls["txtGRNum" + i.ToString()].Text;
                tmpData.QTCTime = this.Controls["txtQTCTime" + i.ToString()].Text;
                tmpData.QTCCallsign = this.Controls["txtQTCCall" + i.ToString()].Text;
                tmpData.QTCSerial = this.Controls["txtQTCSerial" + i.ToString()].Text;
                tmpQTC.Add(tmpData);
            }
        }

        /// <summary>
        /// Each button sends the message with the same number as its matching function key in
        /// FrmQTC_KeyDown.
        /// </summary>
        private void btnF1_Click(object sender, EventArgs e)
        {
            SendCWMessage(1);
        }

        private void btnF2_Click(object sender, EventArgs e)
        {
            SendCWMessage(2);
        }

        private void btnF4_Click(object sender, EventArgs e)
        {
            SendCWMessage(4);
        }

        private void btnF5_Click(object sender, EventArgs e)
        {
            SendCWMessage(5);
        }

        private void btnF6_Click(object sender, EventArgs e)
        {
            SendCWMessage(6);
        }

        private void btnF7_Click(object sender, EventArgs e)
        {
            SendCWMessage(7);
        }

        private void btnF8_Click(object sender, EventArgs e)
        {
            SendCWMessage(8);
        }

        private void btnF9_Click(object sender, EventArgs e)
        {
            SendCWMessage(9);
        }

        private void btnF10_Click(object sender, EventArgs e)
        {
            SendCWMessage(10);
        }

        private void btnCR_Click(object sender, EventArgs e)
        {
            SendCWMessage(11);
        }

        /// <summary>
        /// Sends TU before saving, so TU goes out even if the save fails; the + key saves first and
        /// sends TU only on success.
        /// </summary>
        private void btnTU_Click(object sender, EventArgs e)
        {
            SendCWMessage(12);
            btnSave.PerformClick();
        }

        private void btnIns_Click(object sender, EventArgs e)
        {
            SendCWMessage(13);
        }

        /// <summary>
        /// KeyPreview lets the form see keys before the text boxes. A key bound to a script in the
        /// main form is consumed first; the remaining branches are chosen by the Alt, Shift and
        /// Ctrl combination.
        /// </summary>
        private void FrmQTC_KeyDown(object sender, KeyEventArgs e)
        {
            if (_mainForm.RunScript(e.KeyData))
            {
                e.SuppressKeyPress = true;
                return;
            }

            // Ctrl pressed alone switches F8 to the "AGN row" text until the Ctrl key is released.
            if (e.KeyData == (Keys.ControlKey | Keys.Control))
            {
                CWMsg8 = "AGN $ROWNUM";
                btnF8.Text = "F8 ... AGN ROW";
            }

            // Ctrl+Alt+A, T, S or L select which radio to listen to through the main form.
            if (e.Alt && e.Shift == false && e.Control == true)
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

            if (e.Alt && e.Shift == false && e.Control == false)
            {
                switch (e.KeyCode)
                {
                    case Keys.K:
                        // The CW keyboard opens modally on the focused radio and in the QSO's
                        // mode.
                        FrmCWKeyboard keyboard = new FrmCWKeyboard(_mainForm, _qso.Mode, _cdata.FocusedRadio, _remapKeyboardKeys);
                        keyboard.ShowDialog();
                        e.SuppressKeyPress = true;
                        break;
                    // Alt+L cancels; FormClosing then stores the grid as a draft.
                    case Keys.L:
                        this.DialogResult = DialogResult.Cancel;
                        Close();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.S:
                        if (SaveQTC())
                        {
                            this.DialogResult = DialogResult.OK;
                            Close();
                        }
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.V:
                        _mainForm.QtcSetSpeed();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.W:
                        if (this.ActiveControl != null)
                        {
                            // Alt+W wipes the serial, call and time of the line with focus; the
                            // group is cleared only when focus is in a group box, otherwise focus
                            // ends in that line's time box.
                            TextBox tb = (TextBox)this.Controls["txtQTCSerial" + LineWithFocus.ToString()];
                            tb.Clear();
                            tb = (TextBox)this.Controls["txtQTCCall" + LineWithFocus.ToString()];
                            tb.Clear();
                            tb = (TextBox)this.Controls["txtQTCTime" + LineWithFocus.ToString()];
                            tb.Clear();
                            if (this.ActiveControl.Name.StartsWith("txtGRNum"))
                            {
                                tb = (TextBox)this.Controls["txtGRNum" + LineWithFocus.ToString()];
                                tb.Clear();
                            }
                            else
                            {
                                tb.Focus();
                            }
                            e.SuppressKeyPress = true;
                        }
                        break;
                    case Keys.F9:
                        if (_mainForm._cwKeyer != null) _mainForm._cwKeyer.DecreaseSpeed(_cdata.FocusedRadio);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F10:
                        if (_mainForm._cwKeyer != null) _mainForm._cwKeyer.IncreaseSpeed(_cdata.FocusedRadio);
                        e.SuppressKeyPress = true;
                        break;
                }
            }

            // Ctrl+W clears only the box with focus.
            if (e.Alt == false && e.Shift == false && e.Control == true)
            {
                switch (e.KeyCode)
                {
                    case Keys.W:
                        if (this.ActiveControl is TextBox)
                        {
                            TextBox tb = (TextBox)this.ActiveControl;
                            tb.Clear();
                        }
                        e.SuppressKeyPress = true;
                        break;
                }
            }

            // Shift+Esc asks the main form to abort sending; Shift with the plus key saves and
            // sends TU like the plain plus key.
            if (e.Alt == false && e.Shift == true && e.Control == false)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        _mainForm.SendAbortMessage();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Oemplus:
                        if (SaveQTC())
                        {
                            SendCWMessage(12);
                            this.DialogResult = DialogResult.OK;
                            Close();
                        }
                        e.SuppressKeyPress = true;
                        break;
                }
            }

            // Ctrl is not excluded here, so Ctrl with a function key also sends that message.
            if (e.Alt == false && e.Shift == false)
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
                    case Keys.F4:
                        SendCWMessage(4);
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
                    case Keys.F8:
                        SendCWMessage(8);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F9:
                        SendCWMessage(9);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F10:
                        SendCWMessage(10);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Return:
                        SendCWMessage(11);
                        e.SuppressKeyPress = true;
                        break;
                    // Saves first and sends TU and closes only if the grid is accepted.
                    case Keys.Add:
                    case Keys.Oemplus:
                        if (SaveQTC())
                        {
                            SendCWMessage(12);
                            this.DialogResult = DialogResult.OK;
                            Close();
                        }
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Insert:
                        SendCWMessage(13);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Multiply:
                        _mainForm.SwapFocus(true);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Escape:
                        _mainForm.EscStopKeying();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Down:
                        if (LineWithFocus == 10)
                            LineWithFocus = 1;
                        else
                            LineWithFocus++;
                        moveToLineWithFocus();
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Up:
                        if (LineWithFocus == 1)
                            LineWithFocus = 10;
                        else
                            LineWithFocus--;
                        moveToLineWithFocus();
                        e.SuppressKeyPress = true;
                        break;
                    // Space works like a field advance: an invalid group entry stops it, a short
                    // time gets its leading digits from the line above, then focus moves right
                    // along the row, and the serial box wraps to its own row's time box.
                    case Keys.Space:
                        if (this.ActiveControl != null)
                        {
                            if (setGRNum())
                            {
                                e.SuppressKeyPress = true;
                                break;
                            }

                            adjustQTCTime();
                            string txtBoxName = string.Empty;
                            if (this.ActiveControl.Name.StartsWith("txtGRNum"))
                                txtBoxName = this.ActiveControl.Name.Replace("txtGRNum", "txtQTCTime");
                            if (this.ActiveControl.Name.StartsWith("txtQTCTime"))
                                txtBoxName = this.ActiveControl.Name.Replace("txtQTCTime", "txtQTCCall");
                            if (this.ActiveControl.Name.StartsWith("txtQTCCall"))
                                txtBoxName = this.ActiveControl.Name.Replace("txtQTCCall", "txtQTCSerial");
                            if (this.ActiveControl.Name.StartsWith("txtQTCSerial"))
                            {
                                txtBoxName = this.ActiveControl.Name.Replace("txtQTCSerial", "txtQTCTime");
                            }

                            if (txtBoxName != string.Empty)
                            {
                                TextBox txtBox = (TextBox)this.Controls[txtBoxName];
                                // The space is suppressed only when focus actually moves;
                                // otherwise it reaches the control.
                                e.SuppressKeyPress = true;
                                txtBox.Focus();
                                if (txtBox.Text != string.Empty)
                                {
                                    txtBox.Select(txtBox.Text.Length, 0);
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Serial and time boxes accept only digits and control characters such as Backspace.
        /// </summary>
        private void FrmQTCSerial_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        private void FrmQTCTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Group boxes also accept '/', needed for the "group/number" entry.
        /// </summary>
        private void FrmGRNum_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar) && e.KeyChar != '/')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The main form's modifier handler may consume the key first; otherwise keyData is rebuilt
        /// from the raw key code plus the modifiers it tracks.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            KeyboardModifiers km = _mainForm.Modifiers;

            if (km.PreProcess(ref m, _mainForm, false, _remapKeys))
            {
                return true;
            }

            keyData = (Keys)((int)m.WParam | (int)km.ModifierKeys);

            bool baseResult = base.ProcessCmdKey(ref m, keyData);

            // ProcessCmdKey runs before dialog-key navigation, so the box being left is still
            // active; returning true keeps Tab from moving off an invalid group entry.
            if (keyData == Keys.Tab)
            {
                if (setGRNum()) { return true; }
                adjustQTCTime();
            }

            return baseResult;
        }

        /// <summary>
        /// Keeps call boxes to A-Z, 0-9 and '/', restores the caret position after the text is
        /// replaced, and reports the new text for callsign lookup.
        /// </summary>
        private void Callsign_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;

            int _startpos = txt.SelectionStart;
            //Remove anything that's not A-Z, 0-9 or '/'
            txt.Text = Regex.Replace(txt.Text, @"[^0-9A-Z\/]", "");
            txt.SelectionStart = _startpos;

            QtcScp?.Invoke(txt.Text, _qso.RadioNumber);
        }

        /// <summary>
        /// Focus starts in the group box of the first line that is not already logged; with ten
        /// logged lines nothing is focused here.
        /// </summary>
        private void FrmQTC_Shown(object sender, EventArgs e)
        {
            if (_last_qtc_line < 11)
                this.Controls["txtGRNum" + _last_qtc_line.ToString()].Focus();
        }

        /// <summary>
        /// Replaces each $ word, which runs up to the next space or the end, together with one
        /// following space: in the time column "$FIELD ?" becomes "TIME?", and "QSL $GRNUM" becomes
        /// "QSL 7/10". Unknown words become empty, which removes their '$' and lets the loop end.
        /// </summary>
        private string MacroProcessor(string inText)
        {
            string outText = inText;

            while (outText.Contains("$"))
            {
                string orgVar, newVar;
                int first = outText.IndexOf("$");
                int last = first + 1;

                while (last < outText.Length && outText[last] != ' ')
                {
                    last++;
                }

                orgVar = outText.Substring(first, last - first);
                newVar = string.Empty;

                switch (orgVar)
                {
                    // Names the focused column, so the Ins message asks for the field being
                    // filled.
                    case "$FIELD":
                        if (this.ActiveControl.Name.StartsWith("txtGR"))
                            newVar = "GROUP";
                        if (this.ActiveControl.Name.StartsWith("txtQTCTime"))
                            newVar = "TIME";
                        if (this.ActiveControl.Name.StartsWith("txtQTCCall"))
                            newVar = "CL";
                        if (this.ActiveControl.Name.StartsWith("txtQTCSerial"))
                            newVar = "NR";
                        break;
                    case "$ROWNUM":
                        int tmpLineNumber = lineWithFocus - 1;
                        int tmpRowNumber = 1;
                        string tmpGRNum = "";
                        if (tmpLineNumber > 0)
                            tmpGRNum = ((TextBox)this.Controls["txtGRNum" + lineWithFocus.ToString()]).Text;
                        while (tmpLineNumber > 0 && ((TextBox)this.Controls["txtGRNum" + tmpLineNumber.ToString()]).Text == tmpGRNum)
                        {
                            tmpRowNumber++;
                            tmpLineNumber--;
                        }
                        newVar = tmpRowNumber.ToString();
                        break;
                    case "$GRNUM":
                        if (ActiveGRNum == string.Empty && this.ActiveControl != null)
                        {
                            if (this.ActiveControl.Name.StartsWith("txt") == true)
                            {
                                string txtName = this.ActiveControl.Name;
                                //Find the last position before the line number and stop search;
                                //it may be the Time, Call or Serial field
                                int pos = -1;
                                if (int.TryParse(txtName.Substring(txtName.Length - 1, 1), out pos))
                                {
                                    if (pos > -1)
                                    {
                                        if (pos == 0)
                                            pos = 10;
                                        while (pos > 0 && ActiveGRNum == string.Empty)
                                        {
                                            TextBox txtGRNum = (TextBox)this.Controls[string.Format("txtGRNum{0}", pos)];
                                            if (txtGRNum != null)
                                            {
                                                ActiveGRNum = txtGRNum.Text.Trim();
                                            }
                                            pos--;
                                        }
                                    }
                                } 
                            }
                        }
                        newVar = ActiveGRNum;
                        break;
                    case "$MYCALL":
                        newVar = _cdata.dalHeader.Callsign;
                        break;
                }

                // Removing the word with a trailing space first keeps "$FIELD ?" from leaving a
                // gap before the question mark.
                outText = outText.Replace(orgVar + ' ', newVar).Replace(orgVar, newVar);
            }

            return outText;
        }

        /// <summary>
        /// Puts decoded text into the grid: a "time-call-serial" string fills a whole row, any
        /// other text fills the current field, then focus moves on. Exceptions are swallowed so
        /// decoder input never breaks the dialog.
        /// </summary>
        public void AddDecoderData(string dcData)
        {
            try
            {
                this.Focus();

                Control currentField = this.ActiveControl;

                if (currentField == null)
                    return;

                int line = 0;

                if (!currentField.Name.StartsWith("txtQTCTime") &&
                    !currentField.Name.StartsWith("txtQTCCall") &&
                    !currentField.Name.StartsWith("txtQTCSerial"))
                {
                    line = 1;
                    while (line <= 10)
                    {
                        TextBox txtTime = (TextBox)this.Controls["txtQTCTime" + line.ToString()];
                        TextBox txtCallsign = (TextBox)this.Controls["txtQTCCall" + line.ToString()];
                        TextBox txtNumber = (TextBox)this.Controls["txtQTCSerial" + line.ToString()];

                        if (txtTime.Text.Trim() == string.Empty)
                        {
                            currentField = txtTime;
                            break;
                        }

                        if (txtCallsign.Text.Trim() == string.Empty)
                        {
                            currentField = txtCallsign;
                            break;
                        }

                        if (txtNumber.Text.Trim() == string.Empty)
                        {
                            currentField = txtNumber;
                            break;
                        }

                        line++;
                    }
                    if (!currentField.Name.StartsWith("txtQTCTime") &&
                        !currentField.Name.StartsWith("txtQTCCall") &&
                        !currentField.Name.StartsWith("txtQTCSerial"))
                        return;
                }
                else
                {
                    // Checked before the single last digit, since "txtQTCTime10" ends in 0.
                    if (currentField.Name.EndsWith("10"))
                    {
                        line = 10;
                    }
                    else if (int.TryParse(currentField.Name.Substring(currentField.Name.Length - 1, 1), out line) == false)
                        return;
                }

                TextBox textTime = (TextBox)this.Controls["txtQTCTime" + line.ToString()];
                TextBox textCallsign = (TextBox)this.Controls["txtQTCCall" + line.ToString()];
                TextBox textNumber = (TextBox)this.Controls["txtQTCSerial" + line.ToString()];

                // "14:23-dl1abc-057" sets time "1423", call "DL1ABC" and serial "057"; empty parts
                // leave their boxes unchanged.
                if (dcData.Contains("-"))
                {
                    string[] arrQTC = dcData.Split('-');
                    if (arrQTC.Length >= 1 && arrQTC[0].Trim() != string.Empty)
                        textTime.Text = arrQTC[0].Trim().Replace(":", "");
                    if (arrQTC.Length >= 2 && arrQTC[1].Trim() != string.Empty)
                        textCallsign.Text = arrQTC[1].Trim().ToUpper();
                    if (arrQTC.Length >= 3 && arrQTC[2].Trim() != string.Empty)
                    {
                        textNumber.Text = arrQTC[2].Trim();
                        if (line < 10)
                        {
                            line++;
                            textTime = (TextBox)this.Controls["txtQTCTime" + line.ToString()];
                            if (textTime.ReadOnly == false) textTime.Focus();
                        }
                    }
                }
                else
                {
                    // Blank text writes nothing but still advances focus: time to call, call to
                    // serial, serial to the next row.
                    if (dcData.Trim() != string.Empty)
                        currentField.Text = dcData.Trim();
                    if (currentField.Name.StartsWith("txtQTCTime"))
                        textCallsign.Focus();
                    else if (currentField.Name.StartsWith("txtQTCCall"))
                        textNumber.Focus();
                    else
                    {
                        if (line < 10)
                        {
                            line++;
                            textTime = (TextBox)this.Controls["txtQTCTime" + line.ToString()];
                            if (textTime.ReadOnly == false) textTime.Focus();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Cancelling or closing stores the grid as a draft; tmpQTC is null after FillQTCData, so
        /// this runs on every close without OK.
        /// </summary>
        private void FrmQTCReceive_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK && tmpQTC == null)
            {
                SaveTmpQTC();
            }
        }

        /// <summary>
        /// Releasing Ctrl restores the plain "AGN" text of F8.
        /// </summary>
        private void FrmQTCReceive_KeyUp(object sender, KeyEventArgs e)
        {
            Keys _key = e.KeyData;

            if (_key == Keys.ControlKey)
            {
                CWMsg8 = "AGN";
                btnF8.Text = "F8 ... AGN";
            }
        }

        /// <summary>
        /// Line of the box with focus; txtBox_Enter can also write the backing field directly
        /// through TryParse.
        /// </summary>
        private int LineWithFocus
        {
            get
            {
                return lineWithFocus;
            }
            set
            {
                lineWithFocus = value;
            }
        }
        private int lineWithFocus = 1;
        /// <summary>
        /// First grid line after the logged QTCs; set by FillQTCData and used to split updates from
        /// new lines when saving.
        /// </summary>
        private int _last_qtc_line = 1;

        /// <summary>
        /// Records the line of the box gaining focus and tells the lookup callback the call text,
        /// or null outside the call column.
        /// </summary>
        private void txtBox_Enter(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Names ending in "10" are handled first because the last character alone would be 0.
            if (txt.Name.EndsWith("10"))
                LineWithFocus = 10;
            else
                int.TryParse(txt.Name.Substring(txt.Name.Length - 1, 1), out lineWithFocus);

            string callsign = null;
            if (txt.Name.StartsWith("txtQTCCall"))
            {
                callsign = txt.Text;
            }
            QtcScp?.Invoke(callsign, _qso.RadioNumber);
        }

        /// <summary>
        /// Moves focus to the same column on LineWithFocus; only the time, call and serial columns
        /// move, so from a group box the line number changes while focus stays.
        /// </summary>
        private void moveToLineWithFocus()
        {
            string fieldName = string.Empty;

            if (this.ActiveControl.Name.StartsWith("txtQTCTime"))
            {
                fieldName = "txtQTCTime";
            }

            if (this.ActiveControl.Name.StartsWith("txtQTCCall"))
            {
                fieldName = "txtQTCCall";
            }

            if (this.ActiveControl.Name.StartsWith("txtQTCSerial"))
            {
                fieldName = "txtQTCSerial";
            }

            if (fieldName != string.Empty)
            {
                TextBox tb = (TextBox)this.Controls[fieldName + LineWithFocus.ToString()];
                tb.Focus();
            }
        }

        /// <summary>
        /// Fills missing leading digits from the line above when it has at least four: previous
        /// "1423" with "7" gives "1427", with "27" gives "1427", and an empty box gets "1423".
        /// </summary>
        private void adjustQTCTime()
        {
            if (this.ActiveControl.Name.StartsWith("txtQTCTime"))
            {
                TextBox txtTime = (TextBox)this.ActiveControl;

                int lineNumber = int.Parse(txtTime.Name.Replace("txtQTCTime", ""));

                if (lineNumber > 1 && txtTime.Text.Length < 4)
                {
                    TextBox txtTime2 = (TextBox)this.Controls["txtQTCTime" + (lineNumber - 1).ToString()];
                    if (txtTime2.Text.Length >= 4)
                    {
                        txtTime.Text = txtTime2.Text.Substring(0, 4 - txtTime.Text.Length) + txtTime.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true to stop navigation when a group entry lacks "/count" or its count is out of
        /// range; after a valid entry it copies the text down and returns false so the caller moves
        /// on.
        /// </summary>
        private bool setGRNum()
        {
            // Tab from GrNum with /x copies GrNum number x times over the next lines 
            if (this.ActiveControl.Name.StartsWith("txtGRNum"))
            {
                TextBox thisGR = (TextBox)this.ActiveControl;
                if (!thisGR.Text.Contains('/'))
                {
                    thisGR.SelectAll();
                    return true;
                }

                string[] splt = thisGR.Text.Split('/');
                int grNoX;
                if (!int.TryParse(splt[1], out grNoX))
                {
                    thisGR.SelectAll();
                    return true;
                }

                int grNo = int.Parse(thisGR.Name.Replace("txtGRNum", ""));
                for (int i = grNo-1; i >= 1; i--)
                {
                    string lineGR = this.Controls["txtGRNum" + i.ToString()].Text;
                    if (lineGR == thisGR.Text)
                    {
                        grNoX--;
                    }
                }
                if (grNoX < 1 || grNoX > 10 || grNo + grNoX - 1 > 10)
                {
                    thisGR.SelectAll();
                    return true;
                }

                // Copies are disabled so the block stays as entered until a new group entry
                // re-enables the lines below it.
                for (int i = 1; i < grNoX; i++)
                {
                    TextBox tb = (TextBox)this.Controls["txtGRNum" + (grNo + i).ToString()];
                    tb.Text = thisGR.Text;
                    tb.Enabled = false;
                }

                // Lines below the block are re-enabled, and their group is cleared where no
                // callsign was entered.
                for (int i = grNo + grNoX; i <= 10; i++)
                {
                    TextBox tbGRNumXX = (TextBox)this.Controls["txtGRNum" + i.ToString()];
                    TextBox tbCallXX = (TextBox)this.Controls["txtQTCCall" + i.ToString()];
                    if (tbCallXX.Text == string.Empty)
                    {
                        tbGRNumXX.Text = "";
                    }
                    tbGRNumXX.Enabled = true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the position from SetLocation; a failure leaves the default position.
        /// </summary>
        private void FrmQTCReceive_Load(object sender, EventArgs e)
        {
            try
            {
                this.Location = _location;
            }
            catch { };
        }
    }
}
