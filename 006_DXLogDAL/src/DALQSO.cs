/*
 * Converts one contest log contact between public text and date fields and a fixed-size byte
 * record, and reads records written in older layouts. CreateStruct encodes the public fields into
 * _structQSO, and StructToByteArray or StructToNetByteArray then marshals it into bytes. The
 * GetHeaderFrom* methods go the other way: they pin a byte buffer, marshal it into _structQSO, and
 * call GetValuesFromStruct to refill the public fields. Older layouts are read into their own
 * struct, re-encoded into the current layout by a ConvertQSO overload, and decoded by the same
 * path. Times are stored in the record as decimal text of seconds since 1970-01-01.
 */
using System;
using System.Runtime.InteropServices;

namespace DXLogDAL
{

    /// <summary>
    /// Holds one contact both as public fields and as the byte-level _structQSO. The two forms only
    /// match after CreateStruct (fields to bytes) or one of the GetHeaderFrom* methods (bytes to
    /// fields) has run.
    /// </summary>
    public class DALQSO    {

        /// <summary>
        /// Layout read for record versions "1" and "2". With CharSet.Unicode each ByValTStr
        /// character takes two bytes, so the 211 declared characters need 422 bytes, followed by
        /// the 16 Guid bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructQSO_v1 
        {
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 6)]public string IDQSO;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 20)]public string Band;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 6)]public string Period;

            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 20)]public string Frequency;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 20)]public string Mode;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 20)]public string QSOTime;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 16)]public string Callsign;

            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 5)]public string Sent;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 10)]public string Nr;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 20)]public string Rcvd;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string RecInfo;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 10)]public string Stn;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 11)]public string OriginStnID;
            [MarshalAs(UnmanagedType.ByValTStr,  SizeConst = 6)]public string OriginIDQSO;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Timestamp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=16)] public byte[] QSOGuid;
                           
        }

        /// <summary>
        /// Same field order as StructQSO_v1 except that Stn holds 20 characters instead of 10. This
        /// shifts every later field, so the two layouts cannot be read with each other's type.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructQSO_v2
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string IDQSO;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Band;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string Period;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Frequency;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Mode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string QSOTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string Callsign;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)] public string Sent;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)] public string Nr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Rcvd;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string RecInfo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Stn;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)] public string OriginStnID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string OriginIDQSO;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Timestamp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] QSOGuid;

        }

        /// <summary>
        /// Adds RecInfo2 and RecInfo3 after RecInfo, and keeps the wider Stn from StructQSO_v2.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructQSO_v6
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string IDQSO;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Band;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string Period;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Frequency;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Mode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string QSOTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string Callsign;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)] public string Sent;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)] public string Nr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Rcvd;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string RecInfo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string RecInfo2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string RecInfo3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Stn;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)] public string OriginStnID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string OriginIDQSO;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Timestamp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] QSOGuid;

        }

        /// <summary>
        /// Same as StructQSO_v6 plus Operator placed after QSOGuid. This is the largest of the
        /// older layouts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructQSO_v8
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string IDQSO;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Band;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string Period;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Frequency;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Mode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string QSOTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string Callsign;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)] public string Sent;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)] public string Nr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Rcvd;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string RecInfo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string RecInfo2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string RecInfo3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Stn;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)] public string OriginStnID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string OriginIDQSO;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string Timestamp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] QSOGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string Operator;
            
        }

        /// <summary>
        /// Current record layout, made only of byte arrays holding UTF-8 text padded with zeros, so
        /// its marshaled size is the sum of the SizeConst values: 253 bytes. Changing any SizeConst
        /// changes that total, and StructSize and every GetBytes size that matches the field must
        /// change with it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct StructQSO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] IDQSO;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public byte[] Band;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] public byte[] Period;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)] public byte[] Frequency;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public byte[] Mode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)] public byte[] QSOTime;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] Callsign;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] public byte[] Sent;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] Nr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public byte[] Rcvd;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public byte[] RecInfo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public byte[] RecInfo2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public byte[] RecInfo3;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)] public byte[] Stn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)] public byte[] OriginStnID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] OriginIDQSO;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)] public byte[] Timestamp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] QSOGuid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)] public byte[] Operator;
            
        }

        /// <summary>
        /// Byte form shared by all conversion methods. Its arrays are null until CreateStruct, a
        /// ConvertQSO overload or a GetHeaderFrom* call fills them.
        /// </summary>
        public StructQSO _structQSO;
        public int OldStructSize = 512;
        public int OldV8StructSize = 1024;
        /// <summary>
        /// Must equal Marshal.SizeOf(StructQSO), which is 253. The serialize methods and
        /// GetHeaderFromNetStructure size their buffers with it rather than measuring the struct.
        /// </summary>
        public int StructSize = 253;
        public string IDQSO = "";
        public string Band = "";
        public string Period = "";
        public string Frequency = "";
        public string Mode = "";
        public string Callsign = "";
        public string Sent = "";
        public string Nr = "";
        public string Rcvd = "";
        public string RecInfo = "";
        public string RecInfo2 = "";
        public string RecInfo3 = "";
        public string Stn = "";
        public string OriginStnID = "";
        public string OriginIDQSO = "";
        public string XQSO = "";
        /// <summary>
        /// Stored in the record as whole seconds since 1970 through GetUnixTime, so fractions of a
        /// second are lost on a round trip.
        /// </summary>
        public DateTime QSOTime;
        public DateTime Timestamp;
        public Guid QSOGuid;
        public string Operator = "";

        //*******************************************************************************
        //
        //
        //  UTILITY FUNCTIONS
        //
        //*******************************************************************************

        public string GetUnixTime(DateTime inTime)
        {
            // The subtraction ignores DateTime.Kind, so the result is only seconds since the 1970
            // epoch when inTime uses the same clock the reader assumes.
            DateTime T1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            // The cast truncates toward zero. For example, 1970-01-02 00:00:00.9 gives 86400.9
            // seconds, which becomes "86400". Times before 1970 give negative text.
            long lResult = (long)(inTime - T1970).TotalSeconds;
            return lResult.ToString();
        }

        public DateTime GetDTFromUnixTime(double unixTime)
        {
            // The result has DateTimeKind.Unspecified. The value "86400" parsed by
            // GetValuesFromStruct comes back as 1970-01-02 00:00:00.
            DateTime T1970 = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            return T1970.AddSeconds(unixTime);
        }

        /// <summary>
        /// Re-encodes a version 1/2 record into the current layout. Each string is UTF-8 encoded
        /// and cut or zero-padded to the new field size, so a 20-character Band keeps only its
        /// first 10 bytes.
        /// </summary>
        private void  ConvertQSO(StructQSO_v1 sv1)
        {
            _structQSO.IDQSO = GetBytes(sv1.IDQSO, 6);
            _structQSO.Band = GetBytes(sv1.Band, 10);
            _structQSO.Period = GetBytes(sv1.Period, 3);

            _structQSO.Frequency = GetBytes(sv1.Frequency, 15);
            _structQSO.Mode = GetBytes(sv1.Mode, 10);
            _structQSO.QSOTime = GetBytes(sv1.QSOTime, 15);
            _structQSO.Callsign = GetBytes(sv1.Callsign, 16);

            _structQSO.Sent = GetBytes(sv1.Sent, 5);
            _structQSO.Nr = GetBytes(sv1.Nr, 6);
            _structQSO.Rcvd = GetBytes(sv1.Rcvd, 20);

            _structQSO.RecInfo = GetBytes(sv1.RecInfo, 20);
            // This layout has no RecInfo2, RecInfo3 or Operator, so those fields are filled with
            // zero bytes and decode to empty strings.
            _structQSO.RecInfo2 = GetBytes(string.Empty, 20);
            _structQSO.RecInfo3 = GetBytes(string.Empty, 20);

            _structQSO.Stn = GetBytes(sv1.Stn, 15);
            _structQSO.OriginStnID = GetBytes(sv1.OriginStnID, 15);
            _structQSO.OriginIDQSO = GetBytes(sv1.OriginIDQSO, 6);
            _structQSO.Timestamp = GetBytes(sv1.Timestamp, 15);
            // Shares the same 16-byte array instance rather than copying it, which needs no
            // resizing because both layouts use 16 bytes.
            _structQSO.QSOGuid = sv1.QSOGuid;

            _structQSO.Operator = GetBytes(string.Empty, 20);

        }

        /// <summary>
        /// Same mapping as the version 1 overload. Only the wider source Stn differs, and it is
        /// still cut to 15 bytes here.
        /// </summary>
        private void ConvertQSO(StructQSO_v2 sv2)
        {
            _structQSO.IDQSO = GetBytes(sv2.IDQSO, 6);
            _structQSO.Band = GetBytes(sv2.Band, 10);
            _structQSO.Period = GetBytes(sv2.Period, 3);

            _structQSO.Frequency = GetBytes(sv2.Frequency, 15);
            _structQSO.Mode = GetBytes(sv2.Mode, 10);
            _structQSO.QSOTime = GetBytes(sv2.QSOTime, 15);
            _structQSO.Callsign = GetBytes(sv2.Callsign, 16);

            _structQSO.Sent = GetBytes(sv2.Sent, 5);
            _structQSO.Nr = GetBytes(sv2.Nr, 6);
            _structQSO.Rcvd = GetBytes(sv2.Rcvd, 20);

            _structQSO.RecInfo = GetBytes(sv2.RecInfo, 20);
            _structQSO.RecInfo2 = GetBytes(string.Empty, 20);
            _structQSO.RecInfo3 = GetBytes(string.Empty, 20);

            _structQSO.Stn = GetBytes(sv2.Stn, 15);
            _structQSO.OriginStnID = GetBytes(sv2.OriginStnID, 15);
            _structQSO.OriginIDQSO = GetBytes(sv2.OriginIDQSO, 6);
            _structQSO.Timestamp = GetBytes(sv2.Timestamp, 15);
            _structQSO.QSOGuid = sv2.QSOGuid;
            _structQSO.Operator = GetBytes(string.Empty, 20);
        }

        /// <summary>
        /// Carries RecInfo2 and RecInfo3 across from the record, while Operator is still left
        /// blank.
        /// </summary>
        private void ConvertQSO(StructQSO_v6 sv6)
        {
            _structQSO.IDQSO = GetBytes(sv6.IDQSO, 6);
            _structQSO.Band = GetBytes(sv6.Band, 10);
            _structQSO.Period = GetBytes(sv6.Period, 3);

            _structQSO.Frequency = GetBytes(sv6.Frequency, 15);
            _structQSO.Mode = GetBytes(sv6.Mode, 10);
            _structQSO.QSOTime = GetBytes(sv6.QSOTime, 15);
            _structQSO.Callsign = GetBytes(sv6.Callsign, 16);

            _structQSO.Sent = GetBytes(sv6.Sent, 5);
            _structQSO.Nr = GetBytes(sv6.Nr, 6);
            _structQSO.Rcvd = GetBytes(sv6.Rcvd, 20);

            _structQSO.RecInfo = GetBytes(sv6.RecInfo, 20);
            _structQSO.RecInfo2 = GetBytes(sv6.RecInfo2, 20);
            _structQSO.RecInfo3 = GetBytes(sv6.RecInfo3, 20);

            _structQSO.Stn = GetBytes(sv6.Stn, 15);
            _structQSO.OriginStnID = GetBytes(sv6.OriginStnID, 15);
            _structQSO.OriginIDQSO = GetBytes(sv6.OriginIDQSO, 6);
            _structQSO.Timestamp = GetBytes(sv6.Timestamp, 15);
            _structQSO.QSOGuid = sv6.QSOGuid;
            _structQSO.Operator = GetBytes(string.Empty, 20);
        }

        /// <summary>
        /// The only conversion that carries every current field, including Operator.
        /// </summary>
        private void ConvertQSO(StructQSO_v8 sv8)
        {
            _structQSO.IDQSO = GetBytes(sv8.IDQSO, 6);
            _structQSO.Band = GetBytes(sv8.Band, 10);
            _structQSO.Period = GetBytes(sv8.Period, 3);

            _structQSO.Frequency = GetBytes(sv8.Frequency, 15);
            _structQSO.Mode = GetBytes(sv8.Mode, 10);
            _structQSO.QSOTime = GetBytes(sv8.QSOTime, 15);
            _structQSO.Callsign = GetBytes(sv8.Callsign, 16);

            _structQSO.Sent = GetBytes(sv8.Sent, 5);
            _structQSO.Nr = GetBytes(sv8.Nr, 6);
            _structQSO.Rcvd = GetBytes(sv8.Rcvd, 20);

            _structQSO.RecInfo = GetBytes(sv8.RecInfo, 20);
            _structQSO.RecInfo2 = GetBytes(sv8.RecInfo2, 20);
            _structQSO.RecInfo3 = GetBytes(sv8.RecInfo3, 20);

            _structQSO.Stn = GetBytes(sv8.Stn, 15);
            _structQSO.OriginStnID = GetBytes(sv8.OriginStnID, 15);
            _structQSO.OriginIDQSO = GetBytes(sv8.OriginIDQSO, 6);
            _structQSO.Timestamp = GetBytes(sv8.Timestamp, 15);
            _structQSO.QSOGuid = sv8.QSOGuid;
            _structQSO.Operator = GetBytes(sv8.Operator, 20);
        }

        /// <summary>
        /// Must run before StructToByteArray or StructToNetByteArray so that _structQSO reflects
        /// the current public fields. A null string field makes Encoding.UTF8.GetBytes throw
        /// ArgumentNullException.
        /// </summary>
        public void CreateStruct()
        {
            _structQSO.IDQSO = GetBytes(this.IDQSO, 6); 
            _structQSO.Band = GetBytes(this.Band, 10);
            _structQSO.Period = GetBytes(this.Period, 3);

            _structQSO.Frequency = GetBytes(this.Frequency, 15);
            _structQSO.Mode = GetBytes(this.Mode, 10);
            // Times go into the record as decimal text, not binary. GetValuesFromStruct parses
            // this text back with double.Parse.
            _structQSO.QSOTime = GetBytes(this.GetUnixTime(this.QSOTime), 15);
            _structQSO.Callsign = GetBytes(this.Callsign, 16);
           
            _structQSO.Sent = GetBytes(this.Sent, 5);
            _structQSO.Nr = GetBytes(this.Nr, 6);
            _structQSO.Rcvd = GetBytes(this.Rcvd, 20);

            _structQSO.RecInfo = GetBytes(this.RecInfo, 20);
            _structQSO.RecInfo2 = GetBytes(this.RecInfo2, 20);
            _structQSO.RecInfo3 = GetBytes(this.RecInfo3, 20);

            _structQSO.Stn = GetBytes(this.Stn, 15);
            _structQSO.OriginStnID = GetBytes(this.OriginStnID, 15);
            _structQSO.OriginIDQSO = GetBytes(this.OriginIDQSO, 6);
            _structQSO.Timestamp = GetBytes(this.GetUnixTime(this.Timestamp), 15);
            // Guid.ToByteArray always returns 16 bytes, which matches the QSOGuid SizeConst
            // exactly.
            _structQSO.QSOGuid = this.QSOGuid.ToByteArray();
            _structQSO.Operator = GetBytes(this.Operator, 20);
        }

       

        /// <summary>
        /// Decodes every byte field of _structQSO back into the public fields. The GetHeaderFrom*
        /// methods call it last, after _structQSO has been filled.
        /// </summary>
        private void GetValuesFromStruct()
        {
            IDQSO = GetString(_structQSO.IDQSO);
            Band = GetString(_structQSO.Band);
            Period = GetString(_structQSO.Period);
            Frequency = GetString(_structQSO.Frequency);
            Mode = GetString(_structQSO.Mode);
            // Not guarded, so a QSOTime field that is all zeros decodes to an empty string,
            // double.Parse throws, and the exception reaches the caller. The fields assigned above
            // keep their new values.
            QSOTime = GetDTFromUnixTime(double.Parse(GetString(_structQSO.QSOTime)));
            Callsign = GetString(_structQSO.Callsign);
            Sent = GetString(_structQSO.Sent);
            Nr = GetString(_structQSO.Nr);
            Rcvd = GetString(_structQSO.Rcvd);
            RecInfo = GetString(_structQSO.RecInfo);
            RecInfo2 = GetString(_structQSO.RecInfo2);
            RecInfo3 = GetString(_structQSO.RecInfo3);
            Stn = GetString(_structQSO.Stn);
            OriginStnID = GetString(_structQSO.OriginStnID);
            OriginIDQSO = GetString(_structQSO.OriginIDQSO);
            Operator = GetString(_structQSO.Operator);

            // A Timestamp that fails to parse is ignored, and Timestamp keeps whatever value it
            // held before this call.
            try {
                Timestamp = GetDTFromUnixTime(double.Parse(GetString(_structQSO.Timestamp)));
            } catch  {}
           
            // Guid(byte[]) throws unless the array is 16 bytes, and any failure leaves the
            // previous QSOGuid in place.
            try {
                QSOGuid = new Guid(_structQSO.QSOGuid);
            } catch  {}

        }

        /// <summary>
        /// Pinning keeps the buffer from moving while StructureToPtr writes into it. The object
        /// passed in is expected to be a StructQSO filled by CreateStruct, whose marshaled size
        /// matches StructSize.
        /// </summary>
        public byte[] StructToByteArray(object _oStruct)
        {
            try
            {
                // Sized from StructSize, so the output is always 253 bytes.
                byte[] arrBuffer = new byte[this.StructSize];
                GCHandle gh = GCHandle.Alloc(arrBuffer, GCHandleType.Pinned);
                Marshal.StructureToPtr(_oStruct, gh.AddrOfPinnedObject(), false);
                gh.Free();
                return arrBuffer;
            }
            catch (System.Exception ex)
            {
                throw ex;
            } 
        }

        /// <summary>
        /// Like StructToByteArray, but returns the record at the start of a zero-filled buffer of
        /// outSize bytes. For example, outSize 512 gives 253 record bytes followed by 259 zeros.
        /// </summary>
        public byte[] StructToNetByteArray(int outSize, object _oStruct)
        {
            try
            {
                byte[] arrBuffer = new byte[this.StructSize];
                GCHandle gh = GCHandle.Alloc(arrBuffer, GCHandleType.Pinned);
                Marshal.StructureToPtr(_oStruct, gh.AddrOfPinnedObject(), false);
                gh.Free();

                byte[] arrOut = new byte[outSize];
                // Array.Copy throws when outSize is smaller than StructSize, because the full 253
                // bytes are always copied.
                System.Array.Copy(arrBuffer, 0, arrOut, 0, arrBuffer.Length);
                return arrOut;
            }
            catch (System.Exception ex)
            {
                throw ex;
            } 
        }

        /// <summary>
        /// Reads a current-layout record. A buffer shorter than 253 bytes is zero-padded, so the
        /// missing trailing fields decode as empty, while a longer buffer is read only up to 253
        /// bytes.
        /// </summary>
        public void GetHeaderFromStructure(byte[] buffer)
        {
            try
            {

                // Padding prevents PtrToStructure from reading past the end of the managed array
                // when the buffer is short.
                byte[] data = PadToSize(buffer, Marshal.SizeOf(typeof(StructQSO)));
                GCHandle gh = GCHandle.Alloc(data, GCHandleType.Pinned);
                _structQSO = (StructQSO)Marshal.PtrToStructure(gh.AddrOfPinnedObject(), typeof(StructQSO));
                gh.Free();
                GetValuesFromStruct();
            }
            catch (System.Exception ex)
            {
                throw ex;
            } 
        }

        /// <summary>
        /// Reads the first StructSize bytes of a larger received buffer. Unlike
        /// GetHeaderFromStructure, it does no padding.
        /// </summary>
        public void GetHeaderFromNetStructure(byte[] inBuffer)
        {       
            try
            {
                byte[] arrBuffer = new byte[this.StructSize];
                // Throws when inBuffer holds fewer than 253 bytes, and ignores any bytes after
                // them.
                System.Array.Copy(inBuffer, 0, arrBuffer, 0, this.StructSize);
                GCHandle gh = GCHandle.Alloc(arrBuffer, GCHandleType.Pinned);
                _structQSO = (StructQSO)Marshal.PtrToStructure(gh.AddrOfPinnedObject(), typeof(StructQSO));
                gh.Free();
                GetValuesFromStruct();

            }
            catch (System.Exception ex)
            {
                throw ex;
            } 
        }

        /// <summary>
        /// Reads a record whose layout is chosen by the Version text, then decodes it through the
        /// current layout. An unlisted or null Version falls to the default case and is read as the
        /// current layout.
        /// </summary>
        public void GetHeaderFromStructure(byte[] buffer, string Version)
        {
            try
            {
                // Pads to the largest of the five layouts, StructQSO_v8 in practice, so one padded
                // buffer can safely be read as whichever type the switch selects.
                int size = Math.Max(
                    Math.Max(Marshal.SizeOf(typeof(StructQSO_v1)), Marshal.SizeOf(typeof(StructQSO_v2))),
                    Math.Max(Math.Max(Marshal.SizeOf(typeof(StructQSO_v6)), Marshal.SizeOf(typeof(StructQSO_v8))),
                             Marshal.SizeOf(typeof(StructQSO))));
                byte[] data = PadToSize(buffer, size);
                GCHandle gh = GCHandle.Alloc(data, GCHandleType.Pinned);
                // Versions share layouts in groups: "1"–"2" use v1, "3"–"5" use v2, "6" uses v6,
                // and "7"–"8" use v8. Each older layout is converted into _structQSO before
                // decoding.
                switch (Version)
                {
                    case "1":
                    case "2":

                        StructQSO_v1 sQSOv1 = new StructQSO_v1();
                        sQSOv1 = (StructQSO_v1)Marshal.PtrToStructure(gh.AddrOfPinnedObject(), typeof(StructQSO_v1));
                        ConvertQSO(sQSOv1);

                        break;

                    case "3":
                    case "4":
                    case "5":

                        StructQSO_v2 sQSOv2 = new StructQSO_v2();
                        sQSOv2 = (StructQSO_v2)Marshal.PtrToStructure(gh.AddrOfPinnedObject(), typeof(StructQSO_v2));
                        ConvertQSO(sQSOv2);
                          
                        break;

                    case "6":

                        StructQSO_v6 sQSOv6 = new StructQSO_v6();
                        sQSOv6 = (StructQSO_v6)Marshal.PtrToStructure(gh.AddrOfPinnedObject(), typeof(StructQSO_v6));
                        ConvertQSO(sQSOv6);
                           
                        break;

                    case "7":
                    case "8":

                        StructQSO_v8 sQSOv8 = new StructQSO_v8();
                        sQSOv8 = (StructQSO_v8)Marshal.PtrToStructure(gh.AddrOfPinnedObject(), typeof(StructQSO_v8));
                        ConvertQSO(sQSOv8);
                          
                        break;

                    // This case writes _structQSO directly, with no conversion, because the bytes
                    // already use the current layout.
                    default:
                        _structQSO = (StructQSO)Marshal.PtrToStructure(gh.AddrOfPinnedObject(), typeof(StructQSO));
                        break;
                }

                // Freed only after the switch, because every case reads through the pinned
                // address.
                gh.Free();
                GetValuesFromStruct();
            }
            catch (System.Exception ex)
            {
                throw ex;
            } 
        }

        /// <summary>
        /// Returns the same array when it is already long enough, and otherwise a zero-filled copy
        /// of the requested size. The input array is never changed.
        /// </summary>
        private static byte[] PadToSize(byte[] buffer, int size)
        {
            if (buffer.Length >= size)
                return buffer;
            byte[] padded = new byte[size];
            System.Array.Copy(buffer, 0, padded, 0, buffer.Length);
            return padded;
        }

        /// <summary>
        /// Encodes text as UTF-8 into exactly size bytes, zero-padding short text. For example,
        /// "20m" with size 10 gives three text bytes and seven zeros.
        /// </summary>
        byte[] GetBytes(string str, int size)
        {
            byte[] bytes = new byte[size];
            byte[] bytesToCopy = System.Text.Encoding.UTF8.GetBytes(str);
            // Longer text is cut at size bytes. Because the cut counts bytes, not characters, it
            // can split a multi-byte UTF-8 character.
            System.Array.Copy(bytesToCopy, 0, bytes, 0, bytesToCopy.Length > size ? size : bytesToCopy.Length);
            return bytes;
        }

        /// <summary>
        /// Reverses GetBytes by decoding UTF-8 and removing the zero padding.
        /// </summary>
        string GetString(byte[] bytes)
        {
            // Trim removes '\0' from both ends, so an all-zero field decodes to an empty string. A
            // character split by truncation in GetBytes decodes to the replacement character.
            return System.Text.Encoding.UTF8.GetString(bytes).Trim('\0');
            
        }
    }
}
