using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DXLogCalculators;
using DXLogDAL;
using Flee.PublicTypes;

namespace DXLog.net
{
	/// <summary>
	/// Country and band lookups, prefill and check-partial data, the multiplier slots of a count
	/// rule and the QTC store edits.
	/// </summary>
	public partial class ContestDefinition
	{
		/// <summary>
		/// Name, edges and nominal frequency (kHz), ADIF band and Cabrillo frequency of each band
		/// a definition may list.
		/// </summary>
		private static readonly (string Band, decimal Low, decimal High, decimal Nominal, string ADIF, string Cabrillo)[] _bandTable =
		{
			("2190", 135.7M, 137.8M, 136M, "2190m", null), ("630", 472M, 479M, 475M, "630m", null),
			("560", 501M, 504M, 501M, "560m", null), ("160", 1800M, 2000M, 1800M, "160m", null),
			("80", 3500M, 4000M, 3500M, "80m", null), ("60", 5060M, 5450M, 5351.5M, "60m", null),
			("40", 7000M, 7300M, 7000M, "40m", null), ("30", 10100M, 10150M, 10100M, "30m", null),
			("20", 14000M, 14350M, 14000M, "20m", null), ("17", 18068M, 18168M, 18068M, "17m", null),
			("15", 21000M, 21450M, 21000M, "15m", null), ("12", 24890M, 24990M, 24890M, "12m", null),
			("10", 28000M, 29700M, 28000M, "10m", null), ("50", 50000M, 54000M, 50000M, "6m", "50"),
			("70", 70000M, 71000M, 70000M, "4m", "70"), ("144", 144000M, 148000M, 144000M, "2m", "144"),
			("222", 222000M, 225000M, 222000M, "1.25m", "222"), ("432", 420000M, 450000M, 432000M, "70cm", "432"),
			("902", 902000M, 928000M, 902000M, "33cm", "902"), ("1296", 1240000M, 1300000M, 1296000M, "23cm", "1.2G"),
			("2300", 2300000M, 2450000M, 2300000M, "13cm", "2.3G"), ("3400", 3300000M, 3500000M, 3400000M, "9cm", "3.4G"),
			("5650", 5650000M, 5925000M, 5650000M, "6cm", "5.7G"), ("10G", 10000000M, 10500000M, 10000000M, "3cm", "10G"),
			("24G", 24000000M, 24250000M, 24000000M, "1.25cm", "24G")
		};

		/// <summary>
		/// The calls of the open log, for the check-partial search limited to the log (ContestData
		/// sets it).
		/// </summary>
		public Func<IEnumerable<string>> LogCallsigns = null;

		public DXCC FindDXCC(string callsign)
		{
			return _dxccSearcher?.findDXCC(callsign);
		}

		/// <summary>
		/// Our own country: the header's DXCC prefix when it names one, else the one of its
		/// callsign.
		/// </summary>
		public void SetMyDXCC(DALHeader header)
		{
			if (_dalHeader == null)
				_dalHeader = header;
			if (_dxccSearcher == null || header == null)
				return;
			DXCC dxcc = string.IsNullOrEmpty(header.DXCCPrefix) ? null : _dxccSearcher.GetDXCC(header.DXCCPrefix);
			MyDXCC = dxcc ?? _dxccSearcher.findDXCC(header.Callsign ?? string.Empty);
		}

		/// <summary>
		/// The band of a frequency in kHz, "??" outside every band (edges belong to the band).
		/// </summary>
		public string GetBandFromFreq(decimal freq)
		{
			foreach (var b in _bandTable)
				if (freq >= b.Low && freq <= b.High)
					return b.Band;
			return "??";
		}

		/// <summary>
		/// The nominal frequency (kHz) of a band, 0 for an unknown band.
		/// </summary>
		public decimal GetFreqFromBand(string band)
		{
			foreach (var b in _bandTable)
				if (b.Band == band)
					return b.Nominal;
			return 0;
		}

		public string GetADIFBandFromFreq(decimal freq)
		{
			string band = GetBandFromFreq(freq);
			foreach (var b in _bandTable)
				if (b.Band == band)
					return b.ADIF;
			return string.Empty;
		}

