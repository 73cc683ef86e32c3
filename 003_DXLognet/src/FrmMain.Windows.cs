using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DralaZa;
using DXLogDAL;

namespace DXLog.net
{
    /// <summary>
    /// The tool windows: their layout kept in the log (formlayout), the windows open when the log
    /// was closed opened again, MDI or floating windows, the toolbar and the windows fed from the
    /// entry lines and the log.
    /// </summary>
    public partial class FrmMain
    {
        // True while CloseContestFile closes the windows: they are saved as open.
        private bool _closingContestWindows;

        /// <summary>
        /// Keeps the window's layout in the log's header, open or closed.
        /// </summary>
        private void SaveWindowLayout(KForm f, bool open)
        {
            if (ContestDataProvider == null || f.FormID < 0)
                return;
            DALHeader.StructFormLayout layout = f.FormLayout;
            layout.State = open;
            ContestDataProvider.dalHeader.SetWPOS(f.FormID, layout);
        }

        /// <summary>
        /// Closes the log's windows, keeping each as open in the log's layout.
        /// </summary>
        private void CloseContestWindows()
        {
            _closingContestWindows = true;
            try
            {
                foreach (Form f in _activeForms.Values.OfType<Form>().ToList())
                    f.Close();
                _activeForms.Clear();
                if (ContestDataProvider != null)
                    ContestDataProvider.LogFile?.WriteHeader(ContestDataProvider.dalHeader);
            }
            finally
            {
                _closingContestWindows = false;
            }
        }

        /// <summary>
        /// Opens the windows that were open when the log was last closed.
        /// </summary>
        private void OpenContestWindows()
        {
            foreach (CustomFormLayoutClass cfl in ContestDataProvider.dalHeader.FormLayoutList.Where(l => l.FormLayout.State).ToList())
            {
                if (cfl.FormID >= 0 && cfl.FormID < KForm.WindowNames.Length && KForm.WindowNames[cfl.FormID] != string.Empty)
                    ShowWindow(KForm.WindowNames[cfl.FormID]);
            }
        }

