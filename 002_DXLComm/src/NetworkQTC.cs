using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// One QTC line (WAE traffic) sent or received by a station (QTC).
    /// Packed like NetworkMsgTXStatus: 108 Unicode chars (216 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkQTC
    {
        public int StructSize = 500;
        public StructQTC _structQTC = new StructQTC();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructQTC
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string IDQTC;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Callsign;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Band;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Mode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Group;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Number;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string QTCTime;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string QTCCallsign;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string QTCSerial;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Sent;
        }

        public string StationID;
        public string IDQTC;
        public string Callsign;
        public string Band;
        public string Mode;
        public string Group;
        public string Number;
        public string QTCTime;
        public string QTCCallsign;
        public string QTCSerial;
        /// <summary>
        /// "1" for a QTC the station sent, "0" for one it received.
        /// </summary>
        public string Sent;

        public void CreateStruct()
        {
            _structQTC.StationID = StationID;
            _structQTC.IDQTC = IDQTC;
            _structQTC.Callsign = Callsign;
            _structQTC.Band = Band;
            _structQTC.Mode = Mode;
            _structQTC.Group = Group;
            _structQTC.Number = Number;
            _structQTC.QTCTime = QTCTime;
            _structQTC.QTCCallsign = QTCCallsign;
            _structQTC.QTCSerial = QTCSerial;
            _structQTC.Sent = Sent;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structQTC.StationID;
            IDQTC = _structQTC.IDQTC;
            Callsign = _structQTC.Callsign;
            Band = _structQTC.Band;
            Mode = _structQTC.Mode;
            Group = _structQTC.Group;
            Number = _structQTC.Number;
            QTCTime = _structQTC.QTCTime;
            QTCCallsign = _structQTC.QTCCallsign;
            QTCSerial = _structQTC.QTCSerial;
            Sent = _structQTC.Sent;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structQTC = NetworkStruct.FromByteArray<StructQTC>(buffer);
            GetValuesFromStruct();
        }
    }
}
