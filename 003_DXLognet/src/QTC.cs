/*
 * Models QTC traffic: QTC groups a list of QTCData entries under one callsign, QTCTmpData holds
 * the same identifying values as raw strings, and QTCData carries a full entry. QTCData converts
 * to and from two storage shapes, an all-string DALQTC and a typed DALSQLQTC. Its QSO-based
 * constructor builds a new entry with -1 as id, group, number and origin id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DXLog.net
{
    public class QTC
    {
        public string Callsign;
        public List<QTCData> QTCList = new List<QTCData>();
    }

    /// <summary>
    /// Group number, time, callsign and serial stay unparsed strings here.
    /// </summary>
    public class QTCTmpData
    {
        public bool IsSentQTC;
        public string Callsign;        
        public string GroupNumber;
        public string QTCTime;
        public string QTCCallsign;
        public string QTCSerial;
    }

    public class QTCData
    {
        public int IDQTC;
        public bool IsSentQTC;
        public double Freq;
        public string Band;
        public string Mode;
        public DateTime Time;
        public string Callsign;
        public int Group;
        public int Number;
        public int MyQSOID;
        public string QTCTime;
        public string QTCCallsign;
        public string QTCSerial;
        public string QTCBand;
        public string OriginSTNID;
        public int OriginIDQTC;

        /// <summary>
        /// Numbers become strings; MyQSOID is not carried into either storage shape, so it is lost
        /// on a round trip.
        /// </summary>
        public DXLogDAL.DALQTC ConvertToDAL()
        {
            DXLogDAL.DALQTC qtc = new DXLogDAL.DALQTC
            {
                IDQTC = this.IDQTC.ToString(),
                Band = this.Band.ToString(),
                Frequency = this.Freq.ToString(CultureInfo.GetCultureInfo("en-US")),
                Mode = this.Mode.ToString(),
                Time = this.Time,
                Callsign = this.Callsign,
                Group = this.Group.ToString(),
                Number = this.Number.ToString(),
                QTCTime = this.QTCTime,
                QTCCall = this.QTCCallsign,
                QTCSerial = this.QTCSerial,
                QTCBand = this.QTCBand,
                OriginSTNID = this.OriginSTNID,
                OriginIDQTC = this.OriginIDQTC.ToString(),
                IsSentQTC = this.IsSentQTC
            };
            return qtc;
        }

        /// <summary>
        /// Keeps id, frequency and origin id as numbers; only group and number become strings.
        /// </summary>
        public DXLogDAL.DALSQLQTC ConvertToDALSQL()
        {
            DXLogDAL.DALSQLQTC qtc = new DXLogDAL.DALSQLQTC
            {
                IDQTC = this.IDQTC,
                Band = this.Band,
                Frequency = this.Freq,
                Mode = this.Mode,
                DataTime = this.Time,
                Callsign = this.Callsign,
                Group = this.Group.ToString(),
                Number = this.Number.ToString(),
                QTCTime = this.QTCTime,
                QTCCall = this.QTCCallsign,
                QTCSerial = this.QTCSerial,
                QTCBand = this.QTCBand,
                OriginSTNID = this.OriginSTNID,
                OriginIDQTC = this.OriginIDQTC,
                IsSentQTC = this.IsSentQTC
            };
            return qtc;
        }

        public void CreateFromDAL(DXLogDAL.DALQTC _qtc)
        {
            // A failed parse, including a null string, stores 0 rather than throwing.
            Int32.TryParse(_qtc.IDQTC, out this.IDQTC);
            this.Band = _qtc.Band;
            // Parsed with the same en-US culture used when writing, so the separator round-trips.
            Double.TryParse(_qtc.Frequency, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out this.Freq);
            this.Mode = _qtc.Mode;
            this.Time = _qtc.Time;
            this.Callsign = _qtc.Callsign;
            Int32.TryParse(_qtc.Group, out this.Group);
            Int32.TryParse(_qtc.Number, out this.Number);
            this.QTCTime = _qtc.QTCTime;
            this.QTCCallsign = _qtc.QTCCall;
            this.QTCSerial = _qtc.QTCSerial;
            this.QTCBand = _qtc.QTCBand;
            this.OriginSTNID = _qtc.OriginSTNID;
            // An empty origin id maps to -1, the same value the QSO constructor assigns; any other
            // unparsable text becomes 0.
            if (_qtc.OriginIDQTC == string.Empty) this.OriginIDQTC = -1;
            else Int32.TryParse(_qtc.OriginIDQTC, out this.OriginIDQTC);
            this.IsSentQTC = _qtc.IsSentQTC;
        }

        /// <summary>
        /// Typed overload: only group and number need parsing, with 0 on failure.
        /// </summary>
        public void CreateFromDAL(DXLogDAL.DALSQLQTC _qtc)
        {
            this.IDQTC = _qtc.IDQTC;
            this.Band = _qtc.Band;
            this.Freq = _qtc.Frequency;
            this.Mode = _qtc.Mode;
            this.Time = _qtc.DataTime;
            this.Callsign = _qtc.Callsign;
            Int32.TryParse(_qtc.Group, out this.Group);
            Int32.TryParse(_qtc.Number, out this.Number);
            this.QTCTime = _qtc.QTCTime;
            this.QTCCallsign = _qtc.QTCCall;
            this.QTCSerial = _qtc.QTCSerial;
            this.QTCBand = _qtc.QTCBand;
            this.OriginSTNID = _qtc.OriginSTNID;
            this.OriginIDQTC = _qtc.OriginIDQTC;
            this.IsSentQTC = _qtc.IsSentQTC;
        }

        public QTCData() { }
        /// <summary>
        /// Id, group and number stay -1 until the QTC is assigned them.
        /// </summary>
        public QTCData(DXQSO qso)
        {
            this.IDQTC = -1;
            this.Group = -1;
            this.Number = -1;
            this.MyQSOID = qso.IDQSO;            
            this.QTCCallsign = qso.Callsign;
            // Time is stored as four digits without a separator, e.g. 14:05 becomes "1405".
            this.QTCTime = qso.QSOTime.ToString("HHmm");
            // Drops the first four characters of the received exchange and trims the rest, e.g.
            // "599 123" yields "123".
            this.QTCSerial = qso.Rcvd.Substring(4).Trim();
            this.QTCBand = qso.Band;
            this.OriginSTNID = qso.OriginStnID;
            this.OriginIDQTC = -1;
        }
    }
}
