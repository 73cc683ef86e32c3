using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// A sked (SKD): callsign, time, frequency in kHz, mode and comments.
    /// Packed like NetworkMsgTXStatus: 176 Unicode chars (352 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgSked
    {
        public int StructSize = 500;
        public StructSked _structSked = new StructSked();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructSked
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Callsign;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string SkedTime;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Frequency;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Mode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string Comments;
        }

        public string StationID;
        public string Callsign;
        public string SkedTime;
        public string Frequency;
        public string Mode;
        public string Comments;

        public void CreateStruct()
        {
            _structSked.StationID = StationID;
            _structSked.Callsign = Callsign;
            _structSked.SkedTime = SkedTime;
            _structSked.Frequency = Frequency;
            _structSked.Mode = Mode;
            _structSked.Comments = Comments;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structSked.StationID;
            Callsign = _structSked.Callsign;
            SkedTime = _structSked.SkedTime;
            Frequency = _structSked.Frequency;
            Mode = _structSked.Mode;
            Comments = _structSked.Comments;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structSked = NetworkStruct.FromByteArray<StructSked>(buffer);
            GetValuesFromStruct();
        }
    }
}
