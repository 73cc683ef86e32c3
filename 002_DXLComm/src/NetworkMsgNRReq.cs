using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// The number server (NRQ, NRC): a serial number asked for or confirmed for one period, band and mode.
    /// Packed like NetworkMsgTXStatus: 44 Unicode chars (88 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgNRReq
    {
        public int StructSize = 500;
        public StructNRReq _structNRReq = new StructNRReq();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructNRReq
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Period;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Band;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Mode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Number;
        }

        public string StationID;
        public string Period;
        public string Band;
        public string Mode;
        public string Number;

        public void CreateStruct()
        {
            _structNRReq.StationID = StationID;
            _structNRReq.Period = Period;
            _structNRReq.Band = Band;
            _structNRReq.Mode = Mode;
            _structNRReq.Number = Number;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structNRReq.StationID;
            Period = _structNRReq.Period;
            Band = _structNRReq.Band;
            Mode = _structNRReq.Mode;
            Number = _structNRReq.Number;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structNRReq = NetworkStruct.FromByteArray<StructNRReq>(buffer);
            GetValuesFromStruct();
        }
    }
}
