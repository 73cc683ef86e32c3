using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// The transmit interlock family (BRQ, BOK, BNA, BUN, BST): which station and radio asks for, gets or frees the right to transmit.
    /// Packed like NetworkMsgTXStatus: 28 Unicode chars (56 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgTXReq
    {
        public int StructSize = 500;
        public StructTXReq _structTXReq = new StructTXReq();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructTXReq
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Radio;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string RequestID;
        }

        public string StationID;
        public string Radio;
        public string RequestID;

        public void CreateStruct()
        {
            _structTXReq.StationID = StationID;
            _structTXReq.Radio = Radio;
            _structTXReq.RequestID = RequestID;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structTXReq.StationID;
            Radio = _structTXReq.Radio;
            RequestID = _structTXReq.RequestID;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structTXReq = NetworkStruct.FromByteArray<StructTXReq>(buffer);
            GetValuesFromStruct();
        }
    }
}
