/*
 * Converts a QTC record between public fields and a fixed-width UTF-16 struct, and between that
 * struct and a byte buffer. Writing goes from the fields through CreateStruct into _structQTC,
 * then StructToByteArray copies a struct into a 500-byte array. Reading goes the other way:
 * GetHeaderFromStructure fills _structQTC from a buffer and then copies it back into the public
 * fields. _structQTC is the state both paths share, and Time is held in it as a text count of
 * whole seconds since 1970.
 */
using System;
using System.Runtime.InteropServices;

namespace DXLogDAL
{
    public class DALQTC
    {
        // V2 structure
        public const int StructSize = 500;
        /// <summary>
        /// Each field is a fixed run of UTF-16 characters that holds at most SizeConst-1 characters
        /// plus a terminating null, and longer strings are cut. The sizes add up to 198 characters,
        /// or 396 bytes, which fits inside StructSize.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructQTC
        {
            /// <summary>
            /// Two characters leave room for only one, such as CurrentVersion "4", plus the null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string Version;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string IDQTC;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string Frequency;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string Band;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string Mode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string Time;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Callsign;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string Group;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string Number;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string QTCTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string QTCCall;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string QTCSerial;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string QTCBand;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string OriginStnID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string OriginIDQTC;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string IsSentQTC;
        }
        public const int v1_StructSize = 300; // Previous structure, kept for backward compatibility
        public const string CurrentVersion = "4"; // Current version
        //==================================================
        //  These values are from _structQTC
        //==================================================
        public string StructVersion;
        public string IDQTC;
        public string Frequency;
        public string Band;
        public string Mode;
        public DateTime Time;
        public string Callsign;
        public string Group;
        public string Number;
        public string QTCTime;
        public string QTCCall;
        public string QTCSerial;
        public string QTCBand;
        public string OriginSTNID;//V2
        public string OriginIDQTC;//V2
        public bool IsSentQTC;//V2
        /// <summary>
        /// Marshalled block written by CreateStruct and GetHeaderFromStructure, and read back into
        /// the fields above.
        /// </summary>
        public StructQTC _structQTC;//存儲塊
        //==================================================


        /// <summary>
        /// DateTime轉Unix時間
        /// </summary>
        /// <param name="inTime">目前時區DateTime</param>
        /// <returns>回傳Unix時間</returns>
        private string GetUnixTime(DateTime inTime)
        {
            // The epoch has no Kind and inTime is not converted, so inTime's clock reading is
            // counted as it stands, and the cast drops fractions: 1970-01-02 00:00:30.9 gives
            // "86430".
            TimeSpan ts = inTime - new DateTime(1970, 1, 1, 0, 0, 0);
            return ((long)ts.TotalSeconds).ToString();
        }
        /// <summary>
        /// Unix時間轉DateTime
        /// </summary>
        /// <param name="unixTime">Unix時間</param>
        /// <returns>回傳目前時區DateTime</returns>
        private DateTime GetDTFromUnixTime(double unixTime)
        {
            // The result is marked UTC, so a local time written by GetUnixTime comes back with the
            // same clock reading but with Kind Utc and without its fraction of a second.
            DateTime d = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return d.AddSeconds(unixTime);
        }
        /// <summary>
        /// 創建結構
        /// </summary>
        public void CreateStruct()
        {
            // The current version is stamped here rather than StructVersion, so a record read with
            // an older version is written back as version "4".
            _structQTC.Version = CurrentVersion;
            _structQTC.IDQTC = IDQTC;
            _structQTC.Frequency = Frequency;
            _structQTC.Band = Band;
            _structQTC.Mode = Mode;
            // The Time field holds 20 characters, so up to 19 digits of seconds survive
            // marshalling.
            _structQTC.Time = GetUnixTime(Time); //時間
            _structQTC.Callsign = Callsign;
            _structQTC.Group = Group;
            _structQTC.Number = Number;
            _structQTC.QTCTime = QTCTime;
            _structQTC.QTCCall = QTCCall;
            _structQTC.QTCSerial = QTCSerial;
            _structQTC.QTCBand = QTCBand;
            _structQTC.OriginStnID = OriginSTNID;
            _structQTC.OriginIDQTC = OriginIDQTC;
            // The flag is stored as text, "1" for true and "0" for false, and reading treats only
            // "1" as true.
            _structQTC.IsSentQTC = IsSentQTC ? "1" : "0";
        }
        /// <summary>
        /// 將結構複製成byte 陣列
        /// </summary>
        /// <param name="_oStruct">結構來源</param>
        /// <returns></returns>
        public byte[] StructToByteArray(Object _oStruct)
        {
            try
            {
                // A new array starts zeroed, so the bytes past the 396 that StructQTC fills stay
                // zero; _oStruct must not marshal to more than StructSize bytes.
                byte[] buffer = new Byte[StructSize];
                // Pinning keeps the array from moving while its address is handed to the
                // marshaller.
                GCHandle _oGCHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                // The false argument fits here because the buffer is fresh and has no earlier
                // content to release.
                Marshal.StructureToPtr(_oStruct, _oGCHandle.AddrOfPinnedObject(), false);
                _oGCHandle.Free();
                return buffer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 將byte陣列byte長度一樣的結構
        /// </summary>
        /// <param name="buffer">來源buffer</param>
        public void GetHeaderFromStructure(byte[] buffer)
        {
            try
            {
                // The buffer must hold at least the 396 bytes that StructQTC reads.
                GCHandle _oGCHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);

                //Converting the handle to a managed object.
                _structQTC = (StructQTC)Marshal.PtrToStructure(_oGCHandle.AddrOfPinnedObject(), typeof(StructQTC));
                _oGCHandle.Free();
                StructVersion = _structQTC.Version;
                IDQTC = _structQTC.IDQTC;
                Frequency = _structQTC.Frequency;
                Band = _structQTC.Band;
                Mode = _structQTC.Mode;
                // The Time field must be text that double.Parse accepts under the current culture.
                // An empty or non-numeric value throws, and the fields from Callsign onward then
                // keep their earlier values.
                Time = GetDTFromUnixTime(double.Parse(_structQTC.Time));
                Callsign = _structQTC.Callsign;
                Group = _structQTC.Group;
                Number = _structQTC.Number;
                QTCTime = _structQTC.QTCTime;
                QTCCall = _structQTC.QTCCall;
                QTCSerial = _structQTC.QTCSerial;
                QTCBand = _structQTC.QTCBand;
                OriginSTNID = _structQTC.OriginStnID;
                OriginIDQTC = _structQTC.OriginIDQTC;
                // Any value other than "1", including an empty field, reads as false.
                IsSentQTC = _structQTC.IsSentQTC == "1";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
