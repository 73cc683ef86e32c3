/*
 * Loads a country file, a band plan, a points table, a warning list and a frequency-allocation
 * file, and answers lookups against them. DBLoader parses one file per instance, chosen by its
 * type string, into public lists and dictionaries. Its DXCC and DXCCPrefix lists feed
 * DXCCSearcher, whose UseARRLList setter must run before findDXCC, because only that setter builds
 * the prefix dictionary and sets each prefix's index into the country list. findDXCC then strips
 * known suffixes, applies the exception patterns, reduces a slashed callsign to one part and trims
 * characters from the end until a prefix matches. Band plan dictionaries from the loader feed
 * BandPlanSearcher, which maps a frequency or a band name to a BandPlan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;

namespace DXLogCalculators
{
    /// <summary>
    /// One country as read from a country line; findDXCC hands out copies of it with the zones,
    /// continent and position of the matched prefix laid over them.
    /// </summary>
    public class DXCC
    {
        /// <summary>
        /// Set by the loader to the country's 1-based position in file order; findDXCC uses 999 for
        /// a /AM or /MM callsign.
        /// </summary>
        public int IDDXCC = 0;
        public String MainPrefix = string.Empty;
        public String CountryName = string.Empty;
        public String Continent = string.Empty;
        /// <summary>
        /// Zones are kept as text padded to two digits by the loader, so zone 5 is stored as "05".
        /// </summary>
        public String CQZone = string.Empty;
        public String ITUZone = string.Empty;
        public decimal UTCOffset = 0;
        public decimal Latitude = 0;
        public decimal Longitude = 0;
        /// <summary>
        /// True when the main prefix field began with "*"; such countries are left out when
        /// UseARRLList is true.
        /// </summary>
        public bool IsAsterisk = false;

        public DXCC()
        {
        }
        /// <summary>
        /// Copy constructor used by findDXCC so that per-prefix overrides never touch the shared
        /// entry in the list.
        /// </summary>
        public DXCC(DXCC o)
        {
            this.IDDXCC = o.IDDXCC;
            this.MainPrefix = o.MainPrefix;
            this.CountryName = o.CountryName;
            this.Continent = o.Continent;
            this.CQZone = o.CQZone;
            this.ITUZone = o.ITUZone;
            this.UTCOffset = o.UTCOffset;
            this.Latitude = o.Latitude;
            this.Longitude = o.Longitude;
            this.IsAsterisk = o.IsAsterisk;
        }
    }
    /// <summary>
    /// One prefix or full-callsign entry from a prefix line; its zones, continent and position fall
    /// back to the owning country's values when the line gives none.
    /// </summary>
    public class DXCCPrefix
    {
        /// <summary>
        /// Prefix text with its bracketed overrides removed; a full-callsign entry keeps its
        /// leading "=", which findDXCC looks up as "=" plus the callsign.
        /// </summary>
        public String Prefix = string.Empty;
        public String MainPrefix = string.Empty;
        public String CQZone = string.Empty;
        public String ITUZone = string.Empty;
        public String Continent = string.Empty;
        /// <summary>
        /// Index into the searcher's current country list, set by the UseARRLList setter; -1 until
        /// then.
        /// </summary>
        public int CTYIndex = -1;
        public decimal Latitude = 0;
        public decimal Longitude = 0;
        public bool IsAsterisk = false;

        public DXCCPrefix()
        {
        }

    }

    /// <summary>
    /// Resolves a callsign to a country through a sorted prefix dictionary built from the loader's
    /// lists.
    /// </summary>
    public class DXCCSearcher
    {
        /// <summary>
        /// The unfiltered lists passed in; every rebuild in UseARRLList starts from these, so
        /// switching the flag back and forth loses no entries.
        /// </summary>
        private readonly List<DXCC> _orig_dxccList;
        private readonly List<DXCCPrefix> _orig_dxccPrefixList;
        private List<DXCC> _dxccList;
        private List<DXCCPrefix> _dxccPrefixList;
        /// <summary>
        /// Maps prefix text to its entry; null until UseARRLList is first set.
        /// </summary>
        private Dictionary<string, DXCCPrefix> _dxccPrefixDictionary;
        /// <summary>
        /// Prefixes seen so far in the non-ARRL rebuild, used to spot a second entry for the same
        /// prefix.
        /// </summary>
        private Dictionary<string, string> _dxccPrefixKeys;

        public List<DXCC> DXCCList
        {
            get
            {
                return _dxccList;
            }
        }

        private readonly List<String> _dxccExceptionList;
        private bool _useARRLList;
        /// <summary>
        /// Setting this rebuilds the country list, the prefix list and the dictionary; it must be
        /// set once after construction before findDXCC is called.
        /// </summary>
        public bool UseARRLList
        {
            get
            {
                return _useARRLList;
            }
            set
            {
                _useARRLList = value;
                _dxccList = new List<DXCC>();
                _dxccPrefixList = new List<DXCCPrefix>();
                _dxccPrefixKeys = new Dictionary<string, string>();

                if (_useARRLList)
                {
                    // ARRL mode keeps only countries and prefixes without the asterisk mark, so
                    // each kept prefix points at a non-asterisk country.
                    foreach (DXCC _dxcc in _orig_dxccList)
                    {
                        if (!_dxcc.IsAsterisk)
                        {
                            _dxccList.Add(_dxcc);
                            // The country's position in the filtered list, not in the original, is
                            // what CTYIndex must hold for findDXCC's indexing to match.
                            int _idx = _dxccList.Count - 1;
                            List<DXCCPrefix> _ls = _orig_dxccPrefixList.FindAll(obj => !obj.IsAsterisk && obj.MainPrefix == _dxcc.MainPrefix);
                            foreach (DXCCPrefix _pfx in _ls)
                            {
                                // CTYIndex is written on the prefix objects shared with the
                                // original list, so the latest rebuild decides every prefix's
                                // index.
                                _pfx.CTYIndex = _idx;
                                _dxccPrefixList.Add(_pfx);
                            }
                        }
                    }
                }
                else
                {
                    // Without ARRL filtering every country is kept, and a prefix that appears both
                    // plain and with the asterisk mark ends up only once.
                    foreach (DXCC _dxcc in _orig_dxccList)
                    {
                        _dxccList.Add(_dxcc);
                        int _idx = _dxccList.Count - 1;
                        List<DXCCPrefix> _ls = _orig_dxccPrefixList.FindAll(obj => obj.MainPrefix == _dxcc.MainPrefix);
                        foreach (DXCCPrefix _pfx in _ls)
                        {
                            _pfx.CTYIndex = _idx;
                            // Among duplicates the first plain entry stays unless an asterisk
                            // entry follows, which replaces it; for example a plain "X1" followed
                            // by an asterisk "X1" leaves only the asterisk one.
                            if (_dxccPrefixKeys.ContainsKey(_pfx.Prefix))
                            {
                                if (_pfx.IsAsterisk)
                                {
                                    _dxccPrefixList.RemoveAll(obj => obj.Prefix == _pfx.Prefix);
                                    _dxccPrefixList.Add(_pfx);
                                }
                            } else {
                                _dxccPrefixList.Add(_pfx);
                                _dxccPrefixKeys.Add(_pfx.Prefix, _pfx.Prefix);
                            }
                        }
                    }
                }
                // Sorting gives a fixed prefix order; ToDictionary then needs each prefix text to
                // occur once, which the loader's "*"/" " key and the duplicate handling above
                // provide.
                _dxccPrefixList = _dxccPrefixList.OrderBy(obj => obj.Prefix).ToList();
                _dxccPrefixDictionary = _dxccPrefixList.ToDictionary(obj => obj.Prefix);
            }
        }

        /// <summary>
        /// Stores the lists as given; the working lists equal the originals until UseARRLList is
        /// set.
        /// </summary>
        public DXCCSearcher(List<DXCC> dxccList, List<DXCCPrefix> dxccPrefixList, List<string> dxccExceptionList)
        {
            _dxccList = dxccList;
            _orig_dxccList = dxccList;

            _dxccPrefixList = dxccPrefixList;
            _orig_dxccPrefixList = dxccPrefixList;
            _dxccExceptionList = dxccExceptionList;
        }

        /// <summary>
        /// Returns a new DXCC for a matched prefix, the shared list entry for an exception match, a
        /// placeholder with IDDXCC 999 for /AM or /MM, or null when nothing matches.
        /// </summary>
        public DXCC findDXCC(string _callsign)
        {
            if (_dxccList == null) return null;

            DXCCPrefix _pfxList;
            // A full-callsign entry, stored with a leading "=", wins over everything below and is
            // matched on the callsign exactly as passed, suffixes included.
            if (_dxccPrefixDictionary.ContainsKey("=" + _callsign))
            {
                _pfxList = _dxccPrefixDictionary["=" + _callsign];

                // A copy of the country's entry takes the prefix's zones and position, so the
                // shared entry and the countries returned before keep their own.
                DXCC _dxcc = new DXCC(_dxccList[_pfxList.CTYIndex]);

                _dxcc.CQZone = _pfxList.CQZone;
                _dxcc.ITUZone = _pfxList.ITUZone;
                _dxcc.Continent = _pfxList.Continent;

                _dxcc.Latitude = _pfxList.Latitude;
                _dxcc.Longitude = _pfxList.Longitude;

                return _dxcc;
            }

            String _scall = _callsign;

            // Suffixes are stripped until none is left at the end; for "W1AW/P/QRP" a single pass
            // drops "/QRP" and then "/P", leaving "W1AW", and the loop condition then fails.
            Regex r = new Regex(@"/QRP$|/(AM|MM|AE|AG|KT|LH)$|/[ABMNPQX]$");
            while (r.IsMatch(_scall))
            {
                // Replace removes every "/QRP" in the string, not only the trailing one.
                if (new Regex(@"/QRP$").IsMatch(_scall)) _scall = _scall.Replace("/QRP", "");

                // A /AM or /MM callsign gets no country and returns at once with IDDXCC 999 and
                // MainPrefix "-".
                if (new Regex(@"/[AM]M$").IsMatch(_scall))
                    return new DXCC()
                    {
                        IDDXCC = 999,
                        CountryName = "International waters or air",
                        MainPrefix = "-",
                        Continent = "",
                        CQZone = "",
                        ITUZone = ""
                    };

                // A one-letter suffix is two characters counting its slash, a two-letter suffix
                // three.
                if (new Regex(@"/[ABMNPQX]$").IsMatch(_scall))
                    _scall = _scall.Substring(0, _scall.Length - 2);

                if (new Regex(@"/(AE|AG|KT|LH)$").IsMatch(_scall))
                    _scall = _scall.Substring(0, _scall.Length - 3);
            }

            // Each exception line is "pattern=main prefix"; lines without exactly one "=" are
            // skipped, which covers blank lines read from the exceptions file. The first pattern
            // that matches anywhere in the stripped callsign and names a known main prefix returns
            // that list entry itself, with the country's own zones.
            if (_dxccExceptionList != null)
            {
                foreach (string _ex in _dxccExceptionList)
                {
                    string[] _arr = _ex.Split('=');
                    if (_arr.Length == 2)
                    {
                        Regex ex = new Regex(_arr[0].Trim());
                        if (ex.IsMatch(_scall))
                        {
                            if(_dxccList.Exists(obj => obj.MainPrefix == _arr[1].Trim()))
                                return _dxccList.Find(obj => obj.MainPrefix == _arr[1].Trim());
                        }
                    }
                }
            }

            //Adjustment un CallSing when has separator

            if (_scall.Contains("/"))
            {
                // Only the first two parts are looked at; with more slashes the rest is ignored.
                string[] _splist = _scall.Split('/');
                int _number;
                // A non-numeric second part becomes -1 so that it falls through to the choice
                // between the two parts.
                if (!int.TryParse(_splist[1], out _number)) _number=-1; 
                // A number above 9 after the slash is dropped and the part before it is used; for
                // "AB1CD/12" the search starts from "AB1CD".
                if (_number > 9)
                {
                    _scall = _splist[0];
                } else {
                    // A single digit after the slash replaces the callsign's own digit: one
                    // leading character is kept when the first is one of the listed letters and
                    // the second is a digit, otherwise two. "K1ABC/4" gives "K4" and "DL1ABC/3"
                    // gives "DL3".
                    if((_number >=0) && (_scall.Length >= 3))
                    {
                        string _first = _scall.Substring(0, 1);
                        bool _secondIsDigit = Char.IsDigit(_scall[1]);
                        if ("UNMGFKRWI".Contains(_first)
                            && _secondIsDigit)
                        {
                            _scall = _scall.Substring(0, 1) + _splist[1];
                        } else {
                            _scall = _scall.Substring(0, 2) + _splist[1];
                        }                     		
                    } else
                    {
                        // Otherwise the part that is itself a known prefix is taken, the first
                        // part before the second; failing both, the shorter part is taken, the
                        // first on a tie. For "EA8/DL1ABC", "EA8" is used if it is a key.
                        if (_dxccPrefixDictionary.ContainsKey(_splist[0]))
                        {
                            _scall = _splist[0];
                        }
                        else if (_dxccPrefixDictionary.ContainsKey(_splist[1]))
                        {
                            _scall = _splist[1];
                        }
                        else
                        {
                            if (_splist[0].Length <= _splist[1].Length)
                            {
                                _scall = _splist[0];
                            } else
                            {
                                _scall = _splist[1];
                            }
                        }
                     }
                }
            }
           
            // Characters are cut from the end until a prefix key matches, so "DL3" is tried as
            // "DL3", then "DL", then "D"; an empty string ends the search with null.
            while (_scall != string.Empty)
            {
                if (_dxccPrefixDictionary.ContainsKey(_scall))
                {
                    _pfxList = _dxccPrefixDictionary[_scall];

                    DXCC _dxcc = new DXCC(_dxccList[_pfxList.CTYIndex]);

                    _dxcc.CQZone = _pfxList.CQZone;
                    _dxcc.ITUZone = _pfxList.ITUZone;
                    _dxcc.Continent = _pfxList.Continent;

                    _dxcc.Latitude = _pfxList.Latitude;
                    _dxcc.Longitude = _pfxList.Longitude;
                    
                    return _dxcc;
                }

                _scall = _scall.Substring(0, _scall.Length - 1);
            }

            return null;
        }

        /// <summary>
        /// An empty key returns every country in the current list; otherwise only those with that
        /// continent code.
        /// </summary>
        public List<DXCC> GetListForContinent(string continentKey)
        {
            return _dxccList.FindAll(obj => (continentKey == "" || obj.Continent == continentKey));
        }
        /// <summary>
        /// Returns the first country in the current list with that main prefix, or null.
        /// </summary>
        public DXCC GetDXCC(string MainPrefix)
        {
            if(_dxccList.Exists(obj => obj.MainPrefix == MainPrefix))
                return _dxccList.Find(obj => obj.MainPrefix == MainPrefix);
            return null;
        }
        
    }

    /// <summary>
    /// One band with its edges and a mode-keyed set of sub-bands; the loader fills it from one
    /// "[...]" header and the mode lines after it.
    /// </summary>
    public class BandPlan
    {
        public string Band = string.Empty;
        public double LowerEdge = 0;
        public double HigherEdge = 0;
        
        public struct BFreq
        {
            public string Mode;
            public double LowerEdge;
            public double HigherEdge;
        }

        /// <summary>
        /// Keyed by mode, so a band holds at most one range per mode.
        /// </summary>
        public Dictionary<String, BFreq> Subbands = new Dictionary<string, BFreq>();

       
        public BandPlan(string _band, double _lowerEdge, double _higherEdge)
        {
            Band = _band;
            LowerEdge = _lowerEdge;
            HigherEdge = _higherEdge;
        }

        /// <summary>
        /// A later range for the same mode replaces the earlier one instead of throwing on the
        /// duplicate key.
        /// </summary>
        public void AddFreq(BFreq _freq)
        {
            if (this.Subbands.Keys.Contains(_freq.Mode)) this.Subbands.Remove(_freq.Mode);
            this.Subbands.Add(_freq.Mode, _freq);
        }

        /// <summary>
        /// Returns the mode of the first sub-band met whose mode is in _modes and whose inclusive
        /// range holds freq, or null. A sub-band named "PSK" also matches when _modes holds PSK31,
        /// PSK63, PSK125 or BPSK, so freq inside a "PSK" range with only PSK63 in _modes returns
        /// "PSK".
        /// </summary>
        public string CheckMode(double freq, List<string> _modes)
        {
            foreach (BandPlan.BFreq bf in Subbands.Values)
            {
                if (
                    _modes.Contains(bf.Mode)
                    || (
                             (
                               _modes.Contains("PSK31")
                               || _modes.Contains("PSK63")
                               || _modes.Contains("PSK125")
                               || _modes.Contains("BPSK")
                             )
                             && (bf.Mode == "PSK")
                       )
                )
                {
                    if (freq >= bf.LowerEdge && freq <= bf.HigherEdge)
                    {
                       return bf.Mode;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Looks up bands by frequency or by name in the dictionary given by the loader.
    /// </summary>
    public class BandPlanSearcher
    {
        private Dictionary<string, BandPlan> _bandPlanList;

        public BandPlanSearcher(Dictionary<string, BandPlan> _bpList)
        {
            _bandPlanList = _bpList;
        }

        /// <summary>
        /// Edges are inclusive, so a frequency equal to one band's upper edge and another's lower
        /// edge goes to whichever band is met first; null when no band holds it.
        /// </summary>
        public BandPlan FindBandFromFreq(double _freq)
        {
            foreach (BandPlan _band in _bandPlanList.Values)
            {
                if ((_freq >= _band.LowerEdge) && (_freq <= _band.HigherEdge))
                {
                    return _band;
                }
            }
            return null;
        }
        /// <summary>
        /// Matches on the Band field by a linear scan rather than by dictionary key; the loader
        /// uses the band name as the key too.
        /// </summary>
        public BandPlan FindBandInfo(string _band)
        {
            foreach (BandPlan _bp in this._bandPlanList.Values)
            {
                if (_bp.Band == _band)
                {
                    return _bp;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Each instance reads one data file, chosen by the type string, into the matching public
    /// field; the other fields keep their defaults.
    /// </summary>
    public class DBLoader
    {
        public List<DXCC> DXCCList = new List<DXCC>();
        public List<DXCCPrefix> DXCCPrefixList = new List<DXCCPrefix>();
        public MasterSCP masterSCP;
        public Dictionary<String, BandPlan> bandPlanList = null;
        private Dictionary<string, string> DXCCPrefDictionary = new Dictionary<string, string>();
        public List<String> DXCCExceptionList = new List<String>();
        /// <summary>
        /// Outer key is the text before ";" in a points line, inner key the text after it, value
        /// the points.
        /// </summary>
        public Dictionary<String, Dictionary<String, int>> pointsTable = new Dictionary<string, Dictionary<string, int>>();
        public List<WarningInfo> WarningInfoList;
        public FrequencyAllocation FrequencyAllocation;

        /// <summary>
        /// The country whose prefix lines are being read; process_pfx_line copies its main prefix
        /// and fallback values onto each prefix.
        /// </summary>
        private DXCC _lastDXCC;

        public DBLoader() 
        {
        }
        /// <summary>
        /// Paths are built as _appPath + _dbPath + _fileName with no separator added, so the first
        /// two must end in one. An unknown type loads nothing.
        /// </summary>
        public DBLoader(string _appPath, string _dbPath, string _dbType, string _fileName)
        {
            switch (_dbType)
            {
                case ("CTY"):
                    load_cty(_appPath, _dbPath, _fileName);
                    break;
                case ("MASTER"):
                    masterSCP = new MasterSCP(_appPath, _dbPath, _fileName);
                    break;
                case ("BANDPLAN"):
                    bandPlanList = LoadBandPlanFromFile(_appPath, _dbPath, _fileName);
                    break;
                case ("POINTS_TABLE"):
                    pointsTable = this.LoadPointsFromFile(_appPath, _dbPath, _fileName);
                    break;
                case ("WARNINGFILE"):
                    WarningInfoList = LoadWarningListFromFile(_appPath, _dbPath, _fileName);
                    break;
                case ("FREQUENCYALLOCATION"):
                    // The whole file is read as JSON into FrequencyAllocation; a missing file or
                    // bad JSON raises to the caller.
                    FrequencyAllocation = Newtonsoft.Json.JsonConvert.DeserializeObject<FrequencyAllocation>(File.ReadAllText(_appPath + _dbPath + _fileName));
                    break;
            }
        }

        /// <summary>
        /// Reads sections such as "[BAND=20M(14000-14350)]" followed by "MODE=low-high" lines; "#"
        /// lines, blank lines and mode lines before the first header are ignored. The first section
        /// for a band name is kept and later ones are dropped. Numbers are read in en-US form, so
        /// "." is the decimal point.
        /// </summary>
        public Dictionary<string, BandPlan> LoadBandPlanFromFile(string _appPath, string _dbPath, string _fileName)
        {
            BandPlan bpTMP = null;
            Dictionary<string, BandPlan> bpList = new Dictionary<string, BandPlan>();
            try
            {
                StreamReader sr = File.OpenText(_appPath + _dbPath + _fileName);
                while (!sr.EndOfStream)
                {
                    string linea = sr.ReadLine().Trim();
                    if ((!linea.StartsWith("#")) && (linea != string.Empty))
                    {
                        if (linea.StartsWith("["))
                        {
                            // Reaching a new header closes the band being built and adds it,
                            // unless that band name is already present.
                            if (linea.Contains("="))
                            {
                                if (bpTMP != null)
                                {
                                    if (!bpList.Keys.Contains(bpTMP.Band)) bpList.Add(bpTMP.Band, bpTMP);
                                    bpTMP = null;
                                }

                                // Removing "[", "]" and ")" turns "[BAND=20M(14000-14350)]" into
                                // "BAND=20M(14000-14350"; the text after "=" is split at "(" into
                                // the name "20M" and the range "14000-14350". A header without "("
                                // and "-" leaves no band open, so its mode lines are skipped.
                                string[] _info = linea.Replace("[", "").Replace("]", "").Replace(")", "").Trim().Split('=');
                                if (_info[1].Contains("(") && _info[1].Contains("-"))
                                {
                                    int _i = _info[1].IndexOf("(");
                                    string _archr = _info[1].Substring(_i + 1).Trim();
                                    string _band = _info[1].Substring(0, _i).Trim();
                                    string[] _arch = _archr.Split('-');
                                    double _lowTTemp, _highTTemp;
                                    // A part that does not parse leaves 0 as the edge.
                                    Double.TryParse(_arch[0], NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out _lowTTemp);
                                    Double.TryParse(_arch[1], NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out _highTTemp);
                                    bpTMP = new BandPlan(_band, _lowTTemp, _highTTemp);
                                }
                            }
                        }
                        else if (bpTMP != null)
                        {
                            if (linea.Contains("="))
                            {
                                string[] _arch = linea.Trim().Split('=');
                                if (_arch[1].Contains("-"))
                                {
                                    string _tmod = _arch[0].ToUpper().Trim();
                                    if (_tmod != string.Empty)
                                    {
                                        string[] _frArch = _arch[1].Split('-');
                                        double _brl, _brh;
                                        Double.TryParse(_frArch[0], NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out _brl);
                                        Double.TryParse(_frArch[1], NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out _brh);
                                        BandPlan.BFreq _bf = new BandPlan.BFreq
                                        {
                                            Mode = _tmod
                                        };
                                        // A range is kept only when both edges are non-zero and
                                        // the upper is above the lower, so an unparsable line or a
                                        // reversed one like "CW=14070-14000" is skipped.
                                        if (_brl != 0 && _brh != 0 && _brh > _brl)
                                        {
                                            _bf.LowerEdge = _brl;
                                            _bf.HigherEdge = _brh;
                                            bpTMP.AddFreq(_bf);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The last band has no header after it, so it is added here.
                if (bpTMP != null && !bpList.Keys.Contains(bpTMP.Band)) bpList.Add(bpTMP.Band, bpTMP);
                sr.Close();
                return bpList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes the bands in the format LoadBandPlanFromFile reads: one header per band, then one
        /// "MODE=low-high" line per sub-band. Here the path is joined with Path.Combine. The old
        /// file is deleted before writing, and any exception yields false.
        /// </summary>
        public bool SaveBandPlanToFile(string _appPath, string _dbPath, string _fileName, Dictionary<String, BandPlan> outList)
        {
            try
            {
                if (File.Exists(Path.Combine(_appPath, _dbPath, _fileName)))
                    File.Delete(Path.Combine(_appPath, _dbPath, _fileName));
                StreamWriter sw = File.CreateText(Path.Combine(_appPath, _dbPath, _fileName));
                foreach (BandPlan _bp in outList.Values)
                {
                    sw.WriteLine(string.Format("[BAND={0}({1}-{2})]", _bp.Band, _bp.LowerEdge.ToString(CultureInfo.GetCultureInfo("en-US")), _bp.HigherEdge.ToString(CultureInfo.GetCultureInfo("en-US"))));
                    foreach (BandPlan.BFreq _bf in _bp.Subbands.Values)
                    {
                        sw.WriteLine(string.Format("{0}={1}-{2}", _bf.Mode, _bf.LowerEdge.ToString(CultureInfo.GetCultureInfo("en-US")), _bf.HigherEdge.ToString(CultureInfo.GetCultureInfo("en-US"))));
                    }
                }
                sw.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads a country file where each country line is followed by prefix lines, the last
        /// ending in ";". _isCountryLine is true while the following lines are prefix lines: it
        /// turns true after a country line and false again when process_pfx_line sees the ";". On
        /// any error a message box is shown and the entries read so far stay in the lists.
        /// </summary>
        private void load_cty(String _appPath, String _dbPath, String _fileName)
        {
            bool _isCountryLine = false;
            StreamReader sr = null;

            try
            {
                sr = File.OpenText(_appPath + _dbPath + _fileName);
                while (!sr.EndOfStream)
                {
                    string _line = sr.ReadLine();
                    if (!_line.Trim().StartsWith("#"))
                    {
                        if (_isCountryLine)
                        {
                            _isCountryLine = process_pfx_line(_line);

                        }
                        else
                        { 
                            process_country_line(_line); 
                            _isCountryLine = true; 
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("Could not read country file " + _fileName + " or file is corrupt.",
                                "Country File",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }

            if (sr != null) sr.Close();

            // Exception patterns come from DXCC_exceptions.txt in the same folder, if present;
            // each line not starting with "#" is kept, blank ones included, and DXCCSearcher skips
            // lines without a single "=".
            string _exceptionFN = _appPath + _dbPath + "DXCC_exceptions.txt";

            if (File.Exists(_exceptionFN))
            {
                StreamReader ex = null;

                try
                {
                    ex = File.OpenText(_exceptionFN);
                    while (!ex.EndOfStream)
                    {
                        string _ex = ex.ReadLine().Trim();

                        if (!_ex.StartsWith("#"))
                        {
                            DXCCExceptionList.Add(_ex);
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("Could not read exceptions file " + "DXCC_exceptions.txt" + " or file is corrupt.",
                                    "Country File",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
                if (ex != null) ex.Close();
            }
        }

        /// <summary>
        /// Splits a country line on ":" into name, CQ zone, ITU zone, continent, latitude,
        /// longitude, UTC offset and main prefix, in that order; fewer than eight fields throws,
        /// which ends load_cty's reading. A main prefix written "*XX" gives IsAsterisk true and
        /// MainPrefix "XX".
        /// </summary>
        private void process_country_line(string _ctyline)
        {
            string[] _arr = _ctyline.Split(':');
            DXCC dxcc = new DXCC
            {
                CountryName = _arr[0].Trim(),
                CQZone = _arr[1].Trim().PadLeft(2, '0'),
                ITUZone = _arr[2].Trim().PadLeft(2, '0'),
                Continent = _arr[3].Trim(),
                IsAsterisk = (_arr[7].Trim().StartsWith("*")),
                MainPrefix = (_arr[7].Trim().Replace("*", "")),
                IDDXCC = DXCCList.Count + 1
            };
            // A value that fails to parse is left at 0.
            decimal.TryParse(_arr[4].Trim(), NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out dxcc.Latitude);
            decimal.TryParse(_arr[5].Trim(), NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out dxcc.Longitude);
            decimal.TryParse(_arr[6].Trim(), NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out dxcc.UTCOffset);
            

            DXCCList.Add(dxcc);
            // Kept for the prefix lines that follow, which have no country field of their own.
            _lastDXCC = dxcc;
        }

        /// <summary>
        /// Parses one line of comma-separated prefixes for the current country and returns false
        /// when the line ends with ";", so the next line is read as a country line. Each prefix may
        /// carry (CQ zone), [ITU zone], {continent}, &lt;lat/lon&gt; and ~...~ parts, which are cut
        /// out of the prefix text; "=K1ABC(5)[8]" gives prefix "=K1ABC", CQ "05" and ITU "08".
        /// </summary>
        private bool process_pfx_line(string _ctyline)
        {
            bool _isCont = true;

            if (_ctyline.Trim().EndsWith(";")) _isCont = false;

            string[] arr = _ctyline.Replace(";", "").Trim().Split(',');

            foreach (string _prefix in arr)
            {
                string _pfx = _prefix.Trim();
                if (_pfx != string.Empty)
                {
                    DXCCPrefix dxccPrefix = new DXCCPrefix();
                    dxccPrefix.MainPrefix = _lastDXCC.MainPrefix;

                    if (_pfx.Contains("("))
                    {

                        int posi = _pfx.IndexOf("(");
                        int posf = _pfx.IndexOf(")");

                        if (posf > -1)
                        {
                            dxccPrefix.CQZone = _pfx.Substring(posi + 1, posf - posi - 1);
                            // The zone is cut out before padding, because the Replace must find
                            // the text exactly as written.
                            _pfx = _pfx.Replace("(" + dxccPrefix.CQZone + ")", "");
                            dxccPrefix.CQZone = dxccPrefix.CQZone.PadLeft(2, '0');
                        }
                    }

                    if (_pfx.Contains("["))
                    {

                        int posi = _pfx.IndexOf("[");
                        int posf = _pfx.IndexOf("]");

                        if (posf > -1)
                        {
                            dxccPrefix.ITUZone = _pfx.Substring(posi + 1, posf - posi - 1);
                            _pfx = _pfx.Replace("[" + dxccPrefix.ITUZone + "]", "");
                            dxccPrefix.ITUZone = dxccPrefix.ITUZone.PadLeft(2, '0');
                        }
                    }

                    // A "{XX}" override sets the continent.
                    if (_pfx.Contains("{"))
                    {
                        int posi = _pfx.IndexOf("{");
                        int posf = _pfx.IndexOf("}");

                        if (posf > -1)
                        {
                            dxccPrefix.Continent = _pfx.Substring(posi + 1, posf - posi - 1);
                            _pfx = _pfx.Replace("{" + dxccPrefix.Continent + "}", "");
                        }
                    }

                    if (_pfx.Contains("<"))
                    {

                        int posi = _pfx.IndexOf("<");
                        int posf = _pfx.IndexOf(">");

                        // The text inside <...> is split at "/"; anything but two parts leaves the
                        // position at 0, so it falls back to the country's below.
                        if (posf > -1)
                        {
                            string _latlon = _pfx.Substring(posi + 1, posf - posi - 1);
                            _pfx = _pfx.Replace("<" + _latlon + ">","");

                            string[] _latlonA = _latlon.Split('/');

                            if (_latlonA.Length == 2)
                            {
                                Decimal.TryParse(_latlonA[0].Trim(), NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out dxccPrefix.Latitude);
                                Decimal.TryParse(_latlonA[1].Trim(), NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out dxccPrefix.Longitude);
                            }
                        }

                    }

                    if (_pfx.Contains("~"))
                    {

                        int posi = _pfx.IndexOf("~");
                        int posf = _pfx.IndexOf("~", posi+1);

                        // Text between two "~" marks is removed from the prefix and not stored.
                        if (posf > -1)
                        {
                            string _latlon = _pfx.Substring(posi + 1, posf - posi - 1);
                            _pfx = _pfx.Replace("~" + _latlon + "~", "");
                        }

                    }

                    // Anything the prefix did not override comes from the current country. A
                    // latitude or longitude of exactly 0 counts as not given, so it is replaced
                    // too.
                    if (dxccPrefix.CQZone == string.Empty) dxccPrefix.CQZone = _lastDXCC.CQZone;
                    if (dxccPrefix.ITUZone == string.Empty) dxccPrefix.ITUZone = _lastDXCC.ITUZone;
                    if (dxccPrefix.Continent == string.Empty) dxccPrefix.Continent = _lastDXCC.Continent;

                    if (dxccPrefix.Latitude == 0) dxccPrefix.Latitude = _lastDXCC.Latitude;
                    if (dxccPrefix.Longitude == 0) dxccPrefix.Longitude = _lastDXCC.Longitude;

                    dxccPrefix.Prefix = _pfx;
                    dxccPrefix.IsAsterisk = _lastDXCC.IsAsterisk;

                    // The key joins the asterisk mark, or a space, with the prefix, so the same
                    // prefix may be listed once plain and once with the mark; any later repeat is
                    // dropped and the first keeps its overrides.
                    string _tpfx = String.Format("{0}{1}", (dxccPrefix.IsAsterisk ? "*" : " "), dxccPrefix.Prefix);
                    if (!DXCCPrefDictionary.ContainsKey(_tpfx))
                    {
                        DXCCPrefixList.Add(dxccPrefix);
                        DXCCPrefDictionary.Add(_tpfx, _tpfx);
                    }
                    
                }
            }
            return _isCont;
        }

        /// <summary>
        /// Reads "A;B=N" lines into pTable[A][B] = N, skipping "#" and blank lines. Keys are not
        /// trimmed, so spaces around ";" or before "=" stay part of them. A line without ";" or
        /// "=", a non-integer N or a repeated A;B pair throws, and the exception goes back to the
        /// caller.
        /// </summary>
        private Dictionary<String, Dictionary<String, int>> LoadPointsFromFile(string _appPath, string _dbPath,string _fileName){
            Dictionary<String,Dictionary<String,int>> pTable = new Dictionary<string,Dictionary<string,int>>();
            try
            {
                StreamReader sr = File.OpenText(_appPath + _dbPath + _fileName);
                while (!sr.EndOfStream)
                {
                    string _line = sr.ReadLine();

                    if ((!_line.Trim().StartsWith("#")) && (_line.Trim() != string.Empty))
                    {
                        string[] _arr = _line.Trim().Split('=');
                        string[] _prefills = _arr[0].Split(';');

                        if(pTable.ContainsKey(_prefills[0])){
                            pTable[_prefills[0]].Add(_prefills[1],int.Parse(_arr[1]));
                        }else{
                            Dictionary<String,int> _pline = new Dictionary<string,int>();
                            _pline.Add(_prefills[1],int.Parse(_arr[1]));
                            pTable.Add(_prefills[0],_pline);
                        }
                    }
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return pTable;
        }

        /// <summary>
        /// Each trimmed line that is not blank and does not start with "#" becomes one WarningInfo,
        /// in file order; file errors are not caught here and reach the caller.
        /// </summary>
        private List<WarningInfo> LoadWarningListFromFile(string _appPath, string _dbPath, string _fileName)
        {
            List<WarningInfo> wil = new List<WarningInfo>();
            StreamReader sr = File.OpenText(_appPath + _dbPath + _fileName);
            while (!sr.EndOfStream)
            {
                string _line = sr.ReadLine();
                if ((!_line.Trim().StartsWith("#")) && (_line.Trim() != string.Empty))
                {
                    wil.Add(new WarningInfo(_line.Trim()));
                }
            }
            sr.Close();

            return wil;
        }
    }
}
