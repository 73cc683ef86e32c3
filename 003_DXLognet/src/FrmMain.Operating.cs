using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using DralaZa;
using DXLComm;

namespace DXLog.net
{
    /// <summary>
    /// Operating and Commands menus and the toolbar's band, radio, split and grab-focus buttons:
    /// the radios and their bands and modes, the operating technique (SO1R/SO2R/SO2V), what the
    /// operator listens to, SO2R scenarios, the band map actions and the antennas.
    /// </summary>
    public partial class FrmMain : Form
    {
        #region Operating settings

        private static readonly string[] OperatingOptions = { "periodAutoswitch", "bandmapAddWithSPACEBAR", "qSYOppositeRadioInstead2ndVFO", "SubRxAlwaysOn", "cAPSLockBindsToSecondaryRadio", "shiftBindsToOppositeRadio", "treatR2AsRunInMultiSingle" };

        private ToolStripMenuItem OperatingOption(string name)
        {
            return (ToolStripMenuItem)GetType().GetField(name == "SubRxAlwaysOn" ? name : name + "ToolStripMenuItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(this);
        }

        /// <summary>
        /// Puts the opened log on the technique, listen mode, station type, SO2R scenario and
        /// partner window options the settings keep, and lets the radios' polling show what they
        /// report on the entry lines.
        /// </summary>
        private void ApplyOperatingSettings()
        {
            ContestData cdata = ContestDataProvider;
            cdata.Partner_RealTime = ConfigFile.Config.Read("Partner_RealTime", cdata.Partner_RealTime);
            cdata.Partner_AlwaysSendData = ConfigFile.Config.Read("Partner_AlwaysSendData", cdata.Partner_AlwaysSendData);
            cdata.Partner_NoBandModeFiltering = ConfigFile.Config.Read("Partner_NoBandModeFiltering", cdata.Partner_NoBandModeFiltering);
            cdata.Partner_GrabDeletesOnPartner = ConfigFile.Config.Read("Partner_GrabDeletesOnPartner", cdata.Partner_GrabDeletesOnPartner);
            cdata.Partner_SupportSendTo = ConfigFile.Config.Read("Partner_SupportSendTo", cdata.Partner_SupportSendTo);
            cdata.Partner_RunnerDisplay = ConfigFile.Config.Read("Partner_RunnerDisplay", cdata.Partner_RunnerDisplay);
            foreach (string option in OperatingOptions)
                OperatingOption(option).Checked = ConfigFile.Config.Read("Operating_" + option, OperatingOption(option).Checked);
            ContestData.Technique technique;
            if (Enum.TryParse(ConfigFile.Config.Read("OPTechnique", "SO1R"), out technique))
                ContestDataProvider.OPTechnique = technique;
            ShowTechnique();
            ContestDataProvider.activeContest.cdata.double_qso_minute_difference = ConfigFile.Config.Read("DoubleQSOTimeDifference_" + ContestDataProvider.activeContest.cdata.ContestName, ContestDataProvider.activeContest.cdata.double_qso_minute_difference);
            ContestDataProvider.StationType = ConfigFile.Config.Read("StationType", "R");
            ShowStationType();
            LoadSO2Scenarios();
            SelectScenario(ConfigFile.Config.Read("SO2RScenario", 0));
            COMMain.ListenMode listen;
            // Nothing goes to the SO2R box until a listen mode was chosen.
            string listenMode = ConfigFile.Config.Read("ListenMode", string.Empty);
            if (listenMode == string.Empty)
                listenRadio1.Checked = true;
            else if (listenMode == "Focused")
                ListenFocusedRadio_Click(ListenFocusedRadio, EventArgs.Empty);
            else if (Enum.TryParse(listenMode, out listen))
                SetListenMode(listen);
            // The opened log's entry lines show what the radios report now, not what the last
            // log showed.
            Array.Clear(_shownRadioFreq, 0, 2);
            _shownRadioMode[0] = _shownRadioMode[1] = string.Empty;
            BeforeRadioPolling = RadioPolled;
            LoadAntennaServer();
        }

        private void SaveOperatingOption(object sender, EventArgs e)
        {
            foreach (string option in OperatingOptions)
                if (OperatingOption(option) == sender)
                    ConfigFile.Config.Save("Operating_" + option, OperatingOption(option).Checked);
        }

        private void ToggleOperatingOption(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            item.Checked = !item.Checked;
            SaveOperatingOption(sender, e);
        }

        private void periodAutoswitchToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOperatingOption(sender, e);
        private void bandmapAddWithSPACEBARToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOperatingOption(sender, e);
        private void qSYOppositeRadioInstead2ndVFOToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOperatingOption(sender, e);
        private void cAPSLockBindsToSecondaryRadioToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOperatingOption(sender, e);
        private void shiftBindsToOppositeRadioToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOperatingOption(sender, e);
        private void treatR2AsRunInMultiSingleToolStripMenuItem_Click(object sender, EventArgs e) => ToggleOperatingOption(sender, e);

        /// <summary>
        /// The sub receiver of the SO2V radio stays on whichever VFO is focused.
        /// </summary>
        private void subRxAlwaysOn_Click(object sender, EventArgs e)
        {
            ToggleOperatingOption(sender, e);
            if (ContestDataProvider != null && ContestDataProvider.OPTechnique == ContestData.Technique.SO2V)
            {
                SetCATSubreceiver(1, SubRxAlwaysOn.Checked);
                ShowSO2VaudioStatus(ContestDataProvider.FocusedRadio, SubRxAlwaysOn.Checked);
            }
        }
        #endregion

        #region Radios: what the radio reports shows on the entry line

        private readonly double[] _shownRadioFreq = new double[2];
        private readonly string[] _shownRadioMode = { string.Empty, string.Empty };

        /// <summary>
        /// Each pass of a radio's polling thread: the radio's frequency and mode go to the entry
        /// line of its radio (in SO2V, VFO B of radio 1 is radio 2).
        /// </summary>
        private void RadioPolled(int radioNumber)
        {
            if (ContestDataProvider != null && panelQSO != null && IsHandleCreated)
                BeginInvoke(new Action<int>(ShowRadioInfo), radioNumber);
        }

        /// <summary>
        /// Shows a radio's frequency, band and mode on its entry line when the radio reports a
        /// change; changes the program made itself stay until the radio reports something new.
        /// A new frequency goes to the other stations (a new band or mode through its event).
        /// </summary>
        internal void ShowRadioInfo(int radioNumber)
        {
            ContestData cdata = ContestDataProvider;
            if (cdata == null || panelQSO == null)
                return;
            bool so2v = cdata.OPTechnique == ContestData.Technique.SO2V;
            if (COMMainProvider.RadioObject(so2v ? 1 : radioNumber) == null)
                return;
            double freq;
            string catMode;
            if (so2v)
            {
                freq = radioNumber == 1 ? cdata.Radio1_FreqA : cdata.Radio1_FreqB;
                catMode = radioNumber == 1 ? cdata.Radio1_ModeA : cdata.Radio1_ModeB;
            }
            else
            {
                freq = cdata.GetFrequencyFromRadio(radioNumber);
                bool vfoB = (radioNumber == 2 ? cdata.Radio2_ActiveVFO : cdata.Radio1_ActiveVFO) == "B";
                catMode = radioNumber == 2 ? (vfoB ? cdata.Radio2_ModeB : cdata.Radio2_ModeA) : (vfoB ? cdata.Radio1_ModeB : cdata.Radio1_ModeA);
            }
            DXQSO qso = panelQSO.GetLogEntryLine(radioNumber + 9)?.ActualQSO;
            if (qso == null || freq == 0)
                return;
            if (_shownRadioFreq[radioNumber - 1] != freq)
            {
                _shownRadioFreq[radioNumber - 1] = freq;
                qso.Frequency_kHz = (decimal)freq;
                string band = cdata.activeContest.GetBandFromFreq((decimal)freq);
                if (band != "??" && band != qso.Band)
                {
                    qso.Band = band;
                    if (radioNumber == 2)
                        cdata.ActiveR2Band = band;
                    else
                        cdata.ActiveR1Band = band;
                }
                else
                    SendStatusInfo();
            }
            if (!string.IsNullOrEmpty(catMode) && _shownRadioMode[radioNumber - 1] != catMode)
            {
                _shownRadioMode[radioNumber - 1] = catMode;
                string mode = ContestMode(cdata.activeContest.cdata.Modes, catMode);
                if (mode != null && mode != qso.Mode)
                {
                    qso.Mode = mode;
                    if (radioNumber == 2)
                        cdata.ActiveR2Mode = mode;
                    else
                        cdata.ActiveR1Mode = mode;
                }
            }
        }

        /// <summary>
        /// The contest's mode for a radio's mode: LSB, USB, AM and FM are SSB, CWR is CW, RTTYR
        /// is RTTY, unless the contest has the radio's mode itself; null when the contest has
        /// neither.
        /// </summary>
        internal static string ContestMode(string[] modes, string catMode)
        {
            if (modes.Contains(catMode))
                return catMode;
            string mode = catMode == "LSB" || catMode == "USB" || catMode == "AM" || catMode == "FM" ? "SSB" : catMode.StartsWith("CW") ? "CW" : catMode.StartsWith("RTTY") ? "RTTY" : catMode;
            return modes.Contains(mode) ? mode : null;
        }

        /// <summary>
        /// A number typed into the callsign field instead of a call (kHz, e.g. 14025 or 7012.5)
        /// tunes the focused radio there; true when it was one.
        /// </summary>
        private bool QSYFromCallsign(UCQSO line)
        {
            decimal freq;
            string text = line.ActualQSO.Callsign;
            if (text == string.Empty || !text.All(c => char.IsDigit(c) || c == '.') || !decimal.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out freq))
                return false;
            line.ActualQSO.Callsign = string.Empty;
            if (ContestDataProvider.activeContest.GetBandFromFreq(freq) != "??")
                SetFrequency(freq, line.RadioNumber, line.RadioVFO);
            return true;
        }
        #endregion

