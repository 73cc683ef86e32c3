using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// The answer to a QTC compare (SRPQ) and the QTC sync step (SSQQ): station, QTC count and a QTC ID.
    /// Packed like NetworkMsgTXStatus: 32 Unicode chars (64 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgSynchQTC
    {
        public int StructSize = 500;
        public StructSynchQTC _structSynch = new StructSynchQTC();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructSynchQTC
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string QTCCount;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string IDQTC;
        }

        public string StationID;
        public string QTCCount;
        public string IDQTC;

        public void CreateStruct()
        {
            _structSynch.StationID = StationID;
            _structSynch.QTCCount = QTCCount;
            _structSynch.IDQTC = IDQTC;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structSynch.StationID;
            QTCCount = _structSynch.QTCCount;
            IDQTC = _structSynch.IDQTC;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structSynch = NetworkStruct.FromByteArray<StructSynchQTC>(buffer);
            GetValuesFromStruct();
        }
    }
}
