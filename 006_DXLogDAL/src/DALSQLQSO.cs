/*
 * Flat QSO record with typed fields. It is built empty or from a DALQSO whose numeric fields
 * arrive as strings, and it has helpers that convert between DateTime and Unix seconds.
 */
using System;
using System.Globalization;

namespace DXLogDAL
{
	public class DALSQLQSO
	{
		public int IDQSO;

		public string Band = "";

		public int Period;

		public double Frequency;

		public string Mode = "";

		public DateTime QSOTime;

		public string Callsign = "";

		public string Sent = "";

		public int Nr;

		public string Rcvd = "";

		public string RecInfo = "";

		public string RecInfo2 = "";

		public string RecInfo3 = "";

		public string Stn = "";

		public string OriginStnID = "";

		public int OriginIDQSO;

		public DateTime Timestamp;

		public bool XQSO;

		public Guid QSOGuid;

		public int Points;

		public string Mult1;

		public string Mult2;

		public string Mult3;

		public string DXCC;

		public string CQZone;

		public string ITUZone;

		public bool InvalidQSO;

		public bool DoubleQSO;

		public int MultKey;

		public string Operator = "";

		public int RecFileIndex = -1;

		public long RecFilePosition = -1L;

		public DALSQLQSO()
		{
		}

		/// <summary>
		/// int.Parse throws on an empty or non-numeric ID, period or number, while OriginIDQSO
		/// falls back to 0. Frequency is parsed with en-US rules, so "14025.5" reads as 14025.5.
		/// Points, mults, zones and flags are not copied and keep their defaults.
		/// </summary>
		public DALSQLQSO(DALQSO qso)
		{
			IDQSO = int.Parse(qso.IDQSO);
			Band = qso.Band;
			Period = int.Parse(qso.Period);
			Frequency = double.Parse(qso.Frequency, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"));
			Mode = qso.Mode;
			QSOTime = DateTime.SpecifyKind(qso.QSOTime, DateTimeKind.Utc);
			Callsign = qso.Callsign;
			Sent = qso.Sent;
			Nr = int.Parse(qso.Nr);
			Rcvd = qso.Rcvd;
			RecInfo = qso.RecInfo;
			RecInfo2 = qso.RecInfo2;
			RecInfo3 = qso.RecInfo3;
			Stn = qso.Stn;
			OriginStnID = qso.OriginStnID;
			int.TryParse(qso.OriginIDQSO, out OriginIDQSO);
			Timestamp = DateTime.SpecifyKind(qso.Timestamp, DateTimeKind.Utc);
			QSOGuid = qso.QSOGuid;
			Operator = qso.Operator;
		}

		/// <summary>
		/// Gives whole seconds since 1970-01-01, truncated, ignoring the DateTime kind; for
		/// example, 00:01:30.9 on that day gives "90".
		/// </summary>
		public string GetUnixTime(DateTime inTime)
		{
			return ((long)(inTime - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
		}

		public DateTime GetDTFromUnixTime(double unixTime)
		{
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			return dateTime.AddSeconds(unixTime);
		}
	}
}
