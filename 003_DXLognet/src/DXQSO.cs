using System;
using System.ComponentModel;
using System.Globalization;
using DXLogCalculators;
using DXLogDAL;

namespace DXLog.net
{
    /// <summary>
    /// One contact in memory. Every field is a public read/write property (Helper copies a QSO
    /// property by property). A setter that changes a value raises DataChangedEvent with the
    /// property name, ChangeSilent sets a value without it. Rcvd holds the report in its first four
    /// columns and the exchange after them (Rcvd4). Stored as DALSQLQSO (log file) and DALQSO
    /// (network packet).
    /// </summary>
    public class DXQSO
    {
        public delegate void DataChanged(string property);
        public event DataChanged DataChangedEvent;

        private readonly ContestDefinition _cdef;
        private bool _silent = false;

        private int _idqso, _period = 1, _nr, _points, _multKey, _qrb, _radioNumber = 1;
        private string _band = "", _mode = "", _callsign = "", _sent = "", _rcvd = "", _recInfo = "", _recInfo2 = "", _recInfo3 = "";
        private string _stn = "", _operator = "", _originStnID = "", _mult = "", _mult1 = "", _mult2 = "", _mult3 = "", _az = "", _lp = "", _radioVFO = "A";
        private decimal _frequency;
        private DateTime _qsoTime = DateTime.UtcNow;
        private bool _xqso, _doubleQSO, _invalidQSO, _numberReserved, _bcRuleBroken;

        public DXQSO(ContestDefinition cdef)
        {
            _cdef = cdef;
            QSOGuid = Guid.NewGuid();
        }

        /// <summary>
        /// A copy of copyFrom, or a new contact when copyFrom is null.
        /// </summary>
        public DXQSO(ContestDefinition cdef, DXQSO copyFrom) : this(cdef)
        {
            if (copyFrom == null)
                return;
            _silent = true;
            foreach (var p in typeof(DXQSO).GetProperties())
                if (p.CanWrite)
                    p.SetValue(this, p.GetValue(copyFrom, null), null);
            _silent = false;
        }

        private void Set<T>(ref T field, T value, string property)
        {
            if (Equals(field, value))
                return;
            field = value;
            if (!_silent)
                DataChangedEvent?.Invoke(property);
        }

