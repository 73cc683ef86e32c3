using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

using DXLogDAL;
using DXLogCalculators;
using DXLComm;
using DralaZa;
using DXLog.net.DX_Ceed;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]

namespace DXLog.net
{
    public partial class FrmMain : Form
    {
        #region Data
        /// <summary>
        /// The contest session: the open log, its definition and the radios' state.
        /// </summary>
        public ContestData ContestDataProvider;
        public COMMain COMMainProvider;
        public CWKeyerWrapper _cwKeyer;
        public Scheduler scheduler;
        internal FrmLog panelQSO;
        public ResourceManager resourceManager;

        public string AppPath;
        public string DBPath;
        public string LogFileDirectory;
        public int DefaultCTYFileType = 1;
        public string[] bandplansAvailable = new string[0];
        public int bandplanSelected = 0;
        public BandMapProperties bandMapProperties = new BandMapProperties();

        private DBLoader _dbLoader;
        private DXCCSearcher _dxccSearcher;
        private Dictionary<string, ContestDefinition> _contestDefinitions;

        private string _activeFileName = null;
        private DALSQLMain _dalMain;
        private DALSQLMSGDB _dalSQLMsgDB;
        private DALHeader _dalHeader = new DALHeader();
        private DXCTable _dxcTable = new DXCTable();
        private DVKPlayer.DVKPlayer _dvkPlayer;
        private ContestSimulator[] simulator = new ContestSimulator[2];
        private int[] _defaultCWSpeed = new int[] { 32, 32 };
        private Dictionary<string, string> customAbbreviationTable = new Dictionary<string, string>();
        internal SO2RScenario[] so2rScenarios = Enumerable.Range(0, 8).Select(i => new SO2RScenario()).ToArray();
        private int activeSO2RScenario = 0;
        private ASClient ASClient1;
        private ASClient ASClient2;
        private int AS_R1ID = 1;
        private int AS_R2ID = 2;
        private int AS_ILOCK_PIN = 0;
        private Dictionary<string, object> _microhamPinConfig = new Dictionary<string, object>();
        private Dictionary<string, object> _otrspPinConfig = new Dictionary<string, object>();
        private bool _interlock_MeBlocked = false;
        private bool _interlock_OtherBlocked = false;
        private bool networkEnabled = false;
        private bool PreventTXIfSameBand = false;
        private bool SimulatorActive = false;
        private bool SignalQSOWipe = false;
        private bool SignalQSOWipeRetrieve = false;
        private int radioSwitchingDelay = 0;
        private string _recordingMessageName = string.Empty;
        private List<string> _macroCommands = new List<string>();

        /// <summary>
        /// Called by the poll threads before each pass over a radio.
        /// </summary>
        public Action<int> BeforeRadioPolling;

        /// <summary>
        /// Raised after a QSO has been written to the log.
        /// </summary>
        public event Action<DXQSO> NewQSOSaved;

        /// <summary>
        /// The radio 1 entry line of the log window (radio 2 has line 11); the same ten is the
        /// pause in ms while waiting for the other radio to leave transmit.
        /// </summary>
        private const int RADIO1_ENTRY_LINE = 10;

        public delegate void ShowSO2VaudioStatusDelegate(int radioNumber, bool status);

        private readonly Queue<cwRequestClass> cwRequestQueue = new Queue<cwRequestClass>();
        private Thread cwRequestThread;
        private readonly ManualResetEvent cwRequestThreadStop = new ManualResetEvent(false);
        private readonly ManualResetEvent cwRequestThreadStopped = new ManualResetEvent(false);
        private readonly ManualResetEvent cwRequestThreadNeeded = new ManualResetEvent(false);
        private readonly ManualResetEvent acqNeeded = new ManualResetEvent(false);
        private readonly ManualResetEvent acqStop = new ManualResetEvent(false);
        private readonly ManualResetEvent acqStopped = new ManualResetEvent(false);
        private readonly ManualResetEvent acqKeyerDone = new ManualResetEvent(false);
        private Thread acqThread;
        private Thread mrProcessingThread;
        private readonly ManualResetEvent mrProcessingStop = new ManualResetEvent(false);
        private readonly ManualResetEvent mrProcessingStopped = new ManualResetEvent(false);
        private Thread[] catPollThread = new Thread[2];
        #endregion