        #region Band, mode and period up and down

        /// <summary>
        /// Steps the focused entry line's band ("+" up, "-" down) and tunes its radio to the
        /// new band.
        /// </summary>
        private void ChangeBand(string direction)
        {
            UCQSO line = CurrentEntryLine;
            if (line == null)
                return;
            line.line_command(direction == "+" ? "BAND_UP" : "BAND_DOWN", null);
            SetFrequency(ContestDataProvider.activeContest.GetFreqFromBand(line.ActualQSO.Band), line.RadioNumber, "A");
            ReturnFocus();
        }

        /// <summary>
        /// Steps the focused entry line's mode and sets its radio to the new mode.
        /// </summary>
        private void ChangeMode(string direction)
        {
            UCQSO line = CurrentEntryLine;
            if (line == null)
                return;
            line.line_command(direction == "+" ? "MODE_UP" : "MODE_DOWN", null);
            string mode = line.ActualQSO.Mode;
            if (COMMainProvider.RadioObject(ContestDataProvider.OPTechnique == ContestData.Technique.SO2V ? 1 : line.RadioNumber) != null)
                SetCATMode(line.RadioNumber, "A", mode, ContestDataProvider.IsDigiMode(mode), true);
            ReturnFocus();
        }

        private void ChangePeriod(string direction)
        {
            CurrentEntryLine?.line_command(direction == "+" ? "PERIOD_UP" : "PERIOD_DOWN", null);
            handle_PeriodChanged();
            ReturnFocus();
        }

