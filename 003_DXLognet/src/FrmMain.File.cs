using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DXLogDAL;

namespace DXLog.net
{
    public partial class FrmMain : Form
    {
        // The File menu (import, export, window layouts, log maintenance) and the target files.

        /// <summary>
        /// Shows a file dialog; a test answers it in place of the user.
        /// </summary>
        internal Func<FileDialog, DialogResult> ShowFileDialog = d => d.ShowDialog();

        private string AskFile(FileDialog dlg, string title, string filter, string defaultName)
        {
            dlg.Title = title;
            dlg.Filter = filter + "|All files (*.*)|*.*";
            dlg.InitialDirectory = LogFileDirectory;
            dlg.FileName = defaultName;
            return ShowFileDialog(dlg) == DialogResult.OK && dlg.FileName != string.Empty ? dlg.FileName : null;
        }

        // The file an export writes, named after the log; null when there is no log or no answer.
        private string AskExportFile(string title, string filter, string extension)
        {
            if (ContestDataProvider == null)
                return null;
            string name = Path.GetFileNameWithoutExtension(_activeFileName ?? "log") + extension;
            return AskFile(new SaveFileDialog { OverwritePrompt = true }, title, filter, name);
        }

        private string AskImportFile(string title, string filter)
        {
            return ContestDataProvider == null ? null : AskFile(new OpenFileDialog { CheckFileExists = true }, title, filter, string.Empty);
        }

        private List<string> MasterSCPCalls()
        {
            return ContestDataProvider?.activeContest.MasterSCPCalls() ?? new List<string>();
        }

        private void ShowFileResult(string text)
        {
            mainStatusLabel1.Text = text;
        }

        private void ShowFileError(string job, Exception ex)
        {
            ErrorLogger.ErrorLog.Error(job, ex);
            Helper.ShowMsgBox(job + "\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, "", "");
        }

        #region Import

        /// <summary>
        /// Logs imported QSOs in time order: each is scored, dupe-checked and saved like an entered one.
        /// </summary>
        private void LogImportedQSOs(List<DXQSO> qsos, int badLines, string fileName)
        {
            foreach (DXQSO qso in qsos.OrderBy(q => q.QSOTime))
                ContestDataProvider.AddQSO(qso);
            panelQSO?.RefreshLog();
            ShowFileResult(string.Format("{0} QSOs imported from {1}{2}", qsos.Count, fileName, badLines > 0 ? ", " + badLines + " lines not read" : ""));
        }

        private void importCabrilloToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskImportFile("Import Cabrillo file", "Cabrillo files (*.log;*.cbr;*.txt)|*.log;*.cbr;*.txt");
            if (fileName == null)
                return;
            try
            {
                List<QTCData> qtcs = new List<QTCData>();
                List<DXQSO> qsos = new CabrilloWorker().ImportCabrilloFile(fileName, ContestDataProvider, qtcs, out int bad);
                ContestDefinition cdef = ContestDataProvider.activeContest;
                int id = LastQTCID();
                foreach (QTCData qtc in qtcs.Where(q => q.Callsign != null))
                {
                    Dictionary<string, QTC> list = qtc.IsSentQTC ? cdef.QTCSentList : cdef.QTCRecvList;
                    if (!list.ContainsKey(qtc.Callsign))
                        list.Add(qtc.Callsign, new QTC() { Callsign = qtc.Callsign });
                    qtc.IDQTC = ++id;
                    list[qtc.Callsign].QTCList.Add(qtc);
                    ContestDataProvider.LogFile?.WriteQTC(qtc.ConvertToDALSQL());
                }
                LogImportedQSOs(qsos, bad, fileName);
            }
            catch (Exception ex)
            {
                ShowFileError("Cabrillo import failed.", ex);
            }
        }

