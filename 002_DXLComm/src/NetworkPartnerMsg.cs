using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// A partner's callsign (PAR, and the keep-alive XXX in the small envelope) for a slot (A, B or C)
    /// of the partner window; 68 chars, so it fits the small envelope's 200 bytes.
    /// Packed like NetworkMsgTXStatus: 68 Unicode chars (136 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkPartnerMsg
    {
        public int StructSize = 500;
        public StructPartnerMsg _structPartnerMsg = new StructPartnerMsg();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructPartnerMsg
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Callsign;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Band;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Mode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Frequency;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Slot;
        }

        public string StationID;
        public string Callsign;
        public string Band;
        public string Mode;
        public string Frequency;
        public string Slot;

        public void CreateStruct()
        {
            _structPartnerMsg.StationID = StationID;
            _structPartnerMsg.Callsign = Callsign;
            _structPartnerMsg.Band = Band;
            _structPartnerMsg.Mode = Mode;
            _structPartnerMsg.Frequency = Frequency;
            _structPartnerMsg.Slot = Slot;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structPartnerMsg.StationID;
            Callsign = _structPartnerMsg.Callsign;
            Band = _structPartnerMsg.Band;
            Mode = _structPartnerMsg.Mode;
            Frequency = _structPartnerMsg.Frequency;
            Slot = _structPartnerMsg.Slot;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structPartnerMsg = NetworkStruct.FromByteArray<StructPartnerMsg>(buffer);
            GetValuesFromStruct();
        }
    }
}
