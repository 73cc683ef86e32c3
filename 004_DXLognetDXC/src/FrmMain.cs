/*
 * Runs a Windows Forms client that holds one DX cluster connection per tab and relays each
 * received cluster line to other stations over UDP as a "DXR" text message addressed to "ALL". UDP
 * traffic also flows the other way. Status messages update a per-station table and can send a
 * skimmer centre-frequency command to the tab tracking that station. "DXS" and "DXT" text is
 * passed on to tabs that allow cluster commands. Per-tab settings live in parallel lists mirrored
 * to a config file. Optional blacklist and duplicate filters decide which lines are relayed, and a
 * background thread prunes the duplicate cache.
 */
using CtrlCloneTst;
using DXLComm;
using DXLog.net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace DXLog.net.DXC
{
    /// <summary>
    /// Per-tab state is kept in parallel lists (clusterSelection, stationTracking, skimmerCommands,
    /// clusterCommands, centerFrequency, dxclusterConnList), where index i belongs to the tab named
    /// "tabPage{i+1}". Every path that adds or removes a tab must change all of them together.
    /// Control lookups also depend on each control name ending in that same tab number.
    /// </summary>
    public class FrmMain : Form
    {
        #region Fields
        /// <summary>
        /// Used by the duplicate check in Process_cluster_line: two spots of the same call count as
        /// one when their frequencies differ by less than this, e.g. 14025.0 and 14025.2.
        /// </summary>
        private const double DUPEFREQMARGIN = 0.3; // kHz
        /// <summary>
        /// Also the age limit RemoveOldSpotsThread applies to the cache, so a spot older than this
        /// can no longer mark a later one as a duplicate.
        /// </summary>
        private const double DUPETIMEDIFF = 120.0; // seconds
        /// <summary>
        /// Ten entries filled in InitializeConfiguration; entry k belongs to the shared command
        /// button named "btnCmd{k+1}".
        /// </summary>
        private ButtonConfig[] btnConfig;
        /// <summary>
        /// Cluster directory loaded in InitializeConfiguration; its names fill every tab's
        /// drop-down, and GetDXC turns a selected name back into connection parameters.
        /// </summary>
        private DXCList _dxcList;
        /// <summary>
        /// Passed with SB_PAGEBOTTOM to SendMessage by ScrollToBottom to move a receive box to its
        /// last page.
        /// </summary>
        private const int WM_VSCROLL = 277;
        private const int SB_PAGEBOTTOM = 7;
        /// <summary>
        /// Holds the UDP address, port and own StationID. It is read in InitializeConfiguration and
        /// replaced by the Network dialog. ProcessNetworkMessage compares senders and destinations
        /// with StationID.
        /// </summary>
        public DXLNet NetworkConfig;

        /// <summary>
        /// Win32 SendMessage, used only by ScrollToBottom.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Serialises CreateNetworkMessage so two threads sending at once cannot read or bump
        /// networkMsgID at the same time.
        /// </summary>
        private readonly object lockNetObject = new object();
        /// <summary>
        /// Set only by the bandwidth menu items and the SkimmerBW setting; CheckFreqDiff uses half
        /// and a quarter of it in kHz, which divide evenly for 48, 96 and 192.
        /// </summary>
        private int skimmerBw = 192; // Skimmer bandwidth used, 48, 96 or 192 kHz
        /// <summary>
        /// Any value other than 1 to 3 leaves the computed centre at 0 in CheckFreqDiff, so no
        /// skimmer command is sent.
        /// </summary>
        private int trackingCenter = 1; // Tracking center frequency used, 1 -> Fixed on bandwidth/2, 2 -> Same as tracking station, 3 -> Dynamically calculated based on visible carrier
        /// <summary>
        /// Runs from 1 to 9999 and wraps back to 1 in CreateNetworkMessage.
        /// </summary>
        private int networkMsgID = 1; // message ID
        /// <summary>
        /// Must be non-empty before BtnConn_Click or ConnectAllTabsToolStripMenuItem_Click will
        /// connect; its leading call part is compared with spot callsigns in Process_cluster_line.
        /// </summary>
        private string loginUsername = ""; // Stores the logged in Callsign
        private bool IgnoreDuplicates = false;
        private bool ConnectAllTabsAtStartup = false;
        private string AppPath = "";
        /// <summary>
        /// Rewritten and saved as MaxTabNumber whenever a tab is added or removed; RestoreTabData
        /// reads this many sets of per-tab keys.
        /// </summary>
        private int maxTabNumber = 1; // Stores the number of tabs to generate at startup
        private readonly object networkServer = null;
        /// <summary>
        /// Replaced by InitializeNetwork; its receive event feeds ProcessNetworkMessage.
        /// </summary>
        public UDPCommunicator networkUDPCommunicator = null;
        /// <summary>
        /// Patterns as the user typed them, with * and ? wildcards, kept so the blacklist dialog
        /// can show them again; the regex below is what is actually matched.
        /// </summary>
        private string[] BlacklistedCalls = null;
        private Regex BlackListedCallsRegex = null;
        private string[] BlacklistedSpotters = null;
        private Regex BlackListedSpottersRegex = null;
        private bool BlacklistEnabled = false;
        /// <summary>
        /// Keyed by StationID. It is locked on itself while updated because it is written from the
        /// network receive path.
        /// </summary>
        public Dictionary<string, NetStatusInfo> _networkStatusInfoList = new();
        private readonly List<String> clusterSelection = new();
        private readonly List<String> stationTracking = new();
        private readonly List<Boolean> skimmerCommands = new();
        private readonly List<Boolean> clusterCommands = new();
        private readonly List<double> centerFrequency = new();
        /// <summary>
        /// One slot per tab, null while that tab is not connected; HandleClusterReceivedData and
        /// HandleClusterDisconnect find a tab by searching this list for the cluster object.
        /// </summary>
        private readonly List<DXCluster> dxclusterConnList = new(); // stores the connected clusters
        /// <summary>
        /// Recent unique spots for the duplicate check, locked on itself because
        /// RemoveOldSpotsThread prunes it from another thread.
        /// </summary>
        private readonly List<DXCSpot> dxcSpotList = new();
        /// <summary>
        /// Set by FrmMain_FormClosing to end RemoveOldSpotsThread; setting it also ends the
        /// thread's 30-second wait at once.
        /// </summary>
        readonly ManualResetEvent SignalStopRemoving = new(false);
        /// <summary>
        /// Set by RemoveOldSpotsThread as it exits, letting FrmMain_FormClosing wait up to 3
        /// seconds for it.
        /// </summary>
        readonly ManualResetEvent SignalStoppedRemoving = new(false);
        /// <summary>
        /// Groups for an AK1A spot line: 1 the spotter (letters, digits, '/', '#', '-'), 2 the
        /// separator, 3 the frequency, 4 the DX call, 5 at least 26 characters of comment, 6 the
        /// hour as one or two digits and 7 the minutes; a trailing Z is optional.
        /// </summary>
        readonly Regex ClusterlineRegex = new("^DX DE\\s+([A-Z0-9/#-]+)(:|\\s)\\s*([0-9.]+)\\s+([A-Z0-9/]+)\\s+(.{26,})\\b([0-9]{1,2})([0-9]{2})Z?", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Marks CC-cluster lines, which start with "CC11^" and separate their fields with '^'.
        /// </summary>
        readonly Regex CC11Regex = new("^CC11\\^", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Marks AK1A spot lines, which start with "DX DE" in any letter case.
        /// </summary>
        readonly Regex AK1ARegex = new("^DX DE", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Takes the leading run of letters, digits and slashes, cutting off anything after it,
        /// such as a '-' or '#' suffix on a spotter.
        /// </summary>
        readonly Regex RawcallRegex = new("^[A-Z0-9/]+", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion

        /// <summary>
        /// Order matters here. InitializeComponent creates the menu items that
        /// InitializeConfiguration ticks. NetworkConfig must be loaded before InitializeNetwork
        /// reads it. btnConfig and _dxcList must exist before FillValues uses them.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();

            InitializeConfiguration();
            InitializeNetwork();

            FillValues();

            // The lists are stored ';'-separated; each entry becomes one alternative in the
            // regexes built below.
            BlacklistedCalls = ConfigFile.Config.Read("BlacklistedCalls", "").Split(';');
            BlacklistedSpotters = ConfigFile.Config.Read("BlacklistedSpotters", "").Split(';');
            BlacklistEnabled = ConfigFile.Config.Read("BlacklistEnabled", false);

            // Both regexes are built even while the blacklist is off, because Process_cluster_line
            // tests BlacklistEnabled before using them.
            BlackListedSpottersRegex = CreateBlacklistRegex(BlacklistedSpotters);
            BlackListedCallsRegex = CreateBlacklistRegex(BlacklistedCalls);
        }

        #region Networking

        #region Initialization
        /// <summary>
        /// Detaches the handler from any earlier communicator before replacing it, so the old
        /// object no longer calls ProcessNetworkMessage once the network settings change. int.Parse
        /// throws if Port is not a whole number.
        /// </summary>
        private void InitializeNetwork()
        {
            // Start the UDP Communicator
            if (networkUDPCommunicator != null)
            {
                networkUDPCommunicator.UdpDataReceived -= NetworkUDPCommunicator_UDPDataReceived;
                networkUDPCommunicator = null;
            }
            networkUDPCommunicator = new UDPCommunicator(NetworkConfig.IPAddress, int.Parse(NetworkConfig.Port), true);
            networkUDPCommunicator.UdpDataReceived += NetworkUDPCommunicator_UDPDataReceived;

        }
        #endregion

        #region Message processing

        /// <summary>
        /// Manages the logic behind the received network messages.
        /// </summary>
        /// 
        /// <param name="rxMessage">The message received form the network in bytes.</param>
        private void ProcessNetworkMessage(byte[] rxMessage)
        {
            // Any failure is caught and the datagram silently dropped, for example one shorter
            // than 72 bytes or a body the processor cannot decode.
            try
            {
                NetworkMessage netMessage = new();

                // Bytes 64 to 71 hold the data-type tag as four UTF-16 characters. NUL padding is
                // stripped before the switch, so a three-character tag padded with a NUL compares
                // equal to "XXX".
                var msgType = new byte[8];
                Array.Copy(rxMessage, 64, msgType, 0, 8);
                string msgDataType = Encoding.Unicode.GetString(msgType).Replace("\0", "");

                object netObject = null;
                NetworkMsgProcessor NMP = new();
                switch (msgDataType)
                {
                    // "XXX" selects the small message layout. Its sender, destination and type are
                    // copied into netMessage so the filter below treats both layouts alike, and
                    // ProcessMessage is given 0 instead of 1 to choose the layout.
                    case "XXX":
                        NetworkSmallMessage netSmallMessage = new();
                        netSmallMessage.GetMessageFromStructure(rxMessage);
                        netMessage.MsgSender = netSmallMessage.MsgSender;
                        netMessage.MsgDestination = netSmallMessage.MsgDestination;
                        netMessage.MsgType = netSmallMessage.MsgType;
                        // This station's own broadcasts come back to it; comparing the sender with
                        // StationID skips them before any decoding.
                        if (netMessage.MsgSender != NetworkConfig.StationID)
                            netObject = NMP.ProcessMessage(rxMessage, 0);
                        break;
                    default:
                        netMessage.GetMessageFromStructure(rxMessage);
                        if (netMessage.MsgSender != NetworkConfig.StationID)
                            netObject = NMP.ProcessMessage(rxMessage, 1);
                        break;
                }
                // Only decoded messages from other stations are handled, and only when addressed
                // to "ALL", to this StationID, or to "SRV" while networkServer is not null.
                if (netObject != null && netMessage.MsgSender != NetworkConfig.StationID &&
                    (netMessage.MsgDestination == "ALL" || netMessage.MsgDestination == NetworkConfig.StationID ||
                    (netMessage.MsgDestination == "SRV" && networkServer != null)))
                {
                    // Dispatches on the decoded object's runtime type name; any other type is
                    // ignored.
                    switch (netObject.GetType().Name)
                    {
                        case "NetworkMsgStatusInfo":
                            Network_status_info_received((NetworkMsgStatusInfo)netObject);
                            break;
                        case "NetworkMsgTxt":
                            Network_txt_msg(netMessage);
                            break;
                    }
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Reads the Status info messages received from the network
        /// And add or update the entry to our list of status info (_networkStatusInfoList)
        /// </summary>
        /// <param name="msg_status_info"></param>
        private void Network_status_info_received(NetworkMsgStatusInfo msg_status_info)
        {
            // Stamped with the local UTC receive time and marked as not this station.
            NetStatusInfo netStatusInfo = new()
            {
                StationID = msg_status_info.StationID,
                Band = msg_status_info.Band,
                Mode = msg_status_info.Mode,
                StationType = msg_status_info.StationType,
                QSYFreq = msg_status_info.QSYFreq,
                Radio1Freq = msg_status_info.Radio1Freq,
                Radio2Freq = msg_status_info.Radio2Freq,
                TimeReceived = DateTime.UtcNow,
                IsMyStation = false,
                LoggedOp = msg_status_info.LoggedOp
            };

            try
            {
                // Values used when the station is new: an empty band and 0 kHz. A real status
                // differs from them, so CheckFreqDiff sees a change on a station's first message.
                string _oldBand = "";
                double _oldFreq = 0;
                string newStationId = netStatusInfo.StationID;
                string _newBand = netStatusInfo.Band;
                double _newFreq = netStatusInfo.Radio1FreqDouble;

                // The old band and frequency are read and the entry replaced inside the lock.
                // CheckFreqDiff then runs outside it, using the captured values.
                lock (_networkStatusInfoList)
                {
                    if (_networkStatusInfoList.Keys.Contains(netStatusInfo.StationID))
                    {
                        NetStatusInfo oldStatusInfo = _networkStatusInfoList[netStatusInfo.StationID];
                        _oldBand = oldStatusInfo.Band;
                        _oldFreq = oldStatusInfo.Radio1FreqDouble;
                        _networkStatusInfoList[netStatusInfo.StationID] = netStatusInfo;
                    }
                    else
                    {
                        _networkStatusInfoList.Add(netStatusInfo.StationID, netStatusInfo);
                    }
                }

                // Decides whether the tab tracking this station needs a new skimmer centre
                // frequency.
                CheckFreqDiff(newStationId, _oldBand, _oldFreq, _newBand, _newFreq);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Manages the logic behind the text messages received over the network.
        /// </summary>
        /// 
        /// <param name="msg">The received message defined as a NetworkMessage.</param>
        private void Network_txt_msg(NetworkMessage msg)
        {
            // The text itself is read from the payload header of the already decoded message.
            NetworkMsgTxt netTxtMSG = new();
            netTxtMSG.GetHeaderFromStructure(msg.MsgData);
            switch (msg.MsgType)
            {
                // Both types get the same handling; text messages of other types are ignored.
                case "DXS":
                case "DXT":
                    int i = 0;
                    lock (dxclusterConnList)
                    {
                        while (i < dxclusterConnList.Count)
                        {
                            DXCluster dxc = dxclusterConnList[i];
                            // Only connected tabs whose "Cluster cmd" box is ticked receive the
                            // text; clusterCommands must be in step with dxclusterConnList for
                            // index i to mean the same tab.
                            if (dxc != null && clusterCommands[i])
                            {
                                // Show and send message
                                ShowData(i, netTxtMSG.MsgTxt + "\n");
                                // Echoed in the tab first, then sent as typed to that cluster.
                                dxc.SendToCluster(netTxtMSG.MsgTxt);
                            }
                            i += 1;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Creates a new text network message and submits it to the CreateNetworkMessage method
        /// for further processing.
        /// </summary>
        /// 
        /// <param name="msgType">Type of the message, e.g. "DXR" for a received cluster line</param>
        /// <param name="msgDestination">Destination of the message; "ALL" for all other stations
        ///                              or a station ID for a single station.</param>
        /// <param name="msgText">The actual message text</param>
        public void CreateNetworkTextMessage(string msgType, string msgDestination, string msgText)
        {
            // Wraps plain text so it can go through the common CreateNetworkMessage path.
            NetworkMsgTxt netObject = new()
            {
                MsgTxt = msgText
            };

            CreateNetworkMessage(msgType, msgDestination, netObject);
        }

        /// <summary>
        /// Creates and sends messages of all types to the network.
        /// </summary>
        /// <param name="msgType">Type of the message, e.g. "DXR" for a received cluster line</param>
        /// <param name="msgDestination">Destination of the message; "ALL" for all other stations
        ///                              or a station ID for a single station.</param>
        /// <param name="msgObject">The actual message itself; can contain any kind of object.</param>
        public void CreateNetworkMessage(string msgType, string msgDestination, object msgObject)
        {
            // The lock covers building the packet, advancing the ID and sending, so each packet
            // leaves with its own ID.
            lock (lockNetObject)
            {
                NetworkMsgProcessor NMP = new();
                byte[] txMessage;

                txMessage = NMP.PrepareMessage(msgType, networkMsgID, NetworkConfig.StationID, msgDestination, msgObject);
                // The ID advances even when PrepareMessage returns null and nothing is sent; after
                // 9999 the next ID is 1.
                networkMsgID += 1;
                if (networkMsgID > 9999) networkMsgID = 1;
                if (txMessage != null)
                {
                    SendNetworkMessage(txMessage);
                }
            }

        }

        /// <summary>
        /// Sends any kind of message out to the network UDP port that can be defined in the settings.
        /// </summary>
        /// 
        /// <param name="txMessage">The message to be sent.</param>
        private void SendNetworkMessage(byte[] txMessage)
        {
            // Send on the Network for other computers
            networkUDPCommunicator?.SendUdpData(txMessage);
        }

        #endregion

        #endregion

        #region Thread-safe calls
        /// <summary>
        /// Thread safe
        /// </summary>
        /// <param name="newText"></param>
        private delegate void SetMainStatusTextDelegate(string newText);

        /// <summary>
        /// Thread Safe
        /// </summary>
        /// <param name="newText"></param>
        private void SetMainStatusText(string newText)
        {
            // Calls from cluster or UDP threads are marshalled to the UI thread with Invoke, which
            // blocks the caller until the label is set.
            if (InvokeRequired)
            {
                SetMainStatusTextDelegate d = new(SetMainStatusText);
                Invoke(d, new object[] { newText });
            }
            else
                toolStripStatusLabel1.Text = newText;
        }

        /// <summary>
        /// Thread safe
        /// </summary>
        /// <param name="pageId"></param>
        /// <param name="newText"></param>
        private delegate void ShowDataDelegate(int pageId, string newText);

        /// <summary>
        /// Thread Safe
        /// </summary>
        /// <param name="pageId"></param>
        /// <param name="newText"></param>
        private void ShowData(int pageId, string newText)
        {
            // Same marshalling as SetMainStatusText; the calling thread waits until the text has
            // been appended.
            if (InvokeRequired)
            {
                ShowDataDelegate d = new(ShowData);
                Invoke(d, new object[] { pageId, newText });
            }
            else
            {
                // pageId is the 0-based tab index; the receive box is found by name, so that tab
                // must contain "rtbRX{pageId+1}".
                var tabPage = tabControl1.TabPages[pageId];
                var rtbRX = (RichTextBox)tabPage.Controls[$"rtbRX{pageId + 1}"];

                rtbRX.SuspendLayout();

                // Keeps the box bounded. Above 500 lines only the last 450 are kept; for example,
                // 620 lines skip 170, leaving 450.
                if (rtbRX.Lines.Count() > 500)
                {
                    rtbRX.Text = string.Join("\n", rtbRX.Lines.Skip(rtbRX.Lines.Count() - 450));
                }

                // Get scroll position
                var pos = rtbRX.GetCharIndexFromPosition(new Point(0, rtbRX.Size.Height - 1));
                // The character at the bottom-left pixel of the box gives firstLine, the index of
                // the line at the bottom edge of the visible area.
                var firstLine = rtbRX.GetLineFromCharIndex(pos);

                // Get cursor position
                var cursorOnButtom = false;

                // The caret moves to the end before appending, so cursorLine is the last line of
                // the old text.
                rtbRX.SelectionStart = rtbRX.Text.Length;
                var cursorLine = rtbRX.GetLineFromCharIndex(rtbRX.SelectionStart);

                // Replacing the empty selection at the end appends newText.
                rtbRX.SelectedText = newText;
                rtbRX.SelectionStart = rtbRX.Text.Length;

                // Scroll to the end if last line was visible (about 1px wasn't visible but it is better to scroll)
                // Or last row was selected
                rtbRX.PerformLayout();
                if (cursorLine - firstLine <= 1) cursorOnButtom = true;
                if (cursorOnButtom) ScrollToBottom(rtbRX);
            }
        }
        #endregion

        /// <summary>
        /// Initiates the configuration file.
        /// </summary>
        private void InitializeConfiguration()
        {
            // Set up Appdata path
            string appdataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Config file and cluster database are kept under a "DXLog.net" folder in the roaming
            // application-data directory.
            appdataDir = Path.Combine(appdataDir, "DXLog.net");

            // Set up app path
            AppPath = Path.GetDirectoryName(Application.ExecutablePath);
            // Copy application configuration file from application dir to appdata path
            Directory.CreateDirectory(appdataDir);
            // The shipped config is copied only when no copy exists, so later runs keep the user's
            // settings even if the file beside the executable changes.
            if (!File.Exists(Path.Combine(appdataDir, "DXLog.net.DXC.exe.config")))
                File.Copy(Path.Combine(AppPath, "DXLog.net.DXC.exe.config"),
          Path.Combine(appdataDir, "DXLog.net.DXC.exe.config"));
            // From here on AppPath is the application-data folder, so DXCList below reads its
            // Database files there rather than beside the executable.
            AppPath = appdataDir;

            // All later ConfigFile.Config Read, Save and Remove calls in this form work on this
            // copy.
            ConfigFile.Config.Initialize(Path.Combine(AppPath, "DXLog.net.DXC.exe.config"));

            // Load user-defined buttons from config
            btnConfig = new ButtonConfig[10];
            // A missing key gives the label "Custom n" and an empty command for button n.
            for (int j = 0; j < 10; j++)
            {
                btnConfig[j] = new ButtonConfig(j + 1,
                                                ConfigFile.Config.Read($"ButtonLabel{j + 1}", $"Custom {j + 1}"),
                                                ConfigFile.Config.Read($"ButtonCommand{j + 1}", ""));
            }
            // Load username from config
            loginUsername = ConfigFile.Config.Read("UserCallsign", "");
            // Load tab number from config
            maxTabNumber = ConfigFile.Config.Read("MaxTabNumber", 1);
            // Load skimmer bandwidth
            skimmerBw = ConfigFile.Config.Read("SkimmerBW", 192);
            // Load tracking center setting
            trackingCenter = ConfigFile.Config.Read("TrackingCenter", 1);
            // Load ignore duplicates
            IgnoreDuplicates = ConfigFile.Config.Read("IgnoreDuplicates", false);
            // Setting the menu ticks here requires InitializeComponent to have run first.
            ignoreDuplicateSpotsToolStripMenuItem.Checked = IgnoreDuplicates;
            // Load connect all tabs at startup
            ConnectAllTabsAtStartup = ConfigFile.Config.Read("ConnectAllTabsAtStartup", false);
            // The network settings below use FirstBroadcastIP as the default argument, so that
            // lookup runs on every start even when NetworkIPAddress is already stored.
            connectAllTabsAtStartupToolStripMenuItem.Checked = ConnectAllTabsAtStartup;

            // Load Network settings
            NetworkConfig = new DXLNet()
            {
                IPAddress = ConfigFile.Config.Read("NetworkIPAddress", FirstBroadcastIP()),
                Port = ConfigFile.Config.Read("NetworkPort", "9888"),
                StationID = ConfigFile.Config.Read("NetworkStationID", "DXCLUSTER")
            };

            // Load the DX cluster list
            _dxcList = new DXCList(AppPath + "\\", "Database\\", "dxclist_custom.txt", "dxclist.txt");
        }

        /// <summary>
        /// Returns broadcast IP address for the first network interface
        /// </summary>
        /// <returns></returns>
        public static string FirstBroadcastIP()
        {
            // Returns the broadcast address of the subnet holding this host's first IPv4 address.
            // It is used as the default network address.
            string ip;
            try
            {
                // Dns.GetHostEntry("") resolves the local host; the first IPv4 address in its list
                // decides which interface mask is used.
                IPHostEntry host = Dns.GetHostEntry("");
                IPAddress localIPv4 = host.AddressList.FirstOrDefault(current => current.AddressFamily == AddressFamily.InterNetwork);
                byte[] ip_bytes = localIPv4.GetAddressBytes();

                IPAddress subnet = null;
                // Iterate through the network interfaces 
                var interfaces = NetworkInterface.GetAllNetworkInterfaces();
                // Searches the non-loopback interfaces for a unicast entry equal to that address
                // and takes its IPv4 mask.
                foreach (NetworkInterface networkInterface in interfaces)
                {
                    if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback) 
                    {
                        // Skip loopback interfaces
                        continue; 
                    }
                    var properties = networkInterface.GetIPProperties();
                    var unicastAddresses = properties.UnicastAddresses;
                    foreach (UnicastIPAddressInformation ip_address in unicastAddresses)
                    {
                        if (ip_address.Address.Equals(localIPv4))
                        {
                            subnet = ip_address.IPv4Mask;
                            break;
                        }
                        // Once a mask has been found this also stops the inner loop.
                        if (subnet != null) break;
                    }
                }
                // Throws when no interface matched, which the catch turns into the fallback
                // address.
                byte[] subnet_bytes = subnet.GetAddressBytes();
                string[] ret_bytes = new string[4];
                for (int i = 0; i < 4; i++) ret_bytes[i] =
                        ((ip_bytes[i] & subnet_bytes[i]) | (subnet_bytes[i] ^ 255)).ToString();
                ip = string.Join(".", ret_bytes);
            }
            catch { ip = "127.255.255.255"; }
            return ip;
        }

        /// <summary>
        /// Once a new tab is created this method will take care of the steps to
        /// add it to the forms view
        /// </summary>
        private void CreateNewTab()
        {
            // The new tab's number is the count plus one. Tabs must therefore stay numbered 1 to n
            // without gaps, which RemoveLastTab keeps by removing only the last.
            TabPage newTab = new();
            int tabNo = tabControl1.TabPages.Count + 1;
            newTab.Name = $"tabPage{tabNo}";
            newTab.Text = "Not connected";
            tabControl1.TabPages.Add(newTab);

            // Clones every control of the currently selected tab, which need not be tab 1. A
            // control whose cloning or renaming throws is skipped.
            foreach (Control item in tabControl1.SelectedTab.Controls)
            {
                try
                {
                    Control cl = ControlFactory.CloneCtrl(item);
                    // Renames the clone for the new tab. A name ending in "10" loses every "10"
                    // and gets the new number, so "btnConn10" becomes "btnConn11". Any other name
                    // has only its last character replaced, so "btnConn1" becomes "btnConn2".
                    if (cl.Name.EndsWith("10"))
                        cl.Name = cl.Name.Replace("10", "") + tabNo.ToString();
                    else
                        cl.Name = cl.Name.Substring(0, cl.Name.Length - 1) + tabNo.ToString();

                    // Add the Control object.
                    newTab.Controls.Add(cl);
                    // The clone gets the source control's position and size.
                    cl.SetBounds(item.Bounds.X, item.Bounds.Y, item.Bounds.Width, item.Bounds.Height);
                }
                catch
                {

                }
            }

            // The handlers that tab 1's controls get in InitializeComponent are attached here;
            // each lookup is cast directly, so every renamed control must exist under the expected
            // name.
            var newComboData = (ComboBox)newTab.Controls[$"cbDXC{tabNo}"];
            newComboData.SelectedIndexChanged += CbDXC_SelectedIndexChanged;

            var newBtnConn = (Button)newTab.Controls[$"btnConn{tabNo}"];
            newBtnConn.Click += BtnConn_Click;
            // A new tab always starts disconnected, whatever the source tab showed: Connect
            // enabled, Disconnect disabled, receive and send boxes emptied.
            newBtnConn.Enabled= true;

            var newBtnDisc = (Button)newTab.Controls[$"btnDisc{tabNo}"];
            newBtnDisc.Click += BtnDisc_Click;
            newBtnDisc.Enabled = false;

            var newRtbRx = (RichTextBox)newTab.Controls[$"rtbRX{tabNo}"];
            newRtbRx.Clear();
            newRtbRx.Enter += Rtb_Enter;
            newRtbRx.LinkClicked += Rtb_LinkClick;

            var newTxtSend = (TextBox)newTab.Controls[$"txtSend{tabNo}"];
            newTxtSend.Text = "";
            newTxtSend.KeyDown += TxtSend_KeyDown;

            var newbtnStation = (Button)newTab.Controls[$"btnStation{tabNo}"];
            newbtnStation.Click += BtnStation_Click;

            var newChkSkimmerComands = (CheckBox)newTab.Controls[$"chkSkimmerCommands{tabNo}"];
            newChkSkimmerComands.CheckedChanged += ChkSkimmerCommands_CheckedChanged;

            var newChkClusterComands = (CheckBox)newTab.Controls[$"chkClusterCommands{tabNo}"];
            newChkClusterComands.CheckedChanged += ChkClusterCommands_CheckedChanged;

            // SetTabData indexes the per-tab lists at the new tab number, so callers must have
            // added those entries first: RestoreTabData at startup, NewTabToolStripMenuItem_Click
            // later.
            SetTabData(newTab);

            // The tab's connection slot starts empty and is filled by BtnConn_Click.
            dxclusterConnList.Add(null);
        }

        /// <summary>
        /// Fills the selected values from the config on startup
        /// </summary>
        private void FillValues()
        {
            // Add null element for the first tab
            dxclusterConnList.Add(null);

            // Set the assigned button names ...
            for (int k = 0; k < 10; k++)
            {
                // The slot for tab 1 is added to dxclusterConnList just above, before any other
                // tab exists. The Controls string indexer matches names without regard to case, so
                // "BtnCmd1" finds "btnCmd1".
                var b = (Button)Controls[$"BtnCmd{k + 1}"];
                b.Text = btnConfig[k].ButtonLabel;
            }

            // Skimmer bandwidth
            bw48.Checked = (skimmerBw == 48);
            // Exactly one bandwidth item is ticked for a stored 48, 96 or 192; any other stored
            // value leaves all three unticked while CheckFreqDiff still uses it.
            bw96.Checked = (skimmerBw == 96);
            bw192.Checked = (skimmerBw == 192);

            // Skimmer center frequency
            fixedOnBandwidth2ToolStripMenuItem.Checked = (trackingCenter == 1);
            // Likewise tracking modes 1 to 3 tick one item each.
            sameAsTrackingStationToolStripMenuItem.Checked = (trackingCenter == 2);
            dynamicallyCalculatedToolStripMenuItem.Checked = (trackingCenter == 3);

            // RestoreTabData must run first because SetTabData reads the lists it fills; only tab
            // 1 is filled here, the rest when FrmMain_Shown creates them.
            RestoreTabData();
            SetTabData(tabControl1.TabPages[0]);
        }

        /// <summary>
        /// Sets the data back to what it was from the config
        /// </summary>
        /// <param name="tabPage">Page that should be modified</param>
        private void SetTabData(TabPage tabPage)
        {
            // Determine tabpage index
            int tabNo = int.Parse(tabPage.Name.Replace("tabPage", ""));

            // tabNo comes from the page name "tabPage{n}" and selects entry n-1 of each per-tab
            // list.
            var newComboData = (ComboBox)tabPage.Controls[$"cbDXC{tabNo}"];

            // Fill the pull-down list ...
            foreach (DXCParam cluster in _dxcList._clusterList.Values)
            {
                // Appends every cluster name from the directory to the drop-down.
                newComboData.Items.Add(cluster.Name);
            }

            // Select the cluster ...
            if (newComboData.Items.Contains(clusterSelection[tabNo - 1]))
                newComboData.Text = clusterSelection[tabNo - 1];

            var newChkSkimmerComands = (CheckBox)tabPage.Controls[$"chkSkimmerCommands{tabNo}"];
            // Setting Checked fires CheckedChanged only when the value changes, and the handler
            // then writes the same value back to config.
            newChkSkimmerComands.Checked = skimmerCommands[tabNo - 1];

            var newbtnStation = (Label)tabPage.Controls[$"lbStation{tabNo}"];
            // The tracked station is shown on the tab's label, with an empty entry shown as
            // "None".
            newbtnStation.Text =  stationTracking[tabNo - 1] == string.Empty ? "None" : stationTracking[tabNo - 1];

            var newChkClusterComands = (CheckBox)tabPage.Controls[$"chkClusterCommands{tabNo}"];
            newChkClusterComands.Checked = clusterCommands[tabNo - 1];
        }

        /// <summary>
        /// Sets the tab data from the config
        /// </summary>
        private void RestoreTabData()
        {
            // Reads maxTabNumber sets of keys numbered from 1. Missing keys give no cluster, no
            // tracked station and both boxes unticked.
            int i = 1;
            while (i <= maxTabNumber)
            {
                // Set the cluster ...
                var savedCluster = ConfigFile.Config.Read($"Cluster{i}", "");
                clusterSelection.Add(savedCluster);

                // Set the skimmer command checkbox
                skimmerCommands.Add(ConfigFile.Config.Read($"SkimmerCommands{i}", false));

                // Set station tracking
                stationTracking.Add(ConfigFile.Config.Read($"TrackingStation{i}", ""));

                // Set cluster command checkbox
                clusterCommands.Add(ConfigFile.Config.Read($"ClusterCommands{i}", false));

                // The remembered centre starts at 0, so the first centre computed for a tab
                // differs from it and is sent.
                centerFrequency.Add(0);

                i += 1;
            }
        }

        /// <summary>
        /// Shows the button plugin window for the corresponding button
        /// </summary>
        /// <param name="sender"></param>
        private void ShowEditSetting(object sender)
        {
            // The button number is parsed from its name "btnCmd{n}" and selects btnConfig[n-1].
            var button = (Button)sender;
            var btnId = int.Parse((button.Name.Replace("btnCmd", "")));
            var config = btnConfig[btnId - 1];
            FrmButtonConfig btnconf = new(config.ButtonLabel, config.ButtonCommand);
            // Only OK changes anything. The new label and command are saved at once and apply to
            // every tab, since the ten buttons are shared by all tabs.
            if (btnconf.ShowDialog() == DialogResult.OK)
            {
                // Save values in the object
                config.ButtonLabel = btnconf.ButtonLabel;
                config.ButtonCommand = btnconf.ButtonCommand;
                // Save values in the config
                ConfigFile.Config.Save($"ButtonLabel{btnId}", config.ButtonLabel);
                ConfigFile.Config.Save($"ButtonCommand{btnId}", config.ButtonCommand);
                // Save name in the current tab
                button.Text = config.ButtonLabel;
            }
        }

        /// <summary>
        /// Once a custom button (btnCmd*) is clicked on this method will handle passing
        /// the values to the active tab.
        /// </summary>
        /// <param name="sender">The button that has been clicked on</param>
        private void Button_clicked(object sender)
        {
            var button = (Button)sender;
            var btnId = int.Parse((button.Name.Replace("btnCmd", "")));
            var config = btnConfig[btnId - 1];
            TabPage currentTab = tabControl1.SelectedTab;
            // The command goes to the cluster of the selected tab, found through its "tabPage{n}"
            // name. Nothing happens when that tab is not connected.
            int pageId = int.Parse(currentTab.Name.Replace("tabPage", ""));
            DXCluster currentDXCluster = dxclusterConnList[pageId - 1];
            if (currentDXCluster != null)
            {
                // Echoed in the tab's receive box before it is sent.
                ShowData(pageId - 1, config.ButtonCommand + "\n");
                currentDXCluster.SendToCluster(config.ButtonCommand);
            }
        }

        /// <summary>
        /// Lets the user choose the station to track for the tab of the pressed button.
        /// </summary>
        /// <param name="sender">The button that has been pressed</param>
        /// <param name="e">The according event</param>
        private void BtnStation_Click(object sender, EventArgs e)
        {
            var btnStation = (Button)sender;
            // The tab number comes from the button name "btnStation{n}".
            int tabNo = int.Parse((btnStation.Name.Replace("btnStation", "")));

            TabPage tabPage = tabControl1.TabPages[tabNo - 1];

            FrmStation frmStation = new(stationTracking[tabNo - 1]);
            
            // The choice is saved at once. An empty StationID shows "None" and means CheckFreqDiff
            // finds no tab for any station here.
            if (frmStation.ShowDialog() == DialogResult.OK)
            {
                var lblStation = (Label)tabPage.Controls[$"lbStation{tabNo}"];
                stationTracking[tabNo - 1] = frmStation.StationID;
                ConfigFile.Config.Save($"TrackingStation{tabNo}", frmStation.StationID);
                lblStation.Text = frmStation.StationID == string.Empty ? "None" : frmStation.StationID;
            }
        }

        /// <summary>
        /// Connects the tab of the pressed button to the selected DX cluster.
        /// </summary>
        /// <param name="sender">The button that has been pressed</param>
        /// <param name="e">The according event</param>
        private void BtnConn_Click(object sender, EventArgs e)
        {
            var btnConn = (Button)sender;
            TabPage tabPage = (TabPage)btnConn.Parent;
            // The tab number comes from the button name, and the sibling controls are found on the
            // button's parent tab page.
            int tabNo = int.Parse((btnConn.Name.Replace("btnConn", "")));

            var btnDisc = (Button)tabPage.Controls[$"btnDisc{tabNo}"];

            var cbDXC = (ComboBox)tabPage.Controls[$"cbDXC{tabNo}"];


            // Checks run in order: a cluster must be chosen, then a callsign must be set. A
            // failing check shows a message box and changes nothing.
            if (cbDXC.Text == "")
            {
                MessageBox.Show("Please select DX cluster from dropdown list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (loginUsername == "")
            {
                MessageBox.Show("Please set user callsign in menu.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                // Get cluster params and connect to the cluster ...
                DXCParam dxc = _dxcList.GetDXC(cbDXC.Text);

                // A name no longer in the directory returns without any message.
                if (dxc == null) return;

                // With default credentials the user's callsign is the login and the password is
                // null; otherwise the directory entry's own user name and password are used.
                if (dxc.UseDefaultUserPass)
                {
                    dxclusterConnList[tabNo - 1] = new DXCluster(dxc.Name, dxc.Address, dxc.Port, loginUsername, null, false);
                }
                else
                {
                    dxclusterConnList[tabNo - 1] = new DXCluster(dxc.Name, dxc.Address, dxc.Port, dxc.UserName, dxc.Password, false);
                }

                // Displays related info
                SetMainStatusText($"{DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")} -> Connecting to {dxclusterConnList[tabNo - 1].DXCName} DX cluster...");

                // Setup event handlers
                dxclusterConnList[tabNo - 1].ConnectedEvent += HandleClusterConnect;
                // These four handlers are attached right after the object is created;
                // BtnDisc_Click and HandleClusterDisconnect detach the same four.
                dxclusterConnList[tabNo - 1].DisconnectedEvent += HandleClusterDisconnect;
                dxclusterConnList[tabNo - 1].NewDataReceivedEvent += HandleClusterReceivedData;
                dxclusterConnList[tabNo - 1].SignalMessageEvent += HandleClusterMessage;

                // Switch buttons state ...
                btnDisc.Enabled = true;
                btnConn.Enabled = false;
                // The tab title shows the cluster name until the tab is disconnected.
                tabPage.Text = dxclusterConnList[tabNo - 1].DXCName;

            }
        }

        /// <summary>
        /// Disconnects the tab of the pressed button from its DX cluster.
        /// </summary>
        /// <param name="sender">The button that has been pressed</param>
        /// <param name="e">The according event</param>
        private void BtnDisc_Click(object sender, EventArgs e)
        {
            var btnDisc = (Button)sender;
            TabPage tabPage = (TabPage)btnDisc.Parent;
            int tabNo = int.Parse( (btnDisc.Name.Replace("btnDisc", "")));
            
            var btnConn = (Button)tabPage.Controls[$"btnConn{tabNo}"];

            // A tab with no connection only has its buttons reset.
            if (dxclusterConnList[tabNo - 1] == null)
            {
                btnDisc.Enabled = false;
                btnConn.Enabled = true;
                return;
            }

            // Remove event handlers
            dxclusterConnList[tabNo - 1].ConnectedEvent -= HandleClusterConnect;
            // The handlers are removed before Disconnect is called, so this method resets the tab
            // itself. The status text still reads DXCName before the slot is cleared.
            dxclusterConnList[tabNo - 1].DisconnectedEvent -= HandleClusterDisconnect;
            dxclusterConnList[tabNo - 1].NewDataReceivedEvent -= HandleClusterReceivedData;
            dxclusterConnList[tabNo - 1].SignalMessageEvent -= HandleClusterMessage;

            // Switch buttons state ...
            btnDisc.Enabled = false;
            btnConn.Enabled = true;

            // Disconnect from the cluster ...
            dxclusterConnList[tabNo - 1].Disconnect(false);

            // Displays related info
            SetMainStatusText($"{DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")} -> Disconnected from {dxclusterConnList[tabNo - 1].DXCName} DX cluster...");

            // Destroy cluster reference ...
            dxclusterConnList[tabNo - 1] = null;

            tabPage.Text = "Not connected";
        }

        /// <summary>
        /// Once the dropdown index is changed this method will store the new setting in the config.
        /// </summary>
        /// <param name="sender">The dropdown that has been modified</param>
        /// <param name="e">The according event</param>
        private void CbDXC_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cbDXC = (ComboBox)sender;
            // The tab number comes from the name "cbDXC{n}".
            int dxcId = int.Parse(cbDXC.Name.Replace("cbDXC", ""));
            // Persisted as Cluster{n} and mirrored into clusterSelection, so SetTabData can
            // restore the choice.
            ConfigFile.Config.Save($"Cluster{dxcId}", cbDXC.Text);
            clusterSelection[dxcId-1] = cbDXC.Text;
        }

        /// <summary>
        /// Checks if a new line has been detected
        /// </summary>
        /// <param name="dxcId">The tab id</param>
        /// <returns></returns>
        private bool BufferHasLines(int dxcId)
        {
            // True only for a connected tab whose receive buffer holds at least one
            // '\r'-terminated line.
            if (dxclusterConnList[dxcId] == null) return false;
            if (dxclusterConnList[dxcId].RecBuffer.IndexOf('\r') >= 0) return true;
            return false;
        }

        /// <summary>
        /// Sends the skimmer center frequency command to the cluster of the given tab
        /// </summary>
        /// 
        /// <param name="pgid"></param>
        /// <param name="_newFreq"></param>
        private void SendSkimmerQsyCommand(int pgid, double _newFreq)
        {
            // The cast applies to _newFreq before the multiplication, so the frequency is cut to
            // whole kHz and then given in Hz: 14192.7 becomes 14192, sent as "SKIMMER/LO_FREQ
            // 14192000".
            string sndData = string.Format("SKIMMER/LO_FREQ {0}", (int)_newFreq * 1000);

            // The command is sent and the centre remembered only for a connected tab. Otherwise
            // centerFrequency keeps its old value, so a later status change tries again.
            if (dxclusterConnList[pgid] != null)
            {
                ShowData(pgid, sndData + "\n");
                dxclusterConnList[pgid].SendToCluster(sndData);
                centerFrequency[pgid] = _newFreq;
            }
        }


        /// <summary>
        /// Remove last tab and the related data
        /// </summary>
        private void RemoveLastTab()
        {
            // Only the last tab is removed, and never when it is the only tab, which keeps tab
            // numbers contiguous.
            if (tabControl1.TabPages.Count > 1)
            {
                // The 1-based number of the tab being removed, also used to name its config keys
                // below.
                int lastPgId = tabControl1.TabCount;
                // Mono fails to remove the selected page that holds the focus: the page before it is selected first
                if (tabControl1.SelectedIndex == lastPgId - 1) tabControl1.SelectedIndex = lastPgId - 2;
                // Every parallel list loses its last entry together, so the remaining indexes
                // still match their tabs.
                dxclusterConnList.RemoveAt(dxclusterConnList.Count - 1);
                tabControl1.TabPages.RemoveAt(tabControl1.TabPages.Count - 1);
                clusterSelection.RemoveAt(clusterSelection.Count - 1);
                skimmerCommands.RemoveAt(skimmerCommands.Count - 1);
                stationTracking.RemoveAt(stationTracking.Count - 1);
                clusterCommands.RemoveAt(clusterCommands.Count - 1);
                centerFrequency.RemoveAt(centerFrequency.Count - 1);
                // MaxTabNumber is saved so the next start recreates the same number of tabs.
                maxTabNumber = tabControl1.TabCount;
                // Store tab number in the configuration file
                ConfigFile.Config.Save("MaxTabNumber", maxTabNumber);
                // Remove tab data from config file
                ConfigFile.Config.Remove($"Cluster{lastPgId}");
                ConfigFile.Config.Remove($"SkimmerCommands{lastPgId}");
                ConfigFile.Config.Remove($"TrackingStation{lastPgId}");
                ConfigFile.Config.Remove($"ClusterCommands{lastPgId}");
                return;
            }
        }

        /// <summary>
        /// Tab switching
        /// </summary>
        private void SetSendFocus()
        {
            TabPage currentTab = tabControl1.SelectedTab;
            // Derives the send box name from the page name: "tabPage3" gives "txtSend3".
            TextBox txtSendData = (TextBox)currentTab.Controls[currentTab.Name.Replace("tabPage", "txtSend")];
            txtSendData.Focus();
        }

        /// <summary>
        /// Return the start frequency (kHz) of the bands
        /// </summary>
        /// <param name="band"></param>
        /// <returns></returns>
        private double GetStartFrequencyForBand(string band)
        {
            // Band start frequencies in kHz. An unknown band string gives 0, which makes
            // CheckFreqDiff send nothing.
            return band switch
            {
                "160" => 1800,
                "80" => 3500,
                "60" => 5351,
                "40" => 7000,
                "30" => 10100,
                "20" => 14000,
                "17" => 18068,
                "15" => 21000,
                "12" => 24890,
                "10" => 28000,
                "50" => 50000,
                "70" => 70000,
                "144" => 144000,
                "432" => 432000,
                "902" => 902000,
                "1296" => 1296000,
                "2300" => 2300000,
                "3400" => 3400000,
                "5650" => 5760000,
                "10G" => 10368000,
                "24G" => 24048000,
                _ => 0,
            };
        }

        /// <summary>
        /// Create regex from blacklist
        /// </summary>
        /// <param name="blacklist"></param>
        /// <returns></returns>
        private Regex CreateBlacklistRegex(string[] blacklist)
        {
            // Builds one alternation, with * meaning any run of non-space characters and ? one
            // non-space character: entries "DL*" and "K?X" give "^(DL\S*|K\SX)$". Other characters
            // enter the pattern as typed, so regex symbols in an entry keep their regex meaning.
            string strRegex = "";
            foreach (string item in blacklist)
            {
                strRegex = strRegex + (strRegex == "" ? "^(" : "|") + item.Replace("*", "\\S*").Replace("?", "\\S");
            }
            // Anchored at both ends, so an entry must match the whole callsign, not just a part of
            // it.
            strRegex += ")$";
            return new Regex(strRegex, RegexOptions.Compiled);
        }

        /// <summary>
        /// Command sent to skimmer server if needed
        /// </summary>
        /// <param name="stationId"></param>
        /// <param name="_oldBand"></param>
        /// <param name="_oldFreq"></param>
        /// <param name="_newBand"></param>
        /// <param name="_newFreq"></param>
        private void CheckFreqDiff(string stationId, string _oldBand, double _oldFreq, string _newBand, double _newFreq)
        {
            // Any error, such as a per-tab list shorter than expected, is swallowed and no command
            // is sent.
            try
            {
                // Only the first tab tracking this station is used, and only when its "Skimmer
                // cmd" box is ticked.
                if (stationTracking.Contains(stationId))
                {
                    int dxcID = stationTracking.IndexOf(stationId);
                    if (dxcID > -1 && skimmerCommands[dxcID])
                    {
                        // Nothing happens when neither band nor frequency changed since this
                        // station's previous status.
                        if (_oldBand != _newBand || _oldFreq != _newFreq)
                        {
                            double _startFrequency = GetStartFrequencyForBand(_newBand);
                            if (_startFrequency > 0)
                            {
                                double _newFreqint = 0;
                                switch (trackingCenter)
                                {
                                    case 1:  // Fixed on bandwidth/2 ...
                                        // Mode 1 uses the band start plus half the bandwidth,
                                        // wherever the station is. At 192 kHz on band "20" this
                                        // gives 14000 + 96 = 14096.
                                        _newFreqint = _startFrequency + (skimmerBw / 2);
                                        break;
                                    case 2:  // Same as tracking station ...
                                        // Mode 2 follows the station itself; a frequency of 0 is
                                        // filtered out by the check below.
                                        _newFreqint = _newFreq;
                                        break;
                                    case 3:  // Dynamically calculated ...
                                        // Mode 3 starts from the mode 1 centre and moves it in
                                        // quarter-bandwidth steps until the station lies within a
                                        // quarter bandwidth of it. At 192 kHz on "20", a station
                                        // at 14200 moves the centre from 14096 to 14144, then
                                        // 14192, and stops.
                                        _newFreqint = _startFrequency + (skimmerBw / 2);
                                        // Shift center if new frequency goes "out-of-bounds"
                                        if (_newFreq > _newFreqint + (skimmerBw / 4))
                                        {
                                            while (_newFreq > _newFreqint + (skimmerBw / 4))
                                            {
                                                _newFreqint = _newFreqint + (skimmerBw / 4);
                                            }
                                        }
                                        else if (_newFreq < _newFreqint - (skimmerBw / 4))
                                        {
                                            // Downward steps are undone if the window would start
                                            // below the band. A station at 14010 first moves the
                                            // centre to 14048; 14048 - 96 = 13952 is below 14000,
                                            // so the centre goes back to 14096.
                                            while (_newFreq < _newFreqint - (skimmerBw / 4))
                                            {
                                                _newFreqint = _newFreqint - (skimmerBw / 4);
                                            }
                                            // Don't shift over band start ...
                                            if (_newFreqint - (skimmerBw / 2) < _startFrequency)
                                            {
                                                _newFreqint = _startFrequency + (skimmerBw / 2);
                                            }
                                        }
                                        break;
                                }
                                // A command is sent only when the centre really moves, so repeated
                                // status messages do not repeat the same command.
                                if (_newFreqint > 0 && _newFreqint != centerFrequency[dxcID])
                                {
                                    // OK decided to change the center frequency ...
                                    SendSkimmerQsyCommand(dxcID, _newFreqint);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Helper method to maintain the correct scroll position
        /// </summary>
        /// <param name="MyRichTextBox"></param>
        public static void ScrollToBottom(RichTextBox MyRichTextBox) {
            // Scrolls the box to its bottom page with a window message, which needs the control's
            // handle to exist.
            SendMessage(MyRichTextBox.Handle, WM_VSCROLL, (IntPtr)SB_PAGEBOTTOM, IntPtr.Zero);
        }

        /// <summary>
        /// Parses a cluster line into a spot and decides whether it should be forwarded
        /// </summary>
        /// <param name="clusterLine"></param>
        /// <returns></returns>
        private bool Process_cluster_line(string clusterLine)
        {
            // True means the caller should forward the line, false that it is dropped. Lines in
            // neither cluster format leave the spot unfilled.
            DXCSpot newspot = new();
            if (CC11Regex.IsMatch(clusterLine))
            {
                // CC Cluster format
                // CC11^{freq_khz}^{call}^{date_d-MMM-yyyy}^{time_HHmm}^{comment}^{spotter}^{spotter_real_reporter?}^{??}^{PC-node_IP}~
                string[] fields = clusterLine.Split('^');
                // A CC11 line with too few fields or unreadable values is caught below and
                // forwarded unfiltered.
                try
                {
                    // The frequency is read with '.' as the decimal separator, whatever the system
                    // locale.
                    newspot.Freq_kHz = double.Parse(fields[1], CultureInfo.GetCultureInfo("en-US"));
                    newspot.Callsign = fields[2];
                    // The date and time fields are joined, a Z suffix is removed, and the result
                    // is parsed as "d-MMM-yyyy Hmm" with invariant English month names.
                    string datetime_string = fields[3].Trim() + " " + fields[4].Replace("Z", "");
                    newspot.UTC = DateTime.ParseExact(datetime_string, "d-MMM-yyyy Hmm", CultureInfo.InvariantCulture);
                    // The spotter field is cut down to its leading call.
                    newspot.Sender = RawcallRegex.Match(fields[6]).Value;
                }
                catch
                {
                    return true;
                }
            }
            else if (AK1ARegex.IsMatch(clusterLine))
            {
                // AK1A Cluster format
                Match m = ClusterlineRegex.Match(clusterLine);
                // An AK1A-looking line that fails the full pattern leaves the spot unfilled.
                if (m.Success)
                {
                    try
                    {
                        newspot.Sender = RawcallRegex.Match(m.Groups[1].Value).Value;
                        newspot.Freq_kHz = double.Parse(m.Groups[3].Value, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"));
                        newspot.Callsign = m.Groups[4].Value;
                        // AK1A lines carry only hours and minutes, so today's UTC date is assumed.
                        newspot.UTC = new DateTime(DateTime.UtcNow.Year,
                                                    DateTime.UtcNow.Month,
                                                    DateTime.UtcNow.Day,
                                                    int.Parse(m.Groups[6].Value),
                                                    int.Parse(m.Groups[7].Value),
                                                    0);
                        // A time 23 hours or more in the future is taken as yesterday's. At 00:05
                        // UTC a "2359Z" spot becomes yesterday 23:59, instead of 23.9 hours ahead.
                        if (newspot.UTC.Subtract(DateTime.UtcNow).TotalHours >= 23.0)
                        {
                            newspot.UTC = newspot.UTC.Subtract(TimeSpan.FromDays(1));
                        }
                    }
                    catch
                    {
                        // Unparsable numbers in a matched AK1A line also send the line on
                        // unfiltered.
                        return true;
                    }
                }
            }
            // Only a spot whose Callsign is not the empty string goes through the checks below;
            // anything else reaches the final return true.
            if (newspot.Callsign != "")
            {
                // Ignore own spots or messages ...
                if (newspot.Callsign == RawcallRegex.Match(loginUsername).Value)
                {
                    // A spot whose call equals the leading call of loginUsername returns here. It
                    // is forwarded without the blacklist or duplicate checks.
                    return true;
                }

                // Blacklisting
                if (BlacklistEnabled && BlackListedCallsRegex.IsMatch(newspot.Callsign)) { return false; }
                // When the blacklist is on, a matching DX call (line above) or spotter drops the
                // spot before it can enter the duplicate cache.
                if (BlacklistEnabled && BlackListedSpottersRegex.IsMatch(newspot.Sender)) { return false; }

                // Duplicate check ...
                if (IgnoreDuplicates)
                {
                    // The check and the add happen under one lock, so the cleaner thread cannot
                    // prune between them.
                    lock(dxcSpotList)
                    {
                        // A duplicate has the same call, a frequency within 0.3 kHz and a spot
                        // time within 120 s either way. A spot at 14025.0 and 12:00 matches one at
                        // 14025.2 and 12:01, but not one at 14025.4. Duplicates are not cached, so
                        // the window counts from the first spot.
                        if (!dxcSpotList.Exists(obj => obj.Callsign == newspot.Callsign &&
                                                Math.Abs(obj.Freq_kHz - newspot.Freq_kHz) < DUPEFREQMARGIN &&
                                                Math.Abs(obj.UTC.Subtract(newspot.UTC).TotalSeconds) < DUPETIMEDIFF))
                        {
                            // New unique spot, add to cached list ...
                            dxcSpotList.Add(newspot);
                        }
                        else
                        {
                            // Duplicate spot, don't use this ...
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Thread to clean up the old spots.
        /// </summary>
        private void RemoveOldSpotsThread()
        {
            // Both events are reset when the thread starts, so a new thread begins in the running
            // state.
            SignalStoppedRemoving.Reset();
            SignalStopRemoving.Reset();
            while (true)
            {
                // Sleeps up to 30 seconds but wakes at once when a stop is signalled.
                SignalStopRemoving.WaitOne(30000);
                // Stop requested?
                if (SignalStopRemoving.WaitOne(0))
                {
                    break;
                }
                // Remove old spots
                lock (dxcSpotList)
                {
                    // Age is judged by the spot's own UTC time, not its arrival. A spot stamped
                    // more than 120 s ago is removed even if it just arrived.
                    dxcSpotList.RemoveAll(obj => obj.UTC < DateTime.UtcNow.AddSeconds(-DUPETIMEDIFF));
                }
            }
            // Signalled last, so FrmMain_FormClosing knows the loop has ended.
            SignalStoppedRemoving.Set();
        }
        #region Event handlers
        /// <summary>
        /// DX cluster events ...
        /// </summary>
        /// <param name="dxc"></param>
        private void HandleClusterConnect(DXCluster dxc)
        {
            // Only updates the status bar; the buttons were already switched in BtnConn_Click.
            if (dxc != null)
                SetMainStatusText($"{DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")} -> Connected to {dxc.DXCName} DX cluster... ");
        }

        /// <summary>
        /// Handles a disconnect of a DX cluster and resets its tab when it is not reconnecting
        /// </summary>
        /// <param name="dxc"></param>
        /// <param name="isReconnecting"></param>
        private void HandleClusterDisconnect(DXCluster dxc, bool isReconnecting)
        {
            // The status bar is updated for every disconnect, including ones followed by a
            // reconnect.
            if (dxc != null)
                SetMainStatusText($"{DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")} -> Disconnected from {dxc.DXCName} DX cluster... ");

            // if cluster interface is still enabled ... do this
            if (!isReconnecting)
            {
                // Only a final disconnect detaches the four handlers and frees the tab's slot and
                // buttons.
                if (dxc != null)
                {
                    // Remove event handlers
                    dxc.ConnectedEvent -= HandleClusterConnect;
                    dxc.DisconnectedEvent -= HandleClusterDisconnect;
                    dxc.NewDataReceivedEvent -= HandleClusterReceivedData;
                    dxc.SignalMessageEvent -= HandleClusterMessage;
                    // Find DX cluster in the tab
                    int i = 0;
                    bool PgFound = false;
                    // The tab is found by object reference, because the event carries only the
                    // cluster object.
                    while (i < dxclusterConnList.Count && !PgFound)
                    {
                        if (dxclusterConnList[i] != null && dxclusterConnList[i] == dxc) PgFound = true; else i += 1;
                    }
                    // A cluster that no tab holds any more, e.g. one already cleared, is left
                    // alone.
                    if (!PgFound) return;
                    dxclusterConnList[i] = null;
                    // Get tab
                    var tabPage = tabControl1.TabPages[i];
                    // Get buttons
                    var btnConn = (Button)tabPage.Controls[$"btnConn{i + 1}"];
                    var btnDisc = (Button)tabPage.Controls[$"btnDisc{i + 1}"];
                    // Switch buttons state ...
                    btnConn.Enabled = true;
                    btnDisc.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Shows the received cluster lines and forwards them to the network
        /// </summary>
        /// <param name="dxc"></param>
        private void HandleClusterReceivedData(DXCluster dxc)
        {
            // The tab is found by reference as in HandleClusterDisconnect; data from a cluster no
            // tab holds is left unread.
            if (dxc == null) return;
            // Find DX cluster in the tab
            int pageId = 0;
            bool pgFound = false;
            while (pageId < dxclusterConnList.Count && !pgFound)
            {
                if (dxclusterConnList[pageId] != null && dxclusterConnList[pageId] == dxc) pgFound = true; else pageId += 1;
            }
            if (!pgFound) return;
            // Read data from buffer ...
            while (BufferHasLines(pageId))
            {
                // Every complete line is handled in turn; trailing text without a '\r' stays
                // buffered until more arrives.
                string newdata = string.Empty;

                // Read first line from buffer ...
                lock (dxc.RecBuffer)
                {
                    // Cuts the text before the first '\r' and removes it together with the '\r'. A
                    // buffer "A\rB\rC" yields "A" and leaves "B\rC", then yields "B" and leaves
                    // "C".
                    int linepos = dxc.RecBuffer.IndexOf('\r');
                    newdata = dxc.RecBuffer.Substring(0, linepos);
                    // Clear line from buffer ...
                    if (dxc.RecBuffer.Length > linepos + 1)
                        dxc.RecBuffer = dxc.RecBuffer.Substring(linepos + 1);
                    else
                        dxc.RecBuffer = string.Empty;
                }

                // Show and send message
                ShowData(pageId, newdata + "\n");
                // Parsed as (!IgnoreDuplicates && !BlacklistEnabled) || Process_cluster_line. With
                // both filters off every line is relayed without parsing. Otherwise
                // Process_cluster_line decides and also fills the duplicate cache. Every line is
                // still shown in the tab.
                if (!IgnoreDuplicates && !BlacklistEnabled || Process_cluster_line(newdata))
                {
                    // Relayed to all stations as a "DXR" text message.
                    string msgType = "DXR";
                    string msgDest = "ALL";
                    string msgText = newdata;
                    CreateNetworkTextMessage(msgType, msgDest, msgText);
                }  
            }
        }

        /// <summary>
        /// Shows a message of a DX cluster in the status bar
        /// </summary>
        /// <param name="dxc"></param>
        /// <param name="message"></param>
        private void HandleClusterMessage(DXCluster dxc, string message)
        {
            // Cluster status messages only go to the status bar.
            SetMainStatusText(message);
        }

        private void NetworkUDPCommunicator_UDPDataReceived(byte[] rxData)
        {
            // Runs on the thread that raises the UDP event; the UI updates further down use the
            // Invoke helpers.
            ProcessNetworkMessage(rxData);
        }
        #endregion

        #region Form and menu operations
        /// <summary>
        /// Form and menu operations ...
        /// </summary>
        private void FrmMain_Shown(object sender, EventArgs e)
        {
            // Check tabpages to create ...
            while (maxTabNumber > tabControl1.TabCount) CreateNewTab();           
            // Connecting runs only after every saved tab exists, so
            // ConnectAllTabsToolStripMenuItem_Click sees all of them.
            if (ConnectAllTabsAtStartup) connectAllTabsToolStripMenuItem.PerformClick();
            SetSendFocus();

            // Start thread to clean up old spots from list of spots
            var removeOldSpotsThread = new Thread(RemoveOldSpotsThread)
            {
                IsBackground = true,
                Name = "Removing old spots thread",
                Priority = ThreadPriority.Lowest
            };
            // A background thread at lowest priority does not keep the process alive;
            // FrmMain_FormClosing asks it to stop.
            removeOldSpotsThread.Start();

        }

        /// <summary>
        /// Stops the thread cleaning up old spots
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Signals the cleaner to stop and waits at most 3 seconds for it to finish.
            SignalStopRemoving.Set();
            SignalStoppedRemoving.WaitOne(3000);
        }

        /// <summary>
        /// Place user focus on entering new commands and disable copy from chat
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rtb_Enter(object sender, EventArgs e)
        {
            RichTextBox rtb = ((RichTextBox)sender);
            // The tab number comes from the name "rtbRX{n}"; focus moves to that tab's send box,
            // so typing always goes to the send line.
            int pageId = int.Parse(rtb.Name.Replace("rtbRX", ""));
            TabPage pg = tabControl1.TabPages[pageId - 1];
            TextBox txtSend = (TextBox)pg.Controls[$"txtSend{pageId}"];
            txtSend.Focus();
        }

        /// <summary>
        /// Allow only links to be open by mouse click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rtb_LinkClick(object sender, LinkClickedEventArgs e)
        {
            // Only absolute http or https links are opened; other schemes and relative text are
            // ignored.
            if (!Uri.TryCreate(e.LinkText, UriKind.Absolute, out Uri linkUri) ||
                (linkUri.Scheme != Uri.UriSchemeHttp && linkUri.Scheme != Uri.UriSchemeHttps))
                return;
            ProcessStartInfo sInfo = new(linkUri.AbsoluteUri);
            Process.Start(sInfo);
        }

        /// <summary>
        /// Handle "return" key in the text send box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtSend_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txtSendData = (TextBox)sender;
            TabPage pg = (TabPage)txtSendData.Parent;
            // The tab number comes from the parent page name, so the box must sit directly on its
            // tab page.
            int pageId = int.Parse(pg.Name.Replace("tabPage", ""));

            if (e.KeyCode == Keys.Return)
            {
                // Suppressing the key press keeps the TextBox from handling Enter itself.
                e.SuppressKeyPress = true;
                ShowData(pageId - 1, txtSendData.Text + "\n");
                // The text is echoed even when the tab is not connected, but sent only when it is.
                dxclusterConnList[pageId - 1]?.SendToCluster(txtSendData.Text);
                txtSendData.Text = "";
            }
        }

        /// <summary>
        /// Custom command button: right click edits it, left click sends its command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCmd_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click edits the button and a left click sends its command; other mouse
            // buttons do nothing.
            if (e.Button == MouseButtons.Right)
            {
                //Edit the button settings if right clicked
                ShowEditSetting(sender);
            }
            else if (e.Button == MouseButtons.Left)
            {
                Button_clicked(sender);
            }
        }

        /// <summary>
        /// Save user's name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmUserData frmUserData = new(loginUsername);
            if (frmUserData.ShowDialog() == DialogResult.OK)
            {
                // Saved at once; new connections log in with this callsign, and existing ones are
                // not affected.
                loginUsername = frmUserData.Callsign;
                ConfigFile.Config.Save("UserCallsign", loginUsername);
            }                
        }

        /// <summary>
        /// Add new tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Defaults are appended before CreateNewTab, because its SetTabData call reads these
            // lists at the new tab's index.
            clusterSelection.Add("");
            skimmerCommands.Add(false);
            stationTracking.Add("");
            clusterCommands.Add(false);
            centerFrequency.Add(0);
            CreateNewTab();
            // The new count is saved so the next start recreates this tab.
            maxTabNumber = tabControl1.TabCount;
            // Store tab number in the configuration file
            ConfigFile.Config.Save("MaxTabNumber", maxTabNumber);
        }

        /// <summary>
        /// Remove tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tab removed is always the last one, whichever tab is selected.
            RemoveLastTab();
        }

        /// <summary>
        /// Maintain focus on txtSend
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps keyboard input on the new tab's send box.
            SetSendFocus();
        }

        /// <summary>
        /// Skimmer commands enabled for tab (checkbox)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkSkimmerCommands_CheckedChanged(object sender, EventArgs e)
        {
            var chkSkimmerCommands = (CheckBox)sender;
            int pageId = int.Parse(chkSkimmerCommands.Name.Replace("chkSkimmerCommands", ""));
            // Saved per tab and mirrored into skimmerCommands, which CheckFreqDiff reads on the
            // next status message.
            ConfigFile.Config.Save($"SkimmerCommands{pageId}", chkSkimmerCommands.Checked);
            skimmerCommands[pageId - 1] = chkSkimmerCommands.Checked;
        }

        /// <summary>
        /// Cluster commands enabled for tab (checkbox)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChkClusterCommands_CheckedChanged(object sender, EventArgs e)
        {
            var chkClusterCommands = (CheckBox)sender;
            int pageId = int.Parse(chkClusterCommands.Name.Replace("chkClusterCommands", ""));
            // Saved per tab and mirrored into clusterCommands, which Network_txt_msg reads before
            // passing network text on.
            ConfigFile.Config.Save($"ClusterCommands{pageId}", chkClusterCommands.Checked);
            clusterCommands[pageId - 1] = chkClusterCommands.Checked;
        }

        /// <summary>
        /// Skimmer bandwidth 48 kHz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BW48_Click(object sender, EventArgs e)
        {
            // The three bandwidth items behave as one choice. The new value applies from the next
            // status change; no command is sent now.
            bw48.Checked = true;
            bw96.Checked = false;
            bw192.Checked = false;
            ConfigFile.Config.Save("SkimmerBW", 48);
            skimmerBw = 48;
        }

        /// <summary>
        /// Skimmer bandwidth 96 kHz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BW96_Click(object sender, EventArgs e)
        {
            // Same pattern as BW48_Click for 96 kHz.
            bw48.Checked = false;
            bw96.Checked = true;
            bw192.Checked = false;
            ConfigFile.Config.Save("SkimmerBW", 96);
            skimmerBw = 96;
        }

        /// <summary>
        /// Skimmer bandwidth 192 kHz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BW192_Click(object sender, EventArgs e)
        {
            // Same pattern as BW48_Click for 192 kHz.
            bw48.Checked = false;
            bw96.Checked = false;
            bw192.Checked = true;
            ConfigFile.Config.Save("SkimmerBW", 192);
            skimmerBw = 192;
        }

        /// <summary>
        /// Skimmer center frequency "Fixed on bandwidth/2"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FixedOnBandwidth2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The three tracking items behave as one choice. The mode applies from the next status
            // change seen by CheckFreqDiff.
            fixedOnBandwidth2ToolStripMenuItem.Checked = true;
            sameAsTrackingStationToolStripMenuItem.Checked = false;
            dynamicallyCalculatedToolStripMenuItem.Checked = false;
            trackingCenter = 1;
            ConfigFile.Config.Save("TrackingCenter", 1);
        }

        /// <summary>
        /// Skimmer center frequency "Same as tracking station"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SameAsTrackingStationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same pattern for mode 2.
            fixedOnBandwidth2ToolStripMenuItem.Checked = false;
            sameAsTrackingStationToolStripMenuItem.Checked = true;
            dynamicallyCalculatedToolStripMenuItem.Checked = false;
            trackingCenter = 2;
            ConfigFile.Config.Save("TrackingCenter", 2);
        }

        /// <summary>
        /// Skimmer center frequency "Dynamically calculated"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DynamicallyCalculatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same pattern for mode 3.
            fixedOnBandwidth2ToolStripMenuItem.Checked = false;
            sameAsTrackingStationToolStripMenuItem.Checked = false;
            dynamicallyCalculatedToolStripMenuItem.Checked = true;
            trackingCenter = 3;
            ConfigFile.Config.Save("TrackingCenter", 3);
        }

        /// <summary>
        /// Connect all tabs (menu item)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConnectAllTabsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without a callsign nothing happens and no message is shown, unlike clicking Connect
            // on a single tab.
            if (loginUsername == "") return;
            for (int i = 0; i < tabControl1.TabCount; i++)
            {
                TabPage tabPage = tabControl1.TabPages[i];
                int tabNo = int.Parse(tabPage.Name.Replace("tabPage", ""));
                var btnConn = (Button)tabPage.Controls[$"btnConn{tabNo}"];
                var cbDXC = (ComboBox)tabPage.Controls[$"cbDXC{tabNo}"];

                // Skips tabs with no cluster chosen and tabs already connected, whose Connect
                // button is disabled.
                if (cbDXC.Text != string.Empty && btnConn.Enabled)
                {
                    // Called directly with null EventArgs, which BtnConn_Click does not use.
                    BtnConn_Click(btnConn, null);
                }
            }
        }

        /// <summary>
        /// Network settings (menu item)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetworkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmNetwork frmNetwork = new(NetworkConfig);
            if (frmNetwork.ShowDialog() == DialogResult.OK)
            {
                // Only OK applies the dialog's settings; they are saved and the UDP communicator
                // is rebuilt.
                NetworkConfig = frmNetwork.NetConfig;
                // Save settings ...
                ConfigFile.Config.Save("NetworkIPAddress", NetworkConfig.IPAddress);
                ConfigFile.Config.Save("NetworkPort", NetworkConfig.Port);
                ConfigFile.Config.Save("NetworkStationID", NetworkConfig.StationID);
                // Re-init interfaces ...
                InitializeNetwork();
            }
        }
        /// <summary>
        /// Ignore duplicate spots (menu item)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IgnoreDuplicateSpotsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ignoreDuplicateSpotsToolStripMenuItem.Checked = !ignoreDuplicateSpotsToolStripMenuItem.Checked;
            ConfigFile.Config.Save("IgnoreDuplicates", ignoreDuplicateSpotsToolStripMenuItem.Checked);
            IgnoreDuplicates = ignoreDuplicateSpotsToolStripMenuItem.Checked;
            // Clearing the cache means spots seen before the toggle cannot mark new ones as
            // duplicates.
            dxcSpotList.Clear(); // List with DX spots AK1A/CC11 to detect duplicate spots
        }

        /// <summary>
        /// Connect all tabs at startup (menu item)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConnectAllTabsAtStartupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            connectAllTabsAtStartupToolStripMenuItem.Checked = !connectAllTabsAtStartupToolStripMenuItem.Checked;
            ConfigFile.Config.Save("ConnectAllTabsAtStartup", connectAllTabsAtStartupToolStripMenuItem.Checked);
            // Read only at the next start, in FrmMain_Shown.
            ConnectAllTabsAtStartup = connectAllTabsAtStartupToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Blacklists suspicious call signs or clusters nodes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BlacklistingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog shows entries separated by spaces and they are split on spaces again
            // afterwards, while the config stores them separated by ';'.
            string calls = string.Join(" ", BlacklistedCalls);
            string spotters = string.Join(" ", BlacklistedSpotters);

            FrmBlacklist frmBlacklist = new(BlacklistEnabled, calls, spotters);
            if (frmBlacklist.ShowDialog() == DialogResult.OK)
            {
                BlacklistedSpotters = frmBlacklist.Spotters.Split(' ');
                BlacklistedCalls = frmBlacklist.Calls.Split(' ');
                BlacklistEnabled = frmBlacklist.Blacklist;

                // The regexes are rebuilt at once, so the next line received uses the new lists.
                BlackListedSpottersRegex = CreateBlacklistRegex(BlacklistedSpotters);
                BlackListedCallsRegex = CreateBlacklistRegex(BlacklistedCalls);

                ConfigFile.Config.Save("BlacklistEnabled", BlacklistEnabled);
                ConfigFile.Config.Save("BlacklistedCalls", string.Join(";", BlacklistedCalls));
                ConfigFile.Config.Save("BlacklistedSpotters", string.Join(";", BlacklistedSpotters));
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private IContainer components = null;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private Button btnCmd1;
        private Button btnCmd2;
        private Button btnCmd3;
        private Button btnCmd4;
        private Button btnCmd5;
        private Button btnCmd6;
        private Button btnCmd7;
        private Button btnCmd8;
        private Button btnCmd9;
        private Button btnCmd10;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem networkToolStripMenuItem;
        private MenuStrip menuStrip1;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem newTabToolStripMenuItem;
        private ToolStripMenuItem removeTabToolStripMenuItem;
        /// <summary>
        /// tabPage1 and its controls, whose names end in 1, form the template that CreateNewTab
        /// clones.
        /// </summary>
        private TabPage tabPage1;
        private Button btnDisc1;
        private Button btnConn1;
        private Label lbDXC1;
        private ComboBox cbDXC1;
        private TextBox txtSend1;
        private RichTextBox rtbRX1;
        /// <summary>
        /// Tab order defines the 0-based index that every per-tab list uses.
        /// </summary>
        private TabControl tabControl1;
        private ToolStripMenuItem userDataToolStripMenuItem;
        private CheckBox chkSkimmerCommands1;
        private Label lbStation1;
        private Button btnStation1;
        private CheckBox chkClusterCommands1;
        private ToolStripMenuItem skimmerToolStripMenuItem;
        private ToolStripMenuItem bw48;
        private ToolStripMenuItem bw96;
        private ToolStripMenuItem bw192;
        private ToolStripMenuItem trackingToolStripMenuItem;
        private ToolStripMenuItem centerFrequencyToolStripMenuItem;
        private ToolStripMenuItem fixedOnBandwidth2ToolStripMenuItem;
        private ToolStripMenuItem sameAsTrackingStationToolStripMenuItem;
        private ToolStripMenuItem dynamicallyCalculatedToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem operatingToolStripMenuItem;
        private ToolStripMenuItem connectAllTabsToolStripMenuItem;
        private ToolStripMenuItem ignoreDuplicateSpotsToolStripMenuItem;
        private ToolStripMenuItem connectAllTabsAtStartupToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem blacklistingToolStripMenuItem;

        /// <summary>
        /// Disposes the component container when the form is disposed.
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
        /// Builds tab 1 with controls named with the suffix 1, the ten shared command buttons,
        /// which all use BtnCmd_MouseDown, and the menus. It also wires the Shown and FormClosing
        /// events that start and stop the spot cleaner.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmMain));
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.btnCmd1 = new Button();
            this.btnCmd2 = new Button();
            this.btnCmd3 = new Button();
            this.btnCmd4 = new Button();
            this.btnCmd5 = new Button();
            this.btnCmd6 = new Button();
            this.btnCmd7 = new Button();
            this.btnCmd8 = new Button();
            this.btnCmd9 = new Button();
            this.btnCmd10 = new Button();
            this.settingsToolStripMenuItem = new ToolStripMenuItem();
            this.userDataToolStripMenuItem = new ToolStripMenuItem();
            this.networkToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.skimmerToolStripMenuItem = new ToolStripMenuItem();
            this.bw48 = new ToolStripMenuItem();
            this.bw96 = new ToolStripMenuItem();
            this.bw192 = new ToolStripMenuItem();
            this.trackingToolStripMenuItem = new ToolStripMenuItem();
            this.centerFrequencyToolStripMenuItem = new ToolStripMenuItem();
            this.fixedOnBandwidth2ToolStripMenuItem = new ToolStripMenuItem();
            this.sameAsTrackingStationToolStripMenuItem = new ToolStripMenuItem();
            this.dynamicallyCalculatedToolStripMenuItem = new ToolStripMenuItem();
            this.ignoreDuplicateSpotsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.newTabToolStripMenuItem = new ToolStripMenuItem();
            this.removeTabToolStripMenuItem = new ToolStripMenuItem();
            this.menuStrip1 = new MenuStrip();
            this.operatingToolStripMenuItem = new ToolStripMenuItem();
            this.connectAllTabsToolStripMenuItem = new ToolStripMenuItem();
            this.connectAllTabsAtStartupToolStripMenuItem = new ToolStripMenuItem();
            this.tabPage1 = new TabPage();
            this.chkClusterCommands1 = new CheckBox();
            this.btnStation1 = new Button();
            this.lbStation1 = new Label();
            this.chkSkimmerCommands1 = new CheckBox();
            this.btnDisc1 = new Button();
            this.btnConn1 = new Button();
            this.lbDXC1 = new Label();
            this.cbDXC1 = new ComboBox();
            this.txtSend1 = new TextBox();
            this.rtbRX1 = new RichTextBox();
            this.tabControl1 = new TabControl();
            this.blacklistingToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel1 });
            this.statusStrip1.Location = new Point(0, 463);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(830, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(815, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnCmd1
            // 
            this.btnCmd1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd1.Location = new Point(12, 435);
            this.btnCmd1.Name = "btnCmd1";
            this.btnCmd1.Size = new Size(75, 23);
            this.btnCmd1.TabIndex = 8;
            this.btnCmd1.Text = "SH/DX";
            this.btnCmd1.UseVisualStyleBackColor = true;
            this.btnCmd1.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // btnCmd2
            // 
            this.btnCmd2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd2.Location = new Point(93, 435);
            this.btnCmd2.Name = "btnCmd2";
            this.btnCmd2.Size = new Size(75, 23);
            this.btnCmd2.TabIndex = 9;
            this.btnCmd2.Text = "SH/DX/50";
            this.btnCmd2.UseVisualStyleBackColor = true;
            this.btnCmd2.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // btnCmd3
            // 
            this.btnCmd3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd3.Location = new Point(174, 435);
            this.btnCmd3.Name = "btnCmd3";
            this.btnCmd3.Size = new Size(75, 23);
            this.btnCmd3.TabIndex = 10;
            this.btnCmd3.Text = "Custom 3";
            this.btnCmd3.UseVisualStyleBackColor = true;
            this.btnCmd3.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // btnCmd4
            // 
            this.btnCmd4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd4.Location = new Point(255, 435);
            this.btnCmd4.Name = "btnCmd4";
            this.btnCmd4.Size = new Size(75, 23);
            this.btnCmd4.TabIndex = 11;
            this.btnCmd4.Text = "Custom 4";
            this.btnCmd4.UseVisualStyleBackColor = true;
            this.btnCmd4.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // btnCmd5
            // 
            this.btnCmd5.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd5.Location = new Point(336, 435);
            this.btnCmd5.Name = "btnCmd5";
            this.btnCmd5.Size = new Size(75, 23);
            this.btnCmd5.TabIndex = 12;
            this.btnCmd5.Text = "Custom 5";
            this.btnCmd5.UseVisualStyleBackColor = true;
            this.btnCmd5.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // btnCmd6
            // 
            this.btnCmd6.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd6.Location = new Point(417, 435);
            this.btnCmd6.Name = "btnCmd6";
            this.btnCmd6.Size = new Size(75, 23);
            this.btnCmd6.TabIndex = 13;
            this.btnCmd6.Text = "Custom 6";
            this.btnCmd6.UseVisualStyleBackColor = true;
            this.btnCmd6.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // btnCmd7
            // 
            this.btnCmd7.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd7.Location = new Point(498, 435);
            this.btnCmd7.Name = "btnCmd7";
            this.btnCmd7.Size = new Size(75, 23);
            this.btnCmd7.TabIndex = 14;
            this.btnCmd7.Text = "Custom 7";
            this.btnCmd7.UseVisualStyleBackColor = true;
            this.btnCmd7.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // btnCmd8
            // 
            this.btnCmd8.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd8.Location = new Point(579, 435);
            this.btnCmd8.Name = "btnCmd8";
            this.btnCmd8.Size = new Size(75, 23);
            this.btnCmd8.TabIndex = 15;
            this.btnCmd8.Text = "Custom 8";
            this.btnCmd8.UseVisualStyleBackColor = true;
            this.btnCmd8.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // btnCmd9
            // 
            this.btnCmd9.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd9.Location = new Point(660, 435);
            this.btnCmd9.Name = "btnCmd9";
            this.btnCmd9.Size = new Size(75, 23);
            this.btnCmd9.TabIndex = 16;
            this.btnCmd9.Text = "Custom 9";
            this.btnCmd9.UseVisualStyleBackColor = true;
            this.btnCmd9.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // btnCmd10
            // 
            this.btnCmd10.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCmd10.Location = new Point(741, 435);
            this.btnCmd10.Name = "btnCmd10";
            this.btnCmd10.Size = new Size(75, 23);
            this.btnCmd10.TabIndex = 17;
            this.btnCmd10.Text = "Custom 10";
            this.btnCmd10.UseVisualStyleBackColor = true;
            this.btnCmd10.MouseDown += new MouseEventHandler(this.BtnCmd_MouseDown);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.userDataToolStripMenuItem,
                this.networkToolStripMenuItem,
                this.toolStripMenuItem1,
                this.skimmerToolStripMenuItem,
                this.trackingToolStripMenuItem,
                this.toolStripSeparator1,
                this.blacklistingToolStripMenuItem,
                this.ignoreDuplicateSpotsToolStripMenuItem,
                this.toolStripMenuItem2,
                this.newTabToolStripMenuItem,
                this.removeTabToolStripMenuItem });
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new Size(61, 20);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // userDataToolStripMenuItem
            // 
            this.userDataToolStripMenuItem.Name = "userDataToolStripMenuItem";
            this.userDataToolStripMenuItem.Size = new Size(191, 22);
            this.userDataToolStripMenuItem.Text = "User data";
            this.userDataToolStripMenuItem.Click += new EventHandler(this.UserDataToolStripMenuItem_Click);
            // 
            // networkToolStripMenuItem
            // 
            this.networkToolStripMenuItem.Name = "networkToolStripMenuItem";
            this.networkToolStripMenuItem.Size = new Size(191, 22);
            this.networkToolStripMenuItem.Text = "Network";
            this.networkToolStripMenuItem.Click += new EventHandler(this.NetworkToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(188, 6);
            // 
            // skimmerToolStripMenuItem
            // 
            this.skimmerToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.bw48,
                this.bw96,
                this.bw192 });
            this.skimmerToolStripMenuItem.Name = "skimmerToolStripMenuItem";
            this.skimmerToolStripMenuItem.Size = new Size(191, 22);
            this.skimmerToolStripMenuItem.Text = "Skimmer bandwidth";
            // 
            // bw48
            // 
            this.bw48.Name = "bw48";
            this.bw48.Size = new Size(92, 22);
            this.bw48.Text = "48";
            this.bw48.Click += new EventHandler(this.BW48_Click);
            // 
            // bw96
            // 
            this.bw96.Name = "bw96";
            this.bw96.Size = new Size(92, 22);
            this.bw96.Text = "96";
            this.bw96.Click += new EventHandler(this.BW96_Click);
            // 
            // bw192
            // 
            this.bw192.Name = "bw192";
            this.bw192.Size = new Size(92, 22);
            this.bw192.Text = "192";
            this.bw192.Click += new EventHandler(this.BW192_Click);
            // 
            // trackingToolStripMenuItem
            // 
            this.trackingToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.centerFrequencyToolStripMenuItem });
            this.trackingToolStripMenuItem.Name = "trackingToolStripMenuItem";
            this.trackingToolStripMenuItem.Size = new Size(191, 22);
            this.trackingToolStripMenuItem.Text = "Tracking";
            // 
            // centerFrequencyToolStripMenuItem
            // 
            this.centerFrequencyToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.fixedOnBandwidth2ToolStripMenuItem,
                this.sameAsTrackingStationToolStripMenuItem,
                this.dynamicallyCalculatedToolStripMenuItem });
            this.centerFrequencyToolStripMenuItem.Name = "centerFrequencyToolStripMenuItem";
            this.centerFrequencyToolStripMenuItem.Size = new Size(165, 22);
            this.centerFrequencyToolStripMenuItem.Text = "Center frequency";
            // 
            // fixedOnBandwidth2ToolStripMenuItem
            // 
            this.fixedOnBandwidth2ToolStripMenuItem.Name = "fixedOnBandwidth2ToolStripMenuItem";
            this.fixedOnBandwidth2ToolStripMenuItem.Size = new Size(202, 22);
            this.fixedOnBandwidth2ToolStripMenuItem.Text = "Fixed on bandwidth/2";
            this.fixedOnBandwidth2ToolStripMenuItem.Click += new EventHandler(this.FixedOnBandwidth2ToolStripMenuItem_Click);
            // 
            // sameAsTrackingStationToolStripMenuItem
            // 
            this.sameAsTrackingStationToolStripMenuItem.Name = "sameAsTrackingStationToolStripMenuItem";
            this.sameAsTrackingStationToolStripMenuItem.Size = new Size(202, 22);
            this.sameAsTrackingStationToolStripMenuItem.Text = "Same as tracking station";
            this.sameAsTrackingStationToolStripMenuItem.Click += new EventHandler(this.SameAsTrackingStationToolStripMenuItem_Click);
            // 
            // dynamicallyCalculatedToolStripMenuItem
            // 
            this.dynamicallyCalculatedToolStripMenuItem.Name = "dynamicallyCalculatedToolStripMenuItem";
            this.dynamicallyCalculatedToolStripMenuItem.Size = new Size(202, 22);
            this.dynamicallyCalculatedToolStripMenuItem.Text = "Dynamically calculated";
            this.dynamicallyCalculatedToolStripMenuItem.Click += new EventHandler(this.DynamicallyCalculatedToolStripMenuItem_Click);
            // 
            // ignoreDuplicateSpotsToolStripMenuItem
            // 
            this.ignoreDuplicateSpotsToolStripMenuItem.Name = "ignoreDuplicateSpotsToolStripMenuItem";
            this.ignoreDuplicateSpotsToolStripMenuItem.Size = new Size(191, 22);
            this.ignoreDuplicateSpotsToolStripMenuItem.Text = "Ignore duplicate spots";
            this.ignoreDuplicateSpotsToolStripMenuItem.Click += new EventHandler(this.IgnoreDuplicateSpotsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new Size(188, 6);
            // 
            // newTabToolStripMenuItem
            // 
            this.newTabToolStripMenuItem.Name = "newTabToolStripMenuItem";
            this.newTabToolStripMenuItem.Size = new Size(191, 22);
            this.newTabToolStripMenuItem.Text = "New tab";
            this.newTabToolStripMenuItem.Click += new EventHandler(this.NewTabToolStripMenuItem_Click);
            // 
            // removeTabToolStripMenuItem
            // 
            this.removeTabToolStripMenuItem.Name = "removeTabToolStripMenuItem";
            this.removeTabToolStripMenuItem.Size = new Size(191, 22);
            this.removeTabToolStripMenuItem.Text = "Remove last tab";
            this.removeTabToolStripMenuItem.Click += new EventHandler(this.RemoveTabToolStripMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.settingsToolStripMenuItem,
                this.operatingToolStripMenuItem });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(830, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // operatingToolStripMenuItem
            // 
            this.operatingToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.connectAllTabsToolStripMenuItem,
                this.connectAllTabsAtStartupToolStripMenuItem });
            this.operatingToolStripMenuItem.Name = "operatingToolStripMenuItem";
            this.operatingToolStripMenuItem.Size = new Size(72, 20);
            this.operatingToolStripMenuItem.Text = "Operating";
            // 
            // connectAllTabsToolStripMenuItem
            // 
            this.connectAllTabsToolStripMenuItem.Name = "connectAllTabsToolStripMenuItem";
            this.connectAllTabsToolStripMenuItem.Size = new Size(212, 22);
            this.connectAllTabsToolStripMenuItem.Text = "Connect all tabs";
            this.connectAllTabsToolStripMenuItem.Click += new EventHandler(this.ConnectAllTabsToolStripMenuItem_Click);
            // 
            // connectAllTabsAtStartupToolStripMenuItem
            // 
            this.connectAllTabsAtStartupToolStripMenuItem.Name = "connectAllTabsAtStartupToolStripMenuItem";
            this.connectAllTabsAtStartupToolStripMenuItem.Size = new Size(212, 22);
            this.connectAllTabsAtStartupToolStripMenuItem.Text = "Connect all tabs at startup";
            this.connectAllTabsAtStartupToolStripMenuItem.Click += new EventHandler(this.ConnectAllTabsAtStartupToolStripMenuItem_Click);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chkClusterCommands1);
            this.tabPage1.Controls.Add(this.btnStation1);
            this.tabPage1.Controls.Add(this.lbStation1);
            this.tabPage1.Controls.Add(this.chkSkimmerCommands1);
            this.tabPage1.Controls.Add(this.btnDisc1);
            this.tabPage1.Controls.Add(this.btnConn1);
            this.tabPage1.Controls.Add(this.lbDXC1);
            this.tabPage1.Controls.Add(this.cbDXC1);
            this.tabPage1.Controls.Add(this.txtSend1);
            this.tabPage1.Controls.Add(this.rtbRX1);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(798, 379);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Not connected";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // chkClusterCommands1
            // 
            this.chkClusterCommands1.AutoSize = true;
            this.chkClusterCommands1.Location = new Point(412, 10);
            this.chkClusterCommands1.Name = "chkClusterCommands1";
            this.chkClusterCommands1.Size = new Size(81, 17);
            this.chkClusterCommands1.TabIndex = 14;
            this.chkClusterCommands1.Text = "Cluster cmd";
            this.chkClusterCommands1.UseVisualStyleBackColor = true;
            this.chkClusterCommands1.CheckedChanged += new EventHandler(this.ChkClusterCommands_CheckedChanged);
            // 
            // btnStation1
            // 
            this.btnStation1.Location = new Point(499, 6);
            this.btnStation1.Name = "btnStation1";
            this.btnStation1.Size = new Size(92, 23);
            this.btnStation1.TabIndex = 13;
            this.btnStation1.Text = "Track station";
            this.btnStation1.UseVisualStyleBackColor = true;
            this.btnStation1.Click += new EventHandler(this.BtnStation_Click);
            // 
            // lbStation1
            // 
            this.lbStation1.AutoSize = true;
            this.lbStation1.Location = new Point(597, 11);
            this.lbStation1.Name = "lbStation1";
            this.lbStation1.Size = new Size(33, 13);
            this.lbStation1.TabIndex = 12;
            this.lbStation1.Text = "None";
            // 
            // chkSkimmerCommands1
            // 
            this.chkSkimmerCommands1.AutoSize = true;
            this.chkSkimmerCommands1.Location = new Point(701, 11);
            this.chkSkimmerCommands1.Name = "chkSkimmerCommands1";
            this.chkSkimmerCommands1.Size = new Size(89, 17);
            this.chkSkimmerCommands1.TabIndex = 11;
            this.chkSkimmerCommands1.Text = "Skimmer cmd";
            this.chkSkimmerCommands1.UseVisualStyleBackColor = true;
            this.chkSkimmerCommands1.CheckedChanged += new EventHandler(this.ChkSkimmerCommands_CheckedChanged);
            // 
            // btnDisc1
            // 
            this.btnDisc1.Enabled = false;
            this.btnDisc1.Location = new Point(319, 6);
            this.btnDisc1.Name = "btnDisc1";
            this.btnDisc1.Size = new Size(75, 23);
            this.btnDisc1.TabIndex = 8;
            this.btnDisc1.Text = "Disconnect";
            this.btnDisc1.UseVisualStyleBackColor = true;
            this.btnDisc1.Click += new EventHandler(this.BtnDisc_Click);
            // 
            // btnConn1
            // 
            this.btnConn1.Location = new Point(238, 6);
            this.btnConn1.Name = "btnConn1";
            this.btnConn1.Size = new Size(75, 23);
            this.btnConn1.TabIndex = 7;
            this.btnConn1.Text = "Connect";
            this.btnConn1.UseVisualStyleBackColor = true;
            this.btnConn1.Click += new EventHandler(this.BtnConn_Click);
            // 
            // lbDXC1
            // 
            this.lbDXC1.AutoSize = true;
            this.lbDXC1.Location = new Point(6, 9);
            this.lbDXC1.Name = "lbDXC1";
            this.lbDXC1.Size = new Size(62, 13);
            this.lbDXC1.TabIndex = 6;
            this.lbDXC1.Text = "Connect to:";
            // 
            // cbDXC1
            // 
            this.cbDXC1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbDXC1.FormattingEnabled = true;
            this.cbDXC1.Location = new Point(76, 6);
            this.cbDXC1.Name = "cbDXC1";
            this.cbDXC1.Size = new Size(143, 21);
            this.cbDXC1.TabIndex = 5;
            this.cbDXC1.SelectedIndexChanged += new EventHandler(this.CbDXC_SelectedIndexChanged);
            // 
            // txtSend1
            // 
            this.txtSend1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSend1.Location = new Point(6, 352);
            this.txtSend1.Name = "txtSend1";
            this.txtSend1.Size = new Size(784, 20);
            this.txtSend1.TabIndex = 4;
            this.txtSend1.KeyDown += new KeyEventHandler(this.TxtSend_KeyDown);
            // 
            // rtbRX1
            // 
            this.rtbRX1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.rtbRX1.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.rtbRX1.Location = new Point(6, 35);
            this.rtbRX1.Name = "rtbRX1";
            this.rtbRX1.Size = new Size(784, 311);
            this.rtbRX1.TabIndex = 3;
            this.rtbRX1.Text = "";
            this.rtbRX1.LinkClicked += new LinkClickedEventHandler(this.Rtb_LinkClick);
            this.rtbRX1.Enter += new EventHandler(this.Rtb_Enter);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new Point(12, 27);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(806, 405);
            this.tabControl1.TabIndex = 4;
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.TabControl1_SelectedIndexChanged);
            // 
            // blacklistingToolStripMenuItem
            // 
            this.blacklistingToolStripMenuItem.Name = "blacklistingToolStripMenuItem";
            this.blacklistingToolStripMenuItem.Size = new Size(191, 22);
            this.blacklistingToolStripMenuItem.Text = "Blacklisting";
            this.blacklistingToolStripMenuItem.Click += new EventHandler(this.BlacklistingToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(188, 6);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(830, 485);
            this.Controls.Add(this.btnCmd10);
            this.Controls.Add(this.btnCmd9);
            this.Controls.Add(this.btnCmd8);
            this.Controls.Add(this.btnCmd7);
            this.Controls.Add(this.btnCmd6);
            this.Controls.Add(this.btnCmd5);
            this.Controls.Add(this.btnCmd4);
            this.Controls.Add(this.btnCmd3);
            this.Controls.Add(this.btnCmd2);
            this.Controls.Add(this.btnCmd1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "DXLog.net DX cluster client";
            this.FormClosing += new FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Shown += new EventHandler(this.FrmMain_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
