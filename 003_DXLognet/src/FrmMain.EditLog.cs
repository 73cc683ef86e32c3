using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace DXLog.net
{
    public partial class FrmMain : Form
    {
        // The Edit menu, the log window's options (Options ▸ Log = the log's right-click menu), the
        // data entry options (Tools ▸ Data entry) and the read-only mode.

        #region Options kept in the settings
        /// <summary>
        /// The checkable options that are kept in the settings under their item's name.
        /// </summary>
        private ToolStripMenuItem[] EditLogOptions => new ToolStripMenuItem[] {
            postcontestModeToolStripMenuItem, readOnlyModeToolStripMenuItem,
            exchGuessSpaceBarToolStripMenuItem, exchGuessAutoToolStripMenuItem, exchGuessTimeoutToolStripMenuItem,
            eSMModeToolStripMenuItem, ChangeFocusAfterInsertToolStripMenuItem, eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem,
            eSMModeNotOnPhoneToolStripMenuItem, enableRunSPSwitchingToolStripMenuItem, enableAutomaticRunSPSelectionToolStripMenuItem,
            initializeQSORemembersAndRecallsCallsignToolStripMenuItem, enableCWCutNumbersTranslation, useINSERTModeInRCVDFieldToolStripMenuItem,
            clearExchangeFieldWhenTypingToolStripMenuItem, separateRSTAndReceivedExchangeToolStripMenuItem,
            enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem, spacebarReserveSerialNumberToolStripMenuItem,
            insertF2ReservesSerialToolStripMenuItem, cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem,
            f1KeyReturnsToRUNModeAlwaysToolStripMenuItem, f1KeyDoesNotOverrideMessageToolStripMenuItem, runF1MessageSelfspotsToolStripMenuItem,
            altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem, clearCQFrequencyOnBandChangeToolStripMenuItem,
            logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem, refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem,
            disableShiftPlusMessageEditToolStripMenuItem, enableGrabFocusToolStripMenuItem,
            callsignOnSpaceOrTabToolStripMenuItem, callsignWhenChangedToolStripMenuItem,
            logheadersshowToolStripMenuItem, logheadersshowEntryHeadersToolStripMenuItem, loghideQSONumbersToolStripMenuItem,
            hideClusterMultiplierWarnings, hideBeingSpottedOtherBandAlertsToolStripMenuItem, hideNetworkAbortWarning,
            showModeInQSOLinesToolStripMenuItem, showDateInQSOLinesToolStripMenuItem, showFrequencyInQSOLinesToolStripMenuItem,
            showOperatorNameInQSOLinesToolStripMenuItem, stayInFieldWhileMovingToolStripMenuItem, restrictUpArrowMovementToolStripMenuItem,
            inSO2RVUseDifferentBackgroundColorToolStripMenuItem, showPrevCurrentMessagesToolStripMenuItem, showRXColorStatus,
            showBorderOnTXToolStripMenuItem, showRXWaitBorderToolStripMenuItem, showCursorInEntryLineWithoutFocusToolStripMenuItem,
            showQSOsAllBandsToolStripMenuItem };

        /// <summary>
        /// Choices of which one item is checked, kept in the settings under the group's name as the
        /// index of the checked item (the log's position, the SO2R/SO2V view).
        /// </summary>
        private ToolStripMenuItem[] LogPositionItems => new ToolStripMenuItem[] {
            horizontalLeftToolStripMenuItem, horizontalCenterToolStripMenuItem, horizontalRightToolStripMenuItem,
            verticalTopToolStripMenuItem, verticalCenterToolStripMenuItem, verticalBottomToolStripMenuItem,
            sideLeftToolStripMenuItem, sideCenterToolStripMenuItem, sideRightToolStripMenuItem };

        private ToolStripMenuItem[] LogViewItems => new ToolStripMenuItem[] { logViewClassic, logViewSideBySide, logViewSeparateWindow };

        private ToolStripMenuItem[] LogFontItems => new ToolStripMenuItem[] {
            logFontSmallToolStripMenuItem, logFontMediumToolStripMenuItem, logFontLargeToolStripMenuItem,
            logFontExtraLargeToolStripMenuItem, logFontExtraExtraLargeToolStripMenuItem };

        private static readonly string[] LogFontTypes = { "SMALL", "MEDIUM", "LARGE", "EXTRALARGE", "EXTRAEXTRALARGE" };

        private ToolStripMenuItem[] QSODigitItems => new ToolStripMenuItem[] {
            qSONumberDigits4ToolStripMenuItem, qSONumberDigits5ToolStripMenuItem, qSONumberDigits6ToolStripMenuItem };

        /// <summary>
        /// Reads the options at start; the log header is shown and QSO numbers have 4 digits
        /// unless the settings say otherwise.
        /// </summary>
        private void InitializeEditLogOptions()
        {
            foreach (ToolStripMenuItem item in EditLogOptions)
                item.Checked = ConfigFile.Config.Read(item.Name, item == logheadersshowToolStripMenuItem || item == showQSOsAllBandsToolStripMenuItem);
            SelectItem(LogPositionItems, ConfigFile.Config.Read("LogPosition", 0), null);
            SelectItem(LogViewItems, ConfigFile.Config.Read("LogView", 0), null);
            int font = ConfigFile.Config.Read("LogFontSize", 1);
            for (int i = 0; i < LogFontItems.Length; i++)
                LogFontItems[i].Checked = i == font;
            int digits = ConfigFile.Config.Read("LogQSODigits", 4);
            for (int i = 0; i < QSODigitItems.Length; i++)
                QSODigitItems[i].Checked = i + 4 == digits;
        }

        /// <summary>
        /// A checkable option changes and is saved; the log window and the entry lines follow it.
        /// </summary>
        private void ToggleOption(object sender)
        {
            ToggleSetting(sender);
            ApplyLogOptions();
        }

        /// <summary>
        /// Hands the options to the open log: the entry lines' exchange handling and QSO-number
        /// digits (ContestData), the log window's font size, columns and header.
        /// </summary>
        private void ApplyLogOptions()
        {
            if (ContestDataProvider == null)
                return;
            // The log options are also the log window's right-click menu (the entry lines hand
            // their right clicks to the window).
            if (panelQSO != null)
                panelQSO.ContextMenuStrip = contextMenuStrip1;
            // Under Mono a click in one of its submenus leaves the right-click menu open.
            if (contextMenuStrip1.Visible)
                contextMenuStrip1.Close();
            int digits = Array.FindIndex(QSODigitItems, i => i.Checked) + 4;
            ContestDataProvider.QSODigits = digits;
            ContestDataProvider.ClearExchangeField = clearExchangeFieldWhenTypingToolStripMenuItem.Checked;
            ContestDataProvider.SeparateRST = separateRSTAndReceivedExchangeToolStripMenuItem.Checked;
            // Ctrl+Tab changes run/S&P only while switching is on (the status window shows it locked).
            ContestDataProvider.RadioModeChangeAllowed = enableRunSPSwitchingToolStripMenuItem.Checked;
            ShowEntryStatus();
            // In post-contest mode the entry lines' time is typed in and their clock stops.
            foreach (UCQSO line in new[] { panelQSO?.GetLogEntryLine(RADIO1_ENTRY_LINE), panelQSO?.GetLogEntryLine(11) })
            {
                if (line == null)
                    continue;
                if (line.postContestMode != postcontestModeToolStripMenuItem.Checked)
                    line.postContestMode = postcontestModeToolStripMenuItem.Checked;
                // The received exchange is typed over unless INSERT mode is chosen.
                ((KTBox)line.Controls["txtRcvd"]).OverWriteMode = !useINSERTModeInRCVDFieldToolStripMenuItem.Checked;
                line.SetCutNumbersStatus(enableCWCutNumbersTranslation.Checked);
            }
            panelQSO?.SetLogView(showQSOsAllBandsToolStripMenuItem.Checked, logViewSideBySide.Checked);
            panelQSO?.SetLogOptions(LogFontTypes[Math.Max(0, Array.FindIndex(LogFontItems, i => i.Checked))],
                logheadersshowToolStripMenuItem.Checked, !loghideQSONumbersToolStripMenuItem.Checked, digits,
                showModeInQSOLinesToolStripMenuItem.Checked, showDateInQSOLinesToolStripMenuItem.Checked,
                showFrequencyInQSOLinesToolStripMenuItem.Checked, showOperatorNameInQSOLinesToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Checks the item of a choice and, with a settings key, saves its index and applies it.
        /// </summary>
        private void SelectItem(ToolStripMenuItem[] items, int index, string key)
        {
            for (int i = 0; i < items.Length; i++)
                items[i].Checked = i == index;
            if (key == null)
                return;
            ConfigFile.Config.Save(key, index);
            ApplyLogOptions();
        }

        private void SelectLogFont(int index)
        {
            for (int i = 0; i < LogFontItems.Length; i++)
                LogFontItems[i].Checked = i == index;
            ConfigFile.Config.Save("LogFontSize", index);
            ApplyLogOptions();
        }

        private void SelectQSODigits(int digits)
        {
            for (int i = 0; i < QSODigitItems.Length; i++)
                QSODigitItems[i].Checked = i + 4 == digits;
            ConfigFile.Config.Save("LogQSODigits", digits);
            ApplyLogOptions();
        }
        #endregion

        #region Edit
        private readonly DXQSO[] _wipedQSO = new DXQSO[2];

        /// <summary>
        /// False (and the log window says so) while the log is read-only.
        /// </summary>
        private bool LogEditable()
        {
            if (ContestDataProvider == null || panelQSO == null)
                return false;
            if (readOnlyModeToolStripMenuItem.Checked)
            {
                panelQSO.SetMessage1("Read-only mode: the log cannot be changed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The QSO the Edit items change: the logged QSO the log was moved to (Go to QSO), else
        /// the QSO on the focused entry line.
        /// </summary>
        private DXQSO EditedQSO(out bool logged)
        {
            logged = panelQSO.ShownQSO > 0;
            return logged ? ContestDataProvider.QSOList[panelQSO.ShownQSO - 1] : CurrentEntryLine.ActualQSO;
        }

        /// <summary>
        /// Stores a change: a logged QSO is saved and the log scored anew, the entry line shows it.
        /// </summary>
        private void EditedQSOChanged(DXQSO qso, bool logged)
        {
            if (logged)
            {
                ContestDataProvider.UpdateQSO(qso);
                panelQSO.RefreshLog();
                RefreshWindowsOnQSO(qso);
            }
            else
                CurrentEntryLine.refresh_screen_data("ALL");
        }

        /// <summary>
        /// Asks for one line of text; null when cancelled.
        /// </summary>
        private string AskText(string caption, string text, bool password)
        {
            using (FrmCWMessage f = new FrmCWMessage(caption, text))
            {
                if (password)
                    ((TextBox)f.Controls["txtMessage"]).UseSystemPasswordChar = true;
                return f.ShowDialog(this) == DialogResult.OK ? f.MessageText.Trim() : null;
            }
        }

        private void postcontestModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleOption(sender);
        }

        /// <summary>
        /// Initialize QSO clears the focused entry line for a new QSO; the cleared QSO is kept
        /// for Restore QSO. With "Initialize QSO remembers and recalls callsign" the call stays.
        /// </summary>
        private void initializeQSOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UCQSO line = CurrentEntryLine;
            if (line == null)
                return;
            DXQSO wiped = line.ActualQSO;
            _wipedQSO[line.RadioNumber == 2 ? 1 : 0] = wiped;
            string callsign = wiped.Callsign;
            // A reserved serial number is given back, unless it is kept while a call is typed.
            bool keepNumber = wiped.NumberReserved && cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem.Checked && callsign != string.Empty;
            if (wiped.NumberReserved && !keepNumber)
                ContestDataProvider.QSONumberServer.CancelReservation(wiped.Period, wiped.Band, wiped.Mode, wiped.Nr);
            line.ActualQSO = NewEntryQSO(line.RadioNumber, line.RadioVFO);
            line.refresh_screen_data("ALL");
            line.ActiveNewLine = true;
            if (keepNumber)
            {
                line.ActualQSO.Nr = wiped.Nr;
                line.ActualQSO.NumberReserved = true;
            }
            if (initializeQSORemembersAndRecallsCallsignToolStripMenuItem.Checked)
                line.ActualQSO.Callsign = callsign;
        }

        private void restoreQSOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UCQSO line = CurrentEntryLine;
            if (line == null || _wipedQSO[line.RadioNumber == 2 ? 1 : 0] == null)
                return;
            line.ActualQSO = _wipedQSO[line.RadioNumber == 2 ? 1 : 0];
            _wipedQSO[line.RadioNumber == 2 ? 1 : 0] = null;
            line.refresh_screen_data("ALL");
        }

        private void editQSODateTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!LogEditable())
                return;
            DXQSO qso = EditedQSO(out bool logged);
            string text = AskText("Date/time (UTC)", qso.QSOTime.ToString("yyyy-MM-dd HH:mm:ss"), false);
            if (text == null)
                return;
            if (!DateTime.TryParseExact(text, new[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm" }, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime time))
            {
                panelQSO.SetMessage1("Wrong date/time: " + text);
                return;
            }
            qso.QSOTime = time;
            EditedQSOChanged(qso, logged);
        }

        private void editSerialNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!LogEditable())
                return;
            DXQSO qso = EditedQSO(out bool logged);
            string text = AskText("Serial number", qso.Nr.ToString(), false);
            if (text == null)
                return;
            if (!int.TryParse(text, out int nr) || nr < 1)
            {
                panelQSO.SetMessage1("Wrong serial number: " + text);
                return;
            }
            qso.Nr = nr;
            EditedQSOChanged(qso, logged);
        }

        /// <summary>
        /// A note goes to the log's notes file (.not), with the time and the callsign of the QSO.
        /// </summary>
        private void addQSONoteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!LogEditable())
                return;
            DXQSO qso = EditedQSO(out bool logged);
            string text = AskText("QSO note", string.Empty, false);
            if (string.IsNullOrEmpty(text))
                return;
            ContestDataProvider.LogFile.WriteNote(string.Format("{0:yyyy-MM-dd HH:mm} {1} {2}", logged ? qso.QSOTime : DateTime.UtcNow, qso.Callsign, text));
        }

        /// <summary>
        /// An X-QSO stays in the log but counts for nothing; marking it again undoes it.
        /// </summary>
        private void markXQSOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!LogEditable())
                return;
            DXQSO qso = EditedQSO(out bool logged);
            qso.XQSO = !qso.XQSO;
            EditedQSOChanged(qso, logged);
        }

        private void forceLogQSOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentEntryLine != null)
                SaveQSO(CurrentEntryLine);
        }

        private void gotoQSOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (panelQSO == null)
                return;
            string text = AskText("Go to QSO", string.Empty, false);
            if (text != null && int.TryParse(text, out int number))
                panelQSO.GotoQSO(number);
        }

        private void gotoLastQSOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            panelQSO?.GotoQSO(0);
        }

        /// <summary>
        /// Deletes every QSO from the log and its file, after asking.
        /// </summary>
        private void deleteAllQSOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!LogEditable())
                return;
            if (MessageBox.Show(this, "Delete all QSOs from the log?", "Delete all QSOs", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                return;
            lock (ContestDataProvider.QSOList)
                ContestDataProvider.QSOList.Clear();
            ContestDataProvider.Recalculate();
            ContestDataProvider.LogFile?.DeleteQSOData();
            ContestDataProvider.LogFile?.DeleteQSODataCalc();
            panelQSO.GotoQSO(0);
            foreach (UCQSO line in new[] { panelQSO.GetLogEntryLine(RADIO1_ENTRY_LINE), panelQSO.GetLogEntryLine(11) }.Where(l => l != null))
            {
                line.ActualQSO = NewEntryQSO(line.RadioNumber, line.RadioVFO);
                line.refresh_screen_data("ALL");
                line.ActiveNewLine = true;
            }
        }

        /// <summary>
        /// The entry line's field that has the keyboard.
        /// </summary>
        private TextBoxBase FocusedEntryField()
        {
            UCQSO line = CurrentEntryLine;
            return line?.Controls[line.FocusedControlName == string.Empty ? "txtCallSign" : line.FocusedControlName] as TextBoxBase;
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextBoxBase field = FocusedEntryField();
            if (field != null && field.Text != string.Empty)
                Clipboard.SetText(field.SelectionLength > 0 ? field.SelectedText : field.Text);
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextBoxBase field = FocusedEntryField();
            if (field != null && Clipboard.ContainsText())
                field.SelectedText = Clipboard.GetText().Trim();
        }
        #endregion

        #region Read-only mode
        private static string PasswordHash(string password)
        {
            using (SHA256 sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Sets the password that ends read-only mode; an empty one removes it. Only its hash is
        /// kept in the settings.
        /// </summary>
        private void setReadOnlyPasswordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (readOnlyModeToolStripMenuItem.Checked)
                return;
            string password = AskText("Read-only password", string.Empty, true);
            if (password != null)
                ConfigFile.Config.Save("ReadOnlyPassword", password == string.Empty ? string.Empty : PasswordHash(password));
        }

        /// <summary>
        /// Read-only mode refuses every change of the log; leaving it asks for the password.
        /// </summary>
        private void readOnlyModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string hash = ConfigFile.Config.Read("ReadOnlyPassword", string.Empty);
            if (readOnlyModeToolStripMenuItem.Checked && hash != string.Empty)
            {
                string password = AskText("Read-only password", string.Empty, true);
                if (password == null)
                    return;
                if (PasswordHash(password) != hash)
                {
                    Helper.ShowMsgBox("Wrong password.", "Read-only mode", MessageBoxButtons.OK, MessageBoxIcon.Error, "", "");
                    return;
                }
            }
            readOnlyModeToolStripMenuItem.Checked = !readOnlyModeToolStripMenuItem.Checked;
            ConfigFile.Config.Save(readOnlyModeToolStripMenuItem.Name, readOnlyModeToolStripMenuItem.Checked);
        }
        #endregion

        #region Data entry options
        /// <summary>
        /// The entry lines' commands that the data entry options steer: Space in the callsign
        /// (CHECK_CALL) guesses the exchange when exchange guessing is on the space bar;
        /// Ctrl+Tab (Ctrl+Shift+Tab) switches run/S&amp;P of the focused (other) radio while
        /// switching is enabled.
        /// </summary>
        private void EditLogKeyCommand(string command, string ucName)
        {
            UCQSO line = panelQSO?.GetLine(ucName);
            if (line == null || line.ActualQSO == null)
                return;
            switch (command)
            {
                case "CHECK_CALL":
                    if (exchGuessSpaceBarToolStripMenuItem.Checked && line.ActualQSO.Callsign != string.Empty)
                        GuessExchange(line.ActualQSO);
                    if (spacebarReserveSerialNumberToolStripMenuItem.Checked && line.ActualQSO.Callsign != string.Empty)
                        ReserveSerialNumber(line);
                    break;
                case "INITIALIZE_ROW_RETRIEVE":
                    initializeQSOToolStripMenuItem_Click(null, EventArgs.Empty);
                    break;
                case "CHANGE_RUNSPMODE_PRIMARY":
                case "CHANGE_RUNSPMODE_SECONDARY":
                    if (!ContestDataProvider.RadioModeChangeAllowed)
                        break;
                    int radio = (command == "CHANGE_RUNSPMODE_PRIMARY") == (ContestDataProvider.FocusedRadio == 1) ? 1 : 2;
                    if (radio == 1)
                        ContestDataProvider.Radio1RSPMode = ContestDataProvider.Radio1RSPMode == 0 ? 1 : 0;
                    else
                        ContestDataProvider.Radio2RSPMode = ContestDataProvider.Radio2RSPMode == 0 ? 1 : 0;
                    ContestDataProvider.Radios[radio].RunSP = (radio == 1 ? ContestDataProvider.Radio1RSPMode : ContestDataProvider.Radio2RSPMode) == 0 ? ContestData.RunSPMode.RUN : ContestData.RunSPMode.SP;
                    ShowEntryStatus();
                    break;
            }
        }

        /// <summary>
        /// The message keys that the data entry options steer: F2 and INS reserve the serial
        /// number, F1 always returns the focused radio to RUN.
        /// </summary>
        internal void EditLogMessageKey(string msgId)
        {
            if ((msgId == "F2" || msgId == "INS") && insertF2ReservesSerialToolStripMenuItem.Checked && CurrentEntryLine != null)
                ReserveSerialNumber(CurrentEntryLine);
            if (msgId == "F1" && f1KeyReturnsToRUNModeAlwaysToolStripMenuItem.Checked)
            {
                if (ContestDataProvider.FocusedRadio == 2)
                    ContestDataProvider.Radio2RSPMode = 0;
                else
                    ContestDataProvider.Radio1RSPMode = 0;
                ContestDataProvider.Radios[ContestDataProvider.FocusedRadio].RunSP = ContestData.RunSPMode.RUN;
                ShowEntryStatus();
            }
        }

        /// <summary>
        /// The status window shows run/S&amp;P of each radio (locked while switching is off) and ESM.
        /// </summary>
        internal void ShowEntryStatus()
        {
            if (!_activeForms.TryGetValue("FrmOpInfo", out object opInfo))
                return;
            ((FrmOpInfo)opInfo).ShowRUNSPStatus();
            ((FrmOpInfo)opInfo).UpdateESMAutoCW(eSMModeToolStripMenuItem.Checked, autoSendingToolStripMenuItem.Checked, intelligentQuickQSLToolStripMenuItem.Checked);
        }

        /// <summary>
        /// The new QSO of an entry line takes its serial number from the number server for good,
        /// so that the other radio's line gets the next one.
        /// </summary>
        private void ReserveSerialNumber(UCQSO line)
        {
            DXQSO qso = line.ActualQSO;
            if (qso == null || qso.NumberReserved || !line.ActiveNewLine)
                return;
            ContestDataProvider.GetActiveQSONumber(qso.Period, qso.Band, qso.Mode, qso.RadioNumber);
            qso.Nr = ContestDataProvider.QSONumberServer.ReserveQSONumber(qso.Period, qso.Band, qso.Mode);
            qso.NumberReserved = true;
            UCQSO other = panelQSO.GetLogEntryLine(line.RadioNumber == 2 ? RADIO1_ENTRY_LINE : 11);
            if (other?.ActualQSO != null && !other.ActualQSO.NumberReserved && other.ActiveNewLine)
                other.ActualQSO.Nr = ContestDataProvider.GetActiveQSONumber(other.ActualQSO.Period, other.ActualQSO.Band, other.ActualQSO.Mode, other.RadioNumber);
        }

        /// <summary>
        /// Fills the empty exchange fields of the QSO from an earlier contact, the contest's guess
        /// rules and the country, then from the callsign itself.
        /// </summary>
        private void GuessExchange(DXQSO qso)
        {
            DXLogCalculators.DXCC dxcc = qso.QSODXCC ?? _dxccSearcher?.findDXCC(qso.Callsign);
            string rcvd = qso.Rcvd, recInfo = qso.RecInfo, recInfo2 = qso.RecInfo2, recInfo3 = qso.RecInfo3;
            ContestDataProvider.activeContest.ExchangeGuess(qso, dxcc, ref rcvd, ref recInfo, ref recInfo2, ref recInfo3);
            ContestDataProvider.activeContest.ExchangeCallsignGuess(qso, ref rcvd, ref recInfo, ref recInfo2, ref recInfo3);
            qso.Rcvd = rcvd;
            qso.RecInfo = recInfo;
            qso.RecInfo2 = recInfo2;
            qso.RecInfo3 = recInfo3;
        }

        private void exchGuessSpaceBarToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void exchGuessAutoToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void exchGuessTimeoutToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void eSMModeToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void ChangeFocusAfterInsertToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void eSMModeCheckMinFieldLengthForRecinfoFieldsToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void eSMModeNotOnPhoneToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void enableRunSPSwitchingToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void enableAutomaticRunSPSelectionToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void initializeQSORemembersAndRecallsCallsignToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void enableCWCutNumbersTranslation_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void useINSERTModeInRCVDFieldToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void clearExchangeFieldWhenTypingToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void separateRSTAndReceivedExchangeToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void enableGrabCallFromDecoderWindowInDigiModeToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void spacebarReserveSerialNumberToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void insertF2ReservesSerialToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void cancelSerialNumberReservationOnlyIfCallsignFieldIsEmptyToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void f1KeyReturnsToRUNModeAlwaysToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void f1KeyDoesNotOverrideMessageToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void runF1MessageSelfspotsToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void altF4KeyTogglesBetweenCQAndSavedFrequenciesToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void clearCQFrequencyOnBandChangeToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void refreshMultiplierListOnFocusedRadioChangeToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void disableShiftPlusMessageEditToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void enableGrabFocusToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void callsignOnSpaceOrTabToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void callsignWhenChangedToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        #endregion

        #region Log window options
        private void logFontSmallToolStripMenuItem_Click(object sender, EventArgs e) => SelectLogFont(0);
        private void logFontMediumToolStripMenuItem_Click(object sender, EventArgs e) => SelectLogFont(1);
        private void logFontLargeToolStripMenuItem_Click(object sender, EventArgs e) => SelectLogFont(2);
        private void logFontExtraLargeToolStripMenuItem_Click(object sender, EventArgs e) => SelectLogFont(3);
        private void logFontExtraExtraLargeToolStripMenuItem_Click(object sender, EventArgs e) => SelectLogFont(4);
        private void qSONumberDigits4ToolStripMenuItem_Click(object sender, EventArgs e) => SelectQSODigits(4);
        private void qSONumberDigits5ToolStripMenuItem_Click(object sender, EventArgs e) => SelectQSODigits(5);
        private void qSONumberDigits6ToolStripMenuItem_Click(object sender, EventArgs e) => SelectQSODigits(6);
        private void logheadersshowToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void logheadersshowEntryHeadersToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void loghideQSONumbersToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void hideClusterMultiplierWarnings_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void hideBeingSpottedOtherBandAlerts_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void hideNetworkAbortWarning_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showModeInQSOLinesToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showDateInQSOLinesToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showFrequencyInQSOLinesToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showOperatorNameInQSOLinesToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void stayInFieldWhileMovingToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void restrictUpArrowMovementToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void inSO2RVUseDifferentBackgroundColorToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showPrevCurrentMessagesToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showRXColorStatus_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showBorderOnTXToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showRXWaitBorderToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showCursorInEntryLineWithoutFocusToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void showQSOsAllBandsToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOption(sender);
        private void horizontalLeftToolStripMenuItem_Click(object sender, EventArgs e) => SelectItem(LogPositionItems, 0, "LogPosition");
        private void horizontalCenterToolStripMenuItem_Click(object sender, EventArgs e) => SelectItem(LogPositionItems, 1, "LogPosition");
        private void horizontalRightToolStripMenuItem_Click(object sender, EventArgs e) => SelectItem(LogPositionItems, 2, "LogPosition");
        private void verticalTopToolStripMenuItem_Click(object sender, EventArgs e) => SelectItem(LogPositionItems, 3, "LogPosition");
        private void verticalCenterToolStripMenuItem_Click(object sender, EventArgs e) => SelectItem(LogPositionItems, 4, "LogPosition");
        private void verticalBottomToolStripMenuItem_Click(object sender, EventArgs e) => SelectItem(LogPositionItems, 5, "LogPosition");
        private void sideLeftToolStripMenuItem_Click(object sender, EventArgs e) => SelectItem(LogPositionItems, 6, "LogPosition");
        private void sideCenterToolStripMenuItem_Click(object sender, EventArgs e) => SelectItem(LogPositionItems, 7, "LogPosition");
        private void sideRightToolStripMenuItem_Click(object sender, EventArgs e) => SelectItem(LogPositionItems, 8, "LogPosition");
        private void logViewClassic_Click(object sender, EventArgs e) => SelectItem(LogViewItems, 0, "LogView");
        private void logViewSideBySide_Click(object sender, EventArgs e) => SelectItem(LogViewItems, 1, "LogView");
        private void logViewSeparateWindow_Click(object sender, EventArgs e) => SelectItem(LogViewItems, 2, "LogView");

        /// <summary>
        /// The log window's colours (background, entry line, logged line, dupe, multiplier),
        /// kept in the settings.
        /// </summary>
        private void logColorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (panelQSO == null)
                return;
            FrmFormColorPicker f = new FrmFormColorPicker(panelQSO.ColorSetTypes, panelQSO.ColorValues, panelQSO.DefaultColors);
            if (f.ShowDialog(this) != DialogResult.OK)
                return;
            for (int i = 0; i < panelQSO.ColorValues.Length; i++)
                panelQSO.ColorValues[i] = f._colorValues[i];
            ConfigFile.Config.Save("LogColors", string.Join(";", panelQSO.ColorValues.Select(c => c.ToArgb())));
            ApplyLogColors();
        }

        private void ApplyLogColors()
        {
            string[] colors = ConfigFile.Config.Read("LogColors", string.Empty).Split(';');
            for (int i = 0; i < panelQSO.ColorValues.Length && i < colors.Length; i++)
                if (int.TryParse(colors[i], out int argb))
                    panelQSO.ColorValues[i] = System.Drawing.Color.FromArgb(argb);
            panelQSO.BackColor = panelQSO.getColorByType("Background");
            panelQSO.RefreshLog();
        }
        #endregion
    }
}
