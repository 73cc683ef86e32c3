using System;
using System.IO;
using System.Net.Sockets;

namespace DXLog.net
{
    /// <summary>
    /// Client of the antenna server (Options ▸ Antenna server): asks it to switch a radio's
    /// antenna to TX or RX, one line "MODE;ID;PIN" per request, and reads "OK" back.
    /// </summary>
    public class ASClient
    {
        private readonly string _host;
        private readonly int _port;

        public ASClient(string host, int port)
        {
            _host = host;
            _port = port;
        }

        public bool SwitchTXRXAntenna(string mode, int id, int interlockPin, bool waitForAnswer)
        {
            try
            {
                using (TcpClient client = new TcpClient(_host, _port))
                using (StreamWriter w = new StreamWriter(client.GetStream()) { AutoFlush = true })
                using (StreamReader r = new StreamReader(client.GetStream()))
                {
                    w.WriteLine(mode + ";" + id + ";" + interlockPin);
                    return !waitForAnswer || r.ReadLine() == "OK";
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
