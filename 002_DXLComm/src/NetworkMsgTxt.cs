using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// One line of text (types without their own class, e.g. DXR, DXS, DXT).
    /// Packed like NetworkMsgTXStatus: 250 Unicode chars (500 bytes), zero-padded to 500.
    /// </summary>
    public class NetworkMsgTxt
    {
        public int StructSize = 500;
        public StructTxt _structTxt = new StructTxt();

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructTxt
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 250)]
            public string MsgTxt;
        }

        public string MsgTxt;

        public void CreateStruct()
        {
            _structTxt.MsgTxt = MsgTxt;
        }

        private void GetValuesFromStruct()
        {
            MsgTxt = _structTxt.MsgTxt;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            _structTxt = NetworkStruct.FromByteArray<StructTxt>(buffer);
            GetValuesFromStruct();
        }
    }
}