        public FrmMain(string[] argv)
        {
            InitializeSettingsStore();
            SetLanguage();
            InitializeComponent();

            InitializeConfiguration();
            resourceManager = new ResourceManager(typeof(Strings.DXLStrings));

            _activeForms = new Dictionary<string, object>();
            MMVariFreqCorection = new decimal[2];
            BCWorker = new BroadcastWorker(this);
            scheduler = new Scheduler();
            scheduler.Minute += new Scheduler.SchedulerDelegate(RefreshDupesPerMinutes);
            scheduler.Minute += new Scheduler.SchedulerDelegate(OptionsMinute);

            COMMainProvider = new COMMain(new PortConfiguration());
            _cwKeyer = new CWKeyerWrapper(COMMainProvider);
            COMMainProvider.TXRadioChangedEvent += new COMMain.TXRadioChange(handle_TXRadioChanged);
            COMMainProvider.RadioTXStatusChangeEvent += handle_RadioTXStatusChange;
            _cwKeyer.Keyer.CWSpeedChange += new CWKeyer.CWKey.CWSpeedChangeDelegate(handle_CWSpeedChange);
            InitializeMessages();

            for (int i = 0; i < 2; i++)
            {
                CATProcessQueue[i] = new ManualResetEvent(false);
                CATPollRequestExit[i] = new ManualResetEvent(false);
                CATPollExit[i] = new ManualResetEvent(false);
                int radioNumber = i + 1;
                catPollThread[i] = new Thread(() => PollCat(radioNumber)) { IsBackground = true, Name = "CAT polling thread " + radioNumber };
                catPollThread[i].Start();
            }

            cwRequestThread = new Thread(CWRequestDoWork) { IsBackground = true, Name = "CW request thread" };
            cwRequestThread.Start();
            acqThread = new Thread(ACQDoWork) { IsBackground = true, Name = "Auto CQ thread" };
            acqThread.Start();

            WireWindowItems(windowsToolStripMenuItem);
            InitializeClusterNet();
            NewQSOSaved += RefreshWindowsOnQSO;

            // A log file named on the command line is opened at start instead of the last one.
            if (argv != null && argv.Length > 0 && File.Exists(argv[0]))
                _startupFileName = argv[0];
        }

        private string _startupFileName = null;
        private string _appDataPath;

        /// <summary>
        /// The settings store lives in the user's application-data folder: DXLog.net.exe.config
        /// is copied there from the program folder on the first start.
        /// </summary>
        private void InitializeSettingsStore()
        {
            string programDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string appdataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DXLog.net");
            Directory.CreateDirectory(appdataDir);
            if (!File.Exists(Path.Combine(appdataDir, "DXLog.net.exe.config")) && File.Exists(Path.Combine(programDir, "DXLog.net.exe.config")))
                File.Copy(Path.Combine(programDir, "DXLog.net.exe.config"), Path.Combine(appdataDir, "DXLog.net.exe.config"));
            ConfigFile.Config.Initialize(Path.Combine(appdataDir, "DXLog.net.exe.config"));
            _appDataPath = appdataDir;
        }

        private void InitializeConfiguration()
        {
            string programDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string appdataDir = _appDataPath;

            // The data readers join AppPath + @"Database\" + file name, so both end in a separator.
            AppPath = programDir + Path.DirectorySeparatorChar;
            DBPath = Path.Combine(programDir, "Database") + Path.DirectorySeparatorChar;
            LogFileDirectory = ConfigFile.Config.Read("LogFileDirectory", Path.Combine(appdataDir, "Logs"));
            Directory.CreateDirectory(LogFileDirectory);
            DefaultCTYFileType = ConfigFile.Config.Read("DefaultCTYFileType", 1);
            // Band plans are the files bandplan_N.txt; the first one is the default.
            if (Directory.Exists(DBPath))
                bandplansAvailable = Directory.GetFiles(DBPath, "bandplan_*.txt").Select(f => Path.GetFileNameWithoutExtension(f)).OrderBy(f => f).ToArray();
            int firstBandplan = 0;
            if (bandplansAvailable.Length > 0)
                int.TryParse(bandplansAvailable[0].Substring("bandplan_".Length), out firstBandplan);
            bandplanSelected = ConfigFile.Config.Read("BandplanDefault", firstBandplan);
            loadContestAtStartupToolStripMenuItem.Checked = ConfigFile.Config.Read("LoadContestAtStartup", true);
            clusterReconnectAtStartToolStripMenuItem.Checked = ConfigFile.Config.Read("ClusterReconnectAtStart", false);
            InitializeEditLogOptions();
            InitializeOptions();
            windowFloatingToolStripMenuItem.Checked = ConfigFile.Config.Read("WindowsFloating", false);
            windowMDIToolStripMenuItem.Checked = !windowFloatingToolStripMenuItem.Checked;
            toolbarToolStripMenuItem.Checked = mainToolbar.Visible = ConfigFile.Config.Read("ShowToolbar", true);
        }

        #region Form events
        private void FrmMain_Load(object sender, EventArgs e)
        {
            ReadBandMapProperties();
            FillRecentFiles();
        }

        private void FrmMain_Shown(object sender, EventArgs e)
        {
            string fileName = _startupFileName;
            if (fileName == null && loadContestAtStartupToolStripMenuItem.Checked)
                fileName = RecentFiles().FirstOrDefault();
            if (fileName != null && File.Exists(fileName))
                OpenContestFile(fileName);

            if (clusterReconnectAtStartToolStripMenuItem.Checked)
                new Thread(AutoConnectDXC) { IsBackground = true }.Start(true);
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseContestFile();

            cwRequestThreadStop.Set();
            acqStop.Set();
            for (int i = 0; i < 2; i++)
                CATPollRequestExit[i].Set();
            COMMainProvider.ClosePorts();
            _dxCluster?.Disconnect(false);
            _networkUDPCommunicator?.SignalStopListen.Set();
        }

        private void LoadContestAtStartupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConfigFile.Config.Save("LoadContestAtStartup", loadContestAtStartupToolStripMenuItem.Checked);
        }

