using System;
using System.Collections.Generic;
using System.IO;

namespace DXLog.net
{
    /// <summary>
    /// One DX cluster of the list: where it is, and how to log in (with the user's callsign, or
    /// with its own user name and password).
    /// </summary>
    public class DXCParam
    {
        public string Name;
        public string Address;
        public int Port;
        public bool UseDefaultUserPass = true;
        public string UserName;
        public string Password;
    }

    /// <summary>
    /// The DX clusters the tabs can connect to, read from text files in the database folder, one
    /// cluster a line: name;address;port, optionally followed by ;user name;password. Empty lines
    /// and lines starting with '#' are skipped. The files are read in the order given; a cluster
    /// name read once is not replaced, so the user's own list (dxclist_custom.txt) comes first.
    /// A file missing from the settings folder is read from the program folder.
    /// </summary>
    public class DXCList
    {
        public Dictionary<string, DXCParam> _clusterList = new Dictionary<string, DXCParam>();

        public DXCList(string appPath, string dbPath, params string[] fileNames)
        {
            foreach (string fileName in fileNames)
            {
                string path = appPath + dbPath + fileName;
                if (!File.Exists(path))
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dbPath + fileName);
                if (!File.Exists(path))
                    continue;
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] fields = line.Split(';');
                    if (line.Trim() == "" || line.StartsWith("#") || fields.Length < 3 || _clusterList.ContainsKey(fields[0].Trim()))
                        continue;
                    if (!int.TryParse(fields[2].Trim(), out int port))
                        continue;
                    DXCParam dxc = new DXCParam
                    {
                        Name = fields[0].Trim(),
                        Address = fields[1].Trim(),
                        Port = port
                    };
                    if (fields.Length > 3 && fields[3].Trim() != "")
                    {
                        dxc.UseDefaultUserPass = false;
                        dxc.UserName = fields[3].Trim();
                        dxc.Password = fields.Length > 4 ? fields[4] : null;
                    }
                    _clusterList.Add(dxc.Name, dxc);
                }
            }
        }

        /// <summary>
        /// The cluster of that name, or null.
        /// </summary>
        public DXCParam GetDXC(string name)
        {
            return _clusterList.TryGetValue(name, out DXCParam dxc) ? dxc : null;
        }
    }
}