        public int IDQSO { get => _idqso; set => Set(ref _idqso, value, "IDQSO"); }
        public string Band { get => _band; set => Set(ref _band, value ?? "", "Band"); }
        public int Period { get => _period; set => Set(ref _period, value, "Period"); }
        public decimal Frequency_kHz { get => _frequency; set => Set(ref _frequency, value, "FREQ"); }
        public string Mode
        {
            get => _mode;
            set
            {
                string oldRST = defaultRST;
                Set(ref _mode, value ?? "", "Mode");
                defaultRST = (_mode == "SSB" || _mode == "AM" || _mode == "FM") ? "59" : "599";
                // Reports still at the old mode's default take the new mode's.
                if (_sent == oldRST)
                    Sent = defaultRST;
                if (_rcvd.StartsWith(oldRST.PadRight(4)))
                    Rcvd = defaultRST.PadRight(4) + _rcvd.Substring(4);
            }
        }
        public DateTime QSOTime { get => _qsoTime; set => Set(ref _qsoTime, value, "QSOTime"); }
        public string Callsign { get => _callsign; set => Set(ref _callsign, value ?? "", "Callsign"); }
        public string Sent { get => _sent; set => Set(ref _sent, value ?? "", "Sent"); }
        public int Nr { get => _nr; set => Set(ref _nr, value, "Nr"); }
        public string Rcvd { get => _rcvd; set => Set(ref _rcvd, value ?? "", "Rcvd"); }
        /// <summary>
        /// The exchange after the four report columns of Rcvd; setting it keeps the report.
        /// </summary>
        public string Rcvd4
        {
            get => _rcvd.Length > 4 ? _rcvd.Substring(4) : string.Empty;
            set => Rcvd = (_rcvd.Length >= 4 ? _rcvd.Substring(0, 4) : _rcvd.PadRight(4)) + value;
        }
        public string RecInfo { get => _recInfo; set => Set(ref _recInfo, value ?? "", "RecInfo"); }
        public string RecInfo2 { get => _recInfo2; set => Set(ref _recInfo2, value ?? "", "RecInfo2"); }
        public string RecInfo3 { get => _recInfo3; set => Set(ref _recInfo3, value ?? "", "RecInfo3"); }
        public string Stn { get => _stn; set => Set(ref _stn, value ?? "", "Stn"); }
        public string Operator { get => _operator; set => Set(ref _operator, value ?? "", "Operator"); }
        public string OriginStnID { get => _originStnID; set => Set(ref _originStnID, value ?? "", "OriginStnID"); }
        public int OriginIDQSO { get; set; }
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
        public Guid QSOGuid { get; set; }
        public int RecFileIndex { get; set; } = -1;
        public long RecFilePosition { get; set; } = -1L;
        public bool XQSO { get => _xqso; set => Set(ref _xqso, value, "XQSO"); }
        public bool DoubleQSO { get => _doubleQSO; set => Set(ref _doubleQSO, value, "DoubleQSO"); }
        public bool InvalidQSO { get => _invalidQSO; set => Set(ref _invalidQSO, value, "InvalidQSO"); }
        public bool NumberReserved { get => _numberReserved; set => Set(ref _numberReserved, value, "NumberReserved"); }
        public bool BCRuleBroken { get => _bcRuleBroken; set => Set(ref _bcRuleBroken, value, "Mult"); }
        public int Points { get => _points; set => Set(ref _points, value, "Points"); }
        public string Mult1 { get => _mult1; set => Set(ref _mult1, value ?? "", "Mult1"); }
        public string Mult2 { get => _mult2; set => Set(ref _mult2, value ?? "", "Mult2"); }
        public string Mult3 { get => _mult3; set => Set(ref _mult3, value ?? "", "Mult3"); }
        /// <summary>
        /// Bit n-1 is set when multiplier n of this contact is new (Contest.MultType).
        /// </summary>
        public int MultKey { get => _multKey; set => Set(ref _multKey, value, "MultKey"); }
        /// <summary>
        /// The new multipliers as shown in the log line.
        /// </summary>
        public string Mult { get => _mult; set => Set(ref _mult, value ?? "", "Mult"); }
        public int QRB { get => _qrb; set => Set(ref _qrb, value, "QRB"); }
        public string Az { get => _az; set => Set(ref _az, value ?? "", "Az"); }
        public string Lp { get => _lp; set => Set(ref _lp, value ?? "", "Lp"); }
        public DXCC QSODXCC { get; set; }
        public int RadioNumber { get => _radioNumber; set => _radioNumber = value; }
        public string RadioVFO { get => _radioVFO; set => _radioVFO = value; }

        /// <summary>
        /// The report a contact starts with: 59 on phone, 599 otherwise (follows Mode).
        /// </summary>
        public string defaultRST = "599";

        public bool IsMultiplier(int multNumber)
        {
            return (_multKey & (1 << (multNumber - 1))) != 0;
        }

        /// <summary>
        /// Sets a property by name without raising DataChangedEvent. A text value is converted to
        /// the property's type; one that does not convert leaves the property as it was.
        /// </summary>
        public void ChangeSilent(string property, object value)
        {
            var p = typeof(DXQSO).GetProperty(property);
            if (p == null || !p.CanWrite)
                return;
            _silent = true;
            try
            {
                if (value is string s && p.PropertyType != typeof(string))
                    value = TypeDescriptor.GetConverter(p.PropertyType).ConvertFromString(null, CultureInfo.GetCultureInfo("en-US"), s);
                p.SetValue(this, value, null);
            }
            catch
            {
            }
            finally
            {
                _silent = false;
            }
        }

        /// <summary>
        /// Clears the contact for a new entry on the same radio, band, mode and period; the report
        /// fields stay.
        /// </summary>
        public void Initialize()
        {
            _silent = true;
            IDQSO = 0;
            QSOGuid = Guid.NewGuid();
            QSOTime = DateTime.UtcNow;
            Callsign = RecInfo = RecInfo2 = RecInfo3 = "";
            Mult1 = Mult2 = Mult3 = Mult = Az = Lp = "";
            Points = MultKey = QRB = 0;
            XQSO = DoubleQSO = InvalidQSO = BCRuleBroken = false;
            QSODXCC = null;
            OriginIDQSO = 0;
            RecFileIndex = -1;
            RecFilePosition = -1L;
            _silent = false;
        }

