using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// The answer to a log compare (SRP) and the sync step (SSQ): station, QSO count and a QSO ID.
    /// Packed like NetworkMsgTXStatus: 32 Unicode chars (64 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgSynch
    {
        public int StructSize = 500;
        public StructSynch _structSynch = new StructSynch();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructSynch
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string QSOCount;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string QSOID;
        }

        public string StationID;
        public string QSOCount;
        public string QSOID;

        public void CreateStruct()
        {
            _structSynch.StationID = StationID;
            _structSynch.QSOCount = QSOCount;
            _structSynch.QSOID = QSOID;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structSynch.StationID;
            QSOCount = _structSynch.QSOCount;
            QSOID = _structSynch.QSOID;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structSynch = NetworkStruct.FromByteArray<StructSynch>(buffer);
            GetValuesFromStruct();
        }
    }
}