        private void bandupToolStripMenuItem_Click(object sender, EventArgs e) => ChangeBand("+");
        private void banddownToolStripMenuItem_Click(object sender, EventArgs e) => ChangeBand("-");
        private void tsbBandUp_Click(object sender, EventArgs e) => ChangeBand("+");
        private void tsbBandDown_Click(object sender, EventArgs e) => ChangeBand("-");
        private void modeupToolStripMenuItem_Click(object sender, EventArgs e) => ChangeMode("+");
        private void modedownToolStripMenuItem_Click(object sender, EventArgs e) => ChangeMode("-");
        private void periodupToolStripMenuItem_Click(object sender, EventArgs e) => ChangePeriod("+");
        private void perioddownToolStripMenuItem_Click(object sender, EventArgs e) => ChangePeriod("-");

        /// <summary>
        /// VFO B of the focused radio takes the frequency of VFO A.
        /// </summary>
        private void equalizeVFOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int radio = ContestDataProvider.FocusedRadio;
            if (ContestDataProvider.OPTechnique == ContestData.Technique.SO2V)
                SetFrequency((decimal)(radio == 1 ? ContestDataProvider.Radio1_FreqA : ContestDataProvider.Radio1_FreqB), radio == 1 ? 2 : 1, "A");
            else
                SetCATFrequency(radio, "B", radio == 1 ? ContestDataProvider.Radio1_FreqA : ContestDataProvider.Radio2_FreqA);
        }
        #endregion

        #region Technique, focus and listening

        private void SetTechnique(ContestData.Technique technique)
        {
            if (ContestDataProvider == null)
                return;
            bool rebuild = (ContestDataProvider.OPTechnique == ContestData.Technique.SO1R) != (technique == ContestData.Technique.SO1R);
            ContestDataProvider.OPTechnique = technique;
            ConfigFile.Config.Save("OPTechnique", technique.ToString());
            if (technique == ContestData.Technique.SO1R)
                ContestDataProvider.FocusedRadio = ContestDataProvider.TXOnRadio = 1;
            ShowTechnique();
            // Radio 2's entry line is there only when two radios are worked.
            if (rebuild && panelQSO != null)
            {
                panelQSO.Close();
                panelQSO = new FrmLog(this, ContestDataProvider);
                panelQSO.MdiParent = this;
                ApplyLogColors();
                panelQSO.Show();
                panelQSO.InitializeLines();
                ApplyLogOptions();
            }
            if (_activeForms.ContainsKey("FrmOpInfo"))
                ((FrmOpInfo)_activeForms["FrmOpInfo"]).InitializeLayout();
        }

        private void ShowTechnique()
        {
            ContestData.Technique technique = ContestDataProvider.OPTechnique;
            techSO1RToolStripMenuItem.Checked = technique == ContestData.Technique.SO1R;
            techSO2RToolStripMenuItem.Checked = technique == ContestData.Technique.SO2R;
            techSO2RAToolStripMenuItem.Checked = technique == ContestData.Technique.SO2R_ADV;
            techSO2VToolStripMenuItem.Checked = technique == ContestData.Technique.SO2V;
            tsbRadio2.Enabled = technique != ContestData.Technique.SO1R;
        }

        private void techSO1RToolStripMenuItem_Click(object sender, EventArgs e) => SetTechnique(ContestData.Technique.SO1R);
        private void techSO2RToolStripMenuItem_Click(object sender, EventArgs e) => SetTechnique(ContestData.Technique.SO2R);
        private void techSO2RAToolStripMenuItem_Click(object sender, EventArgs e) => SetTechnique(ContestData.Technique.SO2R_ADV);
        private void techSO2VToolStripMenuItem_Click(object sender, EventArgs e) => SetTechnique(ContestData.Technique.SO2V);

        /// <summary>
        /// Gives the keyboard (and the transmitter) to a radio's entry line; in SO2V the radio's
        /// VFO becomes the one that transmits.
        /// </summary>
        internal void FocusRadio(int radioNumber)
        {
            if (ContestDataProvider == null || (radioNumber == 2 && ContestDataProvider.OPTechnique == ContestData.Technique.SO1R))
                return;
            ContestDataProvider.FocusedRadio = ContestDataProvider.TXOnRadio = radioNumber;
            COMMainProvider.SetActiveRadio(radioNumber);
            if (ContestDataProvider.OPTechnique == ContestData.Technique.SO2V)
                SetCATActiveVFO(1, radioNumber == 1 ? "A" : "B");
            if (ListenFocusedRadio.Checked)
                SetListenMode(radioNumber == 1 ? COMMain.ListenMode.OnlyRadio1 : COMMain.ListenMode.OnlyRadio2);
            ReturnFocus();
        }