        private void importEDIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskImportFile("Import EDI file", "EDI files (*.edi)|*.edi");
            if (fileName == null)
                return;
            try
            {
                List<DXQSO> qsos = new EDIWorker().ImportEDIFile(fileName, ContestDataProvider, out int bad);
                LogImportedQSOs(qsos, bad, fileName);
            }
            catch (Exception ex)
            {
                ShowFileError("EDI import failed.", ex);
            }
        }

        private void importADIFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = AskImportFile("Import ADIF file", "ADIF files (*.adi;*.adif)|*.adi;*.adif");
            if (fileName == null)
                return;
            // Records of another station (STATION_CALLSIGN) are left out.
            LogImportedQSOs(new ADIFWorker().ImportADIFFile(fileName, ContestDataProvider, ContestDataProvider.dalHeader.Callsign), 0, fileName);
        }

        #endregion

        #region Export

        // Runs one export: asks for the file, writes it, tells the user.
        private void Export(string title, string filter, string extension, Func<string, string> write)
        {
            string fileName = AskExportFile(title, filter, extension);
            if (fileName == null)
                return;
            try
            {
                ShowFileResult(write(fileName));
            }
            catch (Exception ex)
            {
                ShowFileError(title + " failed.", ex);
            }
        }

        private void ExportCabrillo(Encoding encoding)
        {
            Export("Export Cabrillo file", "Cabrillo files (*.log)|*.log", ".log",
                f => new CabrilloWorker().ExportCabrilloFile(f, ContestDataProvider, encoding) + " QSOs exported to " + f);
        }

        private void exportCabrilloUTF8ToolStripMenuItem_Click(object sender, EventArgs e) => ExportCabrillo(new UTF8Encoding(false));

        private void exportCabrilloASCIIToolStripMenuItem_Click(object sender, EventArgs e) => ExportCabrillo(Encoding.ASCII);

        /// <summary>
        /// The calls of the log join the check-partial list, and the list is written as an SCP
        /// file (one call a line).
        /// </summary>
        private void sendCabrilloToSCPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Send Cabrillo to SCP", "SCP files (*.scp)|*.scp", ".scp", f =>
            {
                ContestDefinition cdef = ContestDataProvider.activeContest;
                List<string> calls = ContestDataProvider.QSOList.Where(q => !q.XQSO).Select(q => q.Callsign.ToUpper()).Distinct().ToList();
                cdef.ConcatenateSCP(calls);
                List<string> scp = calls.Union(MasterSCPCalls()).Distinct().OrderBy(c => c).ToList();
                File.WriteAllLines(f, scp);
                return scp.Count + " calls written to " + f;
            });
        }

        private void exportEDIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Export EDI file", "EDI files (*.edi)|*.edi", ".edi", f => "EDI written to " + string.Join(", ", new EDIWorker().ExportEDIFile(f, ContestDataProvider)));
        }

        private void exportADIFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Export ADIF file", "ADIF files (*.adi)|*.adi", ".adi", f => new ADIFWorker().ExportADIFFile(f, ContestDataProvider,
                false, true, QSOTimeInMinutesOnlyToolStripMenuItem.Checked, false, DateTime.MinValue, DateTime.MaxValue, false, string.Empty, string.Empty) + " QSOs exported to " + f);
        }

        private void contestListToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog { OverwritePrompt = true };
            string f = AskFile(dlg, "Contest list to file", "Text files (*.txt)|*.txt", "contests.txt");
            if (f == null)
                return;
            File.WriteAllLines(f, ContestDefinitions().Values.Select(c => c.cdata.ContestName + "\t" + c.cdata.cabrillo_contest_name).OrderBy(s => s));
            ShowFileResult("Contest list written to " + f);
        }

        /// <summary>
        /// The worked stations as a call history for the Morse Runner simulator: call, exchange.
        /// </summary>
        private void morseRunnerDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Morse Runner database", "Text files (*.txt)|*.txt", "_mr.txt", f =>
            {
                List<string> lines = ContestDataProvider.QSOList.Where(q => !q.XQSO && !q.InvalidQSO).GroupBy(q => q.Callsign.ToUpper())
                    .Select(g => g.Key + "," + g.Last().Rcvd4.Trim()).OrderBy(s => s).ToList();
                File.WriteAllLines(f, lines);
                return lines.Count + " calls written to " + f;
            });
        }

        private void exportTextFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Export text file", "Text files (*.txt)|*.txt", ".txt", f =>
            {
                new TextWorker().ExportTextFile(f, ContestDataProvider);
                return "Log written to " + f;
            });
        }

        private static readonly string[] CSVColumns = { "QSO", "Date", "Time", "Callsign", "Band", "Freq", "Mode", "Sent", "Nr", "Rcvd", "Exch", "RecInfo", "RecInfo2", "RecInfo3", "Stn", "Operator", "Points", "Mult1", "Mult2", "Mult3", "Dupe", "X" };

        private IEnumerable<string[]> CSVRows()
        {
            foreach (DXQSO q in ContestDataProvider.QSOList.ToList())
                yield return new[] { q.IDQSO.ToString(), q.QSOTime.ToString("yyyy-MM-dd"), q.QSOTime.ToString("HH:mm"), q.Callsign, q.Band,
                    q.Frequency_kHz.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture), q.Mode, q.Sent, q.Nr.ToString(),
                    q.Rcvd.Length >= 4 ? q.Rcvd.Substring(0, 4).Trim() : q.Rcvd.Trim(), q.Rcvd4.Trim(), q.RecInfo, q.RecInfo2, q.RecInfo3, q.Stn, q.Operator,
                    (q.DoubleQSO || q.InvalidQSO || q.XQSO) ? "0" : q.Points.ToString(), q.IsMultiplier(1) ? q.Mult1 : "", q.IsMultiplier(2) ? q.Mult2 : "",
                    q.IsMultiplier(3) ? q.Mult3 : "", q.DoubleQSO ? "D" : "", q.XQSO ? "X" : "" };
        }

        // Excel: every value quoted (a call such as 1A0KM or a number with leading zeros stays text), UTF-8 with BOM.
        private void exportExcelCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Export Excel CSV", "CSV files (*.csv)|*.csv", ".csv", f =>
            {
                Func<string[], string> line = v => string.Join(",", v.Select(s => "\"" + s.Replace("\"", "\"\"") + "\""));
                File.WriteAllLines(f, new[] { line(CSVColumns) }.Concat(CSVRows().Select(line)), new UTF8Encoding(true));
                return ContestDataProvider.QSOList.Count + " QSOs exported to " + f;
            });
        }

        private void exportPlainCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Export plain CSV", "CSV files (*.csv)|*.csv", ".csv", f =>
            {
                File.WriteAllLines(f, new[] { string.Join(",", CSVColumns) }.Concat(CSVRows().Select(v => string.Join(",", v.Select(s => s.Replace(",", " "))))));
                return ContestDataProvider.QSOList.Count + " QSOs exported to " + f;
            });
        }

        /// <summary>
        /// Log search: the own call, then a line per valid QSO with date, time, band, mode and call.
        /// </summary>
        private void exportLogSearchFormatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Export LogSearch format", "Text files (*.txt)|*.txt", "_logsearch.txt", f =>
            {
                List<string> lines = ContestDataProvider.QSOList.Where(q => !q.XQSO && !q.InvalidQSO)
                    .Select(q => string.Join(";", q.QSOTime.ToString("yyyy-MM-dd"), q.QSOTime.ToString("HHmm"), q.Band, q.Mode, q.Callsign)).ToList();
                File.WriteAllLines(f, new[] { ContestDataProvider.dalHeader.Callsign + ";" + ContestDataProvider.dalHeader.ContestName }.Concat(lines));
                return lines.Count + " QSOs exported to " + f;
            });
        }

        private void exportSummaryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Export summary", "Text files (*.txt)|*.txt", "_summary.txt", f =>
            {
                ContestData cdata = ContestDataProvider;
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(cdata.dalHeader.ContestName + " - " + cdata.dalHeader.Callsign);
                foreach (string line in FrmSummary.SummaryLines(cdata))
                    sb.AppendLine(line);
                File.WriteAllText(f, sb.ToString());
                return "Summary written to " + f;
            });
        }

        /// <summary>
        /// The QSOs whose received zone is not the zone of the station's country.
        /// </summary>
        private void checkZonesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string type = ContestDataProvider?.activeContest.cdata.field_rcvd_type;
            Export("Zone check", "Text files (*.txt)|*.txt", "_zones.txt", f =>
            {
                List<string> lines = new List<string>();
                foreach (DXQSO q in ContestDataProvider.QSOList.Where(q => !q.XQSO && q.QSODXCC != null))
                {
                    string zone = type == "ITUZONE" ? q.QSODXCC.ITUZone : q.QSODXCC.CQZone;
                    int rcvd, expected;
                    if (int.TryParse(q.Rcvd4.Trim(), out rcvd) && int.TryParse(zone, out expected) && rcvd != expected)
                        lines.Add(string.Format("{0,5} {1:yyyy-MM-dd HH:mm} {2,-12} {3,-5} rcvd zone {4}, {5} is zone {6}", q.IDQSO, q.QSOTime, q.Callsign, q.Band, rcvd, q.QSODXCC.MainPrefix, expected));
                }
                File.WriteAllLines(f, lines);
                return lines.Count + " zone differences written to " + f;
            });
        }

        /// <summary>
        /// The calls that are not in the check-partial list or whose country is unknown.
        /// </summary>
        private void callsignCheckToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Callsign check", "Text files (*.txt)|*.txt", "_calls.txt", f =>
            {
                HashSet<string> scp = new HashSet<string>(MasterSCPCalls());
                List<string> lines = new List<string>();
                foreach (DXQSO q in ContestDataProvider.QSOList.Where(q => !q.XQSO))
                    if (q.QSODXCC == null || (scp.Count > 0 && !scp.Contains(q.Callsign.ToUpper())))
                        lines.Add(string.Format("{0,5} {1:yyyy-MM-dd HH:mm} {2,-12} {3}", q.IDQSO, q.QSOTime, q.Callsign, q.QSODXCC == null ? "unknown country" : "not in SCP"));
                File.WriteAllLines(f, lines);
                return lines.Count + " calls written to " + f;
            });
        }

        private void exportErrorsAndWarningsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export("Errors and warnings", "Text files (*.txt)|*.txt", "_errors.txt", f =>
            {
                List<string> lines = new List<string>();
                foreach (DXQSO q in ContestDataProvider.QSOList.ToList())
                {
                    List<string> w = new List<string>();
                    if (q.XQSO) w.Add("X-QSO");
                    if (q.DoubleQSO) w.Add("dupe");
                    if (q.InvalidQSO) w.Add("invalid QSO");
                    if (q.QSODXCC == null) w.Add("unknown country");
                    if (q.Band == string.Empty || !ContestDataProvider.activeContest.cdata.Bands.Contains(q.Band)) w.Add("band not in contest");
                    if (w.Count > 0)
                        lines.Add(string.Format("{0,5} {1:yyyy-MM-dd HH:mm} {2,-12} {3}", q.IDQSO, q.QSOTime, q.Callsign, string.Join(", ", w)));
                }
                File.WriteAllLines(f, lines);
                return lines.Count + " errors and warnings written to " + f;
            });
        }

        #endregion

        #region Window layouts, log maintenance

        /// <summary>
        /// Writes the layouts of the open windows into a layout file (the header of a log file).
        /// </summary>
        private void saveWindowLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string f = AskFile(new SaveFileDialog { OverwritePrompt = true }, "Save window layout", "Window layouts (*.dxl)|*.dxl", "layout.dxl");
            if (f == null)
                return;
            DALHeader layout = new DALHeader();
            foreach (KForm w in _activeForms.Values.OfType<KForm>())
            {
                DALHeader.StructFormLayout fl = w.FormLayout;
                fl.State = true;
                fl.LocX = (short)w.Location.X;
                fl.LocY = (short)w.Location.Y;
                fl.Width = (short)w.Width;
                fl.Height = (short)w.Height;
                layout.SetWPOS(w.FormID, fl);
                _dalHeader.SetWPOS(w.FormID, fl);
            }
            if (File.Exists(f))
                File.Delete(f);
            DALSQLMain dal = new DALSQLMain(f);
            dal.WriteHeader(layout);
            dal.Close();
            ShowFileResult(layout.FormLayoutList.Count + " window layouts saved to " + f);
        }

        /// <summary>
        /// Opens the windows of a layout file where it placed them.
        /// </summary>
        private void loadWindowLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider == null)
                return;
            string f = AskFile(new OpenFileDialog { CheckFileExists = true }, "Load window layout", "Window layouts (*.dxl)|*.dxl", string.Empty);
            if (f == null)
                return;
            DALSQLMain dal = new DALSQLMain(f);
            List<CustomFormLayoutClass> layouts = dal.ReadHeader().FormLayoutList;
            dal.Close();
            foreach (CustomFormLayoutClass l in layouts.Where(l => l.FormLayout.State && l.FormID >= 0 && l.FormID < KForm.WindowNames.Length))
            {
                _dalHeader.SetWPOS(l.FormID, l.FormLayout);
                ShowWindow(KForm.WindowNames[l.FormID]);
                if (_activeForms.TryGetValue(KForm.WindowNames[l.FormID], out object w))
                {
                    KForm k = (KForm)w;
                    k.FormLayout = l.FormLayout;
                    k.InitializeLayout();
                    k.Location = new System.Drawing.Point(l.FormLayout.LocX, l.FormLayout.LocY);
                }
            }
            ShowFileResult(layouts.Count + " window layouts loaded from " + f);
        }

        /// <summary>
        /// Rewrites the log file from the log: the QSOs renumbered with their scores, leftovers dropped.
        /// </summary>
        private void cleanLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ContestDataProvider?.LogFile == null)
                return;
            ContestDataProvider.Recalculate();
            DALSQLMain dal = ContestDataProvider.LogFile;
            dal.DeleteQSOData();
            dal.DeleteQSODataCalc();
            dal.WriteBulkQSOS(ContestDataProvider.QSOList.Select(q => q.ConvertToDALSQL()).ToList(), true, true);
            panelQSO?.RefreshLog();
            ShowFileResult("Log cleaned: " + ContestDataProvider.QSOList.Count + " QSOs");
        }

        /// <summary>
        /// Adds the QSOs of another log file that this log does not hold (same QSO id or same
        /// call, band, mode and time).
        /// </summary>
        private void mergeLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string f = AskImportFile("Merge logs", "DXLog.net files (*.dxn)|*.dxn");
            if (f == null || string.Equals(f, _activeFileName, StringComparison.OrdinalIgnoreCase))
                return;
            DALSQLMain dal = new DALSQLMain(f);
            List<DALSQLQSO> other = dal.ReadAllQSO();
            dal.Close();
            List<DXQSO> log = ContestDataProvider.QSOList.ToList();
            HashSet<Guid> guids = new HashSet<Guid>(log.Select(q => q.QSOGuid));
            HashSet<string> keys = new HashSet<string>(log.Select(MergeKey));
            List<DXQSO> add = new List<DXQSO>();
            foreach (DALSQLQSO q in other)
            {
                DXQSO qso = new DXQSO(ContestDataProvider.activeContest);
                qso.CreateFromDAL(q);
                if (guids.Add(qso.QSOGuid) && keys.Add(MergeKey(qso)))
                    add.Add(qso);
            }
            LogImportedQSOs(add, 0, f);
        }

        private static string MergeKey(DXQSO q)
        {
            return q.Callsign.ToUpper() + "|" + q.Band + "|" + q.Mode + "|" + q.QSOTime.ToString("yyyyMMddHHmm");
        }

        /// <summary>
        /// Reads the contest definitions again and reopens the log with its definition.
        /// </summary>
        private void updateContestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = _activeFileName;
            if (fileName == null)
                return;
            CloseContestFile();
            _contestDefinitions = null;
            OpenContestFile(fileName);
        }

        private void openConfigurationDirectoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(_appDataPath);
            }
            catch (Exception ex)
            {
                ShowFileError("Cannot open " + _appDataPath, ex);
            }
        }

        #endregion

        #region Target files

        private static readonly string[] TargetColumns = { "HOUR", "QSO", "QSONODUPES", "DUPES", "MULT", "QSOPOINTS", "POINTS", "AVGPTS", "KILOMETERS", "AVGKM" };

        /// <summary>
        /// Reads a target file (the hourly figures of a reference log) that the statistics and
        /// projected score compare the log with.
        /// </summary>
        public void ImportTargetFile()
        {
            string f = AskImportFile("Load a target file", "Target files (*.tgt)|*.tgt");
            if (f == null)
                return;
            try
            {
                ContestDataProvider.OBFInfoList = ReadTargetFile(f);
                ShowFileResult(ContestDataProvider.OBFInfoList.Count + " target hours loaded from " + f);
            }
            catch (Exception ex)
            {
                ShowFileError("The target file cannot be read.", ex);
            }
        }

        /// <summary>
        /// Writes the hourly figures of the log as a target file.
        /// </summary>
        public void ExportTargetFile()
        {
            Export("Export a target file", "Target files (*.tgt)|*.tgt", ".tgt", f =>
            {
                string title = ContestDataProvider.dalHeader.Callsign + " " + ContestDataProvider.dalHeader.ContestName;
                List<OBFInfo> hours = ContestDataProvider.BuildOBFInfo();
                var ic = System.Globalization.CultureInfo.InvariantCulture;
                File.WriteAllLines(f, new[] { "TITLE=" + title, string.Join(";", TargetColumns) }.Concat(hours.Select(h => string.Join(";",
                    h.HOUR, h.QSO, h.QSONODUPES, h.DUPES, h.MULT, h.QSOPOINTS, h.POINTS, h.AVGPTS.ToString("0.00", ic), h.KILOMETERS, h.AVGKM.ToString("0.00", ic)))));
                return hours.Count + " target hours written to " + f;
            });
        }

        internal static List<OBFInfo> ReadTargetFile(string fileName)
        {
            var ic = System.Globalization.CultureInfo.InvariantCulture;
            List<OBFInfo> list = new List<OBFInfo>();
            string title = Path.GetFileNameWithoutExtension(fileName);
            foreach (string line in File.ReadAllLines(fileName).Select(l => l.Trim()).Where(l => l != string.Empty))
            {
                if (line.StartsWith("TITLE="))
                {
                    title = line.Substring(6);
                    continue;
                }
                string[] v = line.Split(';');
                if (v.Length < TargetColumns.Length || !int.TryParse(v[0], out int hour))
                    continue;
                list.Add(new OBFInfo
                {
                    TITLE = title, HOUR = hour, QSO = int.Parse(v[1]), QSONODUPES = int.Parse(v[2]), DUPES = int.Parse(v[3]), MULT = int.Parse(v[4]),
                    QSOPOINTS = int.Parse(v[5]), POINTS = int.Parse(v[6]), AVGPTS = double.Parse(v[7], ic), KILOMETERS = int.Parse(v[8]), AVGKM = double.Parse(v[9], ic)
                });
            }
            if (list.Count == 0)
                throw new FormatException("No target hours in " + fileName);
            return list;
        }

        private void loadATargetFileToolStripMenuItem_Click(object sender, EventArgs e) => ImportTargetFile();

        private void exportATargetFileToolStripMenuItem_Click(object sender, EventArgs e) => ExportTargetFile();

        #endregion
    }
}
