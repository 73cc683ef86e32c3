using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DXLComm;

namespace DXLog.net
{
    /// <summary>
    /// The DX cluster connection, the station network (QSOs, status, GAB chat, cluster lines of the
    /// cluster program, software interlock) and the ON4KST chat of the main window.
    /// </summary>
    public partial class FrmMain : Form
    {
        #region DX cluster
        private DXCluster _dxCluster;
        private DXCList _dxcList;
        private readonly List<DXCLine> _ownSpots = new List<DXCLine>();

        /// <summary>
        /// The cluster list: the user's own list (Database\dxclist_custom.txt of the settings
        /// folder) before the shipped one.
        /// </summary>
        private DXCList ClusterList()
        {
            return _dxcList ?? (_dxcList = new DXCList(_appDataPath + Path.DirectorySeparatorChar, "Database" + Path.DirectorySeparatorChar, "dxclist_custom.txt", "dxclist.txt"));
        }

        private void ConnectDefaultDXC(bool showErrors)
        {
            string name = ConfigFile.Config.Read("DXCDefault", ClusterList()._clusterList.Keys.FirstOrDefault() ?? string.Empty);
            ConnectDXC(name, showErrors);
        }

        /// <summary>
        /// Connects to the named cluster of the list, logging in with the log's callsign unless
        /// the list gives a user name.
        /// </summary>
        private void ConnectDXC(string name, bool showErrors)
        {
            DXCParam dxc = ClusterList().GetDXC(name);
            string callsign = ContestDataProvider?.dalHeader?.Callsign ?? string.Empty;
            if (dxc == null || (dxc.UseDefaultUserPass && callsign == string.Empty))
            {
                if (showErrors)
                    MessageBox.Show(dxc == null ? "No DX cluster selected." : "Open a log with your callsign first.", "DX cluster");
                return;
            }
            _dxCluster?.Disconnect(false);
            DXCluster cluster = dxc.UseDefaultUserPass
                ? new DXCluster(dxc.Name, dxc.Address, dxc.Port, callsign, null, true)
                : new DXCluster(dxc.Name, dxc.Address, dxc.Port, dxc.UserName, dxc.Password, true);
            cluster.ConnectedEvent += (c) => DisableEnableDXCTalkSpot(true);
            cluster.DisconnectedEvent += (c, reconnecting) => DisableEnableDXCTalkSpot(false);
            cluster.NewDataReceivedEvent += DXCluster_NewDataReceived;
            _dxCluster = cluster;
        }

        private void DXCluster_NewDataReceived(DXCluster dxc)
        {
            while (true)
            {
                string line;
                lock (dxc.RecBuffer)
                {
                    int pos = dxc.RecBuffer.IndexOf('\r');
                    if (pos < 0)
                        return;
                    line = dxc.RecBuffer.Substring(0, pos);
                    dxc.RecBuffer = dxc.RecBuffer.Substring(pos + 1);
                }
                ProcessClusterLine(line);
            }
        }