        private void tsbRadio1_Click(object sender, EventArgs e) => FocusRadio(1);
        private void tsbRadio2_Click(object sender, EventArgs e) => FocusRadio(2);
        private void tsbSplit_Click(object sender, EventArgs e) => SplitMode();

        /// <summary>
        /// What the operator hears: the SO2R box (through COMMain), in SO2V the sub receiver of
        /// the radio, and the menu, the info window and the entry lines' colours show it.
        /// </summary>
        private void SetListenMode(COMMain.ListenMode listen)
        {
            COMMainProvider.SetListenMode(listen);
            ConfigFile.Config.Save("ListenMode", ListenFocusedRadio.Checked ? "Focused" : listen.ToString());
            bool both = listen == COMMain.ListenMode.Stereo || listen == COMMain.ListenMode.Both;
            listenRadio1.Checked = !ListenFocusedRadio.Checked && listen == COMMain.ListenMode.OnlyRadio1;
            listenRadio2.Checked = !ListenFocusedRadio.Checked && listen == COMMain.ListenMode.OnlyRadio2;
            listenBothRadio.Checked = !ListenFocusedRadio.Checked && both;
            if (ContestDataProvider == null)
                return;
            if (ContestDataProvider.OPTechnique == ContestData.Technique.SO2V)
                SetCATSubreceiver(1, both || SubRxAlwaysOn.Checked);
            if (_activeForms.ContainsKey("FrmOpInfo"))
                ((FrmOpInfo)_activeForms["FrmOpInfo"]).ShowListenMode(listen);
            if (panelQSO != null && ContestDataProvider.OPTechnique != ContestData.Technique.SO1R)
            {
                panelQSO.SetRXColorStatus(1, both || listen == COMMain.ListenMode.OnlyRadio1);
                panelQSO.SetRXColorStatus(2, both || listen == COMMain.ListenMode.OnlyRadio2);
            }
        }

        internal void listenRadio1_Click(object sender, EventArgs e)
        {
            ListenFocusedRadio.Checked = false;
            SetListenMode(COMMain.ListenMode.OnlyRadio1);
        }

        internal void listenRadio2_Click(object sender, EventArgs e)
        {
            ListenFocusedRadio.Checked = false;
            SetListenMode(COMMain.ListenMode.OnlyRadio2);
        }

        internal void listenBothRadio_Click(object sender, EventArgs e)
        {
            ListenFocusedRadio.Checked = false;
            SetListenMode(COMMain.ListenMode.Stereo);
        }

        internal void ListenFocusedRadio_Click(object sender, EventArgs e)
        {
            ListenFocusedRadio.Checked = true;
            SetListenMode(ContestDataProvider == null || ContestDataProvider.FocusedRadio == 1 ? COMMain.ListenMode.OnlyRadio1 : COMMain.ListenMode.OnlyRadio2);
        }

        /// <summary>
        /// Grab focus: the toolbar button turns the option on and off.
        /// </summary>
        private void tsbGrabFocus_Click(object sender, EventArgs e)
        {
            enableGrabFocusToolStripMenuItem.PerformClick();
            tsbGrabFocus.Checked = enableGrabFocusToolStripMenuItem.Checked;
        }
        #endregion

        #region SO2R scenarios

        private string SO2RScenariosFile => Path.Combine(_appDataPath, "SO2RScenarios.xml");

        /// <summary>
        /// The eight SO2R scenarios are kept in the settings folder.
        /// </summary>
        internal void SaveSO2Scenarios()
        {
            using (StreamWriter w = new StreamWriter(SO2RScenariosFile, false, Encoding.UTF8))
                new XmlSerializer(typeof(SO2RScenario[])).Serialize(w, so2rScenarios);
        }