        /// <summary>
        /// The Windows menu item of a window, in the submenus too.
        /// </summary>
        private static ToolStripMenuItem WindowItem(ToolStripMenuItem menu, string name)
        {
            foreach (ToolStripMenuItem item in menu.DropDownItems.OfType<ToolStripMenuItem>())
            {
                ToolStripMenuItem found = item.Name == name ? item : WindowItem(item, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// A shown window goes back to the place its layout held before showing (showing places a
        /// new window itself, and every move is recorded in the layout).
        /// </summary>
        private static void RestoreWindowPlace(KForm f, DALHeader.StructFormLayout layout)
        {
            if (layout.FontName != null)
                f.FormLayout = layout;
        }

        private bool FloatingWindows
        {
            get { return windowFloatingToolStripMenuItem.Checked; }
        }

        private void windowMDIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetWindowsMode(false);
        }

        private void windowFloatingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetWindowsMode(true);
        }

        /// <summary>
        /// MDI windows stay inside the main window, floating ones are owned by it; the open windows
        /// open again at once in the new mode, at their place (Mono cannot take a shown window out
        /// of the main window or put it in).
        /// </summary>
        private void SetWindowsMode(bool floating)
        {
            windowMDIToolStripMenuItem.Checked = !floating;
            windowFloatingToolStripMenuItem.Checked = floating;
            ConfigFile.Config.Save("WindowsFloating", floating);
            foreach (string name in _activeForms.Keys.ToList())
            {
                ((Form)_activeForms[name]).Close();
                ShowWindow(name);
            }
        }

        private void PlaceWindow(Form f)
        {
            if (FloatingWindows)
            {
                f.MdiParent = null;
                f.Owner = this;
            }
            else
            {
                f.Owner = null;
                // Mono keeps the top-level window manager a form got with its handle, and such a
                // form fails as an MDI child; a window that made its handle in its constructor
                // (FrmOperatorStatistics lays itself out there) drops it to get the MDI area's.
                if (f.IsHandleCreated && f.MdiParent == null)
                    typeof(Form).GetField("window_manager", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(f, null);
                f.MdiParent = this;
            }
        }

        private void toolbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolbarToolStripMenuItem.Checked = !toolbarToolStripMenuItem.Checked;
            mainToolbar.Visible = toolbarToolStripMenuItem.Checked;
            ConfigFile.Config.Save("ShowToolbar", toolbarToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Puts every open window back at its saved place and size.
        /// </summary>
        private void restoreWindowsPositionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            foreach (KForm f in _activeForms.Values.OfType<KForm>())
            {
                DALHeader.StructFormLayout layout = ContestDataProvider.dalHeader.GetWPOS(f.FormID);
                if (layout.FontName != null)
                    f.FormLayout = layout;
            }
        }

        private void tsbNPlusOne_Click(object sender, EventArgs e) => ShowWindow(ContestDataProvider?.FocusedRadio == 2 ? "FrmCheckNPlusOne2" : "FrmCheckNPlusOne1");
        private void tsbRate_Click(object sender, EventArgs e) => ShowWindow("FrmRate");
        private void tsbStatistics_Click(object sender, EventArgs e) => ShowWindow("FrmStatistics");
        private void tsbGab_Click(object sender, EventArgs e) => ShowWindow("FrmGAB");
        private void tsbDXCAnn_Click(object sender, EventArgs e) => ShowWindow("FrmDXCAnn");
        private void tsbDXCluster_Click(object sender, EventArgs e) => ShowWindow("FrmDXCluster");
        private void tsbWorldMap_Click(object sender, EventArgs e) => ShowWindow("FrmWorldMap");
        private void tsbNote_Click(object sender, EventArgs e) => addQSONoteToolStripMenuItem_Click(sender, e);
        private void tsbSummary_Click(object sender, EventArgs e) => ShowWindow("FrmSummary");
        private void tsbCheckMultipliers_Click(object sender, EventArgs e) => ShowWindow("FrmCheckMultipliers");
        private void tsbPartials_Click(object sender, EventArgs e) => ShowWindow(ContestDataProvider?.FocusedRadio == 2 ? "FrmCheckPartials2" : "FrmCheckPartials1");
        private void tsbSkeds_Click(object sender, EventArgs e) => ShowWindow("FrmSkeds");

        /// <summary>
        /// The worked grid squares map's options, kept in the settings.
        /// </summary>
        private MapProperties ReadGridsquareMapProperties()
        {
            MapProperties p = new MapProperties();
            p.alwaysCenterOnQTH = ConfigFile.Config.Read("Map_AlwaysCenterOnQTH", p.alwaysCenterOnQTH);
            p.mapCenter = ConfigFile.Config.Read("Map_Center", p.mapCenter);
            p.degWidth = ConfigFile.Config.Read("Map_DegWidth", p.degWidth);
            p.degHeight = ConfigFile.Config.Read("Map_DegHeight", p.degHeight);
            p.scalePixDeg = ConfigFile.Config.Read("Map_ScalePixDeg", p.scalePixDeg);
            p.optColorizeWorked = ConfigFile.Config.Read("Map_ColorizeWorked", p.optColorizeWorked);
            p.optShowContacts = ConfigFile.Config.Read("Map_ShowContacts", p.optShowContacts);
            p.optDisplaySpots = ConfigFile.Config.Read("Map_DisplaySpots", p.optDisplaySpots);
            p.optShowGridsquares = ConfigFile.Config.Read("Map_ShowGridsquares", p.optShowGridsquares);
            p.optShowFieldsOnly = ConfigFile.Config.Read("Map_ShowFieldsOnly", p.optShowFieldsOnly);
            p.optShowCaption = ConfigFile.Config.Read("Map_ShowCaption", p.optShowCaption);
            return p;
        }

        public void SaveGridsquareMapProperties(MapProperties p)
        {
            ConfigFile.Config.FlushOff();
            ConfigFile.Config.Save("Map_AlwaysCenterOnQTH", p.alwaysCenterOnQTH);
            ConfigFile.Config.Save("Map_Center", p.mapCenter);
            ConfigFile.Config.Save("Map_DegWidth", p.degWidth);
            ConfigFile.Config.Save("Map_DegHeight", p.degHeight);
            ConfigFile.Config.Save("Map_ScalePixDeg", p.scalePixDeg);
            ConfigFile.Config.Save("Map_ColorizeWorked", p.optColorizeWorked);
            ConfigFile.Config.Save("Map_ShowContacts", p.optShowContacts);
            ConfigFile.Config.Save("Map_DisplaySpots", p.optDisplaySpots);
            ConfigFile.Config.Save("Map_ShowGridsquares", p.optShowGridsquares);
            ConfigFile.Config.Save("Map_ShowFieldsOnly", p.optShowFieldsOnly);
            ConfigFile.Config.Save("Map_ShowCaption", p.optShowCaption);
            ConfigFile.Config.FlushOn();
        }

        /// <summary>
        /// A call typed on an entry line goes to the partner stations, the world map (the focused
        /// radio's) and the radio's N+1 window, which searches the master SCP file for it.
        /// </summary>
        public void handle_CallChanged(int radioNumber, string callsign)
        {
            SendPartnerCall(radioNumber, callsign);
            if (radioNumber == ContestDataProvider.FocusedRadio && _activeForms.TryGetValue("FrmWorldMap", out object map))
                ((FrmWorldMap)map).ShowCall(callsign);
            if (_activeForms.TryGetValue("FrmCheckNPlusOne" + (radioNumber == 2 ? 2 : 1), out object f))
            {
                FrmCheckNPlusOne n1 = (FrmCheckNPlusOne)f;
                lock (n1.scpLock)
                {
                    n1.scpWork = new SCPData { scpCallsign = callsign == string.Empty ? null : callsign, scpQSO = EntryLineQSO(radioNumber) };
                    n1.scpDoWork.Set();
                }
            }
            foreach (KLinesForm w in EntryLineWindows<KLinesForm>(radioNumber))
                w.RefreshLines();
        }

        /// <summary>
        /// The check windows of type T that follow the radio's entry line (their radio's, or the focused one).
        /// </summary>
        private List<T> EntryLineWindows<T>(int radioNumber) where T : KLinesForm
        {
            return _activeForms.Values.OfType<T>().Where(w => w.FollowsEntryLine && (w.RadioNumber == 0 ? ContestDataProvider.FocusedRadio : w.RadioNumber) == radioNumber).ToList();
        }

        /// <summary>
        /// An exchange typed on an entry line (a locator, a zone, ...): Check multipliers follows it.
        /// </summary>
        public void handle_ExchangeChanged(UCQSO line, string exchangeType)
        {
            foreach (FrmCheckMultipliers w in EntryLineWindows<FrmCheckMultipliers>(line.ActualQSO.RadioNumber))
                w.RefreshLines();
        }

        /// <summary>
        /// The QSO on a radio's entry line; radio 0 is the focused one.
        /// </summary>
        private DXQSO EntryLineQSO(int radioNumber)
        {
            int radio = radioNumber == 0 ? ContestDataProvider.FocusedRadio : radioNumber;
            return panelQSO?.GetLogEntryLine(radio == 2 ? 11 : RADIO1_ENTRY_LINE)?.ActualQSO;
        }

        /// <summary>
        /// A recorder for the contest recorder window, with Options ▸ Configure MP3's settings; its
        /// volume levels go to the SSB bargraph window.
        /// </summary>
        public SoundRecorder NewContestRecorder()
        {
            SoundRecorder recorder = new SoundRecorder(ReadXmlSetting("MP3Configuration", new MP3Configuration()));
            recorder.NewVolumeLevelEvent += (channel, level) =>
            {
                if (_activeForms.TryGetValue("FrmSSBBargraph", out object bars))
                    ((FrmSSBBargraph)bars).ShowLevel(channel, level);
            };
            return recorder;
        }

        /// <summary>
        /// A logged or edited QSO redraws the windows that show the log.
        /// </summary>
        private void RefreshWindowsOnQSO(DXQSO qso)
        {
            foreach (KLinesForm w in _activeForms.Values.OfType<KLinesForm>().ToList())
                w.RefreshLines();
            if (_activeForms.TryGetValue("FrmWkdGridsquares", out object map))
                ((FrmWkdGridsquares)map).ActiveBandChanged();
            if (_activeForms.TryGetValue("FrmStatistics", out object stats))
                ((FrmStatistics)stats).RefreshChart();
            if (_activeForms.TryGetValue("FrmBandChangeInfo", out object bc))
                ((FrmBandChangeInfo)bc).SetBandChanges();
        }
    }
}