        /// <summary>
        /// A line of the cluster (direct, or from the cluster program over the network): shown in
        /// the cluster window; a spot line goes into the cluster table and the band maps.
        /// </summary>
        private void ProcessClusterLine(string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(ProcessClusterLine), text);
                return;
            }
            if (_activeForms.ContainsKey("FrmDXCluster"))
                ((FrmDXCluster)_activeForms["FrmDXCluster"]).ShowData(text);
            DXCLine line = DXCLine.FromClusterLine(text);
            if (line == null)
                return;
            if (line.Callsign == ContestDataProvider?.dalHeader?.Callsign)
            {
                lock (_ownSpots)
                    _ownSpots.Insert(0, line);
                if (_activeForms.ContainsKey("FrmDXCOwn"))
                    ((FrmDXCOwn)_activeForms["FrmDXCOwn"]).RefreshSpots();
            }
            AddDXCLine(true, true, true, line);
        }

        /// <summary>
        /// Puts a spot into the cluster table (replacing an older spot of the call on that band
        /// and mode) when the spot policy takes it: standard = the contest's bands, current = the
        /// bands the radios are on, complete = every spot.
        /// </summary>
        private void AddDXCLine(bool refresh, bool addToBandmap, bool announce, DXCLine line)
        {
            ContestData cdata = ContestDataProvider;
            if (cdata?.activeContest == null || line.Callsign == string.Empty)
                return;
            string band = line.Band != string.Empty ? line.Band : cdata.activeContest.GetBandFromFreq((decimal)line.Freq_kHz);
            switch (ConfigFile.Config.Read("DXCSpotPolicy", 0))
            {
                case 0:
                    if (!cdata.activeContest.cdata.Bands.Contains(band)) return;
                    break;
                case 1:
                    if (band != cdata.ActiveR1Band && band != cdata.ActiveR2Band) return;
                    break;
            }
            DXCDataTableData dd = new DXCDataTableData
            {
                Callsign = line.Callsign,
                Frequency_kHz = line.Freq_kHz,
                Band = band,
                Mode = line.Mode,
                Period = cdata.ActivePeriod,
                UTC = line.UTC,
                Sender = line.Sender,
                Comment = line.Comment,
                PreferredSpotter = bandMapProperties != null && bandMapProperties.PreferredSpotter.Contains(line.Sender)
            };
            lock (_dxcTable)
            {
                _dxcTable.RemoveAll(d => d.Callsign == dd.Callsign && d.Band == dd.Band && d.Mode == dd.Mode);
                _dxcTable.Add(dd);
            }
            if (refresh)
                RefreshDXCLines(addToBandmap);
        }

        /// <summary>
        /// Sends a line to the cluster: straight when connected, else through the cluster program
        /// on the network (DXS for spots, DXT for talk).
        /// </summary>
        internal void SendToDXC(string msgType, string text)
        {
            if (_dxCluster != null)
                _dxCluster.SendToCluster(text);
            else if (networkEnabled)
                CreateNetworkMessage(msgType, "ALL", new NetworkMsgTxt { MsgTxt = text });
        }

        /// <summary>
        /// Spots the call of the active entry line on its frequency; a self-spot spots the log's
        /// own callsign on the transmitting radio's frequency.
        /// </summary>
        private void SpotCall(bool selfSpot)
        {
            if (ContestDataProvider == null)
                return;
            string call;
            decimal freq;
            string comment;
            if (selfSpot)
            {
                call = ContestDataProvider.dalHeader.Callsign;
                freq = GetFrequency(ContestDataProvider.TXOnRadio);
                comment = ConfigFile.Config.Read("DXCDefaultOwnComment", string.Empty);
            }
            else
            {
                DXQSO qso = CurrentEntryLine?.ActualQSO;
                if (qso == null || qso.Callsign == string.Empty)
                    return;
                call = qso.Callsign;
                freq = qso.Frequency_kHz != 0 ? qso.Frequency_kHz : GetFrequency(qso.RadioNumber);
                comment = ConfigFile.Config.Read("DXCDefaultComment", string.Empty);
                if (addFirstExchangeFieldToSpotToolStripMenuItem.Checked && qso.Rcvd != string.Empty)
                    comment = (qso.Rcvd + " " + comment).Trim();
            }
            comment = AskText("DX spot " + call, comment);
            if (comment == null || call == string.Empty || freq <= 0)
                return;
            SendToDXC("DXS", string.Format(System.Globalization.CultureInfo.InvariantCulture, "DX {0:0.0} {1} {2}", freq, call, comment).Trim());
        }

        /// <summary>
        /// A one-line question; null when cancelled.
        /// </summary>
        private string AskText(string title, string text)
        {
            using (Form f = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(360, 36), MinimizeBox = false, MaximizeBox = false })
            {
                TextBox box = new TextBox { Text = text, Left = 6, Top = 8, Width = 270 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 282, Top = 6, Width = 72 };
                f.Controls.AddRange(new Control[] { box, ok });
                f.AcceptButton = ok;
                return f.ShowDialog(this) == DialogResult.OK ? box.Text : null;
            }
        }

        private void dxcConnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ConnectDefaultDXC(true);
        }

        private void dxcConnectOtherToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (Form f = new Form { Text = "DX cluster", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(300, 36), MinimizeBox = false, MaximizeBox = false })
            {
                ComboBox list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 6, Top = 8, Width = 210 };
                list.Items.AddRange(ClusterList()._clusterList.Keys.ToArray());
                list.SelectedItem = ConfigFile.Config.Read("DXCDefault", string.Empty);
                Button ok = new Button { Text = "Connect", DialogResult = DialogResult.OK, Left = 222, Top = 6, Width = 72 };
                f.Controls.AddRange(new Control[] { list, ok });
                f.AcceptButton = ok;
                if (f.ShowDialog(this) != DialogResult.OK || list.SelectedItem == null)
                    return;
                ConfigFile.Config.Save("DXCDefault", (string)list.SelectedItem);
                ConnectDXC((string)list.SelectedItem, true);
            }
        }

        private void dxcDisconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _dxCluster?.Disconnect(false);
            _dxCluster = null;
        }

        private void dxcTalkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string text = AskText("DX cluster", string.Empty);
            if (!string.IsNullOrEmpty(text))
                SendToDXC("DXT", text);
        }

        private void tsbDXCTalk_Click(object sender, EventArgs e)
        {
            dxcTalkToolStripMenuItem_Click(sender, e);
        }

        private void dxcSpotToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SpotCall(false);
        }

        private void tsbSpot_Click(object sender, EventArgs e)
        {
            SpotCall(false);
        }

        private void selfspotToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SpotCall(true);
        }

        private void SetSpotPolicy(int policy)
        {
            ConfigFile.Config.Save("DXCSpotPolicy", policy);
            dxcPolicyStandardToolStripMenuItem.Checked = policy == 0;
            dxcPolicyCurrentToolStripMenuItem.Checked = policy == 1;
            dxcPolicyCompleteToolStripMenuItem.Checked = policy == 2;
        }

        private void dxcPolicyStandardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetSpotPolicy(0);
        }

        private void dxcPolicyCompleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetSpotPolicy(1);
        }

        private void dxcPolicyNoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetSpotPolicy(2);
        }

        /// <summary>
        /// The user's cluster list is a copy of the shipped one, opened in the text editor.
        /// </summary>
        private void editConnectionListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string custom = Path.Combine(_appDataPath, "Database", "dxclist_custom.txt");
            if (!File.Exists(custom))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(custom));
                File.Copy(Path.Combine(DBPath, "dxclist.txt"), custom);
            }
            try
            {
                System.Diagnostics.Process.Start(custom)?.WaitForExit();
            }
            catch (Exception)
            {
            }
            _dxcList = null;
        }

        private void resetConnectionListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            File.Delete(Path.Combine(_appDataPath, "Database", "dxclist_custom.txt"));
            _dxcList = null;
        }

        private void dxcDefaultCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string text = AskText("Default comment", ConfigFile.Config.Read("DXCDefaultComment", string.Empty));
            if (text != null)
                ConfigFile.Config.Save("DXCDefaultComment", text);
        }

        private void defaultOwnSpotCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string text = AskText("Default own spot comment", ConfigFile.Config.Read("DXCDefaultOwnComment", string.Empty));
            if (text != null)
                ConfigFile.Config.Save("DXCDefaultOwnComment", text);
        }
        #endregion

        #region Station network
        private UDPCommunicator _networkUDPCommunicator;
        private int _networkMsgID = 1;
        private readonly object _lockNetObject = new object();
        private string NetworkStationID = "STN1";
        private readonly Dictionary<string, NetStatusInfo> _networkStatusInfoList = new Dictionary<string, NetStatusInfo>();
        private readonly List<NetworkGAB> _gabList = new List<NetworkGAB>();

        /// <summary>
        /// Starts or stops the network as "Network enabled" says; the address (a broadcast address
        /// of the stations' network), port and station ID come from the settings.
        /// </summary>
        private void InitializeNetwork()
        {
            if (_networkUDPCommunicator != null)
            {
                _networkUDPCommunicator.UdpDataReceived -= ProcessNetworkMessage;
                _networkUDPCommunicator.SignalStopListen.Set();
                _networkUDPCommunicator = null;
            }
            networkEnabled = networkEnabledToolStripMenuItem.Checked;
            NetworkStationID = ConfigFile.Config.Read("NetworkStationID", "STN1");
            if (!networkEnabled)
                return;
            _networkUDPCommunicator = new UDPCommunicator(ConfigFile.Config.Read("NetworkIPAddress", "127.255.255.255"), ConfigFile.Config.Read("NetworkPort", 9888), true);
            _networkUDPCommunicator.UdpDataReceived += ProcessNetworkMessage;
        }

        /// <summary>
        /// At start: the network, the interlock options and the spot policy as last saved; logged
        /// QSOs go to the other stations, the keyer's end frees the transmitter.
        /// </summary>
        private void InitializeClusterNet()
        {
            networkEnabledToolStripMenuItem.Checked = ConfigFile.Config.Read("NetworkEnabled", false);
            softwareInterlockEnabledToolStripMenuItem.Checked = ConfigFile.Config.Read("SoftwareInterlock", false);
            string interlockType = ConfigFile.Config.Read("InterlockType", interlockfirstOneWinsToolStripMenuItem.Name);
            foreach (ToolStripMenuItem item in new[] { interlockfirstOneWinsToolStripMenuItem, interlocklastOneWinsToolStripMenuItem, interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem, interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem })
                item.Checked = item.Name == interlockType;
            foreach (ToolStripMenuItem item in ifnotmsgselectionToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>())
                item.Checked = ConfigFile.Config.Read("Interlock_" + item.Name, false);
            SetSpotPolicy(ConfigFile.Config.Read("DXCSpotPolicy", 0));
            foreach (ToolStripMenuItem item in ClusterNetOptions)
                item.Checked = ConfigFile.Config.Read(item.Name, item.Checked);
            NewQSOSaved += NetworkQSOSaved;
            NewQSOSaved += BroadcastQSOSaved;
            _cwKeyer.Keyer.MessageFinishedEvent += ReleaseInterlock;
            InitializeNetwork();
        }

        public void CreateNetworkMessage(string msgType, string msgDestination, object msgObject)
        {
            UDPCommunicator udp = _networkUDPCommunicator;
            if (udp == null)
                return;
            lock (_lockNetObject)
            {
                byte[] txMessage = new NetworkMsgProcessor().PrepareMessage(msgType, _networkMsgID, NetworkStationID, msgDestination, msgObject);
                _networkMsgID = _networkMsgID >= 9999 ? 1 : _networkMsgID + 1;
                if (txMessage != null)
                    udp.SendUdpData(txMessage);
            }
        }

        /// <summary>
        /// A datagram of the network: the small envelope (type at byte 64, "XXX") or the full one;
        /// own messages and those for other stations are dropped, the rest handled on the window's
        /// thread.
        /// </summary>
        private void ProcessNetworkMessage(byte[] rxMessage)
        {
            string msgType = Encoding.Unicode.GetString(rxMessage, 64, 8).Replace("\0", "");
            if (msgType == "XXX")
                return;
            NetworkMessage netMessage = new NetworkMessage();
            netMessage.GetMessageFromStructure(rxMessage);
            if (netMessage.MsgSender == NetworkStationID || (netMessage.MsgDestination != "ALL" && netMessage.MsgDestination != NetworkStationID))
                return;
            ContestData cdata = ContestDataProvider;
            if (netMessage.MsgType == "QSO" && cdata?.activeContest == null)
                return;
            object netObject = new NetworkMsgProcessor().ProcessMessage(rxMessage, cdata, 1);
            if (netObject != null)
                BeginInvoke(new Action<NetworkMessage, object>(HandleNetworkMessage), netMessage, netObject);
        }

        private void HandleNetworkMessage(NetworkMessage msg, object netObject)
        {
            switch (msg.MsgType)
            {
                case "QSO":
                    if (ContestDataProvider?.activeContest == null)
                        return;
                    DXQSO qso = (DXQSO)netObject;
                    if (qso.OriginStnID == string.Empty)
                        qso.OriginStnID = msg.MsgSender;
                    lock (ContestDataProvider.QSOList)
                        if (ContestDataProvider.QSOList.Any(q => q.OriginStnID == qso.OriginStnID && q.OriginIDQSO == qso.OriginIDQSO && qso.OriginIDQSO != 0))
                            return;
                    DXQSO saved = ContestDataProvider.AddQSO(new DXQSO(ContestDataProvider.activeContest, qso));
                    panelQSO?.RefreshLog();
                    NewQSOSaved?.Invoke(saved);
                    break;
                case "SRQ":
                case "SRP":
                case "SSQ":
                    HandleSynch(msg.MsgType, msg.MsgSender, netObject);
                    break;
                case "STI":
                    NetworkMsgStatusInfo si = (NetworkMsgStatusInfo)netObject;
                    lock (_networkStatusInfoList)
                        _networkStatusInfoList[si.StationID] = new NetStatusInfo
                        {
                            StationID = si.StationID, Band = si.Band, Mode = si.Mode, StationType = si.StationType, QSYFreq = si.QSYFreq,
                            Radio1Freq = si.Radio1Freq, Radio2Freq = si.Radio2Freq, TimeReceived = DateTime.UtcNow, IsMyStation = false, LoggedOp = si.LoggedOp
                        };
                    break;
                case "GAB":
                    AddGab(msg.MsgSender, ((NetworkMsgTxt)netObject).MsgTxt);
                    break;
                case "DXR":
                    ProcessClusterLine(((NetworkMsgTxt)netObject).MsgTxt);
                    break;
                case "BRQ":
                case "BOK":
                case "BNA":
                case "BUN":
                case "BST":
                    HandleInterlock(msg.MsgType, msg.MsgSender, (NetworkMsgTXReq)netObject);
                    break;
                case "NRQ":
                case "NRC":
                    HandleNumberServer(msg.MsgType, msg.MsgSender, (NetworkMsgNRReq)netObject);
                    break;
                case "ABT":
                    if (!allowOtherStationsToAbortSendingToolStripMenuItem.Checked)
                        return;
                    EscStopKeying();
                    if (!hideNetworkAbortWarning.Checked)
                        panelQSO?.SetMessage1("Sending aborted by " + msg.MsgSender);
                    break;
                case "INF":
                    panelQSO?.SetMessage1(msg.MsgSender + ": " + ((NetworkMsgInfo)netObject).InfoText);
                    break;
                case "TXS":
                    // what another station sends shows on the info line while its transmitter is on
                    NetworkMsgTXStatus txs = (NetworkMsgTXStatus)netObject;
                    panelQSO?.SetMessage1(txs.Transmit == "0" ? string.Empty : msg.MsgSender + " TX: " + txs.MessageText);
                    break;
                case "SKD":
                    NetworkMsgSked sked = (NetworkMsgSked)netObject;
                    DateTime.TryParse(sked.SkedTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime skedTime);
                    double.TryParse(sked.Frequency, NumberStyles.Float, CultureInfo.InvariantCulture, out double skedFreq);
                    _dalMain?.WriteSKED(new DXSked { Callsign = sked.Callsign, SkedTime = skedTime, Frequency = skedFreq, Mode = sked.Mode, Comments = sked.Comments }.ConvertToDAL());
                    break;
                case "PAR":
                    // a partner's call goes to the real-time slot it names in the partner window,
                    // when it is for this band and mode or the window filters none
                    NetworkPartnerMsg par = (NetworkPartnerMsg)netObject;
                    if (_activeForms.ContainsKey("FrmPartner") && ContestDataProvider != null && (ContestDataProvider.Partner_NoBandModeFiltering ||
                        (par.Band == ContestDataProvider.ActiveR12Band && par.Mode == ContestDataProvider.ActiveR12Mode)))
                        ((FrmPartner)_activeForms["FrmPartner"]).NewData(par.Slot, par.Callsign);
                    break;
                case "QTC":
                    ReceiveQTC((NetworkQTC)netObject);
                    break;
            }
        }

        /// <summary>
        /// Shift+Esc: this station stops sending and asks the others to stop too.
        /// </summary>
        private void SendNetworkAbort()
        {
            if (networkEnabled)
                CreateNetworkMessage("ABT", "ALL", new NetworkMsgAbort { StationID = NetworkStationID, Radio = ContestDataProvider?.TXOnRadio.ToString() ?? "1" });
        }

        /// <summary>
        /// A station's QTC line goes to the others (those it got from another station are not
        /// sent on).
        /// </summary>
        private void SendQTC(QTCData d)
        {
            if (networkEnabled && string.IsNullOrEmpty(d.OriginSTNID))
                CreateNetworkMessage("QTC", "ALL", new NetworkQTC
                {
                    StationID = NetworkStationID, IDQTC = d.IDQTC.ToString(), Callsign = d.Callsign, Band = d.Band, Mode = d.Mode, Group = d.Group.ToString(),
                    Number = d.Number.ToString(), QTCTime = d.QTCTime, QTCCallsign = d.QTCCallsign, QTCSerial = d.QTCSerial, Sent = d.IsSentQTC ? "1" : "0"
                });
        }

        /// <summary>
        /// A QTC line another station logged goes once into this log's sent or received QTCs and
        /// its file.
        /// </summary>
        private void ReceiveQTC(NetworkQTC rx)
        {
            ContestDefinition cdef = ContestDataProvider?.activeContest;
            if (cdef == null || _dalMain == null)
                return;
            int.TryParse(rx.IDQTC, out int originID);
            Dictionary<string, QTC> list = rx.Sent == "1" ? cdef.QTCSentList : cdef.QTCRecvList;
            if (list.Values.SelectMany(q => q.QTCList).Any(q => q.OriginSTNID == rx.StationID && q.OriginIDQTC == originID))
                return;
            QTCData d = new QTCData
            {
                IDQTC = LastQTCID() + 1, IsSentQTC = rx.Sent == "1", Band = rx.Band, Mode = rx.Mode, Time = DateTime.UtcNow, Callsign = rx.Callsign, QTCTime = rx.QTCTime,
                QTCCallsign = rx.QTCCallsign, QTCSerial = rx.QTCSerial, QTCBand = string.Empty, OriginSTNID = rx.StationID, OriginIDQTC = originID
            };
            int.TryParse(rx.Group, out d.Group);
            int.TryParse(rx.Number, out d.Number);
            if (!list.ContainsKey(d.Callsign))
                list[d.Callsign] = new QTC { Callsign = d.Callsign };
            list[d.Callsign].QTCList.Add(d);
            _dalMain.WriteQTC(d.ConvertToDALSQL());
        }

        /// <summary>
        /// Status of this station (band, mode, frequencies, operator) for the other stations and
        /// the cluster program's skimmer tracking: sent when the network is switched on, a log
        /// opens, and on each change of band, mode, period, frequency, operator or station type.
        /// </summary>
        private void SendStatusInfo()
        {
            ContestData cdata = ContestDataProvider;
            if (!networkEnabled || cdata == null)
                return;
            CreateNetworkMessage("STI", "ALL", new NetworkMsgStatusInfo
            {
                StationID = NetworkStationID, Band = cdata.ActiveR1Band, Mode = cdata.ActiveR1Mode, StationType = cdata.StationType,
                QSYFreq = string.Empty, Radio1Freq = cdata.Radio1_FreqA.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Radio2Freq = cdata.Radio2_FreqA.ToString(System.Globalization.CultureInfo.InvariantCulture), LoggedOp = cdata.ActiveOperator
            });
        }

        /// <summary>
        /// The call typed on an entry line goes in real time to the partner stations (PAR), for
        /// the slot of the partner window's "As support ▸ send to first/second/third slot": while
        /// that window is open with real time enabled, or always with "Always send data".
        /// </summary>
        private void SendPartnerCall(int radioNumber, string callsign)
        {
            ContestData cdata = ContestDataProvider;
            DXQSO qso = panelQSO?.GetLogEntryLine(radioNumber == 2 ? RADIO1_ENTRY_LINE + 1 : RADIO1_ENTRY_LINE)?.ActualQSO;
            if (!networkEnabled || qso == null || !(cdata.Partner_AlwaysSendData || (cdata.Partner_RealTime && _activeForms.ContainsKey("FrmPartner"))))
                return;
            CreateNetworkMessage("PAR", "ALL", new NetworkPartnerMsg
            {
                StationID = NetworkStationID, Callsign = callsign, Band = qso.Band, Mode = qso.Mode,
                Frequency = qso.Frequency_kHz.ToString("0.0", CultureInfo.InvariantCulture), Slot = ((char)('A' + cdata.Partner_SupportSendTo - 1)).ToString()
            });
        }

        private string _cwMessageText = string.Empty;

        /// <summary>
        /// The keyer keyed or released a radio: its TX status for the Op info window, and for the
        /// other stations (TXS) the transmitting radio ("0" when off), the interlock option, the
        /// calls and serials of the entry lines and the message being sent.
        /// </summary>
        private void handle_RadioTXStatusChange(int radioNumber, bool txStatus)
        {
            if (ContestDataProvider == null)
                return;
            ContestDataProvider.Radios[radioNumber].TXStatus = txStatus;
            if (_activeForms.TryGetValue("FrmOpInfo", out object opInfo))
                ((FrmOpInfo)opInfo).ShowRadioTXStatus();
            if (!networkEnabled || panelQSO == null)
                return;
            DXQSO q1 = panelQSO.GetLogEntryLine(RADIO1_ENTRY_LINE)?.ActualQSO, q2 = panelQSO.GetLogEntryLine(RADIO1_ENTRY_LINE + 1)?.ActualQSO;
            CreateNetworkMessage("TXS", "ALL", new NetworkMsgTXStatus
            {
                StationID = NetworkStationID, Version = NetworkMsgProcessor.ProtocolVersion.ToString(), Transmit = txStatus ? radioNumber.ToString() : "0",
                Interlock = softwareInterlockEnabledToolStripMenuItem.Checked ? "1" : "0", Callsign1 = q1?.Callsign, Callsign2 = q2?.Callsign,
                Serial1 = q1?.Nr.ToString(), Serial2 = q2?.Nr.ToString(), Serial1Reserved = q1?.NumberReserved == true ? "1" : "0",
                Serial2Reserved = q2?.NumberReserved == true ? "1" : "0", MessageID = _cwKeyer.MessageID, MessageText = _cwMessageText
            });
        }

        private void NetworkQSOSaved(DXQSO qso)
        {
            if (networkEnabled && qso.OriginStnID == string.Empty)
            {
                qso.OriginStnID = NetworkStationID;
                qso.OriginIDQSO = qso.IDQSO;
                CreateNetworkMessage("QSO", "ALL", qso);
            }
        }

        /// <summary>
        /// The QSOs this station logged itself (those of an older session carry no station ID).
        /// </summary>
        private List<DXQSO> OwnQSOs()
        {
            lock (ContestDataProvider.QSOList)
                return ContestDataProvider.QSOList.Where(q => q.OriginStnID == string.Empty || q.OriginStnID == NetworkStationID).ToList();
        }

        /// <summary>
        /// Log synchronisation. SRQ: a station asks the others for their QSOs; each answers one
        /// SRP per QSO it logged itself (its QSO count and the QSO's ID). A QSO the asking station
        /// does not hold is requested with SSQ and comes back as a QSO message to it alone.
        /// </summary>
        private void HandleSynch(string msgType, string sender, object netObject)
        {
            if (ContestDataProvider?.activeContest == null)
                return;
            switch (msgType)
            {
                case "SRQ":
                    List<DXQSO> own = OwnQSOs();
                    foreach (DXQSO q in own)
                        CreateNetworkMessage("SRP", sender, new NetworkMsgSynch { StationID = NetworkStationID, QSOCount = own.Count.ToString(), QSOID = (q.OriginIDQSO != 0 ? q.OriginIDQSO : q.IDQSO).ToString() });
                    break;
                case "SRP":
                    NetworkMsgSynch srp = (NetworkMsgSynch)netObject;
                    int.TryParse(srp.QSOID, out int id);
                    bool known;
                    lock (ContestDataProvider.QSOList)
                        known = ContestDataProvider.QSOList.Any(q => q.OriginStnID == srp.StationID && q.OriginIDQSO == id);
                    if (!known)
                        CreateNetworkMessage("SSQ", sender, new NetworkMsgSynch { StationID = NetworkStationID, QSOCount = string.Empty, QSOID = srp.QSOID });
                    break;
                case "SSQ":
                    NetworkMsgSynch ssq = (NetworkMsgSynch)netObject;
                    int.TryParse(ssq.QSOID, out int wanted);
                    DXQSO found = OwnQSOs().FirstOrDefault(q => (q.OriginIDQSO != 0 ? q.OriginIDQSO : q.IDQSO) == wanted);
                    if (found != null)
                    {
                        DXQSO copy = new DXQSO(ContestDataProvider.activeContest, found) { OriginStnID = NetworkStationID, OriginIDQSO = wanted };
                        CreateNetworkMessage("QSO", sender, copy);
                    }
                    break;
            }
        }

        private void synchronizeLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (networkEnabled && ContestDataProvider != null)
                CreateNetworkMessage("SRQ", "ALL", new NetworkMsgSynchReq { StationID = NetworkStationID, QSOCount = ContestDataProvider.QSOList.Count.ToString() });
        }

        private void configureNetworkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string text = AskText("Network: broadcast address;port;station ID", ConfigFile.Config.Read("NetworkIPAddress", "127.255.255.255") + ";" +
                ConfigFile.Config.Read("NetworkPort", 9888) + ";" + ConfigFile.Config.Read("NetworkStationID", "STN1"));
            string[] fields = text?.Split(';');
            if (fields == null || fields.Length != 3 || !System.Net.IPAddress.TryParse(fields[0].Trim(), out _) || !int.TryParse(fields[1], out int port) || port < 1 || port > 65535)
                return;
            ConfigFile.Config.Save("NetworkIPAddress", fields[0].Trim());
            ConfigFile.Config.Save("NetworkPort", port);
            ConfigFile.Config.Save("NetworkStationID", fields[2].Trim().ToUpper());
            InitializeNetwork();
        }

        private void networkEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            networkEnabledToolStripMenuItem.Checked = !networkEnabledToolStripMenuItem.Checked;
            ConfigFile.Config.Save("NetworkEnabled", networkEnabledToolStripMenuItem.Checked);
            InitializeNetwork();
            SendStatusInfo();
        }
        #endregion

        #region Number server
        /// <summary>
        /// A station that uses the number server asks for the serial of its entry line (NRQ) when
        /// the option is ticked and after each QSO it logs.
        /// </summary>
        private void RequestNumber()
        {
            DXQSO qso = CurrentEntryLine?.ActualQSO;
            if (useNumberServerToolStripMenuItem.Checked && qso != null)
                CreateNetworkMessage("NRQ", "ALL", new NetworkMsgNRReq { StationID = NetworkStationID, Period = qso.Period.ToString(), Band = qso.Band, Mode = qso.Mode, Number = string.Empty });
        }

        /// <summary>
        /// NRQ: a station that does not use the number server is the server: it reserves the next
        /// serial of the period, band and mode and gives it to the asking station (NRC). NRC: the
        /// serial becomes the entry line's, marked reserved.
        /// </summary>
        private void HandleNumberServer(string msgType, string sender, NetworkMsgNRReq req)
        {
            if (ContestDataProvider?.activeContest == null)
                return;
            int.TryParse(req.Period, out int period);
            UCQSO line = CurrentEntryLine;
            DXQSO qso = line != null && line.ActiveNewLine && line.ActualQSO.Period == period && line.ActualQSO.Band == req.Band && line.ActualQSO.Mode == req.Mode ? line.ActualQSO : null;
            if (msgType == "NRQ" && !useNumberServerToolStripMenuItem.Checked)
            {
                ContestDataProvider.GetActiveQSONumber(period, req.Band, req.Mode, 1);
                int reserved = ContestDataProvider.QSONumberServer.ReserveQSONumber(period, req.Band, req.Mode);
                CreateNetworkMessage("NRC", sender, new NetworkMsgNRReq { StationID = NetworkStationID, Period = req.Period, Band = req.Band, Mode = req.Mode, Number = reserved.ToString() });
                if (qso != null && !qso.NumberReserved)
                    qso.Nr = ContestDataProvider.GetActiveQSONumber(period, req.Band, req.Mode, 1);
            }
            else if (msgType == "NRC" && useNumberServerToolStripMenuItem.Checked && qso != null && int.TryParse(req.Number, out int given))
            {
                qso.Nr = given;
                qso.NumberReserved = true;
            }
        }

        /// <summary>
        /// With the number server, a QSO whose serial the server did not give is not logged when
        /// the option says so.
        /// </summary>
        private bool NumberServerAllowsLogging(DXQSO qso)
        {
            return !useNumberServerToolStripMenuItem.Checked || !dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem.Checked || qso.NumberReserved;
        }

        private void useNumberServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleSetting(sender);
            RequestNumber();
        }
        #endregion

        #region Broadcasts and options
        /// <summary>
        /// The on/off options of the network, broadcast and DX cluster menus, kept under the
        /// item's name.
        /// </summary>
        private ToolStripMenuItem[] ClusterNetOptions => new ToolStripMenuItem[]
        {
            synchronizeCWMessagesToolStripMenuItem, dontLogQSOOnThisPCToolStripMenuItem, useNumberServerToolStripMenuItem,
            dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem, blockFkeysIfBandChangeViolationToolStripMenuItem,
            showDifferentColorDuringWaitToolStripMenuItem, blockFkeysIfOperatorIsntLoggedToolStripMenuItem, showQSYNotificationInQSYWizardToolStripMenuItem,
            showQSOStatusWhenBlockedToolStripMenuItem, useOptimisticsInterlockBlockingToolStripMenuItem, allowOtherStationsToAbortSendingToolStripMenuItem,
            radioInformationToolStripMenuItem, reportSO2VAsTwoRadiosToolStripMenuItem, qSOsToolStripMenuItem, useN1MMQSOFormatToolStripMenuItem,
            QSOTimeInMinutesOnlyToolStripMenuItem, antennaDirectionToolStripMenuItem, receiveBroadcastsToolStripMenuItem, spotWSJTXDecodesToolStripMenuItem,
            addFirstExchangeFieldToSpotToolStripMenuItem, sendSpotsToSmartSDRToolStripMenuItem1, dontSendIneligibleSpotsToSmartSDRToolStripMenuItem,
            showDXCTalkMsgInGabToolStripMenuItem, getExchangefromCommentsToolStripMenuItem, dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem
        };

        /// <summary>
        /// A logged QSO is broadcast when Broadcast ▸ QSOs is ticked; this station's own QSO also
        /// asks the number server for the next serial.
        /// </summary>
        private void BroadcastQSOSaved(DXQSO qso)
        {
            if (qSOsToolStripMenuItem.Checked)
                BCWorker.Handle_QSO(qso, useN1MMQSOFormatToolStripMenuItem.Checked, QSOTimeInMinutesOnlyToolStripMenuItem.Checked);
            if (qso.OriginStnID == NetworkStationID)
                RequestNumber();
        }

        private void synchronizeCWMessagesToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void dontLogQSOOnThisPCToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void dontAllowQSOLoggingIfNumberIsntReservedToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void blockFkeysIfBandChangeViolationToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void showDifferentActiveQSOLineColorDuringWaitStatusToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void blockFkeysIfOperatorIsntLoggedToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void showQSYNotificationInQSYWizardToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void showQSOStatusWhenBlockedToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void useOptimisticsInterlockBlockingMethodToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void allowOtherStationsToAbortSendingToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void radioInformationToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void reportSO2VAsTwoRadiosToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void qSOsToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void useN1MMQSOFormatToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void QSOTimeInMinutesOnlyToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void antennaDirectionToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void receiveBroadcastsTooStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void spotWSJTXDecodesToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void addFirstExchangeFieldToSpotToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void sendSpotsToSmartSDRToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void dontSendIneligibleSpotsToSmartSDRToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void showTalkMessagesFromDXCInGABWindowToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void getExchangefromCommentsToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        private void dontCreateLocalSpotWhenLoggingInRunToolStripMenuItem_Click(object sender, EventArgs e) => ToggleSetting(sender);
        #endregion

        #region GAB chat
        private void AddGab(string sender, string text)
        {
            lock (_gabList)
                _gabList.Add(new NetworkGAB { MsgSender = sender, MsgText = text, MsgTime = DateTime.UtcNow });
            if (!_activeForms.ContainsKey("FrmGAB"))
                ShowWindow("FrmGAB");
            if (_activeForms.ContainsKey("FrmGAB"))
            {
                FrmGAB gab = (FrmGAB)_activeForms["FrmGAB"];
                gab.MsgList = _gabList;
                gab.RefreshList();
                gab.StartFlash(false);
            }
        }

        private void sendGABToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!networkEnabled)
                return;
            List<NetworkGAB> list;
            lock (_gabList)
                list = new List<NetworkGAB>(_gabList);
            using (FrmSendGAB f = new FrmSendGAB(NetworkStationID, _networkStatusInfoList, list, "ALL"))
            {
                if (f.ShowDialog(this) != DialogResult.OK || f.MessageText == string.Empty)
                    return;
                CreateNetworkMessage("GAB", f.MessageDestination == string.Empty ? "ALL" : f.MessageDestination, new NetworkMsgTxt { MsgTxt = f.MessageText });
                AddGab(NetworkStationID, f.MessageText);
            }
        }

        private void tsbGabMessage_Click(object sender, EventArgs e)
        {
            sendGABToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// The GAB history is written to GAB.txt beside the logs, from the first unsaved message.
        /// </summary>
        public void UpdateGab(List<NetworkGAB> msgList, int lastMsgReceived)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = lastMsgReceived; i < msgList.Count; i++)
                sb.AppendLine(msgList[i].MsgTime.ToString("yyyy-MM-dd HH:mm:ss") + " " + msgList[i].MsgSender + ": " + msgList[i].MsgText);
            File.AppendAllText(Path.Combine(LogFileDirectory, "GAB.txt"), sb.ToString());
        }

        public void ClearGab()
        {
            File.Delete(Path.Combine(LogFileDirectory, "GAB.txt"));
        }
        #endregion

        #region Software interlock
        private string _interlockMsgId = string.Empty;
        private string _interlockRequestID = string.Empty;
        private Action _interlockPendingSend;

        /// <summary>
        /// True when the message being sent is one of the messages ticked under "if not message
        /// selection".
        /// </summary>
        private bool CheckInterlockNotIfMsg()
        {
            foreach (ToolStripMenuItem item in ifnotmsgselectionToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>())
                if (item.Checked && _interlockMsgId != string.Empty && _interlockMsgId.ToUpper().StartsWith(item.Name.Replace("interlock", "").Replace("ToolStripMenuItem", "").ToUpper()))
                    return true;
            return false;
        }

        /// <summary>
        /// A new request ID: the milliseconds of the time, in the 7 characters the message holds.
        /// </summary>
        private void SetInterlockRequested()
        {
            _interlockRequestID = (DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond % 10000000).ToString();
        }

        /// <summary>
        /// Asks the other stations to hold their transmitters (BRQ); the message goes out when
        /// one of them grants it (BOK).
        /// </summary>
        private void RequestCWInterlockKeyboard(string message, int txOnRadio, bool addSpaceWhenStacking)
        {
            string msgId = _interlockMsgId;
            _interlockPendingSend = () => SendCW(msgId, message, txOnRadio, addSpaceWhenStacking);
            CreateNetworkMessage("BRQ", "ALL", new NetworkMsgTXReq { StationID = NetworkStationID, Radio = txOnRadio.ToString(), RequestID = _interlockRequestID });
            // optimistic: keys at once, a refusal (BNA) stops it
            if (useOptimisticsInterlockBlockingToolStripMenuItem.Checked)
            {
                _interlock_OtherBlocked = true;
                Action send = _interlockPendingSend;
                _interlockPendingSend = null;
                send();
            }
        }

        /// <summary>
        /// Last one wins: takes the transmitter from the station that holds it (BST).
        /// </summary>
        private void RequestCWUnblockKeyboard(string message, int txOnRadio, bool addSpaceWhenStacking)
        {
            string msgId = _interlockMsgId;
            _interlockMsgId = msgId;
            _interlock_MeBlocked = false;
            _interlockPendingSend = () => SendCW(msgId, message, txOnRadio, addSpaceWhenStacking);
            CreateNetworkMessage("BST", "ALL", new NetworkMsgTXReq { StationID = NetworkStationID, Radio = txOnRadio.ToString(), RequestID = _interlockRequestID });
        }

        /// <summary>
        /// BRQ: another station wants to transmit; granted (BOK) unless this one holds the
        /// transmitter (BNA). BST: another station takes it. BOK: the pending message goes out.
        /// BNA: it is dropped (an optimistic send is stopped). BUN: the other station has finished.
        /// </summary>
        private void HandleInterlock(string msgType, string sender, NetworkMsgTXReq req)
        {
            switch (msgType)
            {
                case "BRQ":
                    bool holding = _interlock_OtherBlocked;
                    if (!holding)
                        _interlock_MeBlocked = true;
                    CreateNetworkMessage(holding ? "BNA" : "BOK", sender, new NetworkMsgTXReq { StationID = NetworkStationID, Radio = req.Radio, RequestID = req.RequestID });
                    break;
                case "BST":
                    if (_interlock_OtherBlocked && _cwKeyer.Active)
                        _cwKeyer.Stop();
                    _interlock_OtherBlocked = false;
                    _interlock_MeBlocked = true;
                    CreateNetworkMessage("BOK", sender, new NetworkMsgTXReq { StationID = NetworkStationID, Radio = req.Radio, RequestID = req.RequestID });
                    break;
                case "BOK":
                    if (req.RequestID != _interlockRequestID || _interlockPendingSend == null)
                        return;
                    _interlock_OtherBlocked = true;
                    Action send = _interlockPendingSend;
                    _interlockPendingSend = null;
                    send();
                    break;
                case "BNA":
                    if (req.RequestID != _interlockRequestID)
                        return;
                    _interlockPendingSend = null;
                    if (useOptimisticsInterlockBlockingToolStripMenuItem.Checked && _interlock_OtherBlocked)
                    {
                        _interlock_OtherBlocked = false;
                        _cwKeyer.Stop();
                    }
                    break;
                case "BUN":
                    _interlock_MeBlocked = false;
                    break;
            }
        }

        /// <summary>
        /// The keyer has finished: the transmitter is free for the other stations again.
        /// </summary>
        private void ReleaseInterlock()
        {
            if (!_interlock_OtherBlocked)
                return;
            _interlock_OtherBlocked = false;
            CreateNetworkMessage("BUN", "ALL", new NetworkMsgTXReq { StationID = NetworkStationID, Radio = ContestDataProvider?.TXOnRadio.ToString() ?? "1", RequestID = _interlockRequestID });
        }

        private void softwareInterlockEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            softwareInterlockEnabledToolStripMenuItem.Checked = !softwareInterlockEnabledToolStripMenuItem.Checked;
            ConfigFile.Config.Save("SoftwareInterlock", softwareInterlockEnabledToolStripMenuItem.Checked);
        }

        private void interlocktype_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in new[] { interlockfirstOneWinsToolStripMenuItem, interlocklastOneWinsToolStripMenuItem, interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem, interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem })
                item.Checked = item == sender;
            ConfigFile.Config.Save("InterlockType", ((ToolStripMenuItem)sender).Name);
        }

        private void interlockMsgSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            item.Checked = !item.Checked;
            ConfigFile.Config.Save("Interlock_" + item.Name, item.Checked);
        }
        #endregion

        #region ON4KST chat
        private void sendKSTMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!_activeForms.ContainsKey("FrmON4KST"))
                return;
            string text = AskText("ON4KST", string.Empty);
            if (!string.IsNullOrEmpty(text))
                ((FrmON4KST)_activeForms["FrmON4KST"]).SendText(text + "\r\n");
        }
        #endregion
    }
}
