using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// A request to compare QTC lists (SRQQ): the asking station and its QTC count.
    /// Packed like NetworkMsgTXStatus: 24 Unicode chars (48 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgSynchQTCReq
    {
        public int StructSize = 500;
        public StructSynchQTCReq _structSynchQTCReq = new StructSynchQTCReq();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructSynchQTCReq
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string QTCCount;
        }

        public string StationID;
        public string QTCCount;

        public void CreateStruct()
        {
            _structSynchQTCReq.StationID = StationID;
            _structSynchQTCReq.QTCCount = QTCCount;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structSynchQTCReq.StationID;
            QTCCount = _structSynchQTCReq.QTCCount;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structSynchQTCReq = NetworkStruct.FromByteArray<StructSynchQTCReq>(buffer);
            GetValuesFromStruct();
        }
    }
}