        public DALSQLQSO ConvertToDALSQL()
        {
            return new DALSQLQSO
            {
                IDQSO = IDQSO, Band = Band, Period = Period, Frequency = (double)Frequency_kHz, Mode = Mode,
                QSOTime = QSOTime, Callsign = Callsign, Sent = Sent, Nr = Nr, Rcvd = Rcvd,
                RecInfo = RecInfo, RecInfo2 = RecInfo2, RecInfo3 = RecInfo3, Stn = Stn,
                OriginStnID = OriginStnID, OriginIDQSO = OriginIDQSO, Timestamp = Timestamp, XQSO = XQSO,
                QSOGuid = QSOGuid, Operator = Operator, RecFileIndex = RecFileIndex, RecFilePosition = RecFilePosition,
                Points = Points, Mult1 = Mult1, Mult2 = Mult2, Mult3 = Mult3,
                DXCC = QSODXCC?.MainPrefix ?? "", CQZone = QSODXCC?.CQZone ?? "", ITUZone = QSODXCC?.ITUZone ?? "",
                InvalidQSO = InvalidQSO, DoubleQSO = DoubleQSO, MultKey = MultKey
            };
        }

        public void CreateFromDAL(DALSQLQSO q)
        {
            _silent = true;
            IDQSO = q.IDQSO; Band = q.Band; Period = q.Period; Frequency_kHz = (decimal)q.Frequency; Mode = q.Mode;
            QSOTime = DateTime.SpecifyKind(q.QSOTime, DateTimeKind.Utc); Callsign = q.Callsign; Sent = q.Sent; Nr = q.Nr;
            Rcvd = q.Rcvd; RecInfo = q.RecInfo; RecInfo2 = q.RecInfo2; RecInfo3 = q.RecInfo3; Stn = q.Stn;
            OriginStnID = q.OriginStnID; OriginIDQSO = q.OriginIDQSO; Timestamp = q.Timestamp; XQSO = q.XQSO;
            QSOGuid = q.QSOGuid; Operator = q.Operator; RecFileIndex = q.RecFileIndex; RecFilePosition = q.RecFilePosition;
            _silent = false;
        }

        public DALQSO ConvertToDAL()
        {
            CultureInfo en = CultureInfo.GetCultureInfo("en-US");
            return new DALQSO
            {
                IDQSO = IDQSO.ToString(), Band = Band, Period = Period.ToString(), Frequency = Frequency_kHz.ToString(en),
                Mode = Mode, QSOTime = QSOTime, Callsign = Callsign, Sent = Sent, Nr = Nr.ToString(), Rcvd = Rcvd,
                RecInfo = RecInfo, RecInfo2 = RecInfo2, RecInfo3 = RecInfo3, Stn = Stn, OriginStnID = OriginStnID,
                OriginIDQSO = OriginIDQSO.ToString(), Timestamp = Timestamp, QSOGuid = QSOGuid, Operator = Operator,
                XQSO = XQSO ? "1" : "0"
            };
        }

        public void CreateFromDAL(DALQSO q)
        {
            CultureInfo en = CultureInfo.GetCultureInfo("en-US");
            _silent = true;
            int.TryParse(q.IDQSO, out int id); IDQSO = id;
            Band = q.Band;
            int.TryParse(q.Period, out int period); Period = period;
            decimal.TryParse(q.Frequency, NumberStyles.Any, en, out decimal freq); Frequency_kHz = freq;
            Mode = q.Mode; QSOTime = DateTime.SpecifyKind(q.QSOTime, DateTimeKind.Utc); Callsign = q.Callsign; Sent = q.Sent;
            int.TryParse(q.Nr, out int nr); Nr = nr;
            Rcvd = q.Rcvd; RecInfo = q.RecInfo; RecInfo2 = q.RecInfo2; RecInfo3 = q.RecInfo3; Stn = q.Stn;
            OriginStnID = q.OriginStnID;
            int.TryParse(q.OriginIDQSO, out int oid); OriginIDQSO = oid;
            Timestamp = DateTime.SpecifyKind(q.Timestamp, DateTimeKind.Utc); QSOGuid = q.QSOGuid; Operator = q.Operator;
            XQSO = q.XQSO == "1";
            _silent = false;
        }

        /// <summary>
        /// The network packet of this contact, size bytes long.
        /// </summary>
        public byte[] ToByteArray(int size)
        {
            DALQSO dq = ConvertToDAL();
            dq.CreateStruct();
            return dq.StructToNetByteArray(size, dq._structQSO);
        }

        public void GetHeaderFromStructure(byte[] buffer)
        {
            DALQSO dq = new DALQSO();
            dq.GetHeaderFromStructure(buffer);
            CreateFromDAL(dq);
        }
    }
}
