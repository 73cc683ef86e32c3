/*
 * Converts a transmitter status message between public string fields and a fixed-layout Unicode
 * byte buffer for network transfer. To send, set the public fields, call CreateStruct to copy them
 * into _structStatusInfo, then pass that struct to StructToByteArray. To receive,
 * GetHeaderFromStructure unpacks a buffer into _structStatusInfo and copies it back into the
 * public fields. The struct is the shared state between the two directions.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace DXLComm
{
    public class NetworkMsgTXStatus
    {
        /// <summary>
        /// Size of each outgoing buffer; the struct itself marshals to 284 bytes (142 chars at 2
        /// bytes), so the last 216 bytes stay zero.
        /// </summary>
        public int StructSize = 500;
        public StructTXStatus _structStatusInfo = new StructTXStatus();

        /// <summary>
        /// Sequential layout with Unicode strings fixes field order and gives each char 2 bytes, so
        /// sender and receiver must use the same field order and sizes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructTXStatus
        {
            /// <summary>
            /// SizeConst counts characters, not bytes: 16 chars take 32 bytes, and longer values
            /// are cut off when marshalled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string StationID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Version;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Transmit;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Interlock;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Callsign1;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Callsign2;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Serial1;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Serial2;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Serial1Reserved;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string Serial2Reserved;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string MessageID;

            /// <summary>
            /// Largest field, 50 chars or 100 bytes, ending the 284-byte layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
            public string MessageText;

        }

        /// <summary>
        /// Managed copies of the struct fields, filled by callers before sending and by
        /// GetValuesFromStruct after receiving.
        /// </summary>
        public string StationID;
        public string Version;
        public string Transmit;
        public string Interlock;
        public string Callsign1;
        public string Callsign2;
        public string Serial1;
        public string Serial2;
        public string Serial1Reserved;
        public string Serial2Reserved;
        public string MessageID;
        public string MessageText;

        /// <summary>
        /// Must run before StructToByteArray, otherwise the struct still holds the previous or
        /// default values.
        /// </summary>
        public void CreateStruct()
        {
            _structStatusInfo.StationID = StationID;
            _structStatusInfo.Version = Version;
            _structStatusInfo.Transmit = Transmit;
            _structStatusInfo.Interlock = Interlock;
            _structStatusInfo.Callsign1 = Callsign1;
            _structStatusInfo.Callsign2 = Callsign2;
            _structStatusInfo.Serial1 = Serial1;
            _structStatusInfo.Serial2 = Serial2;
            _structStatusInfo.Serial1Reserved = Serial1Reserved;
            _structStatusInfo.Serial2Reserved = Serial2Reserved;
            _structStatusInfo.MessageID = MessageID;
            _structStatusInfo.MessageText = MessageText;
        }

        /// <summary>
        /// Called only after a buffer has been unpacked into _structStatusInfo.
        /// </summary>
        private void GetValuesFromStruct()
        {
            StationID = _structStatusInfo.StationID;
            Version = _structStatusInfo.Version;
            Transmit = _structStatusInfo.Transmit;
            Interlock = _structStatusInfo.Interlock;
            Callsign1 = _structStatusInfo.Callsign1;
            Callsign2 = _structStatusInfo.Callsign2;
            Serial1 = _structStatusInfo.Serial1;
            Serial2 = _structStatusInfo.Serial2;
            Serial1Reserved = _structStatusInfo.Serial1Reserved;
            Serial2Reserved = _structStatusInfo.Serial2Reserved;
            MessageID = _structStatusInfo.MessageID;
            MessageText = _structStatusInfo.MessageText;
        }

        /// <summary>
        /// This is used to convert the struct into a byte array to be sent across the network
        /// </summary>
        /// <param name="_oStruct"></param>
        /// <returns></returns>
        public byte[] StructToByteArray(Object _oStruct)
        {
            try
            {
                // New zeroed buffer, so unused trailing bytes are always zero.
                byte[] buffer = new byte[StructSize];
                // Pinning stops the garbage collector moving the array while its raw address is
                // written to.
                GCHandle _handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);

                // false because the buffer is fresh and holds no earlier structure whose memory
                // would need freeing.
                Marshal.StructureToPtr(_oStruct, _handle.AddrOfPinnedObject(), false);
                _handle.Free();

                return buffer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This is used to convert a byte array received from the network to the struct
        /// </summary>
        /// <param name="buffer"></param>
        public void GetHeaderFromStructure(byte[] buffer)
        {
            try
            {
                if (buffer == null)
                    throw new ArgumentNullException("buffer");
                // Rejects buffers shorter than the 284-byte layout before reading; a 500-byte
                // buffer from StructToByteArray passes.
                if (buffer.Length < Marshal.SizeOf(typeof(StructTXStatus)))
                    throw new ArgumentException("Buffer is too small to hold a TX status message.", "buffer");

                GCHandle gcHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                // Reads the strings from the pinned bytes into a new struct that replaces the
                // stored one.
                _structStatusInfo = (StructTXStatus)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject(), typeof(StructTXStatus));
                gcHandle.Free();
                // Copies the unpacked values into the public fields for callers to read.
                GetValuesFromStruct();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



    }
}
