/*
 * Works out contest multipliers for logged DXQSO entries and starts the Windows Forms application.
 * MultException turns a QSO and an exchange string into a multiplier value, using the rule named
 * in ExcType, and tests a QSO against a regex that Helper supplies. MultList and MultWorkedList
 * each keep a period × band × mode grid sized from the ContestDefinition. Both place a QSO in one
 * cell through GetNewMultKeyFilter: MultList stores every QSO ID in the cell, while MultWorkedList
 * stores a single ID per cell and uses -1 for an empty cell. Program sets up logging and crash
 * handlers before it runs FrmMain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace DXLog.net
{
    public class MultException
    {
        /// <summary>
        /// Key is the pattern text that CheckPattern hands to Helper.ExtractRgxValues, and ExcType
        /// names the rule that GetMult applies.
        /// </summary>
        public string Key;
        public string ExcType;
        private readonly Helper helper;

        public MultException(string key, string excType)
        {
            Key = key;
            ExcType = excType;
            helper = new Helper();
        }

        /// <summary>
        /// The rule name is upper-cased before matching, so "wpx" and "WPX" choose the same branch;
        /// a null ExcType would throw in ToUpper. Unknown rule names fall through to the default
        /// branch.
        /// </summary>
        public string GetMult(DXQSO dxqso, DXLogCalculators.DXCC dxcc, Dictionary<string, string> customMultList, string multStr)
        {
            switch (ExcType.ToUpper())
            {
                case "PFX_AREA":
                    return new DXLogCalculators.WPX().GetPrefixArea(dxcc.MainPrefix, dxqso.Callsign);
                case "WPX":
                    return new DXLogCalculators.WPX().GetWPXPrefix(dxqso.Callsign);
                case "NONE":
                    return String.Empty;
                case "CUSTOM_MULT_LIST":
                    return customMultList.Keys.Contains(multStr) ? customMultList[multStr] : String.Empty;
                case "REMOVE_DXCC":
                    // Drops everything from the first "*" that follows a non-space character, so
                    // "AB*CD" gives "AB". Because .+ needs at least one character after the star,
                    // "AB*" comes back unchanged.
                    return Regex.Replace(multStr, @"(\S)\*.+$", "$1");
                case "LETTER1":
                    // Returns the first letter found, so "12K4" gives "K". With no letter in the
                    // string it returns empty.
                    for (int i = 0; i < multStr.Length; i++)
                    {
                        if (Char.IsLetter(multStr[i]))
                            return multStr[i].ToString();
                    }
                    return String.Empty;
                case "LASTLETTER":
                    {
                        string mult = String.Empty;
                        // Keeps overwriting mult with each letter it meets, so the last letter
                        // wins: "A1B2" gives "B".
                        foreach (char s in multStr)
                        {
                            if (Char.IsLetter(s))
                                mult = s.ToString();
                        }
                        return mult;
                    }
                case "VALUE":
                    return multStr;
                case "DXCC":
                    return dxcc.MainPrefix;
                default:
                    // A rule such as "value:eu" returns the fixed text "EU", which is upper-cased
                    // because it comes from ExcType. Any other unknown rule returns multStr
                    // unchanged.
                    return ExcType.ToUpper().StartsWith("VALUE:") ? ExcType.ToUpper().Replace("VALUE:", "") : multStr;
            }
        }

        /// <summary>
        /// Helper fills inc, fld and rgx from Key and the QSO. The result is true when the regex
        /// outcome equals inc, so when inc is false the field must not match.
        /// </summary>
        public bool CheckPattern(DXQSO _qso, ContestDefinition cDef)
        {
            bool inc;
            string fld, rgx;
            helper.ExtractRgxValues(Key, _qso, cDef, out inc, out fld, out rgx);
            return Regex.IsMatch(fld, rgx) == inc;
        }
    }

    public class MultList
    {
        /// <summary>
        /// Each cell is used as a set of QSO IDs, with every key mapped to itself.
        /// </summary>
        private Dictionary<int, int>[,,] _pbmList;
        private ContestDefinition _cdef = null;

        /// <summary>
        /// A periodNumber of zero or less counts as one period. Every cell is given its own empty
        /// dictionary so that later lookups never meet null; for example, 2 periods, 6 bands and 2
        /// modes give 24 dictionaries.
        /// </summary>
        public MultList(ContestDefinition cdef)
        {
            _cdef = cdef;
            int periodCount = 1;
            int[] x = new int[3];
            if (_cdef.cdata.periodNumber > 0) periodCount = _cdef.cdata.periodNumber;
            _pbmList = new Dictionary<int, int>[periodCount, _cdef.cdata.Bands.Count(), _cdef.cdata.Modes.Count()];

            x[0] = 0;
            while (x[0] < periodCount)
            {
                x[1] = 0;
                while (x[1] < cdef.cdata.Bands.Count())
                {
                    x[2] = 0;
                    while (x[2] < cdef.cdata.Modes.Count())
                    {
                        _pbmList[x[0], x[1], x[2]] = new Dictionary<int, int>();
                        x[2]++;
                    }
                    x[1]++;
                }
                x[0]++;
            }
        }

        /// <summary>
        /// mult_number 1 to 3 chooses the counting rule string from cdata, and any other number
        /// does nothing. A -1 in any returned index means the QSO has no cell. The key check stops
        /// Dictionary.Add from throwing on an ID that is already there.
        /// </summary>
        public void AddMultiplier(DXQSO _qso, int mult_number)
        {
            string mult;
            switch (mult_number)
            {
                case 1: mult = _cdef.cdata.mult1_count; break;
                case 2: mult = _cdef.cdata.mult2_count; break;
                case 3: mult = _cdef.cdata.mult3_count; break;
                default: return;
            }
            int[] indexes = _cdef.GetNewMultKeyFilter(_qso.Period, _qso.Band, _qso.Mode, mult);
            if (!indexes.Contains(-1) && !_pbmList[indexes[0], indexes[1], indexes[2]].Keys.Contains(_qso.IDQSO))
                _pbmList[indexes[0], indexes[1], indexes[2]].Add(_qso.IDQSO, _qso.IDQSO);
        }

        /// <summary>
        /// Returns the live cell dictionary, so changes the caller makes change the grid. A fresh
        /// empty dictionary is returned when there is no cell or the number is invalid.
        /// </summary>
        public Dictionary<int, int> GetMultList(DXQSO _qso, int mult_number)
        {
            string mult;
            switch (mult_number)
            {
                case 1: mult = _cdef.cdata.mult1_count; break;
                case 2: mult = _cdef.cdata.mult2_count; break;
                case 3: mult = _cdef.cdata.mult3_count; break;
                default: return new Dictionary<int, int>();
            }
            int[] indexes = _cdef.GetNewMultKeyFilter(_qso.Period, _qso.Band, _qso.Mode, mult);
            if (!indexes.Contains(-1)) return _pbmList[indexes[0], indexes[1], indexes[2]]; else return new Dictionary<int, int>();
        }

        public void RemoveMultiplier(DXQSO _qso, int mult_number)
        {
            string mult;
            switch (mult_number)
            {
                case 1: mult = _cdef.cdata.mult1_count; break;
                case 2: mult = _cdef.cdata.mult2_count; break;
                case 3: mult = _cdef.cdata.mult3_count; break;
                default: return;
            }
            int[] indexes = _cdef.GetNewMultKeyFilter(_qso.Period, _qso.Band, _qso.Mode, mult);
            // Dictionary.Remove ignores an ID that is missing, so removing the same QSO twice does
            // nothing further.
            if (!indexes.Contains(-1)) _pbmList[indexes[0], indexes[1], indexes[2]].Remove(_qso.IDQSO);
        }

        /// <summary>
        /// Unlike GetMultList, only the numbers 1 and 2 choose a rule here. Any other number passes
        /// String.Empty to the filter.
        /// </summary>
        public Dictionary<int, int> GetList(DXQSO _qso, int mult_number)
        {
            string mult = String.Empty;
            switch (mult_number)
            {
                case 1: mult = _cdef.cdata.mult1_count; break;
                case 2: mult = _cdef.cdata.mult2_count; break;
            }
            int[] indexes = _cdef.GetNewMultKeyFilter(_qso.Period, _qso.Band, _qso.Mode, mult);
            if (indexes.Contains(-1)) return new Dictionary<int, int>();
            return _pbmList[indexes[0], indexes[1], indexes[2]];
        }

        /// <summary>
        /// Gathers IDs cell by cell in period, band, mode order, so an ID kept in several cells is
        /// listed several times. Any exception is swallowed, and the IDs collected up to that point
        /// are returned.
        /// </summary>
        public List<int> GetQSOS()
        {
            List<int> tmp = new List<int>();
            try
            {
                for (int i = 0; i <= _pbmList.GetUpperBound(0); i++)
                    for (int j = 0; j <= _pbmList.GetUpperBound(1); j++)
                        for (int k = 0; k <= _pbmList.GetUpperBound(2); k++)
                        {
                            Dictionary<int, int> dict = _pbmList[i, j, k];
                            if (dict.Count > 0)
                                tmp.AddRange(dict.Keys);
                        }
            }
            catch
            {
            }

            return tmp;
        }
    }

    public class MultWorkedList
    {
        /// <summary>
        /// Each cell holds the ID of the QSO recorded for it, or -1 when there is none. The
        /// constructor fills in -1 because a new int array starts at 0.
        /// </summary>
        private int[,,] _pbmList;
        private ContestDefinition _cdef = null;

        public MultWorkedList(ContestDefinition cdef)
        {
            _cdef = cdef;
            int periodCount = 1;
            int[] x = new int[3];
            if (_cdef.cdata.periodNumber > 0) periodCount = _cdef.cdata.periodNumber;
            _pbmList = new int[periodCount, _cdef.cdata.Bands.Count(), _cdef.cdata.Modes.Count()];

            x[0] = 0;
            while (x[0] < periodCount)
            {
                x[1] = 0;
                while (x[1] < cdef.cdata.Bands.Count())
                {
                    x[2] = 0;
                    while (x[2] < cdef.cdata.Modes.Count())
                    {
                        _pbmList[x[0], x[1], x[2]] = -1;
                        x[2]++;
                    }
                    x[1]++;
                }
                x[0]++;
            }
        }

        public void AddMultiplier(DXQSO _qso, int mult_number)
        {
            string mult;
            switch (mult_number)
            {
                case 1: mult = _cdef.cdata.mult1_count; break;
                case 2: mult = _cdef.cdata.mult2_count; break;
                case 3: mult = _cdef.cdata.mult3_count; break;
                default: return;
            }
            int[] indexes = _cdef.GetNewMultKeyFilter(_qso.Period, _qso.Band, _qso.Mode, mult);
            // Overwrites the cell without any check, so the last QSO added for a cell replaces the
            // one before it.
            if (indexes[0] != -1 && indexes[1] != -1 && indexes[2] != -1) _pbmList[indexes[0], indexes[1], indexes[2]] = _qso.IDQSO;
        }

        public void RemoveMultiplier(DXQSO _qso, int mult_number)
        {
            string mult;
            switch (mult_number)
            {
                case 1: mult = _cdef.cdata.mult1_count; break;
                case 2: mult = _cdef.cdata.mult2_count; break;
                case 3: mult = _cdef.cdata.mult3_count; break;
                default: return;
            }
            int[] indexes = _cdef.GetNewMultKeyFilter(_qso.Period, _qso.Band, _qso.Mode, mult);
            // Clears the cell whatever ID it held, even one from a different QSO.
            if (indexes[0] != -1 && indexes[1] != -1 && indexes[2] != -1) _pbmList[indexes[0], indexes[1], indexes[2]] = -1;
        }

        /// <summary>
        /// Returns -1 when the QSO has no cell. A mult_number outside 1 to 3 passes String.Empty to
        /// the filter.
        /// </summary>
        public int GetMultQSO(DXQSO _qso, int mult_number)
        {
            string mult = String.Empty;
            switch (mult_number)
            {
                case 1: mult = _cdef.cdata.mult1_count; break;
                case 2: mult = _cdef.cdata.mult2_count; break;
                case 3: mult = _cdef.cdata.mult3_count; break;
            }
            int[] indexes = _cdef.GetNewMultKeyFilter(_qso.Period, _qso.Band, _qso.Mode, mult);
            if (indexes[0] < 0 || indexes[1] < 0 || indexes[2] < 0) return -1;
            else return _pbmList[indexes[0], indexes[1], indexes[2]];
        }

        /// <summary>
        /// Works from loose period, band and mode values instead of a QSO. Any exception gives 0,
        /// including the IndexOutOfRangeException raised when the filter returns -1; the other
        /// overload gives -1 in that case.
        /// </summary>
        public int GetMultQSO(int Period, string Band, string Mode, int mult_number)
        {
            try
            {
                string mult = String.Empty;
                switch (mult_number)
                {
                    case 1: mult = _cdef.cdata.mult1_count; break;
                    case 2: mult = _cdef.cdata.mult2_count; break;
                    case 3: mult = _cdef.cdata.mult3_count; break;
                }
                int[] indexes = _cdef.GetNewMultKeyFilter(Period, Band, Mode, mult);
                return _pbmList[indexes[0], indexes[1], indexes[2]];
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public List<int> GetQSOS()
        {
            List<int> tmp = new List<int>();
            // Lists only the cells that hold an ID, skipping the -1 markers.
            for (int i = 0; i <= _pbmList.GetUpperBound(0); i++)
                for (int j = 0; j <= _pbmList.GetUpperBound(1); j++)
                    for (int k = 0; k <= _pbmList.GetUpperBound(2); k++)
                        if (_pbmList[i, j, k] != -1)
                            tmp.Add(_pbmList[i, j, k]);

            return tmp;
        }
    }

    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread, which STAThread
        /// provides.
        /// </summary>
        [STAThread]
        private static void Main(string[] argv)
        {
            // The thread is named first so that the exception handlers can report it; threads left
            // unnamed show up as "<unknown>".
            Thread.CurrentThread.Name = "Main UI Thread";
            // The logger is set up before any handler is attached, so even an early crash can be
            // logged.
            ErrorLogger.ErrorLog.Initialize(log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType));
            ErrorLogger.ErrorLog.Info("Application started");

            // Add the event handler for handling UI thread exceptions to the event.
            Application.ThreadException += OnThreadException;

            // Add the event handler for handling non-UI thread exceptions to the event. 
            AppDomain.CurrentDomain.UnhandledException += OnApplicationException;

            // Add the event handler for when the Windows program exits. 
            AppDomain.CurrentDomain.ProcessExit += OnApplicationExit;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run blocks until the main form closes, and ProcessExit then logs the normal exit.
            Application.Run(new FrmMain(argv));
        }

        private static void OnApplicationException(object sender, UnhandledExceptionEventArgs e)
        {
            // UnhandledException is raised on the thread that failed, so the name logged here
            // belongs to that thread and may not be the UI thread.
            ErrorLogger.ErrorLog.Fatal("Application Exception in Thread " + (Thread.CurrentThread.Name == null ? "<unknown>" : Thread.CurrentThread.Name), (Exception)e.ExceptionObject);
            Shutdown();
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Application.ThreadException catches exceptions left unhandled on the UI thread.
            // Logging and then shutting down replaces the default Windows Forms error dialog.
            ErrorLogger.ErrorLog.Fatal("Thread Exception in Thread " + (Thread.CurrentThread.Name == null ? "<unknown>" : Thread.CurrentThread.Name), e.Exception);
            Shutdown();
        }

        private static void OnApplicationExit(object sender, EventArgs e)
        {
            ErrorLogger.ErrorLog.Info("Application exited normally");
        }

        private static void Shutdown()
        {
            // The message box blocks the failing thread until the user closes it, and only then
            // does the process exit with code 0.
            MessageBox.Show("DXLog has encountered an error and needs to shut down.\nInformation about the error has been written to DXLog-debug.log.\nPlease send this file to the DXLog developers.", "DXLog Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Use this instead of Application.Exit() to ensure all worker threads are ended.
            Environment.Exit(0);
        }
    }
}
