using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// A station's status (STI): band, mode, station type and radio frequencies in kHz.
    /// Packed like NetworkMsgTXStatus: 104 Unicode chars (208 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgStatusInfo
    {
        public int StructSize = 500;
        public StructStatusInfo _structStatusInfo = new StructStatusInfo();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructStatusInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Band;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Mode;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string StationType;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string QSYFreq;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Radio1Freq;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Radio2Freq;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string LoggedOp;
        }

        public string StationID;
        public string Band;
        public string Mode;
        public string StationType;
        public string QSYFreq;
        public string Radio1Freq;
        public string Radio2Freq;
        public string LoggedOp;

        public void CreateStruct()
        {
            _structStatusInfo.StationID = StationID;
            _structStatusInfo.Band = Band;
            _structStatusInfo.Mode = Mode;
            _structStatusInfo.StationType = StationType;
            _structStatusInfo.QSYFreq = QSYFreq;
            _structStatusInfo.Radio1Freq = Radio1Freq;
            _structStatusInfo.Radio2Freq = Radio2Freq;
            _structStatusInfo.LoggedOp = LoggedOp;
        }

        private void GetValuesFromStruct()
        {
            StationID = _structStatusInfo.StationID;
            Band = _structStatusInfo.Band;
            Mode = _structStatusInfo.Mode;
            StationType = _structStatusInfo.StationType;
            QSYFreq = _structStatusInfo.QSYFreq;
            Radio1Freq = _structStatusInfo.Radio1Freq;
            Radio2Freq = _structStatusInfo.Radio2Freq;
            LoggedOp = _structStatusInfo.LoggedOp;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structStatusInfo = NetworkStruct.FromByteArray<StructStatusInfo>(buffer);
            GetValuesFromStruct();
        }
    }
}
