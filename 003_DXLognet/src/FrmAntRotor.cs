/*
 * Shows an antenna rotator's azimuth on a three-digit seven-segment display and offers a context
 * menu for turning the antenna. InitializeLayout applies colours, finds the owning FrmMain and
 * builds a "turn to" submenu from a configured prefix list. InitializeUDP replaces any running UDP
 * listener and sends one azimuth query. Replies then arrive on the listener's thread, are parsed
 * in _udpListener_UDPDataReceived and are shown through ShowCurAzimuth on the UI thread. Turn
 * requests are passed to FrmMain, so all menu actions do nothing until InitializeLayout has found
 * it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DXLComm;

namespace DXLog.net
{
    public partial class FrmAntRotor : KForm
    {
        private readonly Font _windowFont = new Font("Courier New", 9.0f, FontStyle.Regular);
        /// <summary>
        /// Kept in the window title by the RadioNumber setter, and passed to FrmMain with every
        /// turn-to request.
        /// </summary>
        private int _radioNumber = 1;
        private readonly ContestData _contestData;
        private UDPCommunicator _udpListener = null;
        private FrmMain _mainForm = null;
        /// <summary>
        /// Written by the listener thread and read by ShowCurAzimuth on the UI thread.
        /// </summary>
        private int curAzimuth = 0;
        private string curBand = "";
        /// <summary>
        /// True while InitializeUDP rebuilds the listener; turnAntennaTo_Click ignores clicks
        /// during that time.
        /// </summary>
        private bool isInitializing = false;

        public int RadioNumber
        {
            get
            {
                return _radioNumber;
            }

            set
            {
                _radioNumber = value;
                // For example, setting 2 gives the title "Antenna rotator R2".
                Text = String.Format("Antenna rotator R{0}", _radioNumber);
            }
        }

        public FrmAntRotor()
        {
            InitializeComponent();
        }

        public FrmAntRotor(ContestData contestData)
        {
            _contestData = contestData;
            // Colour names and default colours pair by index: "Background" defaults to Turquoise
            // and "Color" to Green.
            ColorSetTypes = new String[] { "Background", "Color" };
            DefaultColors = new Color[] { Color.Turquoise, Color.Green };
            InitializeComponent();
            this.FormLayoutChangeEvent += handle_FormLayoutChangeEvent;
            AdjustContextMenuSizeOption();
            // Adding an item to contextMenuStrip2 takes it out of contextMenuStrip1, which is what
            // makes this loop end.
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
        }

        public void handle_FormLayoutChangeEvent()
        {
            InitializeLayout();
        }



        private void InitTurnMenu()
        {
            // The setting is a semicolon-separated prefix list. Prefixes that FindDXCC does not
            // know are skipped.
            String[] countries = ConfigFile.Config.Read("RotorCountryList", "K;JA;PY;ZS;ZL").Split(';');
            turnAntennaToToolStripMenuItem.DropDownItems.Clear();
            foreach (String pfx in countries)
            {
                var entry = _contestData.activeContest.FindDXCC(pfx);
                if (entry != null)
                {
                    try
                    {
                        ToolStripItem o2 = turnAntennaToToolStripMenuItem.DropDownItems.Add(String.Format("{0} - {1}", pfx, entry.CountryName));
                        // The item name stores the main prefix with '*' replaced by '_'.
                        // turnAntennaTo_Click strips "rotorclick_" from it and looks the country
                        // up again.
                        o2.Name = "rotorclick_" + entry.MainPrefix.Replace("*", "_");
                        o2.Click += new EventHandler(turnAntennaTo_Click);
                    } catch
                    {
                    }
                }
            }
        }

        public override void InitializeLayout()
        {
            InitializeLayout(_windowFont);
            try
            {
                this.BackColor = getColorByType("Background");
                sevenSegmentArray1.ColorLight = getColorByType("Color");
                sevenSegmentArray1.BackColor = getColorByType("Background");
                sevenSegmentArray1.ColorBackground = getColorByType("Background");
                sevenSegmentArray1.ColorDark = getColorByType("Background");
                // The display form's ParentForm is used if there is one, else its Owner. Any
                // exception in this block is ignored, so the steps after it are not done.
                _mainForm = (FrmMain) (this.ParentForm == null ? Owner : this.ParentForm);
                if (_mainForm != null)
                {
                    InitTurnMenu();
                }
            }
            catch
            {
            }
        }

        public void InitializeUDP(RotatorData pstData, string band)
        {
            isInitializing = true;
            curBand = band;
            curAzimuth = 0;
            // The old handler is removed first so its replies are not handled any more. The method
            // then waits in one-second slices until the listener reports that it has stopped.
            if (_udpListener != null)
            {
                _udpListener.UdpDataReceived -= _udpListener_UDPDataReceived;
                _udpListener.SignalStopListen.Set();
                while (!_udpListener.SignalListeningStopped.WaitOne(1000))
                {
                    System.Threading.Thread.Sleep(10);
                }
                _udpListener = null;
            }
            // Without a main form or rotator data, the display is hidden and no listener is
            // started.
            bool haveValue = _mainForm != null && pstData != null;
            // Calls can come from a thread other than the UI thread, so the display is updated
            // through BeginInvoke in that case.
            if (sevenSegmentArray1.InvokeRequired) {
                sevenSegmentArray1.BeginInvoke(new Action(() => {
                    sevenSegmentArray1.Visible = haveValue;
                    sevenSegmentArray1.Value = "---";
                }));
            }
            else {
                sevenSegmentArray1.Visible = haveValue;
                sevenSegmentArray1.Value = "---";
            }
            if (!haveValue)
            {
                return;
            }
            // Replies are received one port above the one used for queries. For example, with Port
            // 12040 the query goes to 12040 and the listener uses 12041.
            _udpListener = new UDPCommunicator(pstData.IPAddress, pstData.Port + 1, true);
            _udpListener.UdpDataReceived += _udpListener_UDPDataReceived;
            ASCIIEncoding encoder = new ASCIIEncoding();
            var sendbuf = encoder.GetBytes("<PST>AZ?</PST>");
            curAzimuth = 0;
            isInitializing = false;
            UdpClient udpClient = new UdpClient();
            IPEndPoint remoteIP = new IPEndPoint(IPAddress.Parse(pstData.IPAddress), pstData.Port);
            udpClient.Send(sendbuf, sendbuf.Length, remoteIP);
            udpClient.Close();
        }

        private void _udpListener_UDPDataReceived(byte[] udpData)
        {
            // Each "\n" becomes "\r" and each pair becomes one "\r", so CRLF endings split
            // cleanly. For example, "AZ: 45\r\n" gives the lines "AZ: 45" and "", and 45 is shown
            // as "045".
            String[] lines = Encoding.ASCII.GetString(udpData).Replace("\n", "\r").Replace("\r\r", "\r").Split('\r');
            foreach (String line in lines)
            {
                string curLine = line.Trim().ToUpper();
                if (curLine.StartsWith("AZ:"))
                {
                    if (Int32.TryParse(curLine.Replace("AZ:","").Trim(), out curAzimuth))
                    {
                        ShowCurAzimuth();
                    }
                }
            }
        }

        private delegate void ShowCurAzimuthCB();

        private void ShowCurAzimuth()
        {
            // Calls from the listener thread are queued onto the UI thread, and the azimuth is
            // formatted with three digits there.
            if (this.InvokeRequired)
            {
                ShowCurAzimuthCB d = new ShowCurAzimuthCB(ShowCurAzimuth);
                this.BeginInvoke(d);
            }
            else
                sevenSegmentArray1.Value = curAzimuth.ToString("000");
        }

        private void turnAntennaSPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_mainForm != null)
            {
                _mainForm.turnAntennaToLoggedCallShortPathToolStripMenuItem_Click(null, null);
            }
        }

        private void turnAntennaLPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_mainForm != null)
            {
                _mainForm.turnAntennaToLoggedCallLongPathToolStripMenuItem_Click(null, null);
            }
        }

        private void turnAntennaTo_Click(object sender, EventArgs e)
        {
            if (_mainForm != null && !isInitializing)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                String pfx = item.Name.Replace("rotorclick_", "").Trim();
                DXLogCalculators.DXCC entry = _contestData.activeContest.FindDXCC(pfx);
                if (entry != null)
                {
                    _mainForm.RotatorSetAzimuth(curBand, RadioNumber, entry, pfx, -1, false);
                }
            }
        }
    }
}
