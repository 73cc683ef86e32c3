using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace DXLog.net
{
    /// <summary>
    /// Writes a contest log as a Cabrillo 3.0 file (header from the log's header and the
    /// definition's CABRILLO_* keys, then a line per QSO and per QTC) and reads the QSO and QTC
    /// lines of one back.
    /// </summary>
    public class CabrilloWorker
    {
        public int ExportCabrilloFile(string _outFileName, ContestData _cdata, Encoding _encoding)
        {
            ContestDefinition cdef = _cdata.activeContest;
            DXLogDAL.DALHeader hdr = _cdata.dalHeader;
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            StringBuilder sb = new StringBuilder();
            void Add(string key, string value)
            {
                if (value != null && value.Trim() != string.Empty)
                    sb.Append(key + ": " + value.Trim() + "\r\n");
            }

            sb.Append("START-OF-LOG: 3.0\r\n");
            Add("CREATED-BY", string.Format("DXLog.net v{0}.{1}.{2}", assemblyName.Version.Major, assemblyName.Version.Minor, assemblyName.Version.Build));
            Add("CONTEST", cdef.cdata.cabrillo_contest_name != string.Empty ? cdef.cdata.cabrillo_contest_name : hdr.ContestName);
            Add("CALLSIGN", hdr.Callsign);
            string location = cdef.ConvertConfigToCabrillo("LOCATION", hdr.ContestCategory);
            switch (cdef.cdata.cabrillo_location_field)
            {
                case "EXCHANGE": location = hdr.Exchange; break;
                case "STATE": location = hdr.State; break;
                case "GRID": location = hdr.GridSquare; break;
                case "GRID4": location = hdr.GridSquare.Length > 4 ? hdr.GridSquare.Substring(0, 4) : hdr.GridSquare; break;
                case "GRID2": location = hdr.GridSquare.Length > 2 ? hdr.GridSquare.Substring(0, 2) : hdr.GridSquare; break;
                case "ITUZONE": location = hdr.ITUZone; break;
                case "CQZONE": location = hdr.CQZone; break;
            }
            Add("LOCATION", location);
            Add("CATEGORY-OPERATOR", cdef.ConvertConfigToCabrillo("CATEGORY-OPERATOR", hdr.ContestCategory));
            Add("CATEGORY-ASSISTED", cdef.ConvertConfigToCabrillo("CATEGORY-ASSISTED", hdr.ContestCategory));
            // AUTO: the band when the log holds one band only, else ALL.
            string catBand = cdef.ConvertConfigToCabrillo("CATEGORY-BAND", hdr.ContestCategory);
            string[] bands = _cdata.QSOList.Where(q => !q.XQSO).Select(q => q.Band).Distinct().ToArray();
            if (catBand == "AUTO")
                catBand = bands.Length != 1 ? "ALL" : bands[0] == "50" ? "6M" : bands[0] == "70" ? "4M" : bands[0] == "144" ? "2M" : int.TryParse(bands[0], out int b) && b <= 160 ? bands[0] + "M" : bands[0];
            Add("CATEGORY-BAND", catBand);
            Add("CATEGORY-MODE", hdr.ContestMode.ToUpper());
            Add("CATEGORY-POWER", cdef.ConvertConfigToCabrillo("CATEGORY-POWER", hdr.ContestClass));
            Add("CATEGORY-STATION", cdef.ConvertConfigToCabrillo("CATEGORY-STATION", hdr.ContestStation));
            Add("CATEGORY-TIME", cdef.ConvertConfigToCabrillo("CATEGORY-TIME", hdr.ContestCategory));
            Add("CATEGORY-TRANSMITTER", cdef.ConvertConfigToCabrillo("CATEGORY-TRANSMITTER", hdr.ContestCategory));
            Add("CATEGORY-OVERLAY", cdef.ConvertConfigToCabrillo("CATEGORY-OVERLAY", hdr.ContestOverlay));
            Add("GRID-LOCATOR", hdr.GridSquare);
            Add("CLAIMED-SCORE", _cdata.Score.ToString());
            Add("CLUB", cdef.cdata.cabrillo_club_field == "EXCHANGE" ? hdr.Exchange : cdef.cdata.cabrillo_club_field == "STATE" ? hdr.State : hdr.Club);
            Add("NAME", hdr.Name);
            Add("ADDRESS", hdr.Address1);
            Add("ADDRESS", hdr.Address2);
            Add("ADDRESS-CITY", hdr.AddressCity);
            Add("ADDRESS-STATE-PROVINCE", hdr.AddressState);
            Add("ADDRESS-POSTALCODE", hdr.AddressZip);
            Add("ADDRESS-COUNTRY", hdr.AddressCountry);
            Add("EMAIL", hdr.Email);
            Add("OPERATORS", hdr.ContestOperators);

            int count = 0;
            DXQSO prevQSO = null;
            foreach (DXQSO qso in _cdata.QSOList.ToList())
            {
                sb.Append(cdef.CreateCabrilloLineFromQSO(hdr, qso, prevQSO));
                prevQSO = qso;
                count++;
            }
            foreach (QTCData qtc in cdef.QTCSentList.Values.Concat(cdef.QTCRecvList.Values).SelectMany(q => q.QTCList).OrderBy(q => q.Time).ThenBy(q => q.Group).ThenBy(q => q.Number))
                sb.Append(cdef.CreateCabrilloQTCLineFromQTC(qtc));
            sb.Append("END-OF-LOG:\r\n");
            File.WriteAllText(_outFileName, sb.ToString(), _encoding);
            return count;
        }

        /// <summary>
        /// The QSO (and X-QSO) lines of a Cabrillo file as contacts of the contest, and its QTC
        /// lines; a line that does not parse is counted in badLines and left out.
        /// </summary>
        public List<DXQSO> ImportCabrilloFile(string _inFileName, ContestData _cdata, List<QTCData> _qtcList, out int badLines)
        {
            List<DXQSO> qsos = new List<DXQSO>();
            badLines = 0;
            int nr = 0;
            foreach (string aline in File.ReadAllLines(_inFileName))
            {
                string line = aline.Trim();
                string tag = line.Contains(':') ? line.Substring(0, line.IndexOf(':')).ToUpper() : string.Empty;
                try
                {
                    if (tag == "QSO" || tag == "X-QSO")
                    {
                        bool bad = false;
                        DXQSO qso = _cdata.activeContest.CreateQSOFromCabrilloLine(_cdata.dalHeader, line.Substring(tag.Length + 1), ref nr, ref bad);
                        if (bad || qso == null || qso.Callsign == string.Empty)
                        {
                            badLines++;
                            continue;
                        }
                        qso.XQSO = tag == "X-QSO";
                        qsos.Add(qso);
                    }
                    else if (tag == "QTC" && _qtcList != null)
                        _qtcList.Add(_cdata.activeContest.CreateQTCFromCabrilloLine(line.Substring(4)));
                }
                catch (Exception)
                {
                    badLines++;
                }
            }
            return qsos;
        }
    }
}