        internal void LoadSO2Scenarios()
        {
            if (!File.Exists(SO2RScenariosFile))
                return;
            try
            {
                using (StreamReader r = new StreamReader(SO2RScenariosFile, Encoding.UTF8))
                {
                    SO2RScenario[] loaded = (SO2RScenario[])new XmlSerializer(typeof(SO2RScenario[])).Deserialize(r);
                    for (int i = 0; i < Math.Min(loaded.Length, so2rScenarios.Length); i++)
                        so2rScenarios[i] = loaded[i] ?? new SO2RScenario();
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ErrorLog.Error("SO2R scenarios not read", ex);
            }
        }

        private ToolStripMenuItem[] ScenarioItems => new[] { scenario1ToolStripMenuItem, scenario2ToolStripMenuItem, scenario3ToolStripMenuItem, scenario4ToolStripMenuItem, scenario5ToolStripMenuItem, scenario6ToolStripMenuItem, scenario7ToolStripMenuItem, scenario8ToolStripMenuItem };

        private void SelectScenario(int index)
        {
            if (index < 0 || index >= so2rScenarios.Length)
                return;
            activeSO2RScenario = index;
            ConfigFile.Config.Save("SO2RScenario", index);
            for (int i = 0; i < ScenarioItems.Length; i++)
                ScenarioItems[i].Checked = i == index;
            if (_activeForms.ContainsKey("FrmOpInfo"))
                ((FrmOpInfo)_activeForms["FrmOpInfo"]).ShowScenarioName(ScenarioItems[index].Text);
        }

        private void scenario1ToolStripMenuItem_Click(object sender, EventArgs e) => SelectScenario(0);
        private void scenario2ToolStripMenuItem_Click(object sender, EventArgs e) => SelectScenario(1);
        private void scenario3ToolStripMenuItem_Click(object sender, EventArgs e) => SelectScenario(2);
        private void scenario4ToolStripMenuItem_Click(object sender, EventArgs e) => SelectScenario(3);
        private void scenario5ToolStripMenuItem_Click(object sender, EventArgs e) => SelectScenario(4);
        private void scenario6ToolStripMenuItem_Click(object sender, EventArgs e) => SelectScenario(5);
        private void scenario7ToolStripMenuItem_Click(object sender, EventArgs e) => SelectScenario(6);
        private void scenario8ToolStripMenuItem_Click(object sender, EventArgs e) => SelectScenario(7);

        /// <summary>
        /// Edits the active scenario's primary and secondary message of each key, one row per key.
        /// </summary>
        private void editSO2RScenariosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SO2RScenario scenario = so2rScenarios[activeSO2RScenario];
            string[] keys = { "F1", "F2", "F3", "F4", "F5", "F6", "F7", "FINSERT", "FPLUS" };
            using (Form f = new Form { Text = ScenarioItems[activeSO2RScenario].Text, Size = new System.Drawing.Size(640, 330), StartPosition = FormStartPosition.CenterParent })
            {
                DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersWidth = 80, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
                grid.Columns.Add("P", "Primary");
                grid.Columns.Add("S", "Secondary");
                foreach (string key in keys)
                    grid.Rows[grid.Rows.Add(typeof(SO2RScenario).GetField("P_" + key).GetValue(scenario), typeof(SO2RScenario).GetField("S_" + key).GetValue(scenario))].HeaderCell.Value = key;
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                f.Controls.Add(grid);
                f.Controls.Add(ok);
                f.AcceptButton = ok;
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;
                grid.EndEdit();
                for (int i = 0; i < keys.Length; i++)
                {
                    typeof(SO2RScenario).GetField("P_" + keys[i]).SetValue(scenario, grid.Rows[i].Cells[0].Value?.ToString() ?? string.Empty);
                    typeof(SO2RScenario).GetField("S_" + keys[i]).SetValue(scenario, grid.Rows[i].Cells[1].Value?.ToString() ?? string.Empty);
                }
            }
            SaveSO2Scenarios();
        }
        #endregion

        #region Station type

        private ToolStripMenuItem[] StationTypeItems => new[] { stationTypeR, stationTypeM, stationTypeR1, stationTypeR2, stationTypeS };

        private void SetStationType(string stationType)
        {
            ContestDataProvider.StationType = stationType;
            ConfigFile.Config.Save("StationType", stationType);
            ShowStationType();
            SendStatusInfo();
            foreach (int lineNumber in new[] { RADIO1_ENTRY_LINE, 11 })
            {
                UCQSO line = panelQSO?.GetLogEntryLine(lineNumber);
                if (line?.ActualQSO != null)
                    line.ActualQSO.Stn = stationType;
            }
        }

        private void ShowStationType()
        {
            foreach (ToolStripMenuItem item in StationTypeItems)
                item.Checked = item.Name.Substring("stationType".Length) == ContestDataProvider.StationType;
        }

