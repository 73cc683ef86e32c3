using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// A request to compare logs (SRQ): the asking station and its QSO count.
    /// Packed like NetworkMsgTXStatus: 24 Unicode chars (48 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgSynchReq
    {
        public int StructSize = 500;
        public StructSynchReq _structSynchReq = new StructSynchReq();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructSynchReq
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string QSOCount;
        }

        public string StationID;
        public string QSOCount;

        public void CreateStruct()
        {
            _structSynchReq.StationID = StationID;
            _structSynchReq.QSOCount = QSOCount;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structSynchReq.StationID;
            QSOCount = _structSynchReq.QSOCount;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structSynchReq = NetworkStruct.FromByteArray<StructSynchReq>(buffer);
            GetValuesFromStruct();
        }
    }
}
