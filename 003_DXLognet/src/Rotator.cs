/*
 * Stores per-antenna rotator settings and picks the entry that applies to a given band, radio and
 * antenna position. RotatorData entries are kept in the AntData list. A lookup matches an entry
 * when the entry's comma-separated Band includes the band exactly, its RadioNumber is 0 or the
 * requested radio, and its CTRLType equals the controller key. A static key/label list maps each
 * controller key to a display label.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DXLog.net
{
    public class Rotator
    {
        static public List<KeyValuePair<string, string>> GetControllerList()
        {
            List<KeyValuePair<string, string>> ret = new List<KeyValuePair<string, string>>();
            ret.Add(new KeyValuePair<string, string>("PSTROTATOR", "PSTRotatorAz"));
            ret.Add(new KeyValuePair<string, string>("EA4TX", "EA4TX"));

            return ret;
        }

        static public string GetCTRLTypeLabel(string ctrltype)
        {
            List<KeyValuePair<string, string>> list = GetControllerList();
            // Any key not in the list, null included, falls back to the PSTRotatorAz label, the
            // same label the PSTROTATOR key maps to.
            if (list.Exists(obj => obj.Key == ctrltype))
                return list.Find(obj => obj.Key == ctrltype).Value;
            else
                return "PSTRotatorAz";

        }

            public List<RotatorData> AntData = new List<RotatorData>();
        public bool IsEnabled = false;

        public Rotator()
        {
        }

        /// <summary>
        /// Looks up an antenna by its band label and position and returns the correct rotator data.  If not found
        /// looks up the default antenna for the provided band label.
        /// </summary>
        /// <param name="band">Band value as a string "160M" by example.</param>
        /// <param name="antPos">integer value of the antenna position, e.g. 1, 2, 3 or 4 or 0 which is the default antenna.</param>
        public RotatorData GetBroadcastData(string band, int radioNumber, int antPos, string ctrlType)
        {
            // An exact position match wins; otherwise a position 0 entry serves as the band
            // default. Example: band "20M" with antPos 3, when the only entry is position 0 with
            // Band "40M,20M", returns that entry. The first match in list order is returned.
            if (AntData.Exists(obj => obj.ArrBand.Contains(band) && (obj.RadioNumber == 0 || obj.RadioNumber == radioNumber) && obj.Position == antPos && obj.CTRLType == ctrlType))
                return AntData.Find(obj => obj.ArrBand.Contains(band) && (obj.RadioNumber == 0 || obj.RadioNumber == radioNumber) && obj.Position == antPos && obj.CTRLType == ctrlType);
            else
                if (AntData.Exists(obj => obj.ArrBand.Contains(band) && (obj.RadioNumber == 0 || obj.RadioNumber == radioNumber) && obj.Position == 0 && obj.CTRLType == ctrlType))
                return AntData.Find(obj => obj.ArrBand.Contains(band) && (obj.RadioNumber == 0 || obj.RadioNumber == radioNumber) && obj.Position == 0 && obj.CTRLType == ctrlType);
            else
                return null;
        }

        public List<RotatorData> GetBroadcastDataForBand(string band, int radioNumber, string ctrlType)
        {
            // Returns null rather than an empty list when nothing matches, so callers must check
            // for null.
            if (AntData.Exists(obj => obj.ArrBand.Contains(band) && (obj.RadioNumber == 0 || obj.RadioNumber == radioNumber) && obj.CTRLType == ctrlType))
                return AntData.FindAll(obj => obj.ArrBand.Contains(band) && (obj.RadioNumber == 0 || obj.RadioNumber == radioNumber) && obj.CTRLType == ctrlType);
            else
                return null;
        }

    }

    public class RotatorData
    {
        /// <summary>
        /// The Band string is split on commas without trimming and is re-split on every access, so
        /// "40M, 20M" yields " 20M", which will not equal "20M".
        /// </summary>
        public string[] ArrBand => Band.Split(',');
        public string Band = string.Empty;
        public int Position = -1;
        /// <summary>
        /// A value of 0 makes the entry match any radio number in the lookups.
        /// </summary>
        public int RadioNumber = 0;
        public string IPAddress = string.Empty;
        public int Port = -1;
        public bool Frequency = false;
        public string CTRLType = "PSTROTATOR";
        public RotatorData()
        {
        }

        public RotatorData(string band, int position, int radioNumber,  string ipAddress, int port, bool frequency, string ctrlType)
        {
            Band = band;
            Position = position;
            IPAddress = ipAddress;
            RadioNumber = radioNumber;
            Port = port;
            Frequency = frequency;
            CTRLType = ctrlType;
        }
    }
}
