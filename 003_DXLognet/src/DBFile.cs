using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DXLog.net
{
    /// <summary>
    /// A prefill (call history) file of DB_FILEn: one callsign a line followed by up to three
    /// values (columns 1..3), separated by ',' or ';' in CSV files and by spaces or tabs in TXT and
    /// DTB files. Lines starting with '#' or '!' are comments.
    /// </summary>
    public class DBFile
    {
        private readonly Dictionary<string, string[]> _calls = new Dictionary<string, string[]>();

        public DBFile(string _appPath, string _dbPath, string _fileName, string _fileType)
        {
            char[] separators = _fileType == "CSV" ? new[] { ',', ';' } : new[] { ' ', '\t', ';', ',' };
            foreach (string _line in File.ReadAllLines(_appPath + _dbPath + _fileName))
            {
                string line = _line.Trim();
                if (line == string.Empty || line.StartsWith("#") || line.StartsWith("!"))
                    continue;
                string[] cols = line.Split(separators, _fileType == "CSV" ? StringSplitOptions.None : StringSplitOptions.RemoveEmptyEntries)
                    .Select(c => c.Trim()).ToArray();
                string call = cols[0].ToUpper();
                if (call != string.Empty && !_calls.ContainsKey(call))
                    _calls.Add(call, cols);
            }
        }

        /// <summary>
        /// The values of column col (0 = the callsign) of the lines whose callsign matches filter;
        /// "*" takes every line.
        /// </summary>
        public List<string> GetCallSignList(int col, string filter)
        {
            return _calls.Where(c => (filter == "*" || c.Key == filter) && col < c.Value.Length)
                .Select(c => c.Value[col]).ToList();
        }

        /// <summary>
        /// The value of column col (1..3) for the callsign, empty when the call or column is absent.
        /// </summary>
        public string GetValue(string callsign, int col)
        {
            string[] cols;
            if (col < 1 || !_calls.TryGetValue(callsign.ToUpper(), out cols) || col >= cols.Length)
                return string.Empty;
            return cols[col];
        }
    }
}
