using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// The short envelope, used for the keep-alive type "XXX" that carries a NetworkPartnerMsg: the
    /// header of NetworkMessage, so the type sits at bytes 64-71 too, with a smaller payload.
    /// </summary>
    public class NetworkSmallMessage
    {
        public const int DataSize = 200;

        /// <summary>
        /// 16 + 16 + 8 + 8 chars (96 bytes) of header and 200 bytes of payload.
        /// </summary>
        public int StructSize = Marshal.SizeOf(typeof(StructNetworkMsg));
        public StructNetworkMsg _structNetworkMsg = new StructNetworkMsg();

        /// <summary>
        /// MsgType starts at byte 64 (after two 16-char fields): the cluster program reads the
        /// type from bytes 64-71 of every datagram before it knows which envelope it holds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructNetworkMsg
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string MsgSender;

            /// <summary>
            /// "ALL", a station ID, or "SRV" for the server.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string MsgDestination;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string MsgType;

            /// <summary>
            /// Decimal text of the sender's message counter, 1..9999.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string MsgID;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DataSize)]
            public byte[] MsgData;
        }

        public string MsgSender;
        public string MsgDestination;
        public string MsgType;
        public string MsgID;
        public byte[] MsgData;

        /// <summary>
        /// Must run after MsgData is set and before StructToByteArray(_structNetworkMsg).
        /// </summary>
        public void CreateStruct()
        {
            _structNetworkMsg.MsgSender = MsgSender;
            _structNetworkMsg.MsgDestination = MsgDestination;
            _structNetworkMsg.MsgType = MsgType;
            _structNetworkMsg.MsgID = MsgID;
            _structNetworkMsg.MsgData = NetworkStruct.FixedArray(MsgData, DataSize);
        }

        private void GetValuesFromStruct()
        {
            MsgSender = _structNetworkMsg.MsgSender;
            MsgDestination = _structNetworkMsg.MsgDestination;
            MsgType = _structNetworkMsg.MsgType;
            MsgID = _structNetworkMsg.MsgID;
            MsgData = _structNetworkMsg.MsgData;
        }

        public byte[] StructToByteArray(Object _oStruct)
        {
            return NetworkStruct.ToByteArray(_oStruct, StructSize);
        }

        /// <summary>
        /// Reads the envelope of received bytes; the payload stays in MsgData.
        /// </summary>
        public void GetMessageFromStructure(byte[] buffer)
        {
            _structNetworkMsg = NetworkStruct.FromByteArray<StructNetworkMsg>(buffer);
            GetValuesFromStruct();
        }
    }
}
