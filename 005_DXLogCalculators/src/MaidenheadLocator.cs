using System;

namespace DXLogCalculators
{
    // Maidenhead (QTH) locators: AA..RR fields, 00..99 squares, AA..XX subsquares.
    // Longitudes are east positive.
    public class MaidenheadLocator
    {
        public class LatLong
        {
            public double Lat;
            public double Long;
        }

        private const double EarthRadius = 6371.0;

        // The centre of the locator (2, 4, 6 or 8 characters).
        public static LatLong LocatorToLatLong(string locator)
        {
            string _loc = locator.Trim().ToUpper();
            if (_loc.Length < 2 || _loc.Length % 2 != 0 || _loc.Length > 8)
                throw new ArgumentException("Invalid locator: " + locator);
            double _lon = -180, _lat = -90, _w = 20, _h = 10;
            for (int i = 0; i < _loc.Length; i += 2)
            {
                int _n = (i == 0) ? 18 : (i % 4 == 2) ? 10 : 24;
                char _base = (i % 4 == 2) ? '0' : 'A';
                int _x = _loc[i] - _base, _y = _loc[i + 1] - _base;
                if (_x < 0 || _x >= _n || _y < 0 || _y >= _n)
                    throw new ArgumentException("Invalid locator: " + locator);
                if (i > 0)
                {
                    _w /= _n;
                    _h /= _n;
                }
                _lon += _x * _w;
                _lat += _y * _h;
            }
            return new LatLong() { Lat = _lat + _h / 2, Long = _lon + _w / 2 };
        }

        // The six-character locator of a point.
        public static string LatLongToLocator(double lat, double lon)
        {
            double _lon = Math.Min(Math.Max(lon + 180, 0), 359.99999);
            double _lat = Math.Min(Math.Max(lat + 90, 0), 179.99999);
            char[] _loc = new char[6];
            _loc[0] = (char)('A' + (int)(_lon / 20));
            _loc[1] = (char)('A' + (int)(_lat / 10));
            _loc[2] = (char)('0' + (int)(_lon % 20 / 2));
            _loc[3] = (char)('0' + (int)(_lat % 10));
            _loc[4] = (char)('A' + (int)(_lon % 2 * 12));
            _loc[5] = (char)('A' + (int)(_lat % 1 * 24));
            return new string(_loc);
        }

        // Great-circle distance in km.
        public static double Distance(LatLong from, LatLong to)
        {
            double _lat1 = Rad(from.Lat), _lat2 = Rad(to.Lat), _dLon = Rad(to.Long - from.Long);
            double _a = Math.Pow(Math.Sin((_lat2 - _lat1) / 2), 2) + Math.Cos(_lat1) * Math.Cos(_lat2) * Math.Pow(Math.Sin(_dLon / 2), 2);
            return 2 * EarthRadius * Math.Asin(Math.Min(1, Math.Sqrt(_a)));
        }

        public static double Distance(string fromLocator, string toLocator)
        {
            return Distance(LocatorToLatLong(fromLocator), LocatorToLatLong(toLocator));
        }

        // Initial bearing in degrees, 0..360.
        public static double Azimuth(LatLong from, LatLong to)
        {
            double _lat1 = Rad(from.Lat), _lat2 = Rad(to.Lat), _dLon = Rad(to.Long - from.Long);
            double _y = Math.Sin(_dLon) * Math.Cos(_lat2);
            double _x = Math.Cos(_lat1) * Math.Sin(_lat2) - Math.Sin(_lat1) * Math.Cos(_lat2) * Math.Cos(_dLon);
            return (Math.Atan2(_y, _x) * 180 / Math.PI + 360) % 360;
        }

        // The distance in squares (4-character locators) between two locators: 0 for the same
        // square, 1 for the ring around it, and so on; -1 if a locator is invalid.
        public static int GridDistance(string fromLocator, string toLocator)
        {
            try
            {
                LatLong _from = LocatorToLatLong(fromLocator.Trim().Substring(0, 4));
                LatLong _to = LocatorToLatLong(toLocator.Trim().Substring(0, 4));
                int _dx = (int)Math.Round(Math.Abs(_to.Long - _from.Long) / 2);
                int _dy = (int)Math.Round(Math.Abs(_to.Lat - _from.Lat));
                return Math.Max(Math.Min(_dx, 180 - _dx), _dy);
            }
            catch
            {
                return -1;
            }
        }

        private static double Rad(double deg)
        {
            return deg * Math.PI / 180;
        }
    }

    // Distance and beam heading between two locators; an invalid locator throws.
    public class QRB
    {
        public int Distance;
        public int Azimuth;

        // wholeKm rounds the distance to the nearest km, else it is cut to whole km.
        public QRB(string fromLocator, string toLocator, bool wholeKm)
        {
            MaidenheadLocator.LatLong _from = MaidenheadLocator.LocatorToLatLong(fromLocator);
            MaidenheadLocator.LatLong _to = MaidenheadLocator.LocatorToLatLong(toLocator);
            double _d = MaidenheadLocator.Distance(_from, _to);
            Distance = wholeKm ? (int)Math.Round(_d) : (int)_d;
            Azimuth = (int)Math.Round(MaidenheadLocator.Azimuth(_from, _to)) % 360;
        }
    }
}
