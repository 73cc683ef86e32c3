/*
 * Loads a callsign annotation list from a text file and answers lookups by callsign or by time of
 * day. The constructor reads the lines and takes the TITLE from '#' header lines. It sorts the
 * remaining lines into 37 buckets by their first character, and lines starting with '[' go to the
 * last bucket as timed entries. The sorting runs on a background task that the constructor does
 * not wait for. Load failures are reported through ErrorText instead of an exception.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DXLog.net
{
	public class XDTFile
    {
        public string FileName = string.Empty;
        public string FileTitle = string.Empty;
        public string ErrorText = string.Empty;
        public bool HasTiming = false;
        public int XDTID = 0;
        private List<string> xdtValues = new List<string>();
        private List<string>[] indXDTValues = new List<string>[37];

        public XDTFile(string fileName, int listID)
        {
            FileName = fileName;
            XDTID = listID;
            if (!File.Exists(fileName))
            { 
                ErrorText = "File doesn't exists.";
                return;
            }
            try
            {
                StreamReader sr = File.OpenText(fileName);
                // Dropping every '\n' and then splitting on '\r' gives one break for each CRLF
                // ending.
                string[] lines = sr.ReadToEnd().Replace("\n","").Split('\r');
                sr.Close();
                xdtValues = lines.ToList();
                var lines2 = xdtValues.FindAll(obj => obj.Trim().StartsWith("#"));
                xdtValues.RemoveAll(obj => obj.StartsWith("#") || obj.Trim() == string.Empty);
                FileName = string.Format("{0}", Path.GetFileNameWithoutExtension(fileName));

                if (xdtValues.Exists(obj => obj.StartsWith("[")))
                {
                    HasTiming = true;
                }
                // Buckets 0-35 hold lines starting with a digit or an uppercase letter, and bucket
                // 36 holds timed lines.
                for (int i = 0; i <= 36; i++)
                {
                    indXDTValues[i] = new List<string>();
                }

                Task.Factory.StartNew(() =>
                {
                    Parallel.ForEach(xdtValues, line =>
                    {
                        if (line.Trim() != string.Empty)
                        {
                            int ind = -1;
                            if (line.Trim().StartsWith("["))
                            {
                                ind = 36;
                            }
                            else
                            {
                                // Digits map to 0-9 and uppercase letters to 10-35. For example,
                                // '7' is 55, so 55-48=7, and 'K' is 75, so 75-55=20. Lowercase
                                // letters and punctuation fall outside 0-36, and the line is
                                // dropped.
                                ind = line.Trim().ToCharArray()[0];
                                if (ind < 65)
                                    ind -= 48;
                                else
                                    ind -= 55;
                            }
                            if (ind >= 0 && ind <= 36)
                            {
                                // Several threads add at once, so each bucket is locked while it
                                // grows.
                                lock (indXDTValues[ind])
                                {
                                    // Tabs become spaces so that GetValue's callsign-plus-space
                                    // prefix test also matches tab-separated entries.
                                    indXDTValues[ind].Add(line.Trim().Replace("\t", " "));
                                }
                            }
                        }
                    });
                });
                foreach (string val in lines2)
                {
                    if (val.Trim() != string.Empty)
                    {
                        // For '# TITLE Contest list' the key is TITLE and FileTitle becomes
                        // 'Contest list'. Keys are compared case-insensitively, only TITLE is
                        // used, and a key with no following space is ignored.
                        string parm = val.Substring(1).Trim();
                        int pos = parm.IndexOf(" ");
                        if (pos > -1)
                        {
                            string key = parm.Substring(0, pos);
                            string value = parm.Substring(pos).Trim();
                            switch (key.ToUpper())
                            {
                                case "TITLE":
                                    FileTitle = string.Format("{0}", value);
                                    break;
                            }
                        }
                    }
                }
            }
            catch
            {
                ErrorText = "Error loading file.";
            }
        }

        /// <summary>
        /// Uses the constructor's bucket mapping and returns the text after the first entry that
        /// begins with the callsign and a space, so 'K1ABC John' gives 'John' for 'K1ABC'. Matching
        /// is case-sensitive. With duplicate entries, which one is found depends on the order the
        /// parallel load added them.
        /// </summary>
        public string GetValue(string callsign)
        {
            if (callsign == null || callsign.Trim() == string.Empty)
                return string.Empty;
            char firstChar = callsign.Trim().ToCharArray()[0];
            int ind = 0;
            switch (firstChar)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    ind = firstChar - 48;
                    break;
                default:
                    ind = firstChar - 55;
                    break;
            }
            // Bucket 36 is left out, so timed lines never match a callsign.
            if (ind >= 0 && ind < 36 && indXDTValues[ind] != null)
            {
                if (indXDTValues[ind].Exists(obj => obj.StartsWith(callsign.Trim() + " ")))
                {
                    string val = indXDTValues[ind].Find(obj => obj.StartsWith(callsign.Trim() + " "));
                    return val.Substring(callsign.Length).Trim();

                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Collects every '[HHMM-HHMM] text' line whose window, set on curtime's date from second 0
        /// of the start minute to second 59 of the stop minute, contains curtime. For example,
        /// '[0800-1130] Net' matches 09:15. A window whose stop comes before its start matches
        /// nothing, and a malformed time throws.
        /// </summary>
        public string GetValue(DateTime curtime)
        {
            if (!HasTiming)
                return "";
            StringBuilder sb = new StringBuilder();
            foreach (string line in indXDTValues[36])
            {
                int endbrk = line.IndexOf("]");
                if (endbrk >= 0)
                {
                    string timer = line.Substring(1, endbrk-1);
                    string[] timeparms = timer.Split('-');
                    DateTime morningstart = new DateTime(curtime.Year, curtime.Month, curtime.Day, Int32.Parse(timeparms[0].Substring(0,2)), Int32.Parse(timeparms[0].Substring(2,2)),0);
                    DateTime morningstop = new DateTime(curtime.Year, curtime.Month, curtime.Day, Int32.Parse(timeparms[1].Substring(0, 2)), Int32.Parse(timeparms[1].Substring(2, 2)), 59);
                    if (curtime >= morningstart && curtime <= morningstop)
                    {
                        sb.AppendLine(line.Substring(endbrk + 1).Trim());
                    }
                }
            }
            // AppendLine ends each match with a line break, and these replacements turn every
            // break into one space, leaving a trailing space.
            return sb.ToString().Replace("\n", "\r").Replace("\r\r", "\r").Replace("\r", " ");
        }
    }
}
