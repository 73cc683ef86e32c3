using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DXLog.net
{
    /// <summary>
    /// One spot line as it comes from a DX cluster (or is made by hand), before it goes into the
    /// cluster table. Az and Lp are the short and long path headings.
    /// </summary>
    public class DXCLine
    {
        public double Freq_kHz;
        public string Band = string.Empty;
        public string Callsign = string.Empty;
        public string Comment = string.Empty;
        public DateTime UTC;
        public string Mode = string.Empty;
        public int Period;
        public string Sender = string.Empty;
        public int Az;
        public int Lp;

        // DX de SPOTTER:   14025.0  CALL         comment                        1234Z
        private static readonly Regex SpotLine = new Regex(@"\bDX de ([A-Z0-9/#\-]+)[:\s-]*\s+(\d+(?:\.\d*)?)\s+([A-Z0-9/]+)\s+(.*?)\s*(\d{4})Z", RegexOptions.IgnoreCase);

        /// <summary>
        /// The spot of a cluster line (a prompt without line end may stand before it), or null for
        /// any other line. The time is today's (UTC); the
        /// mode comes from the comment when it names one.
        /// </summary>
        public static DXCLine FromClusterLine(string text)
        {
            Match m = SpotLine.Match(text.Trim());
            if (!m.Success)
                return null;
            DateTime now = DateTime.UtcNow;
            int hhmm = int.Parse(m.Groups[5].Value);
            DXCLine line = new DXCLine
            {
                Sender = m.Groups[1].Value.ToUpper(),
                Freq_kHz = double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
                Callsign = m.Groups[3].Value.ToUpper(),
                Comment = m.Groups[4].Value.Trim(),
                UTC = new DateTime(now.Year, now.Month, now.Day, hhmm / 100 % 24, hhmm % 100 % 60, 0, DateTimeKind.Utc)
            };
            if (line.UTC > now.AddMinutes(5))
                line.UTC = line.UTC.AddDays(-1);
            foreach (string mode in new[] { "CW", "SSB", "RTTY", "FT8", "FT4", "PSK" })
                if (Regex.IsMatch(line.Comment, @"\b" + mode + @"\b", RegexOptions.IgnoreCase))
                    line.Mode = mode;
            return line;
        }
    }
}
