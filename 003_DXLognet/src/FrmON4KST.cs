/*
 * Shows a connection to the ON4KST chat over a telnet client, with host and port read from
 * ConfigFile. Received bytes are taken from the client's shared receive buffer, converted to text,
 * appended to a read-only text box and raised through KSTDataReceived; SendText sends and echoes
 * outgoing text. Connect and disconnect buttons act on mouse-down, and closing the form
 * disconnects.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using DXLComm;

namespace DXLog.net
{
    public partial class FrmON4KST : KForm
    {      
        DXLComm.TelnetClientComm telnetClient = null;
        public delegate void KSTDataReceivedDelegate(string rxData);
        public event KSTDataReceivedDelegate KSTDataReceived;

        public FrmON4KST()  // to keep the form designer happy!
        {
            InitializeComponent();
        }

        public FrmON4KST(ContestData cdata)
        {
            InitializeComponent();            
            txtReceive.Font = Helper.GetSpecialFont(FontStyle.Bold, 9.0F); 
            // The form starts in the Offline state until a connection is made.
            showStatus(false);
        }

        public override void InitializeLayout()
        {
            InitializeON4KSTLayout();
        }

        private void showStatus(bool online)
        {
            if (online) 
            {
                lbStatus.Text = "Online";
                lbStatus.ForeColor = Color.Black;
            }
            else 
            {
                lbStatus.Text = "Offline";
                lbStatus.ForeColor = Color.Gray;
            }
        }

        private void telnetClient_DataReceived()
        {
            byte[] data;
            string payload;
            // A disconnect on the window's thread may clear the field while a read is handed on.
            TelnetClientComm client = telnetClient;
            if (client == null)
                return;

            // All bytes up to RecBufOffSet are taken, so the remainder copied is zero bytes; the
            // client is left with a fresh empty 40960-byte buffer and an offset of 0.
            lock (client.RecBuffer)
            {
                data = new byte[client.RecBufOffSet];
                Array.Copy(client.RecBuffer, 0, data, 0, data.Length);
                byte[] recData = new byte[40960];
                Array.Copy(client.RecBuffer, data.Length, recData, 0, client.RecBufOffSet - data.Length);
                client.RecBuffer = recData;
                client.RecBufOffSet = client.RecBufOffSet - data.Length;
            }

            payload = Helper.GetString(data);
            this.ShowData(payload);

            // forward data received to subscribers of event
            KSTDataReceived?.Invoke(payload);            
        }

        private delegate void ShowDataDelegate(string recData);
        private void ShowData(string recData)
        {
            if (txtReceive.InvokeRequired)
            {                
                // BeginInvoke queues the update without waiting, so the receive thread is not held
                // up by the UI.
                txtReceive.BeginInvoke(new ShowDataDelegate(ShowData), new object[]{recData});      
            }
            else
            {              
                txtReceive.Text += recData;
                // Moves the caret to the end so the newest text stays in view.
                txtReceive.Select(txtReceive.Text.Length,0);
                txtReceive.ScrollToCaret();
            }
        }       
        
        public void SendText(string outTxt)
        {
            byte[] data = Helper.GetBytes(outTxt);           

            // With no connection nothing is sent and nothing is echoed.
            if (telnetClient != null)
            {
                telnetClient.SendData(data);
                ShowData(outTxt);
            }
        }

        private void FrmON4KST_FormClosing(object sender, FormClosingEventArgs e)
        {
            btnDisconnect_Click(sender, null);
        }

        /// <summary>
        /// Wired to MouseDown, so it runs on press of any mouse button. Any open connection is
        /// dropped first, so at most one client exists; any exception while connecting is swallowed
        /// and the status stays Offline.
        /// </summary>
        private void btnConnect_Click(object sender, MouseEventArgs e)
        {
            try
            {
                btnDisconnect_Click(sender, e);
                telnetClient = new DXLComm.TelnetClientComm(ConfigFile.Config.Read("ON4KSTHost", "www.on4kst.info"), ConfigFile.Config.Read("ON4KSTPort", 23000));               
                telnetClient.DataReceived += new TelnetClientComm.DataReceivedDelegate(telnetClient_DataReceived);               
                showStatus(true);
            }
            catch { }
        }


        private void btnDisconnect_Click(object sender, MouseEventArgs e)
        {
            if (telnetClient != null)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the handler added on connect.
                telnetClient.DataReceived -= new TelnetClientComm.DataReceivedDelegate(telnetClient_DataReceived);
                telnetClient.Disconnect();
                telnetClient = null;
                showStatus(false);
            }
        }       
    }
}