        private void clusterReconnectAtStartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            clusterReconnectAtStartToolStripMenuItem.Checked = !clusterReconnectAtStartToolStripMenuItem.Checked;
            ConfigFile.Config.Save("ClusterReconnectAtStart", clusterReconnectAtStartToolStripMenuItem.Checked);
        }

        private void FrmMain_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    EscStopKeying();
                    break;
                default:
                    MessageKeyDown(e);
                    break;
            }
        }

        /// <summary>
        /// Whenever the main window becomes active the keyboard goes back to the entry line,
        /// after the window has handed the focus to its active child. Mono keeps the main window
        /// active while a dialog is shown, so no Activated follows the dialog: this looks at the
        /// activation message itself, and, as no message comes without a window manager, at the
        /// main window being enabled again when the dialog closes.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x06 && ((int)m.WParam & 0xFFFF) != 0) // WM_ACTIVATE, not WA_INACTIVE
                BeginInvoke(new Action(ReturnFocus));
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (Enabled && IsHandleCreated)
                BeginInvoke(new Action(ReturnFocus));
        }

        private void mainToolbar_Paint(object sender, PaintEventArgs e)
        {
        }
        #endregion

        #region Contest file: new, open, close, recent files
        /// <summary>
        /// The contest definitions the program ships, by contest name: those embedded in the
        /// program (resources ending in .cfg), then every .cfg file in its Database folder.
        /// </summary>
        internal Dictionary<string, ContestDefinition> ContestDefinitions()
        {
            if (_contestDefinitions == null)
            {
                _contestDefinitions = new Dictionary<string, ContestDefinition>();
                foreach (string res in Assembly.GetExecutingAssembly().GetManifestResourceNames().Where(r => r.EndsWith(".cfg", StringComparison.OrdinalIgnoreCase)))
                    AddContestDefinition(res, true);
                if (Directory.Exists(DBPath))
                    foreach (string cfg in Directory.GetFiles(DBPath, "*.cfg").OrderBy(f => f))
                        AddContestDefinition(cfg, false);
            }
            return _contestDefinitions;
        }

        private void AddContestDefinition(string fileName, bool fromManifest)
        {
            try
            {
                ContestDefinition cdef = new ContestDefinition(AppPath, fileName, fromManifest, false);
                if (!_contestDefinitions.ContainsKey(cdef.cdata.ContestName))
                    _contestDefinitions.Add(cdef.cdata.ContestName, cdef);
            }
            catch (Exception ex)
            {
                ErrorLogger.ErrorLog.Info("Contest definition " + fileName + " not loaded: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads the country file DefaultCTYFileType names, once; the contest dialog and the
        /// contest definitions look calls up in it.
        /// </summary>
        private void LoadCountryFile()
        {
            if (_dbLoader != null)
                return;
            string[] ctyFiles = { "CTY.DAT", "CTY.DAT", "CTY_WT.DAT", "CTY_WT_MOD.DAT" };
            _dbLoader = new DBLoader(AppPath, @"Database\", "CTY", ctyFiles[Math.Max(0, Math.Min(3, DefaultCTYFileType))]);
            _dxccSearcher = new DXCCSearcher(_dbLoader.DXCCList, _dbLoader.DXCCPrefixList, _dbLoader.DXCCExceptionList);
            // The searcher's prefix table is built by this setter; a contest may switch to the
            // ARRL list later.
            _dxccSearcher.UseARRLList = false;
        }

        private void NewContestFile()
        {
            LoadCountryFile();
            FrmContestConfiguration f = new FrmContestConfiguration(this, ContestDefinitions(), true, null, _dalHeader, _dbLoader, _dxccSearcher, AppPath);
            if (f.ShowDialog(this) == DialogResult.OK)
                OpenContestFile(f._fileName);
        }

        /// <summary>
        /// The keyer messages edited in earlier logs of a contest (the message editor keeps them
        /// per contest), null when there are none.
        /// </summary>
        internal DALMSG SavedMessages(string contestName)
        {
            if (_dalSQLMsgDB == null)
                _dalSQLMsgDB = new DALSQLMSGDB(_appDataPath);
            return _dalSQLMsgDB.GetMSGList(contestName);
        }

        private void OpenContestFileDialog()
        {
            OpenFileDialog ofd = new OpenFileDialog
            {
                Title = "Open contest file",
                Filter = "DXLog.net files (*.dxn)|*.dxn",
                InitialDirectory = LogFileDirectory
            };
            if (ofd.ShowDialog(this) == DialogResult.OK)
                OpenContestFile(ofd.FileName);
        }

        /// <summary>
        /// Opens a contest log: reads its header, loads its contest definition and the QSOs, and
        /// shows the log window with the entry lines.
        /// </summary>
        public bool OpenContestFile(string fileName)
        {
            CloseContestFile();
            try
            {
                DALSQLMain dalSQLite = new DALSQLMain(fileName);
                _dalHeader = dalSQLite.ReadHeader();
                dalSQLite.Close();
                ContestDefinition cdef;
                if (!ContestDefinitions().TryGetValue(_dalHeader.ContestName, out cdef))
                    throw new Exception("Contest definition " + _dalHeader.ContestName + " not found.");
                cdef.cdata.dbFileDef = ReadXmlSetting("PrefillDatabases_" + cdef.cdata.ContestName, cdef.cdata.dbFileDef);
                LoadCountryFile();
                cdef.LoadDatabaseFiles(1, _dbLoader, _dxccSearcher);
                _dxccSearcher.UseARRLList = cdef.cdata.dxcc_db_use_arrl_list;
                cdef.SetMyDXCC(_dalHeader);
                cdef.LoadDatabaseFiles(2, _dbLoader, _dxccSearcher);
                cdef.LoadDatabaseFiles(3, _dbLoader, _dxccSearcher);
                if (bandplansAvailable.Length > 0)
                    cdef.LoadBandPlan(bandplanSelected);

                ContestDataProvider = new ContestData(cdef, _dalHeader);
                ContestDataProvider.OpenLog(fileName);
                ApplyOperatingSettings();
                _dalMain = ContestDataProvider.LogFile;
                LoadQTCs();
                if (_dalSQLMsgDB == null)
                    _dalSQLMsgDB = new DALSQLMSGDB(_appDataPath);
                _activeFileName = fileName;

                // The entry lines start on the band and mode of the last QSO, else on the
                // contest's first ones; without a radio the frequency is the band's.
                DXQSO last = ContestDataProvider.QSOList.LastOrDefault();
                string band = last != null ? last.Band : cdef.cdata.Bands.FirstOrDefault() ?? string.Empty;
                string mode = last != null ? last.Mode : cdef.cdata.Modes.FirstOrDefault() ?? string.Empty;
                ContestDataProvider.ActiveR1Band = ContestDataProvider.ActiveR2Band = band;
                ContestDataProvider.ActiveR1Mode = ContestDataProvider.ActiveR2Mode = mode;
                if (COMMainProvider.RadioObject(1) == null && band != string.Empty)
                    ContestDataProvider.Radio1_FreqA = (double)cdef.GetFreqFromBand(band);
                if (COMMainProvider.RadioObject(2) == null && band != string.Empty)
                    ContestDataProvider.Radio2_FreqA = (double)cdef.GetFreqFromBand(band);
                // the other stations hear of this station's band, mode and period, now and on each change
                ContestDataProvider.ActivePBMChangedEvent += SendStatusInfo;
                SendStatusInfo();

                panelQSO = new FrmLog(this, ContestDataProvider);
                panelQSO.MdiParent = this;
                ApplyLogColors();
                panelQSO.Show();
                panelQSO.InitializeLines();
                ApplyLogOptions();
                ShowContestOptions(cdef);

                AddRecentFile(fileName);
                this.Text = "DXLog.net - " + _dalHeader.ContestName + " - " + fileName;
                mainStatusLabel1.Text = fileName;
                OpenContestWindows();
                RequestNumber();
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.ErrorLog.Error("Contest file " + fileName + " not opened", ex);
                CloseContestFile();
                Helper.ShowMsgBox("Contest file cannot be opened.\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, "", "");
                return false;
            }
        }

        /// <summary>
        /// Closes the open log and its windows; the log file keeps every saved QSO.
        /// </summary>
        public void CloseContestFile()
        {
            if (panelQSO != null)
            {
                panelQSO.Close();
                panelQSO = null;
            }
            CloseContestWindows();
            if (ContestDataProvider != null)
            {
                ContestDataProvider.CloseLog();
                ContestDataProvider = null;
                _dalMain = null;
            }
            _activeFileName = null;
            this.Text = "DXLog.net";
            mainStatusLabel1.Text = string.Empty;
        }

        private List<string> RecentFiles()
        {
            return ConfigFile.Config.Read("RecentFiles", string.Empty).Split('|').Where(s => s != string.Empty).Take(4).ToList();
        }

        private void AddRecentFile(string fileName)
        {
            List<string> files = RecentFiles();
            files.RemoveAll(s => string.Equals(s, fileName, StringComparison.OrdinalIgnoreCase));
            files.Insert(0, fileName);
            ConfigFile.Config.Save("RecentFiles", string.Join("|", files.Take(4)));
            FillRecentFiles();
        }

        private void FillRecentFiles()
        {
            List<string> files = RecentFiles();
            ToolStripMenuItem[] items = { recentFile1ToolStripMenuItem, recentFile2ToolStripMenuItem, recentFile3ToolStripMenuItem, recentFile4ToolStripMenuItem };
            for (int i = 0; i < items.Length; i++)
            {
                items[i].Visible = i < files.Count;
                items[i].Text = i < files.Count ? (i + 1).ToString() + " " + files[i] : string.Empty;
                items[i].Tag = i < files.Count ? files[i] : null;
            }
            recentFileSeparator1.Visible = files.Count > 0;
        }

        private void OpenRecentFile(ToolStripMenuItem item)
        {
            if (item.Tag is string fileName)
                OpenContestFile(fileName);
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e) => NewContestFile();
        private void openToolStripMenuItem_Click(object sender, EventArgs e) => OpenContestFileDialog();
        private void closeToolStripMenuItem_Click(object sender, EventArgs e) => CloseContestFile();
        private void tsbNew_Click(object sender, EventArgs e) => NewContestFile();
        private void tsbOpen_Click(object sender, EventArgs e) => OpenContestFileDialog();
        private void tsbClose_Click(object sender, EventArgs e) => CloseContestFile();
        private void recentFile1ToolStripMenuItem_Click(object sender, EventArgs e) => OpenRecentFile(recentFile1ToolStripMenuItem);
        private void recentFile2ToolStripMenuItem_Click(object sender, EventArgs e) => OpenRecentFile(recentFile2ToolStripMenuItem);
        private void recentFile3ToolStripMenuItem_Click(object sender, EventArgs e) => OpenRecentFile(recentFile3ToolStripMenuItem);
        private void recentFile4ToolStripMenuItem_Click(object sender, EventArgs e) => OpenRecentFile(recentFile4ToolStripMenuItem);
        private void quitToolStripMenuItem_Click(object sender, EventArgs e) => this.Close();
        #endregion

        #region Windows menu
        /// <summary>
        /// The Windows menu's items are named "win" + the window's name (KForm.WindowNames); a
        /// click opens that window, or brings it to the front when it is open.
        /// </summary>
        private void WireWindowItems(ToolStripMenuItem menu)
        {
            foreach (ToolStripMenuItem item in menu.DropDownItems.OfType<ToolStripMenuItem>())
            {
                if (item.Name.StartsWith("winFrm"))
                    item.Click += new EventHandler(winFrm_Click);
                WireWindowItems(item);
            }
        }

        private void winFrm_Click(object sender, EventArgs e)
        {
            ShowWindow(((ToolStripMenuItem)sender).Name.Substring(3));
        }

        public void ShowWindow(string windowName)
        {
            if (ContestDataProvider == null || _activeFileName == null)
                return;
            if (_activeForms.TryGetValue(windowName, out object open))
            {
                ((Form)open).Activate();
                return;
            }
            KForm f = null;
            try
            {
                f = (KForm)CreateWindow(windowName);
                if (f == null)
                    return;
                DALHeader.StructFormLayout layout = f.FormLayout;
                f.Name = windowName;
                f.WindowName = windowName;
                PlaceWindow(f);
                f.FormClosed += (s, a) =>
                {
                    _activeForms.Remove(windowName);
                    SaveWindowLayout(f, _closingContestWindows);
                    // The MDI area activates the next window without telling it (Mono).
                    if (!_closingContestWindows)
                        BeginInvoke(new Action(ReturnFocus));
                };
                _activeForms[windowName] = f;
                if (f is FrmSpectrumParams sp)
                {
                    sp.RadioNumber = windowName.EndsWith("2") ? 2 : 1;
                    sp.SetDeviceName(GetSpectrumDeviceName(sp.RadioNumber));
                }
                if (f is KLinesForm lines)
                    lines.EntryLine = () => EntryLineQSO(lines.RadioNumber);
                f.InitializeLayout();
                if (f is FrmCheckNPlusOne n1)
                {
                    n1.StartMainThread();
                    f.FormClosed += (s, a) => n1.StopMainThread();
                }
                f.Show();
                RestoreWindowPlace(f, layout);
                if (f is FrmAntSelector || f is FrmRadioAntStatus)
                    RefreshAntSelectors();
                if (f is FrmOpInfo)
                    ShowEntryStatus();
                if (f is FrmAntRotor rotor)
                {
                    string band = rotor.RadioNumber == 2 ? ContestDataProvider.ActiveR2Band : ContestDataProvider.ActiveR1Band;
                    rotor.InitializeUDP(PSTRotator.GetBroadcastData(band, rotor.RadioNumber, 0, "PSTROTATOR"), band);
                }
            }
            catch (Exception ex)
            {
                // A window that closes itself while it is laid out (the band-change window
                // outside a multi-operator log) is not shown; any other failure is logged.
                _activeForms.Remove(windowName);
                if (f == null || !f.IsDisposed)
                {
                    ErrorLogger.ErrorLog.Error("Window " + windowName + " not opened", ex);
                    mainStatusLabel1.Text = "Window " + windowName + " not opened: " + ex.Message;
                    f?.Dispose();
                }
                return;
            }
            ToolStripMenuItem item = WindowItem(windowsToolStripMenuItem, "win" + windowName);
            if (item != null)
                item.Checked = true;
            // A shown window takes the keyboard, also where no activation hands it back (Mono).
            ReturnFocus();
        }

        /// <summary>
        /// Builds the window a Windows menu item names; a window whose class the program does not
        /// hold yet gives null.
        /// </summary>
        private Form CreateWindow(string windowName)
        {
            ContestData cdata = ContestDataProvider;
            // Windows that exist once per radio end in the radio number.
            int radioNumber = windowName.EndsWith("2") ? 2 : 1;
            KForm f;
            switch (windowName)
            {
                case "FrmOpInfo": f = new FrmOpInfo(cdata); break;
                case "FrmBandChangeInfo": f = new FrmBandChangeInfo(cdata); break;
                case "FrmGAB": f = new FrmGAB(cdata); break;
                case "FrmON4KST": f = new FrmON4KST(cdata); break;
                case "FrmOperatorStatistics": f = new FrmOperatorStatistics(cdata); break;
                case "FrmPartner": f = new FrmPartner(cdata); break;
                case "FrmQTCEditor": f = new FrmQTCEditor(cdata); break;
                case "FrmStatistics": f = new FrmStatistics(cdata); break;
                case "FrmWkdGridsquares": f = new FrmWkdGridsquares(cdata) { mapProperties = ReadGridsquareMapProperties() }; break;
                case "FrmSP1": f = new FrmSP(cdata); break;
                case "FrmRate": f = new FrmRate(cdata); break;
                case "FrmDXCAnn": f = new FrmDXCAnn(cdata, _dxcTable); ((FrmDXCAnn)f).RequestDXCCLineModifyEvent += handleRequestDXCCLineModifyEvent; break;
                case "FrmDXCluster": f = new FrmDXCluster(cdata); break;
                case "FrmDXCOwn": f = new FrmDXCOwn(cdata, _ownSpots); break;
                case "FrmBandMap1":
                case "FrmBandMap2": f = new FrmBandMap(cdata, radioNumber, _dxcTable); ((FrmBandMap)f).CallsignSelectedEvent += (call, band, mode, rcvd4, recinfo, recinfo2, recinfo3, comment) => BandMapCallsignSelected(radioNumber, call); break;
                case "FrmMMVARI1":
                case "FrmMMVARI2": f = new FrmMMVARI(cdata, radioNumber); break;
                case "FrmDigiButtons1":
                case "FrmDigiButtons2": f = new FrmDigiButtons(cdata); break;
                case "FrmCheckNPlusOne1":
                case "FrmCheckNPlusOne2": f = new FrmCheckNPlusOne(cdata) { RadioNumber = radioNumber }; break;
                case "FrmAntSelector1":
                case "FrmAntSelector2": f = new FrmAntSelector(cdata) { RadioNumber = radioNumber }; break;
                case "FrmAntController1":
                case "FrmAntController2": f = new FrmAntController(cdata) { RadioNumber = radioNumber }; break;
                case "FrmAntRotor1":
                case "FrmAntRotor2": f = new FrmAntRotor(cdata) { RadioNumber = radioNumber }; break;
                case "FrmSpectrumParams1":
                case "FrmSpectrumParams2": f = new FrmSpectrumParams(cdata); break;
                case "FrmWorldMap": f = new FrmWorldMap(cdata); break;
                case "FrmContestRecorder": f = new FrmContestRecorder(cdata); break;
                case "FrmSSBBargraph": f = new FrmSSBBargraph(cdata); break;
                case "FrmAzimuthStatistics": f = new FrmAzimuthStatistics(cdata); break;
                case "FrmBandLimitQSY": f = new FrmBandLimitQSY(cdata); break;
                case "FrmRadioAntStatus": f = new FrmRadioAntStatus(cdata); break;
                case "FrmSummary": f = new FrmSummary(cdata); break;
                case "FrmCheckCall": f = new FrmCheckCall(cdata); break;
                case "FrmCheckMultipliers": f = new FrmCheckMultipliers(cdata); break;
                case "FrmCheckPartials1":
                case "FrmCheckPartials2": f = new FrmCheckPartials(cdata, radioNumber); ((FrmCheckPartials)f).CallsignClicked += call => BandMapCallsignSelected(radioNumber, call); break;
                case "FrmCustomMultList1":
                case "FrmCustomMultList2":
                case "FrmCustomMultList3": f = new FrmCustomMultList(cdata, windowName.Last() - '0'); break;
                case "FrmWkdDXCC": f = new FrmWkdDXCC(cdata); break;
                case "FrmWkdPrefixList": f = new FrmWkdPrefixList(cdata); break;
                case "FrmSkeds": f = new FrmSkeds(cdata); ((FrmSkeds)f).SkedSelected += s => handleSkedSelectedEvent(s.Callsign, s.Frequency, s.Mode, false); break;
                case "FrmClock": f = new FrmClock(cdata); break;
                default:
                    return null;
            }
            f.FormID = Array.IndexOf(KForm.WindowNames, windowName);
            f.FormLayout = cdata.dalHeader.GetWPOS(f.FormID);
            return f;
        }
        #endregion

        #region Members the windows call
        public string GetRes(string key)
        {
            try
            {
                return resourceManager.GetString(key) ?? string.Empty;
            }
            catch (MissingManifestResourceException)
            {
                return string.Empty;
            }
        }

        public void ReturnFocus()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ReturnFocus));
                return;
            }
            if (panelQSO != null)
                panelQSO.FocusEntryLine();
        }

        /// <summary>
        /// The entry line of the focused radio.
        /// </summary>
        public UCQSO CurrentEntryLine
        {
            get { return panelQSO?.GetLogEntryLine(ContestDataProvider.FocusedRadio == 2 ? 11 : RADIO1_ENTRY_LINE); }
        }

        public int ActiveQSOLine
        {
            get { return ContestDataProvider.FocusedRadio == 2 ? 11 : RADIO1_ENTRY_LINE; }
        }

        public bool RightClickDigitalWindowDoesESM => rightClickInDigitalDecoderWindowDoesESMToolStripMenuItem.Checked;

        public KeyboardModifiers Modifiers { get; } = new KeyboardModifiers();

        /// <summary>
        /// The QSO on the entry line of the transmitting radio.
        /// </summary>
        public DXQSO Get_TxQso()
        {
            return panelQSO?.GetLogEntryLine(ContestDataProvider.TXOnRadio == 2 ? 11 : RADIO1_ENTRY_LINE)?.ActualQSO;
        }

        /// <summary>
        /// The QSO on the entry line of the radio that does not have the focus.
        /// </summary>
        public DXQSO Get_NonFocusQso()
        {
            return panelQSO?.GetLogEntryLine(ContestDataProvider.FocusedRadio == 2 ? RADIO1_ENTRY_LINE : 11)?.ActualQSO;
        }

        /// <summary>
        /// True when the call on the transmitting entry line was changed after the exchange was
        /// sent.
        /// </summary>
        public bool TxQsoCorrected()
        {
            DXQSO qso = Get_TxQso();
            return qso != null && _lastSentCall[ContestDataProvider.TXOnRadio == 2 ? 1 : 0] is string sent && sent != string.Empty && sent != qso.Callsign;
        }
        private readonly string[] _lastSentCall = new string[2];

        /// <summary>
        /// The frequency in kHz of the radio's active VFO.
        /// </summary>
        public decimal GetFrequency(int radioNumber)
        {
            double freq;
            if (radioNumber == 2)
                freq = ContestDataProvider.Radio2_ActiveVFO == "B" ? ContestDataProvider.Radio2_FreqB : ContestDataProvider.Radio2_FreqA;
            else
                freq = ContestDataProvider.Radio1_ActiveVFO == "B" ? ContestDataProvider.Radio1_FreqB : ContestDataProvider.Radio1_FreqA;
            return (decimal)freq;
        }

        public decimal GetMMVariFreqCorrection_kHz(int radioNumber)
        {
            return 0M;
        }

        public FrmMMVARI GetMMVARIForm(int radioNumber)
        {
            return _activeForms.TryGetValue("FrmMMVARI" + radioNumber, out object f) ? (FrmMMVARI)f : null;
        }

        public void SetDBLoader(DBLoader dbLoader, DXCCSearcher dxccSearcher)
        {
            _dbLoader = dbLoader;
            _dxccSearcher = dxccSearcher;
        }

        /// <summary>
        /// The entry line's call, on Space or Tab or as it changes (Broadcast ▸ callsign on space or
        /// tab / when changed), goes with its lookup to the broadcast address.
        /// </summary>
        public void handle_LookupInfoBroadcast(DXQSO qso, string reason)
        {
            BCWorker.Handle_LookupInfo(qso);
        }

        /// <summary>
        /// Handles the commands the entry lines raise (KTBox → UCQSO → the log window).
        /// </summary>
        public void handleKeyCommand(string command, string ucName, string ctrlName)
        {
            EditLogKeyCommand(command, ucName);
            switch (command)
            {
                case "SAVE_QSO":
                case "SAVE_QSO_CTRL":
                    UCQSO line = panelQSO?.GetLine(ucName);
                    if (line != null)
                        SaveQSO(line);
                    break;
                case "CHECK_CALL":
                    // The call is checked against the log by the contest's dupe rule.
                    DXQSO qso = panelQSO?.GetLine(ucName)?.ActualQSO;
                    if (qso != null && qso.Callsign != string.Empty)
                        panelQSO.SetMessage1(ContestDataProvider.CheckDoubleQSO(0, qso.Callsign, qso.Period, qso.Band, qso.Mode, qso.Rcvd4, qso.RecInfo, qso.QSOTime, true) != 0 ? qso.Callsign + " DUPE" : string.Empty);
                    break;
                case "ADD_BANDMAP":
                case "ADD_BANDMAP_NOCLEAR":
                    AddEntryToBandMap(panelQSO?.GetLine(ucName), command == "ADD_BANDMAP");
                    break;
                case "BAND_UP":
                case "BAND_DOWN":
                    ChangeBand(command == "BAND_UP" ? "+" : "-");
                    break;
            }
        }

        /// <summary>
        /// Logs the QSO of an entry line: an empty callsign or a locator that does not fit its field
        /// is refused; the QSO goes to the log and
        /// the log file, and the line starts a new QSO with the next serial number.
        /// </summary>
        private void SaveQSO(UCQSO line)
        {
            DXQSO qso = line.ActualQSO;
            if (qso == null || qso.Callsign == string.Empty || !LogEditable())
                return;
            if (QSYFromCallsign(line) || !NumberServerAllowsLogging(qso))
                return;
            string badLocator = ContestDataProvider.activeContest.InvalidLocatorField(qso);
            if (badLocator != null)
            {
                panelQSO.SetMessage1(badLocator + ": invalid locator");
                return;
            }
            if (qso.QSOTime == DateTime.MinValue)
                qso.QSOTime = DateTime.UtcNow;
            DXQSO saved = ContestDataProvider.AddQSO(new DXQSO(ContestDataProvider.activeContest, qso));
            panelQSO.RefreshLog();
            line.ActualQSO = NewEntryQSO(line.RadioNumber, line.RadioVFO);
            line.refresh_screen_data("ALL");
            line.ActiveNewLine = true;
            NewQSOSaved?.Invoke(saved);
        }

        /// <summary>
        /// A new QSO for an entry line, on the radio's active period, band and mode.
        /// </summary>
        internal DXQSO NewEntryQSO(int radioNumber, string vfo)
        {
            DXQSO qso = new DXQSO(ContestDataProvider.activeContest);
            qso.RadioNumber = radioNumber;
            qso.RadioVFO = vfo;
            qso.Period = ContestDataProvider.ActivePeriod;
            qso.Band = radioNumber == 2 ? ContestDataProvider.ActiveR2Band : ContestDataProvider.ActiveR1Band;
            qso.Mode = radioNumber == 2 ? ContestDataProvider.ActiveR2Mode : ContestDataProvider.ActiveR1Mode;
            qso.Operator = ContestDataProvider.ActiveOperator;
            qso.Initialize();
            return qso;
        }

        public void EscStopKeying()
        {
            if (carrierToolStripMenuItem.Checked)
                carrierToolStripMenuItem_Click(this, EventArgs.Empty);
            if (_cwKeyer != null && _cwKeyer.Active)
                _cwKeyer.Stop();
            if (_dvkPlayer != null && _dvkPlayer.IsPlaying)
                _dvkPlayer.StopPlaying();
            if (_dvkPlayer != null && _dvkPlayer.IsRecording)
                _dvkPlayer.StopRecording();
        }

        public void SwapFocus(bool silent)
        {
            ContestDataProvider.FocusedRadio = ContestDataProvider.FocusedRadio == 1 ? 2 : 1;
            ReturnFocus();
        }

        public void SendAbortMessage()
        {
            EscStopKeying();
            SendNetworkAbort();
        }

        public void QtcSetSpeed()
        {
        }

        public bool RunScript(Keys keyData)
        {
            return false;
        }

        public void SendOtherCWDigiMessage(int messageNumber, string text)
        {
            // In a digital mode the message goes through the focused radio's digital window.
            FrmMMVARI mmVariForm = GetMMVARIForm(ContestDataProvider.FocusedRadio);
            if (ContestDataProvider.IsDigiMode(ContestDataProvider.TXMode) && mmVariForm != null)
            {
                ContestDataProvider.TXOnRadio = ContestDataProvider.FocusedRadio;
                text = new ConditionalParser(this, ContestDataProvider).Resolve(text);
                SendDigiMsg("OTHER" + messageNumber, mmVariForm, ExpandMacros(text, false), false);
                return;
            }
            SendCW("OTHER" + messageNumber, CWAbbrev(text), -1, true);
        }

        public List<string> GetLocatorsFromSpots(string band)
        {
            return new List<string>();
        }

        public void SetCallFromStack(string callsign)
        {
            UCQSO line = CurrentEntryLine;
            if (line != null && line.ActualQSO != null)
                line.ActualQSO.Callsign = callsign;
        }

        public void QTCSaveChanged(QTCData data)
        {
        }

        /// <summary>
        /// An antenna controller's command (RX, RX1 or TX of a radio) was switched on or off.
        /// </summary>
        public void CtrlSelectionChanged(int radioNumber, string controllerId, string path, string command, bool status)
        {
        }

        private void MacroCommandAdd(string command)
        {
            lock (_macroCommands)
                _macroCommands.Add(command);
        }

        private void MorseRunnerProcessor(object message)
        {
            mrProcessingStop.Reset();
            mrProcessingStopped.Reset();
            try
            {
                // The simulator keys its F1 message: the text, its macros expanded, goes there.
                ContestSimulator sim = simulator[ContestDataProvider.TXOnRadio - 1];
                if (sim != null)
                {
                    sim.SetMSGCQ(ExpandMacros((string)message, true));
                    sim.SendKeyDown(Keys.F1);
                    while (sim.CheckTXStatus())
                        if (mrProcessingStop.WaitOne(10))
                        {
                            sim.SendKeyDown(Keys.Escape);
                            break;
                        }
                    handle_CWMessageFinished();
                }
            }
            finally
            {
                mrProcessingStopped.Set();
                mrProcessingThread = null;
            }
        }

        private void RefreshDXCLines(bool refreshBandmaps)
        {
            if (_activeForms.ContainsKey("FrmDXCAnn"))
                ((FrmDXCAnn)_activeForms["FrmDXCAnn"]).RefreshDXCLineItems(false);
            foreach (string bm in new[] { "FrmBandMap1", "FrmBandMap2" })
                if (refreshBandmaps && _activeForms.ContainsKey(bm))
                    ((FrmBandMap)_activeForms[bm]).RefreshBandMap(false);
        }

        /// <summary>
        /// True when the other radio is on the same band as the given one.
        /// </summary>
        private bool CheckRadioSameBand(int radioNumber)
        {
            return ContestDataProvider.ActiveR1Band == ContestDataProvider.ActiveR2Band;
        }

        private void DVKPlayingFinished()
        {
            _recordingMessageName = string.Empty;
            int radio = System.Threading.Interlocked.Exchange(ref _dvkTXRadio, 0);
            // the carrier keeps the radio it keys down on the air
            if (radio != 0 && !(_carrierOn && radio == _carrierRadio))
            {
                COMMainProvider.SetPTTOff(radio);
                COMMainProvider.SignalRadioTXStatusChange(radio, false);
            }
        }

        /// <summary>
        /// Shows a cluster or band-map choice on the entry line of the given radio.
        /// </summary>
        private void handle_ClusterChoiceEvent(int period, string band, string mode, string call, double freq, double splitFreq, int radio, string vfo, string rcvd, string recInfo, string recInfo2, string recInfo3, string comment, bool silent)
        {
            SetFrequency((decimal)freq, radio, vfo);
            UCQSO line = panelQSO?.GetLogEntryLine(radio == 2 ? 11 : RADIO1_ENTRY_LINE);
            if (line != null && line.ActualQSO != null)
                line.ActualQSO.Callsign = call;
        }

        #endregion
    }
}
