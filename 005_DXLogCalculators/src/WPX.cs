using System;
using System.Linq;

namespace DXLogCalculators
{
    // The WPX prefix of a callsign: the letters and digits in front of its suffix.
    public class WPX
    {
        // Designators that say how the station works, not where it is.
        private static readonly string[] _ignored = new string[] { "P", "M", "MM", "AM", "QRP" };

        public WPX()
        {
        }

        // N8BJQ -> N8, 9A1A -> 9A1, YT2000A -> YT2000, RAEM -> RA0, N8BJQ/KH9 -> KH9,
        // PA/N8BJQ -> PA0, K2XX/7 -> K7.
        public string GetWPXPrefix(string _callsign)
        {
            string[] _parts = _callsign.Trim().ToUpper().Split('/').Where(p => p != string.Empty && !_ignored.Contains(p)).ToArray();
            if (_parts.Length == 0)
                return string.Empty;
            // The longer part is the callsign, the shorter one the place it is worked from.
            string _call = _parts.OrderByDescending(p => p.Length).First();
            string _designator = _parts.Length > 1 ? _parts.First(p => !ReferenceEquals(p, _call)) : null;
            if (_designator == null)
                return PrefixOf(_call);
            if (_designator.All(char.IsDigit))
            {
                string _pfx = PrefixOf(_call);
                return _pfx.Substring(0, LastLetter(_pfx) + 1) + _designator;
            }
            return PrefixOf(_designator);
        }

        // The prefix area: the main DXCC prefix with the call area digit of the callsign,
        // e.g. K and W1AW/4 -> K4.
        public string GetPrefixArea(string _mainPrefix, string _callsign)
        {
            string _pfx = GetWPXPrefix(_callsign);
            if (_pfx == string.Empty)
                return _mainPrefix;
            return _mainPrefix + _pfx[_pfx.Length - 1];
        }

        private static string PrefixOf(string _call)
        {
            // The first character may be a digit (9A1A, 2E0ABC); the prefix runs to the end of
            // the first group of digits after it.
            int _i = 1;
            while (_i < _call.Length && !char.IsDigit(_call[_i]))
                _i++;
            if (_i >= _call.Length)
                return _call.Substring(0, Math.Min(2, _call.Length)) + "0";
            while (_i < _call.Length && char.IsDigit(_call[_i]))
                _i++;
            return _call.Substring(0, _i);
        }

        private static int LastLetter(string _pfx)
        {
            int _i = _pfx.Length - 1;
            while (_i > 0 && char.IsDigit(_pfx[_i]))
                _i--;
            return _i;
        }
    }
}
