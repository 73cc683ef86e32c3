using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DralaZa;
using DXLogDAL;

namespace DXLog.net
{
    public partial class FrmMain : Form
    {
        // Options (load at start, backup, language, interfaces, data files, frequency allocation),
        // Commands > live score, Tools > reset interfaces, Help.

        private AutoBackupConfig _autoBackup = new AutoBackupConfig();
        private int _autoBackupMinutes = 0;
        private int _liveScoreMinutes = 0;

        // The UI culture of each Options > Language item; texts without a translation stay in English.
        private Dictionary<ToolStripMenuItem, string> LanguageItems => new Dictionary<ToolStripMenuItem, string>
        {
            { languageEnglish, "en" }, { languageCroatian, "hr" }, { languageItalian, "it" }, { languageGerman, "de" },
            { languageSpanish, "es" }, { languageFrench, "fr" }, { languageNorwegian, "nb" }
        };

        // Options > interface-specific: on/off settings kept under the item's name.
        private ToolStripMenuItem[] InterfaceOptionItems => new ToolStripMenuItem[]
        {
            allowDifferentTXRXAntennaToolStripMenuItem, allowDifferentTXAndRXControllerAntennasToolStripMenuItem,
            useDigitalDecoderFreqCorrectionToolStripMenuItem, rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem,
            automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem, preventTXIfSameBand,
            useSPLITCommandInSO2VTechniqueToolStripMenuItem, useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem,
            syncRadio12FreqModeToolStripMenuItem, changeBandBothVFOToolStripMenuItem,
            selectFirstAvailableAntennaOnBandChangeToolStripMenuItem, transmitOnlyWithinAllocationToolStripMenuItem,
            liveScoreEnableAutoPosting, liveScoreDebugToolStripMenuItem, hamcapInBackground, hamcapAlwaysOnTop,
            hamQTHEnableToolStripMenuItem, QRZEnableToolStripMenuItem
        };

        private ToolStripMenuItem[] PartnerSPItems => new ToolStripMenuItem[]
        {
            partnerAlwaysToolStripMenuItem, sPAlwaysToolStripMenuItem, partnerPreferredToolStripMenuItem, sPPreferredToolStripMenuItem, automaticToolStripMenuItem
        };

        private ToolStripMenuItem[] HamCAPTabItems => new ToolStripMenuItem[]
        {
            hamcapTabParameters, hamcapTabChart, hamcapTabMap, hamcapTabSettings, hamcapTabAntennas
        };

        // The settings of a microHAM or OTRSP box that the program reads: "UseInternalDVK" = "1"
        // when the box's own voice keyer plays the messages.
        private class SO2RPins
        {
            public bool UseInternalDVK;
        }

        // Options > statistics files: the multiplier statistics (spots per multiplier, band and
        // mode), with the expected multipliers imported from a statistics file.
        private List<DALSQLMultStat> _multStats = new List<DALSQLMultStat>();

