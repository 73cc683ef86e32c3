using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DXLogDAL;
using DralaZa;

namespace DXLog.net
{
    /// <summary>
    /// The CW and voice messages: sending them (F-keys, the CW messages menu, the additional
    /// messages), expanding their macros for the keyer, editing them, the Options ▸ CW settings,
    /// the repeat loop and the practice simulators.
    /// </summary>
    public partial class FrmMain : Form
    {
        private string[] _otherCWMessages = new string[12];
        private double _repeatTime = 3.0;
        private System.Threading.Timer _repeatTimer;
        private QuickQSL _quickQSL = new QuickQSL();

        /// <summary>
        /// Joins the keyer to the messages: it asks here for the text of each $ macro, and a
        /// finished message runs the macro commands it raised ($CR logs the QSO).
        /// </summary>
        private void InitializeMessages()
        {
            _cwKeyer.Keyer.RequestMacroEvent += new CWKeyer.CWKey.RequestMacro(handle_RequestMacro);
            _cwKeyer.Keyer.MessageFinishedEvent += new CWKeyer.CWKey.MessageFinished(handle_CWMessageFinished);
            _cwKeyer.Keyer.MessageStoppedEvent += new CWKeyer.CWKey.MessageStopped(() => { lock (_macroCommands) _macroCommands.Clear(); });
            _dvkPlayer = new DVKPlayer.DVKPlayer(Path.Combine(_appDataPath, "DVK"));
            _dvkPlayer.PlaybackFinished += DVKPlayingFinished;
            _repeatTimer = new System.Threading.Timer(state => acqNeeded.Set());

            for (int i = 0; i < 12; i++)
                _otherCWMessages[i] = ConfigFile.Config.Read("OtherCWMessage" + (i + 1), string.Empty);
            _repeatTime = ConfigFile.Config.Read("RepeatTime", 3.0);
            _quickQSL = ReadXmlSetting("QuickQSL", _quickQSL);
            SetAbbreviationItem(ConfigFile.Config.Read("CWAbbreviation", 1));
            useOInsteadTForZeroToolStripMenuItem.Checked = ConfigFile.Config.Read("CWUseOForZero", false);
            cwleadingZerosToolStripMenuItem.Checked = ConfigFile.Config.Read("CWLeadingZeros", true);
            sidetoneToolStripMenuItem.Checked = _cwKeyer.Key.SoundOn = ConfigFile.Config.Read("CWSidetone", false);
            shortenedSpacesCTSpacesToolStripMenuItem.Checked = _cwKeyer.Key.CTSpaces = ConfigFile.Config.Read("CWCTSpaces", true);
            enableDifferentR1R2SpeedToolStripMenuItem.Checked = ConfigFile.Config.Read("CWDifferentR1R2Speed", false);
            foreach (ToolStripMenuItem item in QTCFontSizeToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>())
                item.Checked = item.Name == "QTCFontSize" + QTCFontSize().ToString("00") + "ToolStripMenuItem";
            for (int radio = 1; radio <= 2; radio++)
                _cwKeyer.Keyer.SetCWSpeed(radio, ConfigFile.Config.Read("CWSpeed" + radio, _defaultCWSpeed[radio - 1]));
            foreach (string pair in ConfigFile.Config.Read("CWCustomAbbreviations", string.Empty).Split(';').Where(p => p.IndexOf('=') > 0))
                customAbbreviationTable[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
        }

        #region Sending
        /// <summary>
        /// Sends a CW or voice message by its id (F1-F7, INS, PLUS, ALT1-ALT12) on the focused
        /// radio: CW goes through the request queue to the keyer, phone to the voice keyer.
        /// </summary>
        public void SendMessage(string msgId, bool addSpaceWhenStacking, object parameter)
        {
            if (ContestDataProvider == null)
                return;

            int radioNumber = ContestDataProvider.FocusedRadio;
            ContestDataProvider.TXOnRadio = radioNumber;
            string mode = ContestDataProvider.TXMode;
            if (mode == "CW" || mode == "CWR")
            {
                string text = new ConditionalParser(this, ContestDataProvider).Resolve(GetMessageText(msgId, radioNumber));
                if (text.Trim() == string.Empty)
                    return;
                lock (cwRequestQueue)
                    cwRequestQueue.Enqueue(new cwRequestClass { msgID = msgId, msgText = text, TXOnRadio = radioNumber });
                cwRequestThreadNeeded.Set();
            }
            else if (ContestDataProvider.IsDigiMode(mode))
            {
                SendDigiMsg(msgId, GetMMVARIForm(radioNumber), RequestMMVARIMsgString(GetMMVARIForm(radioNumber), msgId), true);
            }
            else
            {
                SendVoiceMessage(msgId, radioNumber);
            }
        }

        /// <summary>
        /// The Commands ▸ CW messages items: msgF1..msgF7, msgINS, msgPLUS and altMSG1..altMSG12.
        /// </summary>
        private void SendMessage(object sender, EventArgs e)
        {
            string name = ((ToolStripItem)sender).Name.Replace("ToolStripMenuItem", "");
            SendMessage(name.StartsWith("altMSG") ? "ALT" + name.Substring(6) : name.Substring(3), false, null);
        }

        /// <summary>
        /// The text of a message of the open log: run or S&amp;P set by the radio's mode, the
        /// additional messages for ALT1-ALT12.
        /// </summary>
        internal string GetMessageText(string msgId, int radioNumber)
        {
            DALHeader h = ContestDataProvider.dalHeader;
            bool sp = (radioNumber == 2 ? ContestDataProvider.Radio2RSPMode : ContestDataProvider.Radio1RSPMode) != 0;
            switch (msgId)
            {
                case "F1": return sp ? h.SP_CWMessage1 : h.CWMessage1;
                case "F2": return sp ? h.SP_CWMessage2 : h.CWMessage2;
                case "F3": return sp ? h.SP_CWMessage3 : h.CWMessage3;
                case "F4": return sp ? h.SP_CWMessage4 : h.CWMessage4;
                case "F5": return sp ? h.SP_CWMessage5 : h.CWMessage5;
                case "F6": return sp ? h.SP_CWMessage6 : h.CWMessage6;
                case "F7": return sp ? h.SP_CWMessage7 : h.CWMessage7;
                case "INS": return sp ? h.SP_CWMessageINS : h.CWMessageINS;
                case "PLUS": return sp ? h.SP_CWMessagePLUS : h.CWMessagePLUS;
            }
            int n;
            if (msgId.StartsWith("ALT") && int.TryParse(msgId.Substring(3), out n) && n >= 1 && n <= 12)
                return _otherCWMessages[n - 1] ?? string.Empty;
            return string.Empty;
        }

        /// <summary>
        /// The voice keyer's number of a message: F1-F7 are 1-7, INS 8 and PLUS 9; 0 for others.
        /// </summary>
        internal static int VoiceMessageNumber(string msgId)
        {
            switch (msgId)
            {
                case "INS": return 8;
                case "PLUS": return 9;
            }
            int n;
            return msgId.Length == 2 && msgId[0] == 'F' && int.TryParse(msgId.Substring(1), out n) && n >= 1 && n <= 7 ? n : 0;
        }

        /// <summary>
        /// The radio a sound-card voice message keys; 0 when none plays.
        /// </summary>
        private int _dvkTXRadio = 0;

        /// <summary>
        /// Plays a voice message: from the sound card's message files with the radio's PTT on,
        /// else by the radio's own voice keyer over CAT.
        /// </summary>
        private void SendVoiceMessage(string msgId, int radioNumber)
        {
            if (COMMainProvider._portConfig.SoundCardEnabled)
            {
                // the radio transmits while the message plays: DVKPlayingFinished releases it
                _cwMessageText = msgId;
                _dvkTXRadio = radioNumber;
                COMMainProvider.NM_SetCWPTTOn(radioNumber);
                COMMainProvider.SignalRadioTXStatusChange(radioNumber, true);
                if (!_dvkPlayer.PlayAudioFile(msgId, ContestDataProvider.ActiveOperator))
                    DVKPlayingFinished();
                return;
            }
            CATCommon radio = COMMainProvider.RadioObject(radioNumber);
            int msgNo = VoiceMessageNumber(msgId);
            if (radio != null && radio.InternalDVK && msgNo > 0)
                StartCATDVKMessage(radioNumber, msgNo);
        }

        /// <summary>
        /// The keyer asks for a macro's text one character at a time: pos is the number of
        /// characters it has already keyed, an empty answer ends the macro.
        /// </summary>
        private string handle_RequestMacro(string macro, int pos, bool fulltext)
        {
            try
            {
                string value = ExpandMacro(macro, pos == 0, 0);
                return pos < value.Length ? value.Substring(pos) : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The text of one $ macro for the transmitting radio's QSO. Numbers are abbreviated by
        /// the selected CW abbreviation; $CR (log the QSO) keys nothing.
        /// </summary>
        internal string ExpandMacro(string macro, bool first, int depth)
        {
            DALHeader h = ContestDataProvider.dalHeader;
            DXQSO qso = Get_TxQso();
            int radioNumber = ContestDataProvider.TXOnRadio;
            switch (macro)
            {
                case "$MYCALL": return h.Callsign;
                case "$CALL":
                case "$LOGGEDCALL":
                    if (first && qso != null)
                        _lastSentCall[radioNumber == 2 ? 1 : 0] = qso.Callsign;
                    return qso?.Callsign ?? string.Empty;
                case "$CORRECT": return TxQsoCorrected() ? qso.Callsign : string.Empty;
                case "$RST": return qso == null ? string.Empty : CWAbbrev(qso.Sent != string.Empty ? qso.Sent : qso.defaultRST);
                case "$NR":
                case "$SERIAL": return qso == null ? string.Empty : CWAbbrev(qso.Nr.ToString(cwleadingZerosToolStripMenuItem.Checked ? "000" : "0"));
                case "$EXCHANGE": return CWAbbrev(h.Exchange);
                case "$POWER": return CWAbbrev(h.ContestPower);
                case "$STATE": return h.State != "NONE" ? h.State : string.Empty;
                case "$CQZONE": return CWAbbrev(h.CQZone);
                case "$ITUZONE": return CWAbbrev(h.ITUZone);
                case "$OPNAME": return h.ContestOPName;
                case "$GRID": return h.GridSquare;
                case "$GRID4": return h.GridSquare.Length > 4 ? h.GridSquare.Substring(0, 4) : h.GridSquare;
                case "$DXCC": return h.DXCCPrefix;
                case "$BAND": return ContestDataProvider.TXBand;
                case "$MODE": return ContestDataProvider.TXMode;
                case "$TIME": return DateTime.UtcNow.ToString("HHmm");
                case "$CR":
                    if (first)
                    {
                        MacroCommandAdd("$CR" + radioNumber);
                        if (logQSOImmediatelyWhenCRMacroFoundToolStripMenuItem.Checked)
                            handle_CWMessageFinished();
                    }
                    return string.Empty;
            }
            // $F1..$F7, $INS, $PLUS: the text of that message, its own macros expanded.
            string text = GetMessageText(macro.Substring(1), radioNumber);
            if (text == string.Empty || depth > 3)
                return string.Empty;
            text = new ConditionalParser(this, ContestDataProvider).Resolve(text);
            return ExpandMacros(text, first, depth + 1);
        }

        /// <summary>
        /// The text with each of its $ macros expanded.
        /// </summary>
        internal string ExpandMacros(string text, bool first, int depth = 0)
        {
            return Regex.Replace(text, @"\$[A-Z0-9_]+", m => ExpandMacro(m.Value, first, depth));
        }

        /// <summary>
        /// Runs the macro commands a message raised: $CRn logs the QSO on radio n's entry line.
        /// </summary>
        private void handle_CWMessageFinished()
        {
            List<string> commands;
            lock (_macroCommands)
            {
                commands = _macroCommands.ToList();
                _macroCommands.Clear();
            }
            foreach (string command in commands.Where(c => c.StartsWith("$CR")))
            {
                UCQSO line = panelQSO?.GetLogEntryLine(command == "$CR2" ? 11 : RADIO1_ENTRY_LINE);
                if (line != null)
                    BeginInvoke(new Action(() => SaveQSO(line)));
            }
            if (_cwKeyer.MessageID == "F1" && repeatLoopToolStripMenuItem.Checked)
                _repeatTimer.Change((int)(_repeatTime * 1000), System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// The F-keys of the main window and its log: F1-F7, INS and PLUS send their message,
        /// with Shift they open its editor (CW) or record it (phone).
        /// </summary>
        internal bool MessageKeyDown(KeyEventArgs e)
        {
            if (ContestDataProvider == null || e.Control || e.Alt)
                return false;
            string msgId;
            switch (e.KeyCode)
            {
                case Keys.F1: case Keys.F2: case Keys.F3: case Keys.F4: case Keys.F5: case Keys.F6: case Keys.F7:
                    msgId = e.KeyCode.ToString();
                    break;
                case Keys.Insert:
                    msgId = "INS";
                    break;
                case Keys.Add:
                case Keys.Oemplus:
                    msgId = "PLUS";
                    break;
                default:
                    return false;
            }
            if (e.Shift)
            {
                if (disableShiftPlusMessageEditToolStripMenuItem.Checked)
                    return false;
                if (ContestDataProvider.TXMode == "CW")
                    EditCWMessage(e.KeyCode);
                else
                    EditSSBMessage(e.KeyCode);
            }
            else
            {
                EditLogMessageKey(msgId);
                SendMessage(msgId, false, null);
            }
            e.Handled = e.SuppressKeyPress = true;
            return true;
        }
        #endregion

        #region Options ▸ CW
        private void modifyStandardMessagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditCWMessage(Keys.F1);
        }

        private void modifyAdditionalMessagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string mode = ContestDataProvider?.TXMode ?? "CW";
            FrmOtherCWMsg f = new FrmOtherCWMsg(this, mode, _otherCWMessages, ContestDataProvider?.FocusedRadio ?? 1, ContestDataProvider != null && (mode == "CW" || ContestDataProvider.IsDigiMode(mode) && GetMMVARIForm(ContestDataProvider.FocusedRadio) != null), LogFileDirectory, _activeFileName ?? "DXLog");
            if (f.ShowDialog(this) == DialogResult.OK)
                for (int i = 0; i < 12; i++)
                    ConfigFile.Config.Save("OtherCWMessage" + (i + 1), _otherCWMessages[i]);
        }

        private void sidetoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            sidetoneToolStripMenuItem.Checked = !sidetoneToolStripMenuItem.Checked;
            _cwKeyer.Key.SoundOn = sidetoneToolStripMenuItem.Checked;
            ConfigFile.Config.Save("CWSidetone", sidetoneToolStripMenuItem.Checked);
        }

        private void enableDifferentR1R2SpeedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            enableDifferentR1R2SpeedToolStripMenuItem.Checked = !enableDifferentR1R2SpeedToolStripMenuItem.Checked;
            ConfigFile.Config.Save("CWDifferentR1R2Speed", enableDifferentR1R2SpeedToolStripMenuItem.Checked);
        }

        private void shortenedSpacesCTSpacesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            shortenedSpacesCTSpacesToolStripMenuItem.Checked = !shortenedSpacesCTSpacesToolStripMenuItem.Checked;
            _cwKeyer.Key.CTSpaces = shortenedSpacesCTSpacesToolStripMenuItem.Checked;
            ConfigFile.Config.Save("CWCTSpaces", shortenedSpacesCTSpacesToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Sets the CW speed of the focused radio (wpm), in the one-line message editor.
        /// </summary>
        private void cwSpeedToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            int radioNumber = ContestDataProvider?.FocusedRadio ?? 1;
            FrmCWMessage f = new FrmCWMessage("WPM", _cwKeyer.Keyer.CWSpeed(radioNumber).ToString());
            int speed;
            if (f.ShowDialog(this) != DialogResult.OK || !int.TryParse(f.MessageText.Trim(), out speed))
                return;
            speed = Math.Max(_cwKeyer.Key.CWMinimumSpeed, Math.Min(_cwKeyer.Key.CWMaximumSpeed, speed));
            foreach (int radio in enableDifferentR1R2SpeedToolStripMenuItem.Checked ? new[] { radioNumber } : new[] { 1, 2 })
            {
                _cwKeyer.Keyer.SetCWSpeed(radio, speed);
                ConfigFile.Config.Save("CWSpeed" + radio, speed);
            }
        }

        /// <summary>
        /// Changes the CW speed of a radio by one step; with one speed for both radios the other
        /// radio follows.
        /// </summary>
        private void ChangeCWSpeed(bool otherRadio, bool increase)
        {
            int radioNumber = ContestDataProvider?.FocusedRadio ?? 1;
            if (otherRadio)
                radioNumber = radioNumber == 1 ? 2 : 1;
            if (increase)
                _cwKeyer.IncreaseSpeed(radioNumber);
            else
                _cwKeyer.DecreaseSpeed(radioNumber);
            int speed = _cwKeyer.Keyer.CWSpeed(radioNumber);
            ConfigFile.Config.Save("CWSpeed" + radioNumber, speed);
            if (!enableDifferentR1R2SpeedToolStripMenuItem.Checked)
            {
                _cwKeyer.Keyer.SetCWSpeed(radioNumber == 1 ? 2 : 1, speed);
                ConfigFile.Config.Save("CWSpeed" + (radioNumber == 1 ? 2 : 1), speed);
            }
        }

        private void cwspeeddecreaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeCWSpeed(false, false);
        }

        private void cwspeeddecreaseOtherToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeCWSpeed(true, false);
        }

        private void cwspeedincreaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeCWSpeed(false, true);
        }

        private void cwspeedincreaseOtherToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeCWSpeed(true, true);
        }

        private void useOInsteadTForZeroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            useOInsteadTForZeroToolStripMenuItem.Checked = !useOInsteadTForZeroToolStripMenuItem.Checked;
            ConfigFile.Config.Save("CWUseOForZero", useOInsteadTForZeroToolStripMenuItem.Checked);
        }

        /// <summary>
        /// The serial-number abbreviation choices are exclusive: 0 none, 1 half, 2 abbreviated,
        /// 3 pro, 4 custom.
        /// </summary>
        private void SetAbbreviationItem(int choice)
        {
            ToolStripMenuItem[] items = { cwnotAbbreviatedToolStripMenuItem, cwhalfAbbreviatedToolStripMenuItem, cwabbreviatedToolStripMenuItem, cwproabbreviatedToolStripMenuItem, cwCustomabbreviatedToolStripMenuItem };
            for (int i = 0; i < items.Length; i++)
                items[i].Checked = i == choice;
            ConfigFile.Config.Save("CWAbbreviation", choice);
        }

        private void cwnotAbbreviatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAbbreviationItem(0);
        }

        private void cwhalfAbbreviatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAbbreviationItem(1);
        }

        private void cwabbreviatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAbbreviationItem(2);
        }

        private void cwproabbreviatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAbbreviationItem(3);
        }

        private void cwCustomabbreviatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAbbreviationItem(4);
        }

        /// <summary>
        /// The custom abbreviation pairs, edited in the one-line message editor as
        /// "0=T;9=N": each text left of = is replaced by the one right of it, in that order.
        /// </summary>
        private void setCustomAbbreviationTableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmCWMessage f = new FrmCWMessage("ABBR", string.Join(";", customAbbreviationTable.Select(p => p.Key + "=" + p.Value)));
            if (f.ShowDialog(this) != DialogResult.OK)
                return;
            customAbbreviationTable.Clear();
            foreach (string pair in f.MessageText.Split(';').Where(p => p.IndexOf('=') > 0))
                customAbbreviationTable[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
            ConfigFile.Config.Save("CWCustomAbbreviations", string.Join(";", customAbbreviationTable.Select(p => p.Key + "=" + p.Value)));
        }

        private void cwleadingZerosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cwleadingZerosToolStripMenuItem.Checked = !cwleadingZerosToolStripMenuItem.Checked;
            ConfigFile.Config.Save("CWLeadingZeros", cwleadingZerosToolStripMenuItem.Checked);
        }

        private void roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem.Checked = !roundFreqToNearestKHzWhenSendingFromMacroToolStripMenuItem.Checked;
        }

        private void workDupesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            workDupesToolStripMenuItem.Checked = !workDupesToolStripMenuItem.Checked;
        }

        private void remapKeysInKeyboardModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            remapKeysInKeyboardModeToolStripMenuItem.Checked = !remapKeysInKeyboardModeToolStripMenuItem.Checked;
        }

        private void remapKeysInQTCSendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            remapKeysInQTCSendToolStripMenuItem.Checked = !remapKeysInQTCSendToolStripMenuItem.Checked;
        }

        private void remapKeysInQTCReceiveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            remapKeysInQTCReceiveToolStripMenuItem.Checked = !remapKeysInQTCReceiveToolStripMenuItem.Checked;
        }

        private void autoSendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            autoSendingToolStripMenuItem.Checked = !autoSendingToolStripMenuItem.Checked;
        }

        private void enableSmartCorrectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            enableSmartCorrectionToolStripMenuItem.Checked = !enableSmartCorrectionToolStripMenuItem.Checked;
        }

        private void copyHourInReceivedQTCsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            copyHourInReceivedQTCsToolStripMenuItem.Checked = !copyHourInReceivedQTCsToolStripMenuItem.Checked;
        }

        private void QTCFontSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in QTCFontSizeToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>())
                item.Checked = item == sender;
            ConfigFile.Config.Save("QTCFontSize", int.Parse(((ToolStripMenuItem)sender).Name.Substring(11, 2)));
        }
        #endregion

        #region Tools: repeat loop, quick QSL, message editors
        /// <summary>
        /// The repeat loop: after the interval asked for, F1 is sent again each time it ends,
        /// while no callsign has been typed.
        /// </summary>
        private void repeatLoopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!repeatLoopToolStripMenuItem.Checked)
            {
                FrmRepeatTimer f = new FrmRepeatTimer(this, _repeatTime);
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;
                _repeatTime = f.RepeatTimeValue;
                ConfigFile.Config.Save("RepeatTime", _repeatTime);
            }
            repeatLoopToolStripMenuItem.Checked = !repeatLoopToolStripMenuItem.Checked;
            if (repeatLoopToolStripMenuItem.Checked)
                acqNeeded.Set();
            else
                _repeatTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        private void intelligentQuickQSLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmQuickQSL f = new FrmQuickQSL(_quickQSL);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                _quickQSL = f.QuickConfig;
                SaveXmlSetting("QuickQSL", _quickQSL);
            }
        }

        private void enableSO2RScenarioOnTheFlyEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            enableSO2RScenarioOnTheFlyEditorToolStripMenuItem.Checked = !enableSO2RScenarioOnTheFlyEditorToolStripMenuItem.Checked;
        }

        private void onTheFlyEditorFocusOnScenarioLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            onTheFlyEditorFocusOnScenarioLineToolStripMenuItem.Checked = !onTheFlyEditorFocusOnScenarioLineToolStripMenuItem.Checked;
        }
        #endregion

        #region QTC traffic
        private readonly Dictionary<string, List<QTCTmpData>> _tmpQTC = new Dictionary<string, List<QTCTmpData>>();

        /// <summary>
        /// The station QTCs go to or come from: the one on the entry line, else the last logged
        /// one; none when the contest has no QTCs.
        /// </summary>
        private DXQSO QTCStation()
        {
            if (ContestDataProvider == null || !ContestDataProvider.activeContest.cdata.qtc_enabled)
                return null;
            DXQSO qso = CurrentEntryLine?.ActualQSO;
            if (qso == null || qso.Callsign == string.Empty)
                qso = ContestDataProvider.QSOList.LastOrDefault();
            return qso;
        }

        private int LastQTCID()
        {
            ContestDefinition cdef = ContestDataProvider.activeContest;
            return cdef.QTCSentList.Values.Concat(cdef.QTCRecvList.Values).SelectMany(q => q.QTCList).Select(d => d.IDQTC).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// The QTC font size chosen in Options ▸ CW ▸ QTC font size (QTCFontSizeNN items).
        /// </summary>
        private int QTCFontSize()
        {
            return ConfigFile.Config.Read("QTCFontSize", 10);
        }

        /// <summary>
        /// The QTCs of a station as the windows edit them: a copy, so that a cancelled window
        /// leaves the log's list as it was.
        /// </summary>
        private static QTC CopyQTC(Dictionary<string, QTC> list, string callsign)
        {
            QTC qtc = new QTC { Callsign = callsign };
            if (list.ContainsKey(callsign))
                qtc.QTCList.AddRange(list[callsign].QTCList);
            return qtc;
        }

        /// <summary>
        /// The QTCs of a station with the next group to send added: logged QSOs not yet sent in
        /// any QTC and not made with that station, up to ten QTCs per station in all. All lines
        /// of the group carry the group's serial number (one more than the last group sent) and
        /// its size, "GR/NR".
        /// </summary>
        internal QTC BuildQTCGroup(string callsign)
        {
            ContestDefinition cdef = ContestDataProvider.activeContest;
            QTC qtc = CopyQTC(cdef.QTCSentList, callsign);
            List<QTCData> sent = cdef.QTCSentList.Values.SelectMany(q => q.QTCList).ToList();
            HashSet<string> sentQSOs = new HashSet<string>(sent.Select(d => d.QTCCallsign + "|" + d.QTCTime + "|" + d.QTCBand));
            List<QTCData> group = ContestDataProvider.QSOList
                .Where(q => q.Callsign != callsign && q.Rcvd.Length > 4)
                .Select(q => new QTCData(q))
                .Where(d => !sentQSOs.Contains(d.QTCCallsign + "|" + d.QTCTime + "|" + d.QTCBand))
                .Take(10 - qtc.QTCList.Count).ToList();
            int groupNumber = sent.Select(d => d.Group).DefaultIfEmpty(0).Max() + 1;
            int id = LastQTCID();
            foreach (QTCData d in group)
            {
                d.IDQTC = ++id;
                d.Group = groupNumber;
                d.Number = group.Count;
                d.Callsign = callsign;
                d.Band = ContestDataProvider.FocusedRadioBand;
                d.Freq = ContestDataProvider.FocusedRadioFreq;
                d.Mode = ContestDataProvider.FocusedRadioMode;
                d.Time = DateTime.UtcNow;
            }
            qtc.QTCList.AddRange(group);
            return qtc;
        }

        /// <summary>
        /// Keeps a station's QTCs in the log's list and writes them to the log file.
        /// </summary>
        private void SaveQTCs(Dictionary<string, QTC> list, QTC qtc, bool isSent)
        {
            foreach (QTCData d in qtc.QTCList)
            {
                d.IsSentQTC = isSent;
                d.Callsign = qtc.Callsign;
                _dalMain.WriteQTC(d.ConvertToDALSQL());
                SendQTC(d);
            }
            list[qtc.Callsign] = qtc;
        }

        /// <summary>
        /// Reads the QTCs saved with the log into the sent and received lists.
        /// </summary>
        private void LoadQTCs()
        {
            ContestDefinition cdef = ContestDataProvider.activeContest;
            cdef.QTCSentList.Clear();
            cdef.QTCRecvList.Clear();
            foreach (DALSQLQTC dal in _dalMain.ReadAllQTC().OrderBy(q => q.IDQTC))
            {
                QTCData d = new QTCData();
                d.CreateFromDAL(dal);
                Dictionary<string, QTC> list = d.IsSentQTC ? cdef.QTCSentList : cdef.QTCRecvList;
                if (!list.ContainsKey(d.Callsign))
                    list[d.Callsign] = new QTC { Callsign = d.Callsign };
                list[d.Callsign].QTCList.Add(d);
            }
        }

        private void receiveQTCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DXQSO qso = QTCStation();
            if (qso == null)
                return;
            Dictionary<string, QTC> list = ContestDataProvider.activeContest.QTCRecvList;
            QTC qtc = CopyQTC(list, qso.Callsign);
            List<QTCTmpData> tmp;
            _tmpQTC.TryGetValue(qso.Callsign, out tmp);
            FrmQTCReceive f = new FrmQTCReceive(qtc, tmp, qso, LastQTCID(), this, ContestDataProvider, remapKeysInQTCReceiveToolStripMenuItem.Checked, remapKeysInKeyboardModeToolStripMenuItem.Checked,
                copyHourInReceivedQTCsToolStripMenuItem.Checked, 10 - qtc.QTCList.Count, QTCFontSize());
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                SaveQTCs(list, f.editQTC, false);
                _tmpQTC.Remove(qso.Callsign);
            }
            else if (f.tmpQTC != null)
                _tmpQTC[qso.Callsign] = f.tmpQTC;
        }

        private void sendQTCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DXQSO qso = QTCStation();
            if (qso == null)
                return;
            QTC qtc = BuildQTCGroup(qso.Callsign);
            int lastID = Math.Max(LastQTCID(), qtc.QTCList.Select(d => d.IDQTC).DefaultIfEmpty(0).Max());
            FrmQTCSend f = new FrmQTCSend(qtc, qso, lastID, this, ContestDataProvider, remapKeysInQTCSendToolStripMenuItem.Checked, remapKeysInKeyboardModeToolStripMenuItem.Checked, false, QTCFontSize());
            if (f.ShowDialog(this) == DialogResult.OK)
                SaveQTCs(ContestDataProvider.activeContest.QTCSentList, f.editQTC, true);
        }
        #endregion

        #region Simulators
        private void enableMorseRunnerSimulationToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The contest super simulator: while it is on, messages go to it instead of the keyer.
        /// Both radios get a simulator with the log's callsign, the CW speed and the frequency.
        /// </summary>
        private void enableContestSuperSimulatorTooStripMenuItem_Click(object sender, EventArgs e)
        {
            enableContestSuperSimulatorToolStripMenuItem.Checked = !enableContestSuperSimulatorToolStripMenuItem.Checked && ContestDataProvider != null;
            for (int i = 0; i < 2; i++)
            {
                simulator[i]?.StopContest();
                simulator[i] = null;
            }
            if (enableContestSuperSimulatorToolStripMenuItem.Checked)
            {
                for (int i = 0; i < 2; i++)
                {
                    SuperSimulator sim = new SuperSimulator(i + 1, Handle);
                    if (!sim.InitializeConnection())
                    {
                        enableContestSuperSimulatorToolStripMenuItem.Checked = false;
                        break;
                    }
                    sim.SetMyCallsign(ContestDataProvider.dalHeader.Callsign);
                    sim.SetCWSpeed(_defaultCWSpeed[i].ToString());
                    sim.SetFrequency((double)GetFrequency(i + 1));
                    simulator[i] = sim;
                }
                string contest = ContestDataProvider.dalHeader.ContestName;
                if (simulator[0] != null && contest.Contains("WPX"))
                    simulator[0].StartCQWPX();
                else if (simulator[0] != null && contest.Contains("SS"))
                    simulator[0].StartARRLSS();
                else if (simulator[0] != null && contest.Contains("IARU"))
                    simulator[0].StartIARUHF();
                else
                    simulator[0]?.StartCQWW();
            }
            SimulatorActive = enableContestSuperSimulatorToolStripMenuItem.Checked;
        }
        #endregion
    }
}
