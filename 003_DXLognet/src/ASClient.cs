using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using DXLComm;

namespace DXLog.net
{
    /// <summary>
    /// Client of the antenna server (Options ▸ Antenna server), one line per request and one
    /// line back: "MODE;ID;PIN" switches a radio's antenna to TX or RX ("OK"), "LIST;RX" (TX,
    /// RX1) reads a list as "name=radio ID;..." (0 = free), "SELECT;RX;ID;N" and
    /// "RELEASE;RX;ID;N" take or give back antenna N of a list ("OK").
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

        private string Request(string line, bool waitForAnswer)
        {
            try
            {
                using (TcpClient client = new TcpClient(_host, _port))
                using (StreamWriter w = new StreamWriter(client.GetStream()) { AutoFlush = true })
                using (StreamReader r = new StreamReader(client.GetStream()))
                {
                    w.WriteLine(line);
                    return waitForAnswer ? r.ReadLine() : string.Empty;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool SwitchTXRXAntenna(string mode, int id, int interlockPin, bool waitForAnswer)
        {
            string answer = Request(mode + ";" + id + ";" + interlockPin, waitForAnswer);
            return answer != null && (!waitForAnswer || answer == "OK");
        }

        /// <summary>
        /// The antennas of a list (RX, TX or RX1), null without an answer.
        /// </summary>
        public List<AntennaObject> GetAntennaList(string list)
        {
            string answer = Request("LIST;" + list, true);
            return answer?.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(a => new AntennaObject
            {
                AntennaName = a.Substring(0, a.LastIndexOf('=')),
                UsedByRadio = int.Parse(a.Substring(a.LastIndexOf('=') + 1))
            }).ToList();
        }

        /// <summary>
        /// SELECT or RELEASE antenna number antenna of a list for a radio ID.
        /// </summary>
        public bool SetAntenna(string command, string list, int id, int antenna)
        {
            return Request(command + ";" + list + ";" + id + ";" + antenna, true) == "OK";
        }
    }
}
