using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// Abort (ABT): stop what the station's radio is sending.
    /// Packed like NetworkMsgTXStatus: 20 Unicode chars (40 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgAbort
    {
        public int StructSize = 500;
        public StructAbort _structAbort = new StructAbort();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructAbort
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Radio;
        }

        public string StationID;
        public string Radio;

        public void CreateStruct()
        {
            _structAbort.StationID = StationID;
            _structAbort.Radio = Radio;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structAbort.StationID;
            Radio = _structAbort.Radio;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structAbort = NetworkStruct.FromByteArray<StructAbort>(buffer);
            GetValuesFromStruct();
        }
    }
}
