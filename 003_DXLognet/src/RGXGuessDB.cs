using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DXLogCalculators;

namespace DXLog.net
{
    /// <summary>
    /// A guess table of RGX_GUESS_DB=ID;FILE;FIELD;SOURCE[;FILTER]: FILE holds "regex=value"
    /// lines ('#' comments). Find returns the value of the first regex that matches SOURCE of the
    /// callsign (CALL, or DXCC for its main prefix) for the exchange field FIELD (RCVD, RECINFO,
    /// RECINFO2, RECINFO3). FILTER limits the table to main prefixes matching it (ALL: every one).
    /// </summary>
    public class RGXGuessDB
    {
        public string ID;
        public string FileName;
        public string OutputField;
        public string Source;
        public string Filter;
        private readonly List<KeyValuePair<Regex, string>> _rules = new List<KeyValuePair<Regex, string>>();

        public RGXGuessDB(string fileName, string outputField, string id, string source, string filter)
        {
            FileName = fileName.Trim();
            OutputField = outputField.Trim().ToUpper();
            ID = id;
            Source = source.Trim().ToUpper();
            Filter = filter;
        }

        public void LoadFile(string _appPath, string _dbPath)
        {
            _rules.Clear();
            foreach (string _line in File.ReadAllLines(_appPath + _dbPath + FileName))
            {
                string line = _line.Trim();
                int eq = line.LastIndexOf('=');
                if (line == string.Empty || line.StartsWith("#") || eq < 1)
                    continue;
                _rules.Add(new KeyValuePair<Regex, string>(new Regex(line.Substring(0, eq).Trim()), line.Substring(eq + 1).Trim()));
            }
        }

        public string Find(string callsign, DXCC dxcc)
        {
            string mainPrefix = dxcc?.MainPrefix ?? string.Empty;
            if (Filter != "ALL" && !Regex.IsMatch(mainPrefix, "^(" + Filter + ")$"))
                return string.Empty;
            string value = Source == "DXCC" ? mainPrefix : callsign;
            foreach (var rule in _rules)
                if (rule.Key.IsMatch(value))
                    return rule.Value;
            return string.Empty;
        }
    }
}
