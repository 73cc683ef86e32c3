/*
 * Holds the header values of an EDI log as public fields, with every string starting empty so
 * callers can write them without null checks. ClearBandRelated resets only the band-specific
 * fields, so contest, station and owner details stay in place when another band is filled in.
 */
using System;

namespace DXLog.net
{
    public class EDI
    {

        /// <summary>
        /// Both stay DateTime.MinValue until a caller assigns them.
        /// </summary>
        public DateTime DateStart, DateEnd;
        public DXLogDAL.DALHeader dalHeader = null;
        
        public string BandMHZ = String.Empty;
        public string ContestName = String.Empty, ContestSection = String.Empty;
        public string StationAddress1 = String.Empty, StationAddress2 = String.Empty;
        public string Club = String.Empty;
        public string RX = String.Empty, TX = String.Empty, Antennas = String.Empty, Power = String.Empty, AntennaHeight = String.Empty;
        public string StationAltitude = String.Empty;
        public string OwnerName = String.Empty, OwnerCallsign = String.Empty;
        public string OwnerAddress1 = String.Empty, OwnerAddress2 = String.Empty, OwnerPostalCode = String.Empty, OwnerCity = String.Empty, OwnerCountry = String.Empty;
        public string OwnerPhoneNo = String.Empty;
        public string OwnerEmailBBS = String.Empty;
        public string CQSOs = String.Empty;

        public EDI()
        {

        }

        /// <summary>
        /// Leaves dates, contest, station, club and owner fields untouched, so values from one band
        /// are not carried into the next.
        /// </summary>
        public void ClearBandRelated()
        {
            BandMHZ = String.Empty;
            RX = String.Empty; TX = String.Empty; Antennas = String.Empty; Power = String.Empty; AntennaHeight = String.Empty;
            CQSOs = String.Empty;
        }
    }
}