        private void stationType_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider != null)
                SetStationType(((ToolStripMenuItem)sender).Name.Substring("stationType".Length));
        }

        /// <summary>
        /// Run and multiplier station swap: R and M, R1 and R2.
        /// </summary>
        private void changeStationTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            switch (ContestDataProvider.StationType)
            {
                case "R": SetStationType("M"); break;
                case "M": SetStationType("R"); break;
                case "R1": SetStationType("R2"); break;
                case "R2": SetStationType("R1"); break;
            }
        }
        #endregion

        #region CW keyboard, carrier, split, pass frequency

        private void cwKeyboardModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            new FrmCWKeyboard(this, ContestDataProvider.IsDigiMode(ContestDataProvider.TXMode) ? ContestDataProvider.TXMode : "CW", ContestDataProvider.TXOnRadio, false).Show(this);
        }

        private void tsbCWKeyboard_Click(object sender, EventArgs e) => cwKeyboardModeToolStripMenuItem_Click(sender, e);

        private bool _carrierOn = false;
        private int _carrierRadio;

        /// <summary>
        /// Key down on the transmitting radio until the next click (or Esc).
        /// </summary>
        private void carrierToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            // the carrier releases the radio it keyed, wherever the focus has gone since
            int radio = _carrierOn ? _carrierRadio : (_carrierRadio = ContestDataProvider.TXOnRadio);
            _carrierOn = !_carrierOn;
            if (_carrierOn)
            {
                EscStopKeying();
                _cwMessageText = carrierToolStripMenuItem.Text.Replace("&", "");
                COMMainProvider.NM_SetCWPTTOn(radio);
                COMMainProvider.NM_SetCWStatus(radio, true);
                COMMainProvider.NM_CWTune(radio);
            }
            else
            {
                COMMainProvider.NM_CWStop(radio);
                COMMainProvider.NM_SetCWStatusTotalOff(radio, true);
            }
            COMMainProvider.SignalRadioTXStatusChange(radio, _carrierOn);
            carrierToolStripMenuItem.Checked = _carrierOn;
        }

        private readonly Dictionary<string, double> _passFrequency = new Dictionary<string, double>();

        /// <summary>
        /// The frequency where a station is asked to go on the band of the focused radio (0
        /// clears it).
        /// </summary>
        private void passFrequencyForAnyBandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            string band = ContestDataProvider.ActiveR12Band;
            double active;
            _passFrequency.TryGetValue(band, out active);
            FrmPassFrequency f = new FrmPassFrequency(this, ContestDataProvider, band, active, ContestDataProvider.FocusedRadioFreq);
            if (f.ShowDialog(this) == DialogResult.OK)
                _passFrequency[band] = f.PassFrequency;
        }

        /// <summary>
        /// Passes the station on the focused entry line: the other radio goes to the pass
        /// frequency of its band with the call on its entry line.
        /// </summary>
        private void passAStationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null || ContestDataProvider.OPTechnique == ContestData.Technique.SO1R)
                return;
            DXQSO qso = CurrentEntryLine?.ActualQSO;
            int other = ContestDataProvider.FocusedRadio == 1 ? 2 : 1;
            double freq;
            if (qso == null || qso.Callsign == string.Empty || !_passFrequency.TryGetValue(other == 2 ? ContestDataProvider.ActiveR2Band : ContestDataProvider.ActiveR1Band, out freq) || freq == 0)
                return;
            handle_ClusterChoiceEvent(ContestDataProvider.ActivePeriod, ContestDataProvider.activeContest.GetBandFromFreq((decimal)freq), qso.Mode, qso.Callsign, freq, 0, other, "A", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false);
        }

        /// <summary>
        /// Takes the log's sked that is due now (the nearest in time): the focused radio goes
        /// to its frequency with its call on the entry line.
        /// </summary>
        private void takeASkedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_dalMain == null)
                return;
            DXSked sked = _dalMain.ReadAllSkeds().Select(s => new DXSked(s)).OrderBy(s => Math.Abs((s.SkedTime - DateTime.UtcNow).Ticks)).FirstOrDefault();
            if (sked != null)
                handleSkedSelectedEvent(sked.Callsign, sked.Frequency, sked.Mode, false);
        }
        #endregion

        #region Band map actions

        private FrmBandMap FocusedBandMap(bool otherRadio)
        {
            if (ContestDataProvider == null)
                return null;
            int radio = ContestDataProvider.FocusedRadio;
            if (otherRadio && qSYOppositeRadioInstead2ndVFOToolStripMenuItem.Checked && ContestDataProvider.OPTechnique != ContestData.Technique.SO1R)
                radio = radio == 1 ? 2 : 1;
            object f;
            if (_activeForms.TryGetValue("FrmBandMap" + radio, out f) || _activeForms.TryGetValue("FrmBandMap" + (radio == 1 ? 2 : 1), out f))
                return (FrmBandMap)f;
            return null;
        }

        /// <summary>
        /// The call of a spot the band map chose goes to the entry line of its radio.
        /// </summary>
        private void BandMapCallsignSelected(int radioNumber, string callsign)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int, string>(BandMapCallsignSelected), radioNumber, callsign);
                return;
            }
            DXQSO qso = EntryLineQSO(radioNumber);
            if (qso != null)
                qso.Callsign = callsign;
        }

        /// <summary>
        /// The entry line's call goes into the band map as the log's own spot at its radio's
        /// frequency (Ctrl+Enter, which then clears the line; Space with Operating ▸ bandmap add
        /// with spacebar keeps it).
        /// </summary>
        private void AddEntryToBandMap(UCQSO line, bool clear)
        {
            DXQSO qso = line?.ActualQSO;
            if (qso == null || qso.Callsign == string.Empty)
                return;
            decimal freq = qso.Frequency_kHz != 0 ? qso.Frequency_kHz : GetFrequency(line.RadioNumber);
            AddDXCLine(true, true, false, new DXCLine { Callsign = qso.Callsign, Freq_kHz = (double)freq, Mode = qso.Mode, UTC = DateTime.UtcNow, Sender = ContestDataProvider.dalHeader.Callsign });
            if (clear)
                initializeQSOToolStripMenuItem_Click(null, EventArgs.Empty);
        }

        private void grabCallsignFromActiveFrequencyToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(false)?.GetCallsignFromActualFrequency();
        private void grabFirstValidLowerSpotToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(false)?.GrabSpot(-1, false, true);
        private void grabFirstValidLowerSpotTo2ndVFOToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(true)?.GrabSpot(-1, false, false);
        private void grabFirstValidUpperSpotToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(false)?.GrabSpot(1, false, true);
        private void grabFirstValidUpperSpotTo2ndVFOToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(true)?.GrabSpot(1, false, false);
        private void grabFirstLowerMultSpotToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(false)?.GrabSpot(-1, true, true);
        private void grabFirstUpperMultSpotToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(false)?.GrabSpot(1, true, true);
        private void goToFirstLowerOccupiedFrequencyToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(false)?.GoToOccupied(-1, true);
        private void goToFirstLowerOccupiedFrequencyOn2ndVFOToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(true)?.GoToOccupied(-1, false);
        private void goToFirstHigherOccupiedFrequencyToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(false)?.GoToOccupied(1, true);
        private void goToFirstHigherOccupiedFrequencyOn2ndVFOToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(true)?.GoToOccupied(1, false);
        private void goToFirstLowerAvailableFrequencyToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(false)?.GoToAvailable(-1);
        private void goToFirsHigherAvailableFrequencyToolStripMenuItem_Click(object sender, EventArgs e) => FocusedBandMap(false)?.GoToAvailable(1);
        #endregion

        #region Antennas

        /// <summary>
        /// Turns the rotator of the focused radio's band to the heading of the call on the entry
        /// line (long path: the opposite heading).
        /// </summary>
        private void TurnAntennaToCall(bool longPath)
        {
            DXQSO qso = CurrentEntryLine?.ActualQSO;
            DXLogCalculators.DXCC dxcc = qso == null || qso.Callsign == string.Empty ? null : ContestDataProvider.activeContest.FindDXCC(qso.Callsign);
            if (dxcc != null)
                RotatorSetAzimuth(ContestDataProvider.ActiveR12Band, ContestDataProvider.FocusedRadio, dxcc, dxcc.MainPrefix, -1, longPath);
        }

        internal void turnAntennaToLoggedCallShortPathToolStripMenuItem_Click(object sender, EventArgs e) => TurnAntennaToCall(false);
        internal void turnAntennaToLoggedCallLongPathToolStripMenuItem_Click(object sender, EventArgs e) => TurnAntennaToCall(true);

        /// <summary>
        /// The PST Rotator antennas (band, radio, address and UDP port of each).
        /// </summary>
        public Rotator PSTRotator = new Rotator();

        private void SendToRotators(string band, int radioNumber, string message)
        {
            List<RotatorData> antennas = PSTRotator.GetBroadcastDataForBand(band, radioNumber, "PSTROTATOR");
            if (antennas == null)
                return;
            byte[] data = Encoding.ASCII.GetBytes(message);
            using (UdpClient udp = new UdpClient())
                foreach (RotatorData ant in antennas)
                    udp.Send(data, data.Length, ant.IPAddress, ant.Port);
        }

        /// <summary>
        /// Turns the radio's antennas of the band to an azimuth; -1 turns them towards the
        /// country (its opposite for the long path).
        /// </summary>
        public void RotatorSetAzimuth(string band, int radioNumber, DXLogCalculators.DXCC dxcc, string pfx, int azimuth, bool longPath)
        {
            if (azimuth < 0)
            {
                if (dxcc == null || ContestDataProvider?.activeContest.MyDXCC == null)
                    return;
                azimuth = BeamHeading(dxcc);
                if (longPath)
                    azimuth = (azimuth + 180) % 360;
            }
            if (antennaDirectionToolStripMenuItem.Checked)
                BCWorker.Handle_AntennaDirection(radioNumber, azimuth);
            SendToRotators(band, radioNumber, "<PST><AZIMUTH>" + azimuth + "</AZIMUTH></PST>");
        }

        private void stopAntennaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider != null)
                SendToRotators(ContestDataProvider.ActiveR12Band, ContestDataProvider.FocusedRadio, "<PST><STOP>1</STOP></PST>");
        }

        private int AS_R1RXID = 3;
        private int AS_R2RXID = 4;

        /// <summary>
        /// The antenna server of Options ▸ Antenna server ("host:port"), for both radios.
        /// </summary>
        private void LoadAntennaServer()
        {
            ASClient1 = ASClient2 = null;
            string address = ConfigFile.Config.Read("AntennaServerAddress", "127.0.0.1:12001");
            int port;
            if (!ConfigFile.Config.Read("AntennaServerEnabled", false) || !int.TryParse(address.Substring(address.LastIndexOf(':') + 1), out port))
                return;
            ASClient1 = ASClient2 = new ASClient(address.Substring(0, address.LastIndexOf(':')), port);
            AS_R1ID = ConfigFile.Config.Read("AntennaServerR1ID", 1);
            AS_R1RXID = ConfigFile.Config.Read("AntennaServerR1RXID", 3);
            AS_R2ID = ConfigFile.Config.Read("AntennaServerR2ID", 2);
            AS_R2RXID = ConfigFile.Config.Read("AntennaServerR2RXID", 4);
            AS_ILOCK_PIN = ConfigFile.Config.Read("AntennaServerILockPin", 1);
            RefreshAntSelectors();
        }

        private ASClient AntennaServer(int radioNumber) => radioNumber == 2 ? ASClient2 : ASClient1;

        // RX1 antennas go by the radio's RX ID, RX and TX by its ID.
        private int AntennaServerID(int radioNumber, string list) => list == "RX1" ? (radioNumber == 2 ? AS_R2RXID : AS_R1RXID) : (radioNumber == 2 ? AS_R2ID : AS_R1ID);

        /// <summary>
        /// The open antenna selectors show the server's lists.
        /// </summary>
        private void RefreshAntSelectors()
        {
            for (int radio = 1; radio <= 2; radio++)
            {
                object f;
                ASClient client = AntennaServer(radio);
                if (client == null || !_activeForms.TryGetValue("FrmAntSelector" + radio, out f))
                    continue;
                List<AntennaObject> rx = client.GetAntennaList("RX"), tx = client.GetAntennaList("TX"), rx1 = client.GetAntennaList("RX1");
                if (rx != null && tx != null && rx1 != null)
                    ((FrmAntSelector)f).SetASCAntennaList(rx, tx, rx1, AntennaServerID(radio, "RX"), AntennaServerID(radio, "RX1"), false);
            }
            if (_activeForms.TryGetValue("FrmRadioAntStatus", out object status))
                for (int radio = 1; radio <= 2; radio++)
                    ((FrmRadioAntStatus)status).SetAntennas(radio, HeldAntennas(radio));
        }

        /// <summary>
        /// The antennas of the server's RX and TX lists that the radio holds.
        /// </summary>
        private string HeldAntennas(int radio)
        {
            ASClient client = AntennaServer(radio);
            return client == null ? string.Empty : string.Join("  ", new[] { "RX", "TX" }.Select(list => list + " " +
                string.Join(", ", (client.GetAntennaList(list) ?? new List<AntennaObject>()).Where(a => a.IsUsedBy(AntennaServerID(radio, list))).Select(a => a.AntennaName))));
        }

        private void ChangeAntenna(string command, string list, int radioNumber, int antenna)
        {
            ASClient client = AntennaServer(radioNumber);
            if (client != null && client.SetAntenna(command, list, AntennaServerID(radioNumber, list), antenna))
                RefreshAntSelectors();
        }

        public void AntSelectorChangeTX(int radioNumber, int antenna, bool broadcast, bool silent) => ChangeAntenna("SELECT", "TX", radioNumber, antenna);
        public void AntSelectorChangeRX(int radioNumber, int antenna, bool broadcast, bool silent) => ChangeAntenna("SELECT", "RX", radioNumber, antenna);
        public void AntSelectorChangeRX1(int radioNumber, int antenna, bool broadcast, bool silent) => ChangeAntenna("SELECT", "RX1", radioNumber, antenna);
        public void ReleaseAntTX(int radioNumber, int antenna) => ChangeAntenna("RELEASE", "TX", radioNumber, antenna);
        public void ReleaseAntRX(int radioNumber, int antenna) => ChangeAntenna("RELEASE", "RX", radioNumber, antenna);
        public void ReleaseAntRX1(int radioNumber, int antenna) => ChangeAntenna("RELEASE", "RX1", radioNumber, antenna);

        /// <summary>
        /// The focused radio takes the next free antenna of the list after the one it holds.
        /// </summary>
        private void NextAntenna(string list)
        {
            int radio = ContestDataProvider == null ? 1 : ContestDataProvider.FocusedRadio;
            List<AntennaObject> antennas = AntennaServer(radio)?.GetAntennaList(list);
            if (antennas == null)
                return;
            int held = antennas.FindIndex(a => a.IsUsedBy(AntennaServerID(radio, list)));
            for (int i = 1; i <= antennas.Count; i++)
                if (antennas[(held + i) % antennas.Count].IsFree)
                {
                    ChangeAntenna("SELECT", list, radio, (held + i) % antennas.Count);
                    return;
                }
        }

        private void antSelectorChangeRXToolStripMenuItem_Click(object sender, EventArgs e) => NextAntenna("RX");
        private void antSelectorChangeTXToolStripMenuItem_Click(object sender, EventArgs e) => NextAntenna("TX");
        #endregion

        #region Operator, remote commands, double QSO time, propagation

        /// <summary>
        /// The operator at the keyboard, one of the log's operators or another call; the next
        /// QSOs carry it.
        /// </summary>
        private void operatorLoginToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            using (Form f = new Form { Text = operatorLoginToolStripMenuItem.Text, Name = "FrmOperatorLogin", ClientSize = new System.Drawing.Size(240, 56), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                ComboBox operators = new ComboBox { Name = "cbOperator", Location = new System.Drawing.Point(8, 8), Width = 140, Text = ContestDataProvider.ActiveOperator };
                operators.Items.AddRange((_dalHeader.ContestOperators ?? string.Empty).Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries));
                Button ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(156, 7) };
                f.Controls.Add(operators);
                f.Controls.Add(ok);
                f.AcceptButton = ok;
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;
                ContestDataProvider.ActiveOperator = operators.Text.Trim().ToUpper();
            }
            SendStatusInfo();
            foreach (int lineNumber in new[] { RADIO1_ENTRY_LINE, 11 })
            {
                DXQSO qso = panelQSO?.GetLogEntryLine(lineNumber)?.ActualQSO;
                if (qso != null)
                    qso.Operator = ContestDataProvider.ActiveOperator;
            }
            ReturnFocus();
        }

        private void remoteCommandsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The minutes after which a call counts again on the same band and mode, for the
        /// contests whose dupe rule is PER_MINUTE_DIFFERENCE; kept per contest.
        /// </summary>
        private void setDoubleQSOTimeDifferenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            ContestConfigData c = ContestDataProvider.activeContest.cdata;
            using (Form f = new Form { Text = setDoubleQSOTimeDifferenceToolStripMenuItem.Text, Name = "FrmDoubleQSOTime", ClientSize = new System.Drawing.Size(200, 40), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                NumericUpDown minutes = new NumericUpDown { Name = "nudMinutes", Location = new System.Drawing.Point(8, 8), Width = 100, Minimum = 1, Maximum = 360, Value = Math.Max(1, Math.Min(360, c.double_qso_minute_difference)) };
                Button ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(116, 7) };
                f.Controls.Add(minutes);
                f.Controls.Add(ok);
                f.AcceptButton = ok;
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;
                c.double_qso_minute_difference = (int)minutes.Value;
            }
            ConfigFile.Config.Save("DoubleQSOTimeDifference_" + c.ContestName, c.double_qso_minute_difference);
            RefreshDXCLines(true);
        }

        private void increaseSunspotsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void decreaseKIndexToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
