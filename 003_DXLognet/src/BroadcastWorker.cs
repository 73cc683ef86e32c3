using System;
using System.Globalization;
using System.Net.Sockets;
using System.Text;

namespace DXLog.net
{
    /// <summary>
    /// Sends the main window's broadcasts (radio information, spot removals) as small XML
    /// datagrams over UDP to the address set as "BroadcastAddress" (default 127.0.0.1:12060).
    /// </summary>
    public class BroadcastWorker
    {
        private readonly FrmMain _mainForm;

        public BroadcastWorker(FrmMain mainForm)
        {
            _mainForm = mainForm;
        }

        private void Send(string xml)
        {
            try
            {
                string[] address = ConfigFile.Config.Read("BroadcastAddress", "127.0.0.1:12060").Split(':');
                using (UdpClient udp = new UdpClient())
                {
                    byte[] data = Encoding.UTF8.GetBytes(xml);
                    udp.Send(data, data.Length, address[0], int.Parse(address[1]));
                }
            }
            catch (Exception) { }
        }

        public void Handle_RadioInformation(int radioNumber, bool changed)
        {
            ContestData cdata = _mainForm.ContestDataProvider;
            double freq = radioNumber == 2 ? cdata.Radio2_FreqA : cdata.Radio1_FreqA;
            Send(string.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"utf-8\"?><RadioInfo><RadioNr>{0}</RadioNr><Freq>{1:0}</Freq></RadioInfo>", radioNumber, freq * 100));
        }

        public void BroadcastSpotRemove(string callsign, double frequency_kHz, DateTime utc)
        {
            Send(string.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"utf-8\"?><spot><action>delete</action><dxcall>{0}</dxcall><frequency>{1:0.0}</frequency><timestamp>{2:yyyy/MM/dd HH:mm:ss}</timestamp></spot>", callsign, frequency_kHz, utc));
        }
    }
}
