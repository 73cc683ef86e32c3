using System;
using System.Globalization;
using System.Net.Sockets;
using System.Security;
using System.Text;

namespace DXLog.net
{
    /// <summary>
    /// Sends the main window's broadcasts (radio information, logged QSOs, looked-up calls, antenna
    /// direction, spot removals) as small datagrams over UDP to the address set as
    /// "BroadcastAddress" (default 127.0.0.1:12060).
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

        /// <summary>
        /// A logged QSO: in N1MM's contactinfo XML, else as its ADIF record.
        /// </summary>
        public void Handle_QSO(DXQSO qso, bool n1mmFormat, bool timeInMinutesOnly)
        {
            ContestData cdata = _mainForm.ContestDataProvider;
            if (!n1mmFormat)
            {
                Send(cdata.activeContest.ADIFQSOLine(new DXQSO(cdata.activeContest, qso), false, false, timeInMinutesOnly, false, string.Empty, string.Empty));
                return;
            }
            Func<string, string> x = SecurityElement.Escape;
            Send(string.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"utf-8\"?><contactinfo><contestname>{0}</contestname><timestamp>{1:yyyy-MM-dd HH:mm:ss}</timestamp>" +
                "<mycall>{2}</mycall><band>{3}</band><rxfreq>{4:0}</rxfreq><txfreq>{4:0}</txfreq><operator>{5}</operator><mode>{6}</mode><call>{7}</call><snt>{8}</snt>" +
                "<sntnr>{9}</sntnr><rcv>{10}</rcv><exchange1>{11}</exchange1><radionr>{12}</radionr><ID>{13}</ID></contactinfo>",
                x(cdata.activeContest.cdata.ContestName ?? string.Empty), qso.QSOTime, x(cdata.dalHeader.Callsign), x(qso.Band), qso.Frequency_kHz * 100, x(qso.Operator),
                x(qso.Mode), x(qso.Callsign), x(qso.Sent), qso.Nr, x(qso.Rcvd), x(qso.RecInfo), qso.RadioNumber, qso.QSOGuid.ToString("N")));
        }

        /// <summary>
        /// A call typed on an entry line with its lookup: country (prefix and name), CQ zone,
        /// continent and beam heading (the QSO's own, else the short path from our country).
        /// </summary>
        public void Handle_LookupInfo(DXQSO qso)
        {
            ContestData cdata = _mainForm.ContestDataProvider;
            DXLogCalculators.DXCC dxcc = qso.QSODXCC ?? cdata.activeContest.FindDXCC(qso.Callsign);
            string heading = qso.Az != string.Empty || dxcc == null ? qso.Az : _mainForm.BeamHeading(dxcc).ToString();
            Func<string, string> x = SecurityElement.Escape;
            Send(string.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"utf-8\"?><lookupinfo><contestname>{0}</contestname><timestamp>{1:yyyy-MM-dd HH:mm:ss}</timestamp>" +
                "<mycall>{2}</mycall><band>{3}</band><rxfreq>{4:0}</rxfreq><txfreq>{4:0}</txfreq><operator>{5}</operator><mode>{6}</mode><call>{7}</call><countryprefix>{8}</countryprefix>" +
                "<country>{9}</country><zone>{10}</zone><continent>{11}</continent><beamheading>{12}</beamheading><radionr>{13}</radionr></lookupinfo>",
                x(cdata.activeContest.cdata.ContestName ?? string.Empty), DateTime.UtcNow, x(cdata.dalHeader.Callsign), x(qso.Band), qso.Frequency_kHz * 100, x(qso.Operator),
                x(qso.Mode), x(qso.Callsign), x(dxcc?.MainPrefix ?? string.Empty), x(dxcc?.CountryName ?? string.Empty), x(dxcc?.CQZone ?? string.Empty),
                x(dxcc?.Continent ?? string.Empty), heading, qso.RadioNumber));
        }

        /// <summary>
        /// The azimuth a radio's antenna was turned to.
        /// </summary>
        public void Handle_AntennaDirection(int radioNumber, int azimuth)
        {
            Send(string.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"utf-8\"?><RotatorInfo><RadioNr>{0}</RadioNr><Azimuth>{1}</Azimuth></RotatorInfo>", radioNumber, azimuth));
        }

        public void BroadcastSpotRemove(string callsign, double frequency_kHz, DateTime utc)
        {
            Send(string.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" encoding=\"utf-8\"?><spot><action>delete</action><dxcall>{0}</dxcall><frequency>{1:0.0}</frequency><timestamp>{2:yyyy/MM/dd HH:mm:ss}</timestamp></spot>", callsign, frequency_kHz, utc));
        }
    }
}