        /// <summary>
        /// The UI culture saved by Options > Language, set before the windows are built.
        /// </summary>
        public static void SetLanguage()
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(ConfigFile.Config.Read("Language", "en"));
            }
            catch (CultureNotFoundException)
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            }
        }

        private void InitializeOptions()
        {
            string language = ConfigFile.Config.Read("Language", "en");
            foreach (KeyValuePair<ToolStripMenuItem, string> item in LanguageItems)
                item.Key.Checked = item.Value == language;
            foreach (ToolStripMenuItem item in InterfaceOptionItems)
                item.Checked = ConfigFile.Config.Read(item.Name, item.Checked);
            string partnerSP = ConfigFile.Config.Read("PartnerSPSelection", automaticToolStripMenuItem.Name);
            foreach (ToolStripMenuItem item in PartnerSPItems)
                item.Checked = item.Name == partnerSP;
            string hamcapTab = ConfigFile.Config.Read("HamCAPTab", hamcapTabParameters.Name);
            foreach (ToolStripMenuItem item in HamCAPTabItems)
                item.Checked = item.Name == hamcapTab;
            _autoBackup = ReadXmlSetting("AutoBackupConfig", new AutoBackupConfig());
            PSTRotator = ReadXmlSetting("PSTRotator", PSTRotator);
            _microhamPinConfig["UseInternalDVK"] = ConfigFile.Config.Read("microHAMUseInternalDVK", "0");
            _otrspPinConfig["UseInternalDVK"] = ConfigFile.Config.Read("OTRSPUseInternalDVK", "0");
        }

        private static T ReadXmlSetting<T>(string key, T defaultValue)
        {
            string xml = ConfigFile.Config.Read(key, string.Empty);
            if (xml == string.Empty)
                return defaultValue;
            try
            {
                using (StringReader reader = new StringReader(xml))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
            catch (InvalidOperationException)
            {
                return defaultValue;
            }
        }

        private static void SaveXmlSetting<T>(string key, T value)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                ConfigFile.Config.Save(key, writer.ToString());
            }
        }

        private void ToggleSetting(object sender)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            item.Checked = !item.Checked;
            ConfigFile.Config.Save(item.Name, item.Checked);
        }

        /// <summary>
        /// The open contest's choices: its frequency allocations and its live-score band categories.
        /// </summary>
        private void ShowContestOptions(ContestDefinition cdef)
        {
            while (frequencyAllocationToolStripMenuItem.DropDownItems.Count > 3)
                frequencyAllocationToolStripMenuItem.DropDownItems.RemoveAt(3);
            string allocation = ConfigFile.Config.Read("FrequencyAllocation", string.Empty);
            if (cdef.FrequencyAllocation != null && cdef.FrequencyAllocation.Allocations != null)
            {
                foreach (string name in cdef.FrequencyAllocation.GetAllcationNames())
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(name) { Tag = name };
                    item.Click += new EventHandler(frequencyAllocationToolStripMenuItem_Click);
                    frequencyAllocationToolStripMenuItem.DropDownItems.Add(item);
                }
                cdef.FrequencyAllocation.SetAllocation(allocation);
            }
            foreach (ToolStripItem item in frequencyAllocationToolStripMenuItem.DropDownItems)
                if (item is ToolStripMenuItem menuItem && menuItem != transmitOnlyWithinAllocationToolStripMenuItem)
                    menuItem.Checked = Convert.ToString(menuItem.Tag) == allocation;

            while (liveScoreBandCategory.DropDownItems.Count > 1)
                liveScoreBandCategory.DropDownItems.RemoveAt(1);
            foreach (string band in cdef.cdata.livescore_band ?? new string[0])
            {
                if (band == "ALL")
                    continue;
                ToolStripMenuItem item = new ToolStripMenuItem(band) { Tag = band };
                item.Click += new EventHandler(livescore_band_selection_change);
                liveScoreBandCategory.DropDownItems.Add(item);
            }
            live_score_band_all.Tag = "ALL";
            string liveScoreBand = ConfigFile.Config.Read("LiveScoreBand", "ALL");
            foreach (ToolStripMenuItem item in liveScoreBandCategory.DropDownItems)
                item.Checked = (string)item.Tag == liveScoreBand;
            if (!liveScoreBandCategory.DropDownItems.OfType<ToolStripMenuItem>().Any(i => i.Checked))
                live_score_band_all.Checked = true;
        }

        /// <summary>
        /// Each minute: the automatic backup and the live score's auto posting, when their period is up.
        /// </summary>
        private void OptionsMinute()
        {
            if (ContestDataProvider == null || IsDisposed)
                return;
            if (_autoBackup.IsEnabled && ++_autoBackupMinutes >= Math.Max(1, _autoBackup.backupPeriod))
            {
                _autoBackupMinutes = 0;
                BeginInvoke(new Action(() => CreateAutoBackup(DateTime.UtcNow)));
            }
            if (liveScoreEnableAutoPosting.Checked && ++_liveScoreMinutes >= Math.Max(1, ConfigFile.Config.Read("LiveScorePostPeriod", 5)))
            {
                _liveScoreMinutes = 0;
                BeginInvoke(new Action(() => PostLiveScore()));
            }
        }

        #region Load at start, backup, language, keyboard
        /// <summary>
        /// The backup of the open log: its name in the backup folder (the log folder when none is
        /// set), with the UTC time appended when addTimestamp is on.
        /// </summary>
        public string AutoBackupFileName(DateTime utc)
        {
            string folder = _autoBackup.backupLocation == string.Empty ? Path.GetDirectoryName(_activeFileName) : _autoBackup.backupLocation;
            string name = Path.GetFileNameWithoutExtension(_activeFileName) + (_autoBackup.addTimestamp ? "_" + utc.ToString("yyyyMMdd_HHmmss") : string.Empty) + "_backup.dxn";
            return Path.Combine(folder, name);
        }

        public bool CreateAutoBackup(DateTime utc)
        {
            if (_dalMain == null || _activeFileName == null)
                return false;
            string fileName = AutoBackupFileName(utc);
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            bool done = _dalMain.CreateBackup(fileName);
            if (!done)
                ErrorLogger.ErrorLog.Warn("Backup " + fileName + " failed");
            if (_autoBackup.notifyWhenComplete)
                mainStatusLabel1.Text = (done ? "Backup saved: " : "Backup failed: ") + fileName;
            return done;
        }

        private void automaticBackupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (FrmSettings f = new FrmSettings("Automatic backup", _autoBackup))
            {
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            SaveXmlSetting("AutoBackupConfig", _autoBackup);
            _autoBackupMinutes = 0;
        }

        private void language_Click(object sender, EventArgs e)
        {
            ConfigFile.Config.Save("Language", LanguageItems[(ToolStripMenuItem)sender]);
            foreach (ToolStripMenuItem item in LanguageItems.Keys)
                item.Checked = item == sender;
        }
        #endregion

        #region Interfaces
        private void configureInterfacesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (FrmInterfaces f = new FrmInterfaces(COMMainProvider._portConfig, COMMainProvider))
            {
                if (f.ShowDialog(this) == DialogResult.OK)
                    ResetInterfaces();
            }
        }

        /// <summary>
        /// Closes the ports and opens them again with the saved configuration; the band maps that show
        /// a spectrum start the new sources.
        /// </summary>
        public void ResetInterfaces()
        {
            COMMainProvider.ClosePorts();
            COMMainProvider._portConfig.ReadConfiguration();
            COMMainProvider.OpenPorts();
            foreach (string bm in new[] { "FrmBandMap1", "FrmBandMap2" })
                if (_activeForms.ContainsKey(bm))
                    ((FrmBandMap)_activeForms[bm]).RestartSpectrum();
        }

        private void resetInterfacesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetInterfaces();
        }

        private void allowDifferentTXRXAntennaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void allowDifferentTXAndRXControllerAntennasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void useDigitalDecoderFreqCorrectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void automaticallyOpencloseDigitalWindowOnModeChangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void preventTXIfSameBand_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void useSPLITCommandInSO2VTechniqueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void useDifferentBandmapBackgroundForActiveRadioToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void syncRadio12FreqModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void changeBandBothVFOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void selectFirstAvailableAntennaOnBandChangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void SelectPartnerSP(object sender)
        {
            SelectOne(PartnerSPItems, "PartnerSPSelection", sender);
        }

        // One item of a group checked, its name saved under the key.
        private static void SelectOne(ToolStripMenuItem[] items, string key, object sender)
        {
            foreach (ToolStripMenuItem item in items)
                item.Checked = item == sender;
            ConfigFile.Config.Save(key, ((ToolStripMenuItem)sender).Name);
        }

        private void partnerAlwaysToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectPartnerSP(sender);
        }

        private void sPAlwaysToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectPartnerSP(sender);
        }

        private void partnerPreferredToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectPartnerSP(sender);
        }

        private void sPPreferredToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectPartnerSP(sender);
        }

        private void automaticToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectPartnerSP(sender);
        }

        private void configureAntennaServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (FrmAntennaServer f = new FrmAntennaServer(ConfigFile.Config.Read("AntennaServerEnabled", false), ConfigFile.Config.Read("AntennaServerAddress", "127.0.0.1:12001"),
                ConfigFile.Config.Read("AntennaServerR1ID", 1), ConfigFile.Config.Read("AntennaServerR1RXID", 3), ConfigFile.Config.Read("AntennaServerR2ID", 2),
                ConfigFile.Config.Read("AntennaServerR2RXID", 4), ConfigFile.Config.Read("AntennaServerILockPin", 1)))
            {
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;
                ConfigFile.Config.Save("AntennaServerEnabled", f.IsEnabled);
                ConfigFile.Config.Save("AntennaServerAddress", f.IPAddress);
                ConfigFile.Config.Save("AntennaServerR1ID", f.R1ID);
                ConfigFile.Config.Save("AntennaServerR1RXID", f.R1RXID);
                ConfigFile.Config.Save("AntennaServerR2ID", f.R2ID);
                ConfigFile.Config.Save("AntennaServerR2RXID", f.R2RXID);
                ConfigFile.Config.Save("AntennaServerILockPin", f.ILOCKPin);
            }
            LoadAntennaServer();
        }

        private void configureMP3_Click(object sender, EventArgs e)
        {
            MP3Configuration mp3 = ReadXmlSetting("MP3Configuration", new MP3Configuration());
            using (FrmSettings f = new FrmSettings("MP3 recorder", mp3))
            {
                if (f.ShowDialog(this) == DialogResult.OK)
                    SaveXmlSetting("MP3Configuration", mp3);
            }
        }
        private void pSTRotatorConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (FrmSettings f = new FrmSettings("PST rotator", PSTRotator))
            {
                if (f.ShowDialog(this) == DialogResult.OK)
                    SaveXmlSetting("PSTRotator", PSTRotator);
            }
        }

        private void ConfigurePins(string box, Dictionary<string, object> pins)
        {
            SO2RPins config = new SO2RPins { UseInternalDVK = (string)pins["UseInternalDVK"] == "1" };
            using (FrmSettings f = new FrmSettings(box + " pins", config))
            {
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            pins["UseInternalDVK"] = config.UseInternalDVK ? "1" : "0";
            ConfigFile.Config.Save(box + "UseInternalDVK", (string)pins["UseInternalDVK"]);
        }

        private void configureMicrohamPins_Click(object sender, EventArgs e)
        {
            ConfigurePins("microHAM", _microhamPinConfig);
        }

        private void configureOTRSPPins_Click(object sender, EventArgs e)
        {
            ConfigurePins("OTRSP", _otrspPinConfig);
        }
        #endregion

        #region HamCAP, data files and frequency allocation
        private void hamcapInBackground_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void hamcapAlwaysOnTop_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void hamcapTabPage_Click(object sender, EventArgs e)
        {
            SelectOne(HamCAPTabItems, "HamCAPTab", sender);
        }

        private void hamQTHEnableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void QRZEnableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void countryFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int choice = FrmSettings.Choose(this, "Country file", new string[] { "CTY.DAT", "CTY_WT.DAT", "CTY_WT_MOD.DAT" }, DefaultCTYFileType - 1);
            if (choice < 0)
                return;
            DefaultCTYFileType = choice + 1;
            ConfigFile.Config.Save("DefaultCTYFileType", DefaultCTYFileType);
            // The next log opened loads the chosen file.
            _dbLoader = null;
        }

        /// <summary>
        /// Copies a data file chosen by the user into the Database folder under the given name (its
        /// own name when none is given); the next log opened reads it.
        /// </summary>
        private void UpdateDataFile(string title, string filter, string targetName)
        {
            using (OpenFileDialog ofd = new OpenFileDialog { Title = title, Filter = filter })
            {
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;
                File.Copy(ofd.FileName, Path.Combine(DBPath, targetName ?? Path.GetFileName(ofd.FileName)), true);
            }
            _dbLoader = null;
        }

        private void updateSCPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateDataFile("Super check partial file", "SCP files (*.scp)|*.scp|All files (*.*)|*.*", "master.scp");
        }

        private void updateDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateDataFile("Database file", "Data files (*.dat;*.txt;*.json)|*.dat;*.txt;*.json|All files (*.*)|*.*", null);
        }

        /// <summary>
        /// The prefill files (DB_FILE1..5) of the open contest, kept for it and used from the next
        /// log of that contest on.
        /// </summary>
        private void prefillDatabaseSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            ContestDefinition cdef = ContestDataProvider.activeContest;
            using (FrmSettings f = new FrmSettings("Prefill databases", cdef.cdata.dbFileDef))
            {
                if (f.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            SaveXmlSetting("PrefillDatabases_" + cdef.cdata.ContestName, cdef.cdata.dbFileDef);
            cdef.LoadPrefillDatabases();
        }

        private void createMultiplierStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            List<DXCDataTableData> spots;
            lock (_dxcTable)
                spots = new List<DXCDataTableData>(_dxcTable);
            _multStats = new List<DALSQLMultStat>();
            foreach (DXCDataTableData spot in spots)
            {
                DXQSO q = new DXQSO(ContestDataProvider.activeContest) { Callsign = spot.Callsign, Band = spot.Band, Period = spot.Period, QSOTime = spot.UTC };
                q.Mode = spot.Mode == string.Empty ? ContestDataProvider.ActiveR12Mode : spot.Mode;
                string[] mults;
                try
                {
                    mults = ContestDataProvider.CalculateMultipliers(q, false, false);
                }
                catch (Exception)
                {
                    // a call the contest cannot evaluate counts for no multiplier
                    continue;
                }
                for (int n = 1; n <= 3; n++)
                {
                    if (string.IsNullOrEmpty(mults[n - 1]))
                        continue;
                    DALSQLMultStat stat = _multStats.Find(s => s.MultNumber == n && s.MultID == mults[n - 1] && s.Band == q.Band && s.Mode == q.Mode);
                    if (stat == null)
                        _multStats.Add(stat = new DALSQLMultStat { MultNumber = n, MultID = mults[n - 1], Band = q.Band, Mode = q.Mode });
                    stat.SpotCount++;
                    if (spot.UTC > stat.LastSpotTime)
                        stat.LastSpotTime = spot.UTC;
                }
            }
            mainStatusLabel1.Text = "Multiplier statistics: " + _multStats.Count + " entries";
        }

        private void saveMultiplierStatisticsInFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskFile(new SaveFileDialog { OverwritePrompt = true }, "Save multiplier statistics", "Statistics files (*.db)|*.db", "multstat.db");
            if (fileName == null)
                return;
            DALSQLOther db = new DALSQLOther(fileName);
            foreach (DALSQLMultStat stat in _multStats)
                db.WriteMultStat(stat);
            db.Close();
            mainStatusLabel1.Text = "Multiplier statistics saved: " + fileName;
        }

        private void importExpectedMultFromLogFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskFile(new OpenFileDialog { CheckFileExists = true }, "Import expected multipliers", "Statistics files (*.db)|*.db", string.Empty);
            if (fileName == null)
                return;
            try
            {
                DALSQLOther db = new DALSQLOther(fileName);
                _multStats.AddRange(db.ReadAllMultStat());
                db.Close();
                mainStatusLabel1.Text = "Multiplier statistics: " + _multStats.Count + " entries";
            }
            catch (Exception ex)
            {
                mainStatusLabel1.Text = "Not a statistics file: " + fileName;
                ErrorLogger.ErrorLog.Warn("Statistics file " + fileName + " not read", ex);
            }
        }

        private void clearExpectedMultListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _multStats.Clear();
            mainStatusLabel1.Text = "Multiplier statistics: 0 entries";
        }

        private void transmitOnlyWithinAllocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        private void frequencyAllocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string allocation = Convert.ToString(((ToolStripMenuItem)sender).Tag);
            ConfigFile.Config.Save("FrequencyAllocation", allocation);
            if (ContestDataProvider != null)
                ShowContestOptions(ContestDataProvider.activeContest);
        }

        /// <summary>
        /// False when "transmit only within allocation" is on and the radio's frequency lies outside
        /// the chosen allocation for its mode.
        /// </summary>
        public bool TransmitAllowed(int radioNumber)
        {
            if (!transmitOnlyWithinAllocationToolStripMenuItem.Checked || ContestDataProvider == null || ContestDataProvider.activeContest.FrequencyAllocation == null)
                return true;
            string mode = radioNumber == 2 ? ContestDataProvider.ActiveR2Mode : ContestDataProvider.ActiveR1Mode;
            bool allowed = ContestDataProvider.activeContest.FrequencyAllocation.CheckFrequency(ContestDataProvider.GetFrequencyFromRadio(radioNumber) / 1000, mode);
            if (!allowed)
                mainStatusLabel1.Text = "Transmit blocked: frequency outside the allocation";
            return allowed;
        }
        #endregion

        #region Live score
        private void postAddressToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string address = FrmSettings.Ask(this, "Live score post address", ConfigFile.Config.Read("LiveScorePostAddress", string.Empty));
            if (address != null)
                ConfigFile.Config.Save("LiveScorePostAddress", address);
        }

        private void livescore_band_selection_change(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in liveScoreBandCategory.DropDownItems)
                item.Checked = item == sender;
            ConfigFile.Config.Save("LiveScoreBand", Convert.ToString(((ToolStripMenuItem)sender).Tag ?? "ALL"));
        }

        private void liveScoreEnableAutoPosting_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
            _liveScoreMinutes = 0;
        }

        private void postNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PostLiveScore();
        }

        private void liveScoreDebugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
        }

        /// <summary>
        /// The score of the open log as the live-score post sends it (XML).
        /// </summary>
        public string LiveScoreXml()
        {
            ContestData cd = ContestDataProvider;
            SummaryData total = cd.SummaryTableData.ContainsKey("TOTAL") ? cd.SummaryTableData["TOTAL"] : new SummaryData();
            string contest = cd.activeContest.cdata.livescore_contest_name ?? _dalHeader.ContestName;
            string band = ConfigFile.Config.Read("LiveScoreBand", "ALL");
            return string.Format(CultureInfo.InvariantCulture,
                "<?xml version=\"1.0\"?><dynamicresults><contest>{0}</contest><call>{1}</call><class band=\"{2}\"/><timestamp>{3:yyyy-MM-dd HH:mm:ss}</timestamp><breakdown><qso>{4}</qso><point>{5}</point><mult>{6}</mult></breakdown><score>{7}</score></dynamicresults>",
                SecurityElementEscape(contest), SecurityElementEscape(_dalHeader.Callsign), SecurityElementEscape(band), DateTime.UtcNow, total.ValidQSO, total.Points, total.Mult, cd.Score);
        }

        private static string SecurityElementEscape(string s) => System.Security.SecurityElement.Escape(s ?? string.Empty);

        /// <summary>
        /// Posts the score to the live-score address of the settings, in the background.
        /// </summary>
        public Thread PostLiveScore()
        {
            string address = ConfigFile.Config.Read("LiveScorePostAddress", string.Empty);
            if (ContestDataProvider == null || address == string.Empty)
                return null;
            string xml = LiveScoreXml();
            bool debug = liveScoreDebugToolStripMenuItem.Checked;
            Thread post = new Thread(() =>
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "text/xml";
                        string answer = client.UploadString(address, "POST", xml);
                        if (debug)
                            ErrorLogger.ErrorLog.Info("Live score posted: " + xml + " answer: " + answer);
                    }
                }
                catch (WebException ex)
                {
                    ErrorLogger.ErrorLog.Warn("Live score post to " + address + " failed", ex);
                }
            }) { IsBackground = true, Name = "Live score post" };
            post.Start();
            return post;
        }
        #endregion

        #region Help
        /// <summary>
        /// Opens a web page or file with the system's browser call; false when there is none.
        /// </summary>
        private static bool OpenInBrowser(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            try
            {
                Process.Start(url);
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.ErrorLog.Warn("Cannot open " + url, ex);
                return false;
            }
        }

        private void releaseNotesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenInBrowser(ConfigFile.Config.Read("ReleaseNotesAddress", string.Empty));
        }

        private void scorescomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenInBrowser(ConfigFile.Config.Read("ScoresAddress", string.Empty));
        }

        /// <summary>
        /// Reads a contest definition with the syntax check on: each faulty line is shown.
        /// </summary>
        private void checkContestDefinitionSyntaxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskFile(new OpenFileDialog { CheckFileExists = true }, "Check contest definition syntax", "Contest definitions (*.cfg)|*.cfg", string.Empty);
            if (fileName == null)
                return;
            new ContestDefinition(AppPath, fileName, false, true);
            mainStatusLabel1.Text = "Syntax check done: " + fileName;
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Reflection.AssemblyName name = typeof(FrmMain).Assembly.GetName();
            Helper.ShowMsgBox(name.Name + " " + name.Version, "About", MessageBoxButtons.OK, MessageBoxIcon.Information, "", "");
        }

        private void onlineHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenInBrowser(ConfigFile.Config.Read("HelpAddress", string.Empty));
        }

        private void useGoogleToSearchForSupportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string search = FrmSettings.Ask(this, "Search for support", string.Empty);
            if (!string.IsNullOrEmpty(search))
                OpenInBrowser("https://www.google.com/search?q=" + Uri.EscapeDataString(search));
        }

        private void usePerplexityAIToSearchForSupportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string search = FrmSettings.Ask(this, "Search for support", string.Empty);
            if (!string.IsNullOrEmpty(search))
                OpenInBrowser("https://www.perplexity.ai/search?q=" + Uri.EscapeDataString(search));
        }

        private void contestInformationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider != null)
                Helper.ShowMsgBox(ContestDataProvider.activeContest.cdata.contest_information, _dalHeader.ContestName, MessageBoxButtons.OK, MessageBoxIcon.Information,
                    ContestDataProvider.activeContest.cdata.ContestRules, "");
        }

        private void contestRulesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider != null)
                OpenInBrowser(ContestDataProvider.activeContest.cdata.ContestRules);
        }

        private void contestWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider != null)
                OpenInBrowser(ContestDataProvider.activeContest.cdata.ContestWeb);
        }
        #endregion
    }
}
