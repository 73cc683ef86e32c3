/*
 * Writes a contest's QSOs to a tab-delimited text file. The file gets a title line naming the
 * contest and this assembly's version, then a column header, then one line per QSO in QSOList
 * order.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace DXLog.net
{
    public class TextWorker
    {
        public void ExportTextFile(string _outFileName, ContestData _cdata)
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = currentAssembly.GetName();

            string dxlVersion = string.Format("DXLog.net v{0}.{1}.{2}", assemblyName.Version.Major, assemblyName.Version.Minor, assemblyName.Version.Build);

            // CreateNew below throws if the file exists, so an old export is removed first.
            if (File.Exists(_outFileName)) File.Delete(_outFileName);
            using (FileStream outFileStream = new FileStream(_outFileName, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                // The code page comes from the ASCII encoding's Windows code page, not from
                // Encoding.ASCII itself.
                using (StreamWriter sw = new StreamWriter(outFileStream, Encoding.GetEncoding(Encoding.ASCII.WindowsCodePage)))
                {

                    sw.WriteLine("Log for " + _cdata.dalHeader.ContestName + " exported from " + dxlVersion + " in tab delimited format");
                    sw.WriteLine("IDQSO\tQSOTime\tCallsign\tBand\tFreq\tMode\tSRST\tNr\tRRST\tRcvd\tRec1\tRec2\tRec3\tStn\tOperator\tStnID\tPoints\tMult1\tMult2\tMult3\tWPX\tDXCC\tCQZ\tITUZ");
                    foreach (DXQSO q in _cdata.QSOList)
                    {
                        // The 24 placeholders must stay in the same order as the header columns.
                        // Rcvd is cut to its first three characters, which throws if it is
                        // shorter. Duplicate, invalid or X QSOs score 0. A multiplier column stays
                        // blank unless IsMultiplier confirms it. The DXCC columns fall back to
                        // "??" when no entity is resolved. The frequency gets one decimal, e.g.
                        // 14025.5.
                        string qsoString = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\t{13}\t{14}\t{15}\t{16}\t{17}\t{18}\t{19}\t{20}\t{21}\t{22}\t{23}"
                            , q.IDQSO, q.QSOTime.ToString("yyyy-MM-dd HH:mm:ss"), q.Callsign, q.Band, q.Frequency_kHz.ToString("0.0"), q.Mode, q.Sent, q.Nr, q.Rcvd.Substring(0, 3).Trim(), q.Rcvd4, q.RecInfo, q.RecInfo2
                            , q.RecInfo3, q.Stn, q.Operator, q.OriginStnID
                            , (q.DoubleQSO || q.InvalidQSO || q.XQSO) ? 0 : q.Points
                            , q.IsMultiplier(1) ? q.Mult1 : ""
                            , q.IsMultiplier(2) ? q.Mult2 : ""
                            , q.IsMultiplier(3) ? q.Mult3 : ""
                            ,new DXLogCalculators.WPX().GetWPXPrefix(q.Callsign)
                            ,q.QSODXCC != null ? q.QSODXCC.MainPrefix : "??"
                            ,q.QSODXCC != null ? q.QSODXCC.CQZone : "??"
                            ,q.QSODXCC != null ? q.QSODXCC.ITUZone : "??"
                            );
                        sw.WriteLine(qsoString);
                    }
                }
            }

        }

    }
}
