using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace DXLog.net
{
    /// <summary>
    /// Writes a VHF contest log as EDI (REG1TEST) files, one per band, and reads the QSO records of
    /// one back.
    /// </summary>
    public class EDIWorker
    {
        // QSO record mode codes of the format: 1 SSB, 2 CW, 6 FM.
        private static readonly string[] ModeCodes = { "", "SSB", "CW", "", "", "", "FM" };

        /// <summary>
        /// The EDI band name of a band of the contest: EDI_BANDS in the order of BANDS, else the
        /// band in MHz.
        /// </summary>
        public static string EDIBand(ContestConfigData cdata, string band)
        {
            int i = Array.IndexOf(cdata.Bands, band);
            return cdata.EDIBands != null && i >= 0 && i < cdata.EDIBands.Length ? cdata.EDIBands[i] : band + " MHz";
        }

        /// <summary>
        /// Writes a file per band worked; with more than one band the band joins the file name.
        /// Returns the files written.
        /// </summary>
        public List<string> ExportEDIFile(string _outFileName, ContestData _cdata)
        {
            ContestConfigData cdata = _cdata.activeContest.cdata;
            DXLogDAL.DALHeader hdr = _cdata.dalHeader;
            List<string> files = new List<string>();
            List<DXQSO> log = _cdata.QSOList.Where(q => !q.XQSO).ToList();
            if (log.Count == 0)
                return files;
            EDI edi = new EDI
            {
                dalHeader = hdr, DateStart = log.Min(q => q.QSOTime), DateEnd = log.Max(q => q.QSOTime),
                ContestName = cdata.cabrillo_contest_name != string.Empty ? cdata.cabrillo_contest_name : hdr.ContestName,
                ContestSection = hdr.ContestCategory, StationAddress1 = hdr.Address1, StationAddress2 = hdr.Address2, Club = hdr.Club,
                OwnerName = hdr.Name, OwnerCallsign = hdr.Callsign, OwnerAddress1 = hdr.Address1, OwnerAddress2 = hdr.Address2,
                OwnerPostalCode = hdr.AddressZip, OwnerCity = hdr.AddressCity, OwnerCountry = hdr.AddressCountry, OwnerEmailBBS = hdr.Email
            };
            string[] bands = log.Select(q => q.Band).Distinct().OrderBy(b => Array.IndexOf(cdata.Bands, b)).ToArray();
            foreach (string band in bands)
            {
                edi.ClearBandRelated();
                edi.BandMHZ = EDIBand(cdata, band);
                List<DXQSO> qsos = log.Where(q => q.Band == band).ToList();
                List<DXQSO> valid = qsos.Where(q => !q.DoubleQSO && !q.InvalidQSO).ToList();
                edi.CQSOs = valid.Count + ";1";
                List<DXQSO> scored = cdata.edi_ctosc_per_band ? valid : log.Where(q => !q.DoubleQSO && !q.InvalidQSO).ToList();
                string fileName = bands.Length == 1 ? _outFileName
                    : Path.Combine(Path.GetDirectoryName(_outFileName), Path.GetFileNameWithoutExtension(_outFileName) + "_" + band + Path.GetExtension(_outFileName));
                StringBuilder sb = new StringBuilder();
                sb.Append("[REG1TEST;1]\r\n");
                sb.Append("TName=" + edi.ContestName + "\r\n");
                sb.Append("TDate=" + edi.DateStart.ToString("yyyyMMdd") + ";" + edi.DateEnd.ToString("yyyyMMdd") + "\r\n");
                sb.Append("PCall=" + edi.OwnerCallsign + "\r\n");
                sb.Append("PWWLo=" + hdr.GridSquare + "\r\n");
                sb.Append("PExch=" + hdr.Exchange + "\r\n");
                sb.Append("PAdr1=" + edi.StationAddress1 + "\r\n");
                sb.Append("PAdr2=" + edi.StationAddress2 + "\r\n");
                sb.Append("PSect=" + edi.ContestSection + "\r\n");
                sb.Append("PBand=" + edi.BandMHZ + "\r\n");
                sb.Append("PClub=" + edi.Club + "\r\n");
                sb.Append("RName=" + edi.OwnerName + "\r\n");
                sb.Append("RCall=" + edi.OwnerCallsign + "\r\n");
                sb.Append("RAdr1=" + edi.OwnerAddress1 + "\r\n");
                sb.Append("RAdr2=" + edi.OwnerAddress2 + "\r\n");
                sb.Append("RPoCo=" + edi.OwnerPostalCode + "\r\n");
                sb.Append("RCity=" + edi.OwnerCity + "\r\n");
                sb.Append("RCoun=" + edi.OwnerCountry + "\r\n");
                sb.Append("RPhon=" + edi.OwnerPhoneNo + "\r\n");
                sb.Append("RHBBS=" + edi.OwnerEmailBBS + "\r\n");
                sb.Append("MOpe1=" + hdr.ContestOperators + "\r\n");
                sb.Append("MOpe2=\r\n");
                sb.Append("STXEq=" + edi.TX + "\r\n");
                sb.Append("SPowe=" + edi.Power + "\r\n");
                sb.Append("SRXEq=" + edi.RX + "\r\n");
                sb.Append("SAnte=" + edi.Antennas + "\r\n");
                sb.Append("SAntH=" + edi.AntennaHeight + ";" + edi.StationAltitude + "\r\n");
                sb.Append("CQSOs=" + edi.CQSOs + "\r\n");
                sb.Append("CQSOP=" + valid.Sum(q => q.Points) + "\r\n");
                sb.Append("CWWLs=" + valid.Select(q => Square(q.RecInfo)).Where(s => s != string.Empty).Distinct().Count() + ";0;1\r\n");
                sb.Append("CWWLB=0\r\n");
                sb.Append("CExcs=0;0;1\r\nCExcB=0\r\nCDXCs=0;0;1\r\nCDXCB=0\r\n");
                sb.Append("CToSc=" + (_cdata.UseMult ? scored.Sum(q => q.Points) * Math.Max(1, scored.Select(q => Square(q.RecInfo)).Where(s => s != string.Empty).Distinct().Count()) : scored.Sum(q => q.Points)) + "\r\n");
                DXQSO odx = valid.OrderByDescending(q => q.QRB).FirstOrDefault();
                sb.Append("CODXC=" + (odx != null ? odx.Callsign + ";" + odx.RecInfo + ";" + odx.QRB : "") + "\r\n");
                sb.Append("[Remarks]\r\n");
                sb.Append("[QSORecords;" + qsos.Count + "]\r\n");
                HashSet<string> squares = new HashSet<string>();
                foreach (DXQSO q in qsos)
                {
                    string rst = q.Rcvd.Length >= 4 ? q.Rcvd.Substring(0, 4).Trim() : q.Rcvd.Trim();
                    bool newSquare = !q.DoubleQSO && !q.InvalidQSO && Square(q.RecInfo) != string.Empty && squares.Add(Square(q.RecInfo));
                    sb.Append(string.Join(";", q.QSOTime.ToString("yyMMdd"), q.QSOTime.ToString("HHmm"), q.Callsign, Math.Max(0, Array.IndexOf(ModeCodes, q.Mode)).ToString(),
                        q.Sent, q.Nr.ToString("000"), rst, q.Rcvd4.Trim(), "", q.RecInfo, q.DoubleQSO || q.InvalidQSO ? "0" : q.Points.ToString(),
                        "", newSquare ? "N" : "", "", q.DoubleQSO ? "D" : "") + "\r\n");
                }
                File.WriteAllText(fileName, sb.ToString(), Encoding.GetEncoding(1252));
                files.Add(fileName);
            }
            return files;
        }

        private static string Square(string locator)
        {
            return locator.Length >= 4 ? locator.Substring(0, 4).ToUpper() : string.Empty;
        }

        /// <summary>
        /// The QSO records of an EDI file as contacts on its band (PBand); a record that does not
        /// parse is counted in badLines and left out.
        /// </summary>
        public List<DXQSO> ImportEDIFile(string _inFileName, ContestData _cdata, out int badLines)
        {
            ContestConfigData cdata = _cdata.activeContest.cdata;
            List<DXQSO> qsos = new List<DXQSO>();
            badLines = 0;
            string band = cdata.Bands.FirstOrDefault() ?? string.Empty;
            bool records = false;
            foreach (string aline in File.ReadAllLines(_inFileName, Encoding.GetEncoding(1252)))
            {
                string line = aline.Trim();
                if (line.StartsWith("["))
                {
                    records = line.StartsWith("[QSORecords", StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                if (!records)
                {
                    if (line.StartsWith("PBand=", StringComparison.OrdinalIgnoreCase))
                        band = cdata.Bands.FirstOrDefault(b => EDIBand(cdata, b).Equals(line.Substring(6).Trim(), StringComparison.OrdinalIgnoreCase)) ?? band;
                    continue;
                }
                if (line == string.Empty)
                    continue;
                string[] f = line.Split(';');
                DateTime time;
                int modeCode, nr;
                if (f.Length < 10 || f[2].Trim() == string.Empty
                    || !DateTime.TryParseExact(f[0] + f[1], "yyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time))
                {
                    badLines++;
                    continue;
                }
                int.TryParse(f[3], out modeCode);
                int.TryParse(f[5], out nr);
                string mode = modeCode > 0 && modeCode < ModeCodes.Length && ModeCodes[modeCode] != string.Empty ? ModeCodes[modeCode] : cdata.Modes.FirstOrDefault();
                DXQSO qso = new DXQSO(_cdata.activeContest)
                {
                    QSOTime = time, Callsign = f[2].Trim().ToUpper(), Band = band, Mode = mode, Sent = f[4].Trim(), Nr = nr,
                    Rcvd = f[6].Trim().PadRight(4) + f[7].Trim(), RecInfo = f[9].Trim().ToUpper(),
                    Frequency_kHz = _cdata.activeContest.GetFreqFromBand(band)
                };
                qsos.Add(qso);
            }
            return qsos;
        }
    }
}
