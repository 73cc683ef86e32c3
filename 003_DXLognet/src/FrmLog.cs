using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// The log window (FrmMain.panelQSO): a column header, the last logged QSOs (lines 0 to 9)
    /// and the entry lines of radio 1 (line 10) and radio 2 (line 11), where QSOs are typed and
    /// logged.
    /// </summary>
    public class FrmLog : KForm
    {
        private const int LOG_LINES = 10;
        private readonly FrmMain _mainForm;
        private readonly ContestData _cdata;
        private readonly QSOFields _qsoFields;
        private readonly UCQSOHeader _header;
        private readonly UCQSO[] _lines = new UCQSO[LOG_LINES + 2];
        private readonly Label _message1;

        public FrmLog(FrmMain mainForm, ContestData cdata)
        {
            _mainForm = mainForm;
            _cdata = cdata;
            Name = "FrmLog";
            Text = "Log";
            ColorSetTypes = new[] { "Background", "EntryLine", "LoggedLine", "Dupe", "Mult" };
            DefaultColors = new[] { Color.LightSeaGreen, Color.White, Color.LightGray, Color.LightPink, Color.LightGreen };
            ColorValues = (Color[])DefaultColors.Clone();
            BackColor = getColorByType("Background");

            _qsoFields = new QSOFields(cdata.activeContest);
            _qsoFields.SetSize("Normal");

            _message1 = new Label { AutoSize = true };
            _header = new UCQSOHeader();
            Controls.Add(_header);
            for (int i = 0; i < _lines.Length; i++)
            {
                // Radio 2's entry line is there only when two radios are worked.
                if (i == LOG_LINES + 1 && cdata.OPTechnique == ContestData.Technique.SO1R)
                    break;
                UCQSO line = new UCQSO(mainForm, 2);
                line.Name = "UCQSO" + i;
                line.ReservedNumberColor = Color.Red;
                Controls.Add(line);
                line.KeyCommandEvent += new UCQSO.KeyCommand(mainForm.handleKeyCommand);
                line.LbMessageEvent += new UCQSO.LbMessage(LineMessage);
                // An entry line that gets the focus itself hands it on to its field.
                line.GotFocus += (sender, e) => BeginInvoke(new Action<UCQSO>(FocusLine), sender);
                _lines[i] = line;
            }
            Controls.Add(_message1);
            cdata.ActivePBMChangedEvent += ActivePBMChanged;
        }

        /// <summary>
        /// A change of band shows that band's QSOs while the log shows one band only.
        /// </summary>
        private void ActivePBMChanged()
        {
            if (!ShowAllBands && IsHandleCreated && _lines[LOG_LINES].ActualQSO != null)
                BeginInvoke(new Action(RefreshLog));
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _cdata.ActivePBMChangedEvent -= ActivePBMChanged;
            // The entry lines' clocks stop with the log: the scheduler keeps only the open log's.
            foreach (UCQSO line in _lines.Where(l => l != null))
                line.ActiveNewLine = false;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Lays the header and the lines out for the contest's fields and starts the entry lines;
        /// runs once the window is shown, as the lines place only the fields that are visible.
        /// </summary>
        public void InitializeLines()
        {
            LayoutLines(true);
            RefreshLog();
            FocusEntryLine();
        }

        /// <summary>
        /// Places the header and the lines for the columns and font size of the log options; the
        /// first time the entry lines also get their new QSOs, later their texts are kept.
        /// </summary>
        private void LayoutLines(bool first)
        {
            _header.Location = new Point(2, 2);
            _header.Visible = ShowHeaders;
            _header.SetElementSize(_qsoFields);
            int y = ShowHeaders ? _header.Bottom + 2 : 2;
            foreach (UCQSO line in _lines.Where(l => l != null))
            {
                int i = Array.IndexOf(_lines, line);
                line.Visible = true;
                if (first)
                    line.SetElementSize(_qsoFields, _cdata);
                else
                    line.SetElementSizeNoClear(_qsoFields, _cdata);
                if (i >= LOG_LINES && first)
                {
                    line.RadioNumber = i - LOG_LINES + 1;
                    line.RadioVFO = "A";
                    line.ActualQSO = _mainForm.NewEntryQSO(line.RadioNumber, line.RadioVFO);
                    line.refresh_screen_data("ALL");
                    line.ActiveNewLine = true;
                    // A call typed on an entry line goes to the radio's N+1 window; its exchange to Check multipliers.
                    line.CallChangedEvent += new UCQSO.CallChanged(_mainForm.handle_CallChanged);
                    line.ExchangeChangedEvent += new UCQSO.ExchangeChanged(_mainForm.handle_ExchangeChanged);
                    y += 4;
                }
                else if (i < LOG_LINES)
                    line.Enabled = false;
                else
                    y += 4;
                // In the side-by-side view radio 2's entry line stands right of radio 1's.
                if (i == LOG_LINES + 1 && SideBySide)
                    line.Location = new Point(_lines[LOG_LINES].Right + 8, _lines[LOG_LINES].Top);
                else
                {
                    line.Location = new Point(2, y);
                    y += line.Height;
                }
            }
            _message1.Location = new Point(2, y + 2);
            ClientSize = new Size(Math.Max(_header.Width, _lines.Where(l => l != null).Max(l => l.Right)) + 4, _message1.Bottom + 2);
        }

        /// <summary>
        /// Shows the log header or not.
        /// </summary>
        public bool ShowHeaders = true;

        /// <summary>
        /// The logged QSOs of every band are shown, else only those on the focused radio's band.
        /// </summary>
        public bool ShowAllBands = true;

        /// <summary>
        /// The SO2R/SO2V view: the two entry lines side by side instead of one under the other.
        /// </summary>
        public bool SideBySide;

        /// <summary>
        /// The log view options (Options ▸ Log); they take effect with the next layout.
        /// </summary>
        public void SetLogView(bool showAllBands, bool sideBySide)
        {
            ShowAllBands = showAllBands;
            SideBySide = sideBySide;
        }

        /// <summary>
        /// The log options (Options ▸ Log): font size, QSO numbers and their digits, the mode, date,
        /// frequency and operator columns and the header; the lines are laid out anew.
        /// </summary>
        public void SetLogOptions(string fontType, bool showHeaders, bool showQSONumbers, int qsoDigits, bool showMode, bool showDate, bool showFrequency, bool showOperator)
        {
            ShowHeaders = showHeaders;
            _qsoFields.idVisible = showQSONumbers;
            _qsoFields.idDigits = qsoDigits;
            _qsoFields.modeVisible = showMode;
            _qsoFields.dateVisible = showDate;
            _qsoFields.freqVisible = showFrequency;
            _qsoFields.opVisible = showOperator;
            _qsoFields.SetSize(fontType);
            if (_lines[LOG_LINES].ActualQSO != null)
            {
                LayoutLines(false);
                RefreshLog();
            }
        }

        /// <summary>
        /// The number of the logged QSO the log is moved to (Edit ▸ Go to QSO); 0 follows the
        /// last QSO.
        /// </summary>
        public int ShownQSO { get; private set; }

        public void GotoQSO(int qsoNumber)
        {
            ShownQSO = qsoNumber > 0 && qsoNumber <= _cdata.QSOList.Count ? qsoNumber : 0;
            RefreshLog();
        }

        /// <summary>
        /// Shows the last logged QSOs above the entry lines (the lines take their colours from
        /// this window, as the main window's panelQSO).
        /// </summary>
        public void RefreshLog()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(RefreshLog));
                return;
            }
            int end = ShownQSO > 0 ? Math.Min(ShownQSO, _cdata.QSOList.Count) : _cdata.QSOList.Count;
            List<DXQSO> shown = _cdata.QSOList.Take(end).Where(q => ShowAllBands || ShownQSO > 0 || q.Band == _cdata.ActiveR12Band).ToList();
            List<DXQSO> last = shown.Skip(Math.Max(0, shown.Count - LOG_LINES)).ToList();
            int first = LOG_LINES - last.Count;
            for (int i = 0; i < LOG_LINES; i++)
            {
                UCQSO line = _lines[i];
                line.Visible = i >= first;
                if (line.Visible)
                {
                    line.ActualQSO = last[i - first];
                    line.refresh_screen_data("ALL");
                    line.SetBackgroundColors(ShownQSO > 0 && i == LOG_LINES - 1 ? "EntryLine" : line.ActualQSO.DoubleQSO ? "Dupe" : "LoggedLine");
                }
            }
            foreach (UCQSO line in _lines.Skip(LOG_LINES).Where(l => l != null))
                line.SetBackgroundColors("EntryLine");
        }

        public UCQSO GetLogEntryLine(int lineNumber)
        {
            return lineNumber >= 0 && lineNumber < _lines.Length ? _lines[lineNumber] : null;
        }

        public UCQSO GetLine(string name)
        {
            return _lines.FirstOrDefault(l => l != null && l.Name == name);
        }

        public void FocusEntryLine()
        {
            // Mono gives the keys only to the active MDI child, which it raises to the top: the log
            // is activated and goes back to its place behind the windows in front of it.
            if (IsMdiChild && MdiParent.ActiveMdiChild != this)
            {
                int place = Parent.Controls.GetChildIndex(this);
                Activate();
                Parent.Controls.SetChildIndex(this, place);
            }
            FocusLine(GetLogEntryLine(_cdata.FocusedRadio == 2 && _lines[LOG_LINES + 1] != null ? LOG_LINES + 1 : LOG_LINES));
        }

        /// <summary>
        /// Gives the keyboard to the field of the line the operator was in, the callsign at first.
        /// </summary>
        private void FocusLine(UCQSO line)
        {
            if (line == null)
                return;
            Control field = line.Controls[line.FocusedControlName == string.Empty ? "txtCallSign" : line.FocusedControlName] ?? line.Controls["txtCallSign"];
            ActiveControl = field;
            field.Focus();
        }

        /// <summary>
        /// Colours the entry line of a radio while that radio is receiving on its own.
        /// </summary>
        public void SetRXColorStatus(int radioNumber, bool receiving)
        {
            UCQSO line = GetLogEntryLine(LOG_LINES + radioNumber - 1);
            line?.ResetRXBorder(receiving, Color.Green);
        }

        /// <summary>
        /// A message an entry line shows for its radio (empty clears it).
        /// </summary>
        private void LineMessage(int radioNumber, string text)
        {
            SetMessage1(text);
        }

        public void SetMessage1(string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetMessage1), text);
                return;
            }
            _message1.Text = text;
        }

        public override void InitializeLayout()
        {
        }
    }
}