		public string GetBandFromADIFBand(string adifBand)
		{
			foreach (var b in _bandTable)
				if (string.Equals(b.ADIF, adifBand.Trim(), StringComparison.OrdinalIgnoreCase))
					return b.Band;
			return string.Empty;
		}

		/// <summary>
		/// Below 50 MHz the whole kHz, above the Cabrillo band designator (50, 144, 1.2G ...).
		/// </summary>
		public string GetCabrilloFreqFromFreq(decimal freq)
		{
			string band = GetBandFromFreq(freq);
			foreach (var b in _bandTable)
				if (b.Band == band && b.Cabrillo != null)
					return b.Cabrillo;
			return ((int)freq).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The prefill value of a call for an exchange field (RCVD, RECINFO, RECINFO2, RECINFO3),
		/// from the first prefill file that has a column for it and the call.
		/// </summary>
		public string GetInfoFromDBFile(string callsign, string field)
		{
			for (int i = 0; i < dbFile.Length; i++)
			{
				if (dbFile[i] == null)
					continue;
				DBFileDef def = cdata.dbFileDef[i];
				int col = field switch
				{
					"RCVD" => def.DBColRcvd,
					"RECINFO" => def.DBColRecInfo1,
					"RECINFO2" => def.DBColRecInfo2,
					"RECINFO3" => def.DBColRecInfo3,
					_ => 0
				};
				string value = dbFile[i].GetValue(callsign, col);
				if (value != string.Empty)
					return value;
			}
			return string.Empty;
		}

		/// <summary>
		/// For each call, its prefill values (columns 1..3 joined with ';') from every prefill
		/// file that has it.
		/// </summary>
		public List<KeyValuePair<string, string>> GetInfoListFromDBFile(List<string> calls)
		{
			var result = new List<KeyValuePair<string, string>>();
			foreach (string call in calls)
				foreach (DBFile f in dbFile.Where(f => f != null))
				{
					string info = string.Join(";", new[] { 1, 2, 3 }.Select(c => f.GetValue(call, c)).Where(v => v != string.Empty));
					if (info != string.Empty)
						result.Add(new KeyValuePair<string, string>(call, info));
				}
			return result;
		}

		/// <summary>
		/// Adds calls (of a prefill file) that the check-partial list does not hold yet.
		/// </summary>
		public void ConcatenateSCP(List<string> calls)
		{
			lock (_masterSCP)
			{
				var known = new HashSet<string>(_masterSCP.CallList);
				foreach (string call in calls.Select(c => c.ToUpper()))
					if (known.Add(call))
						_masterSCP.CallList.Add(call);
			}
		}

		/// <summary>
		/// The name of the first shown received field of a locator type (GRID, GRID4, GRID6)
		/// whose value is no locator of that type, or is empty while the field is mandatory; null
		/// when the contact's locators can be logged.
		/// </summary>
		public string InvalidLocatorField(DXQSO qso)
		{
			var fields = new[]
			{
				(true, ConditionalExchangeType(qso, cdata), cdata.field_rcvd_mandatory, cdata.field_rcvd_name, qso.Rcvd4),
				(cdata.field_recinfo_visible_flag > 0, cdata.field_recinfo_type, cdata.field_recinfo_mandatory, cdata.field_recinfo_name, qso.RecInfo),
				(cdata.field_recinfo2_visible_flag > 0, cdata.field_recinfo2_type, cdata.field_recinfo2_mandatory, cdata.field_recinfo2_name, qso.RecInfo2),
				(cdata.field_recinfo3_visible_flag > 0, cdata.field_recinfo3_type, cdata.field_recinfo3_mandatory, cdata.field_recinfo3_name, qso.RecInfo3),
			};
			foreach (var (shown, type, mandatory, name, value) in fields)
				if (shown && type.StartsWith("GRID") && (mandatory || value.Trim() != string.Empty) && !ADIFvalid(value.Trim(), type))
					return name;
			return null;
		}

		/// <summary>
		/// The calls of the check-partial list.
		/// </summary>
		public List<string> MasterSCPCalls()
		{
			if (_masterSCP == null)
				return new List<string>();
			lock (_masterSCP)
				return _masterSCP.CallList.ToList();
		}

		/// <summary>
		/// The N+1 calls: those of the check-partial list (or only of the log) that differ from
		/// callsign by one changed, added or missing character.
		/// </summary>
		public List<string> SearchSCPForN1Call(string callsign, bool inLogOnly)
		{
			string call = callsign.ToUpper().Trim();
			IEnumerable<string> source = inLogOnly ? (LogCallsigns?.Invoke() ?? Enumerable.Empty<string>()) : (_masterSCP?.CallList ?? new List<string>());
			List<string> result;
			lock (_masterSCP ?? new object())
				result = source.Where(c => c != call && IsN1(call, c)).Distinct().OrderBy(c => c).ToList();
			return result;
		}

		/// <summary>
		/// The check-partial calls: those of the check-partial list and of the log that contain
		/// the typed part; none for an empty part.
		/// </summary>
		public List<string> SearchSCPForPartial(string part)
		{
			string p = part.ToUpper().Trim();
			if (p == string.Empty)
				return new List<string>();
			IEnumerable<string> log = LogCallsigns?.Invoke() ?? Enumerable.Empty<string>();
			return MasterSCPCalls().Concat(log).Where(c => c.Contains(p)).Distinct().OrderBy(c => c).ToList();
		}

		private static bool IsN1(string a, string b)
		{
			if (Math.Abs(a.Length - b.Length) > 1 || a.Length == 0)
				return false;
			int i = 0;
			while (i < a.Length && i < b.Length && a[i] == b[i])
				i++;
			if (a.Length == b.Length)
				return a.Substring(i + 1) == b.Substring(i + 1);
			return a.Length > b.Length ? a.Substring(i + 1) == b.Substring(i) : a.Substring(i) == b.Substring(i + 1);
		}

		/// <summary>
		/// The period, band and mode slot a contact takes for a count rule (ALL, PER_BAND,
		/// PER_MODE, PER_PERIOD and their combinations); an index the rule does not split by is 0,
		/// one that is not in the definition -1.
		/// </summary>
		public int[] GetNewMultKeyFilter(int period, string band, string mode, string countType)
		{
			string count = countType ?? string.Empty;
			int periodCount = cdata.periodNumber > 0 ? cdata.periodNumber : 1;
			int[] index = new int[3];
			index[0] = !count.Contains("PERIOD") ? 0 : (period >= 1 && period <= periodCount ? period - 1 : -1);
			index[1] = count.Contains("BAND") ? Array.IndexOf(cdata.Bands, band) : 0;
			index[2] = count.Contains("MODE") ? Array.IndexOf(cdata.Modes, mode) : 0;
			return index;
		}

		/// <summary>
		/// Gives the QTCs of one group and number of a station another callsign.
		/// </summary>
		public QTCData UpdateQTCCallsign(string oldCallsign, bool isSent, int group, int number, string newCallsign)
		{
			Dictionary<string, QTC> list = isSent ? QTCSentList : QTCRecvList;
			if (!list.ContainsKey(oldCallsign))
				return null;
			QTCData last = null;
			foreach (QTCData data in list[oldCallsign].QTCList.Where(q => q.Group == group && q.Number == number).ToList())
			{
				data.Callsign = newCallsign;
				list[oldCallsign].QTCList.Remove(data);
				if (!list.ContainsKey(newCallsign))
					list.Add(newCallsign, new QTC() { Callsign = newCallsign });
				list[newCallsign].QTCList.Add(data);
				last = data;
			}
			if (list[oldCallsign].QTCList.Count == 0)
				list.Remove(oldCallsign);
			return last;
		}

		/// <summary>
		/// Changes the given (non-null) fields of one QTC line of a station.
		/// </summary>
		public QTCData UpdateQTCData(string callsign, bool isSent, int idQTC, string qtcTime, string qtcCallsign, string qtcSerial)
		{
			Dictionary<string, QTC> list = isSent ? QTCSentList : QTCRecvList;
			QTCData data = list.ContainsKey(callsign) ? list[callsign].QTCList.Find(q => q.IDQTC == idQTC) : null;
			if (data == null)
				return null;
			if (qtcTime != null) data.QTCTime = qtcTime;
			if (qtcCallsign != null) data.QTCCallsign = qtcCallsign;
			if (qtcSerial != null) data.QTCSerial = qtcSerial;
			return data;
		}

		/// <summary>
		/// A received value copied from an earlier contact, through FIELD_RCVD_COPY_FX when set.
		/// </summary>
		public string GetRcvdCopyFormattedValue(string rcvd)
		{
			return cdata.field_rcvd_copy_fx == string.Empty ? rcvd : FormatExpression(rcvd, cdata.field_rcvd_copy_fx);
		}

		/// <summary>
		/// Functions of the definitions' FX expressions, imported into Flee as "Helpers".
		/// </summary>
		public static class HelperFunc
		{
			/// <summary>
			/// "FX(expression)" as a condition on the contact: $CALLSIGN, $FIELDVALUE (the received
			/// exchange), $RECINFO, $RECINFO2, $RECINFO3, $BAND and $MODE stand for its values. An
			/// expression that does not compile is false.
			/// </summary>
			public static bool EvaluateCustomFX(string fx, DXQSO qso, ContestDefinition cdef)
			{
				try
				{
					return Compile<bool>(fx, qso).Evaluate();
				}
				catch
				{
					return false;
				}
			}

			public static string EvaluateCustomFXString(string fx, DXQSO qso, ContestDefinition cdef)
			{
				try
				{
					return Compile<string>(fx, qso).Evaluate();
				}
				catch
				{
					return string.Empty;
				}
			}

			private static IGenericExpression<T> Compile<T>(string fx, DXQSO qso)
			{
				string expr = Regex.Replace(fx.Trim(), @"^FX\((.*)\)$", "$1");
				ExpressionContext context = new ExpressionContext();
				context.Options.ParseCulture = CultureInfo.GetCultureInfo("en-US");
				context.Imports.AddType(typeof(HelperFunc), "Helpers");
				context.Variables["callValue"] = qso.Callsign;
				context.Variables["fieldValue"] = qso.Rcvd4.Trim();
				context.Variables["recinfoValue"] = qso.RecInfo;
				context.Variables["recinfo2Value"] = qso.RecInfo2;
				context.Variables["recinfo3Value"] = qso.RecInfo3;
				context.Variables["bandValue"] = qso.Band;
				context.Variables["modeValue"] = qso.Mode;
				return context.CompileGeneric<T>(expr.Replace("$CALLSIGN", "callValue").Replace("$FIELDVALUE", "fieldValue")
					.Replace("$RECINFO3", "recinfo3Value").Replace("$RECINFO2", "recinfo2Value").Replace("$RECINFO", "recinfoValue")
					.Replace("$BAND", "bandValue").Replace("$MODE", "modeValue"));
			}

			/// <summary>
			/// The home callsign of a call worked from elsewhere: the longest of its '/' parts
			/// ("DL/W1AW/P" gives "W1AW"); keepPrefix keeps a leading location ("DL/W1AW").
			/// </summary>
			public static string GetPureCall(string callsign, bool keepPrefix)
			{
				string[] parts = callsign.Trim().ToUpper().Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0)
					return string.Empty;
				string call = parts.OrderByDescending(p => p.Length).First();
				int i = Array.IndexOf(parts, call);
				return keepPrefix && i > 0 ? parts[i - 1] + "/" + call : call;
			}

			/// <summary>
			/// Polar contest points from the coordinates exchanged as "66N40E": one point plus one
			/// for each degree of latitude between the stations, and 10 more when the other
			/// station is beyond the polar circle (66 degrees). -1 when a coordinate does not read.
			/// </summary>
			public static int GetRAEMPoints(string callsign, string myExchange, string recinfo)
			{
				int myLat = RAEMLatitude(myExchange), lat = RAEMLatitude(recinfo);
				if (myLat == int.MinValue || lat == int.MinValue)
					return -1;
				return 1 + Math.Abs(myLat - lat) + (Math.Abs(lat) >= 66 ? 10 : 0);
			}

			private static int RAEMLatitude(string coordinates)
			{
				Match m = Regex.Match(coordinates ?? string.Empty, @"(\d{1,2})([NS])\d{1,3}[EW]");
				if (!m.Success)
					return int.MinValue;
				return int.Parse(m.Groups[1].Value) * (m.Groups[2].Value == "S" ? -1 : 1);
			}
		}
	}
}
