using System;
using System.Collections.Generic;
using System.IO;

namespace DXLogCalculators
{
    // The master check-partial list: one callsign a line, '#' starts a comment line.
    public class MasterSCP
    {
        public List<string> CallList = new List<string>();

        public MasterSCP()
        {
        }

        public MasterSCP(string _appPath, string _dbPath, string _fileName)
        {
            StreamReader sr = File.OpenText(_appPath + _dbPath + _fileName);
            while (!sr.EndOfStream)
            {
                string _line = sr.ReadLine().Trim().ToUpper();
                if ((!_line.StartsWith("#")) && (_line != string.Empty))
                    CallList.Add(_line);
            }
            sr.Close();
        }
    }

    // One line of a contest's warning file.
    public class WarningInfo
    {
        public string Line = string.Empty;

        public WarningInfo(string _line)
        {
            Line = _line;
        }
    }
}
