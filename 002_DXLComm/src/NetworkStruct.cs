using System;
using System.Runtime.InteropServices;

namespace DXLComm
{
    /// <summary>
    /// The packing shared by the message classes (the pattern of NetworkMsgTXStatus): a struct is
    /// marshalled into a zero-filled buffer of fixed size, and read back from received bytes.
    /// </summary>
    internal static class NetworkStruct
    {
        /// <summary>
        /// Writes the struct at the start of a new buffer of size bytes; the rest stays zero.
        /// </summary>
        public static byte[] ToByteArray(Object _oStruct, int size)
        {
            byte[] buffer = new byte[size];
            GCHandle _handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(_oStruct, _handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                _handle.Free();
            }
            return buffer;
        }

        /// <summary>
        /// Reads a struct of type T from the start of buffer; a buffer shorter than the struct is
        /// refused, so unmarshaling never reads past the array.
        /// </summary>
        public static T FromByteArray<T>(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (buffer.Length < Marshal.SizeOf(typeof(T)))
                throw new ArgumentException("Buffer is too small to hold a " + typeof(T).Name + " message.", "buffer");

            GCHandle gcHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                gcHandle.Free();
            }
        }

        /// <summary>
        /// A ByValArray field must hold exactly its SizeConst bytes: shorter data is padded with
        /// zeros, longer data is cut.
        /// </summary>
        public static byte[] FixedArray(byte[] data, int size)
        {
            byte[] fixedData = new byte[size];
            if (data != null)
                Array.Copy(data, fixedData, Math.Min(data.Length, size));
            return fixedData;
        }
    }
}
