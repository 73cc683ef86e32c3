using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// An information text from a station (INF).
    /// Packed like NetworkMsgTXStatus: 116 Unicode chars (232 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgInfo
    {
        public int StructSize = 500;
        public StructInfo _structInfo = new StructInfo();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string InfoText;
        }

        public string StationID;
        public string InfoText;

        public void CreateStruct()
        {
            _structInfo.StationID = StationID;
            _structInfo.InfoText = InfoText;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structInfo.StationID;
            InfoText = _structInfo.InfoText;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structInfo = NetworkStruct.FromByteArray<StructInfo>(buffer);
            GetValuesFromStruct();
        }
    }
}
