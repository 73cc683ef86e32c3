/*
 * QTC record with a typed ID, frequency and time, built empty or from a DALQTC that carries its ID
 * and frequency as strings.
 */
using System;
using System.Globalization;

namespace DXLogDAL
{
	public class DALSQLQTC
	{
		public int IDQTC;

		public double Frequency;

		public string Band;

		public string Mode;

		public DateTime DataTime;

		public string Callsign;

		public string Group;

		public string Number;

		public string QTCTime;

		public string QTCCall;

		public string QTCSerial;

		public string QTCBand;

		public string OriginSTNID;

		public int OriginIDQTC;

		public bool IsSentQTC;

		public DALSQLQTC()
		{
		}

		/// <summary>
		/// Unlike DALSQLQSO, OriginIDQTC uses int.Parse, so an empty or non-numeric value throws.
		/// DataTime is copied without marking its kind as UTC.
		/// </summary>
		public DALSQLQTC(DALQTC qtc)
		{
			IDQTC = int.Parse(qtc.IDQTC);
			Frequency = double.Parse(qtc.Frequency, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"));
			Band = qtc.Band;
			Mode = qtc.Mode;
			DataTime = qtc.Time;
			Callsign = qtc.Callsign;
			Group = qtc.Group;
			Number = qtc.Number;
			QTCTime = qtc.QTCTime;
			QTCCall = qtc.QTCCall;
			QTCSerial = qtc.QTCSerial;
			QTCBand = qtc.QTCBand;
			OriginSTNID = qtc.OriginSTNID;
			OriginIDQTC = int.Parse(qtc.OriginIDQTC);
			IsSentQTC = qtc.IsSentQTC;
		}

		private string GetUnixTime(DateTime inTime)
		{
			return ((long)(inTime - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
		}

		/// <summary>
		/// Treats the argument as seconds after 1970-01-01 and returns a time of unspecified kind;
		/// 86400 gives 1970-01-02 00:00.
		/// </summary>
		private DateTime GetDTFromUnixTime(double unixTime)
		{
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			return dateTime.AddSeconds(unixTime);
		}
	}
}
