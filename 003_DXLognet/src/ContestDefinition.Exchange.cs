/*
 * Fills in and normalizes the received exchange fields of a QSO for the contest definition held in
 * cdata. Guesses come from three sources: regex rules applied to a free-text comment, regex rules
 * applied to the callsign, and, in ExchangeGuess, a prior-QSO database lookup followed by
 * RGXGuessDB rules and DXCC zone or continent data. Rcvd is treated as a four-character report
 * prefix followed by the exchange, so guessed text is appended after that prefix and reformatting
 * only touches the tail. GetExchfromComments tests candidate Rcvd values against the contest's
 * points rules, and ReformatQSOValues pads numeric values or runs a Flee expression per field.
 */
using DXLogCalculators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Flee.PublicTypes;

namespace DXLog.net
{
	public partial class ContestDefinition
	{
		/// <summary>
		/// Each rule is a string array: [0] the target field, [1] the pattern to find in the
		/// comment, [2] a pattern whose matches are deleted from the found text, and an optional
		/// [3] pattern that vetoes the rule when it also matches the comment. Every rule is tried
		/// with no break, so a later matching rule for the same field overwrites an earlier one; an
		/// unknown target name is ignored.
		/// </summary>
		public void ExchangeGuessFromComment(string comment, ref string Rcvd, ref string Recinfo, ref string Recinfo2, ref string Recinfo3)
		{
			foreach (string[] rgxcomment in cdata.dxc_comment_extract)
			{
				Match m = Regex.Match(comment, rgxcomment[1]);
				bool excluded = (rgxcomment.Length > 3) && Regex.Match(comment, rgxcomment[3]).Success;
				if (!excluded && m.Success)
				{
					string info = m.Value;
					info = Regex.Replace(info, @rgxcomment[2], "");
					switch (rgxcomment[0])
					{
						case "RCVD":
							// For example Rcvd "599 05" with info "14" is cut to "599 " and
							// becomes "599 14"; a Rcvd of four characters or fewer is kept whole.
							Rcvd = ((Rcvd.Length > 4) ? Rcvd.Substring(0, 4) : Rcvd.Substring(0, Rcvd.Length)) + info;
							break;
						case "RECINFO":
							Recinfo = info;
							break;
						case "RECINFO2":
							Recinfo2 = info;
							break;
						case "RECINFO3":
							Recinfo3 = info;
							break;
					}
				}
			}
		}
		/// <summary>
		/// Fills only fields that are still empty: Rcvd when it holds no more than the
		/// four-character prefix, and each RecInfo field when it is visible, not of type NR and
		/// blank. For each field the order is the value GetInfoFromDBFile returns for this
		/// callsign, then the first RGXGuessDB rule for that field returning non-empty text, then a
		/// value chosen by field type.
		/// </summary>
		public void ExchangeGuess(DXQSO qso, DXCC dxcc, ref string Rcvd, ref string Recinfo, ref string Recinfo2, ref string Recinfo3)
		{
			// The Rcvd type is resolved from the QSO and the contest data; an NR result disables
			// the Rcvd guess.
			string RcvdType = ConditionalExchangeType(qso, cdata);

			if (RcvdType != "NR" && !(Rcvd.Length > 4))
			{
				string prevQSOResult = GetInfoFromDBFile(qso.Callsign, "RCVD");

				// Without braces the foreach is the body of this if, so the guess rules are
				// scanned only when the database lookup returned nothing.
				if (prevQSOResult == "")         
				foreach (RGXGuessDB rgxguess in cdata.rgxGuessDB)
				{
					string result;	
					if (rgxguess.OutputField == "RCVD")
					{    
						result = rgxguess.Find(qso.Callsign, dxcc);
						
						if (result != "")
						{
							prevQSOResult = result;
							break;
						}							
					}
				}

				// CQZONE, ITUZONE and CONT take the DXCC zone or continent, empty when dxcc is
				// null; any other type appends field_rcvd_default_value.
				if (prevQSOResult == "")
					Rcvd = Rcvd + ((RcvdType != "CQZONE") ? ((RcvdType != "ITUZONE") ? ((RcvdType != "CONT") ? cdata.field_rcvd_default_value : (dxcc?.Continent ?? "")) : (dxcc?.ITUZone ?? "")) : (dxcc?.CQZone ?? ""));
				else
					Rcvd = Rcvd + prevQSOResult;
			}

			// Unlike Rcvd, a RecInfo field whose type is not a zone or continent falls back to an
			// empty string rather than a configured default.
			if (cdata.field_recinfo_visible_flag > 0 && cdata.field_recinfo_type != "NR" && Recinfo == "")
			{
				string prevQSOResult = GetInfoFromDBFile(qso.Callsign, "RECINFO");

				if (prevQSOResult == "")
				foreach (RGXGuessDB rgxguess in cdata.rgxGuessDB)
				{
					if (rgxguess.OutputField == "RECINFO")
					{
						string result = rgxguess.Find(qso.Callsign, dxcc);

						if (result != "")
						{
							prevQSOResult = result;
							break;
						}
					}
				}

				if (prevQSOResult == "")
				{
					string cdataFieldRecinfoType = cdata.field_recinfo_type;
					
					string text = ((cdataFieldRecinfoType == "CQZONE") 
						? (dxcc?.CQZone ?? "") 
						: ((cdataFieldRecinfoType == "ITUZONE") 
							? (dxcc?.ITUZone ?? "") 
							: (((cdataFieldRecinfoType == "CONT") ? (dxcc?.Continent ?? "") : "")
						 	) 
						  ) 
					  );
					
					Recinfo = text;
				
				}
				else
					Recinfo = prevQSOResult;

			}
			// Same three-step guess as RECINFO, keyed on RECINFO2 and its own visibility flag and
			// type.
			if (cdata.field_recinfo2_visible_flag > 0 && cdata.field_recinfo2_type != "NR" && Recinfo2 == "")
			{
				string prevQSOResult = GetInfoFromDBFile(qso.Callsign, "RECINFO2");

				if (prevQSOResult == "")
				foreach (RGXGuessDB rgxguess in cdata.rgxGuessDB)
				{
					if (rgxguess.OutputField == "RECINFO2")
					{	
						string result = rgxguess.Find(qso.Callsign, dxcc);

						if (result != "")
						{
							prevQSOResult = result;
							break;
						}
					}
				}

				if (prevQSOResult == "")
				{
					string cdataFieldRecinfo2Type = cdata.field_recinfo2_type;
					
					string text2 = ((cdataFieldRecinfo2Type == "CQZONE") 
						? (dxcc?.CQZone ?? "") 
						: ((cdataFieldRecinfo2Type == "ITUZONE") 
							? (dxcc?.ITUZone ?? "") 
							: (((cdataFieldRecinfo2Type == "CONT") ? (dxcc?.Continent ?? "") : "")
						 	) 
						  ) 
					  );
					
					Recinfo2 = text2;

				}
				else
					Recinfo2 = prevQSOResult;
			}
			// Same three-step guess again, keyed on RECINFO3.
			if (cdata.field_recinfo3_visible_flag > 0 && cdata.field_recinfo3_type != "NR" && Recinfo3 == "")
			{
				string prevQSOResult = GetInfoFromDBFile(qso.Callsign, "RECINFO3");

				if (prevQSOResult == "")
				foreach (RGXGuessDB rgxguess in cdata.rgxGuessDB)
				{
					if (rgxguess.OutputField == "RECINFO3")
					{
						string result = rgxguess.Find(qso.Callsign, dxcc);

						if (result != "")
						{
							prevQSOResult = result;
							break;
						}
					}
				}

				if (prevQSOResult == "")
				{
					string cdataFieldRecinfo3Type = cdata.field_recinfo3_type;
					
					string text3 = ((cdataFieldRecinfo3Type == "CQZONE") 
						? (dxcc?.CQZone ?? "") 
						: ((cdataFieldRecinfo3Type == "ITUZONE") 
							? (dxcc?.ITUZone ?? "") 
							: (((cdataFieldRecinfo3Type == "CONT") ? (dxcc?.Continent ?? "") : "")
						 	) 
						  ) 
					  );
					
					Recinfo3 = text3;
				}
				else
					Recinfo3 = prevQSOResult;


			}
		}
		/// <summary>
		/// Unlike ExchangeGuess, this overwrites fields that already hold a value, but only when a
		/// callsign_extract rule for that field matches; for each field the first matching rule
		/// wins. Rules are laid out as [0] field, [1] pattern matched against the callsign, [2]
		/// pattern removed from the match.
		/// </summary>
		public void ExchangeCallsignGuess(DXQSO qso, ref string Rcvd, ref string Recinfo, ref string Recinfo2, ref string Recinfo3)
		{
			// En este caso, si falla la extracción de algún campo, por el motivo que fuere, simplemente se permanece en blanco y...
			// ... se espera que sea el operador el que lo rellene manualmente

			if (cdata.callsign_extract.Count > 0)
			{
				string RcvdType = ConditionalExchangeType(qso, cdata);

				// An NR type skips only the Rcvd rules; the RecInfo loops below still run.
				if (RcvdType != "NR")
				foreach (string[] rgxharvest in cdata.callsign_extract)
				{					
					if (rgxharvest[0] == "RCVD")
					{
						Match m = Regex.Match(qso.Callsign, rgxharvest[1]);
						if (m.Success)
						{
							// Only the 4-character report prefix is kept; a shorter Rcvd is kept
							// whole.
							Rcvd = ((Rcvd.Length > 4) ? Rcvd.Substring(0, 4) : Rcvd.Substring(0, Rcvd.Length)) + Regex.Replace(m.Value, rgxharvest[2], "");
							break;
						}
					}
				}

				if (cdata.field_recinfo_visible_flag > 0 && cdata.field_recinfo_type != "NR")
				foreach (string[] rgxharvest in cdata.callsign_extract)
				{
					if (rgxharvest[0] == "RECINFO")
					{
						Match m = Regex.Match(qso.Callsign, rgxharvest[1]);
						if (m.Success)
						{
							Recinfo = Regex.Replace(m.Value, rgxharvest[2], "");
							break;
						}
					}
				}
				if (cdata.field_recinfo2_visible_flag > 0 && cdata.field_recinfo2_type != "NR")
				foreach (string[] rgxharvest in cdata.callsign_extract)
				{
					if (rgxharvest[0] == "RECINFO2")
					{
						Match m = Regex.Match(qso.Callsign, rgxharvest[1]);
						if (m.Success)
						{
							Recinfo2 = Regex.Replace(m.Value, rgxharvest[2], "");
							break;
						}
					}
				}
				if (cdata.field_recinfo3_visible_flag > 0 && cdata.field_recinfo3_type != "NR")
				foreach (string[] rgxharvest in cdata.callsign_extract)
				{
					if (rgxharvest[0] == "RECINFO3")
					{
						Match m = Regex.Match(qso.Callsign, rgxharvest[1]);
						if (m.Success)
						{
							Recinfo3 = Regex.Replace(m.Value, rgxharvest[2], "");
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries to make an unscorable QSO scorable by extending Rcvd with text from the callsign
		/// suffix or from the comment. Returns true only when a candidate gave points other than
		/// -1, and in that case leaves the QSO holding that candidate; otherwise the changed fields
		/// are restored and false is returned.
		/// </summary>
		public bool GetExchfromComments(DXQSO qso, string comment)
		{
			if (_dalHeader.Callsign == qso.Callsign)
			{ 
				// No se puede añadir punto a un QSO de self!
				return false; 
			}
			if (cdata.points_type != "CALC") 
			{ 
				return false; 
			}
			int tmp;
			// Only the first rule whose CalcPoints returns true is consulted; if it already yields
			// points, there is nothing to recover and the method stops. A -1 result, or no rule
			// matching at all, lets the search continue.
			foreach (ContestPointsRgx rgx4 in PointsQSORgx)
			{
				if (rgx4.CalcPoints(qso, this, out tmp))
				{
					if (tmp != -1)
					{
						return false;
					}
					break;
				}
			}
			if (qso.Callsign.Contains('/'))
			{
				string tempCallsign = qso.Callsign;
				string tempRcvd     = qso.Rcvd;

				// A call such as CALL/5 is tried as CALL with "5" appended to Rcvd; with more than
				// one slash only the second part is used.
				string[] split = tempCallsign.Split('/');
				qso.Callsign = split[0];
				qso.ChangeSilent("Rcvd", tempRcvd + split[1]);
				foreach (ContestPointsRgx rgx5 in PointsQSORgx)
				{
					if (rgx5.CalcPoints(qso, this, out tmp))
					{
						if (tmp != -1)
						{
							return true;
						}
						break;
					}
				}
				// Restored before the comment words are tried, so they are appended to the
				// unchanged Rcvd.
				qso.ChangeSilent("Callsign", tempCallsign);
				qso.ChangeSilent("Rcvd", tempRcvd);
			}

			if (comment.Length > 0)
			{
				string prevRcvd = qso.Rcvd;
				// Words are split on spaces and slashes, so a comment "zone 14" tries Rcvd+"ZONE"
				// and then Rcvd+"14", each built on the original Rcvd rather than cumulatively.
				string[] words = comment.Split(new char[] { ' ', '/' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string word in words)
				{
					qso.ChangeSilent("Rcvd", prevRcvd + word.ToUpperInvariant());
					foreach (ContestPointsRgx rgx2 in PointsQSORgx)
					{
						if (rgx2.CalcPoints(qso, this, out tmp))
						{
							if (tmp != -1)
							{
								return true;
							}
							break;
						}
					}
				}
				qso.ChangeSilent("Rcvd", prevRcvd);
			}
			return false;
		}

		/// <summary>
		/// Two-level lookup in PointsTableList that returns -1 when either key is missing, so
		/// callers cannot tell a missing entry from a stored -1.
		/// </summary>
		public int GetPointsFromTable(string sourceKey, string destKey)
		{
			if (!PointsTableList.ContainsKey(sourceKey)) return -1;
			Dictionary<string, int> sourceValues = PointsTableList[sourceKey];
			if (!sourceValues.ContainsKey(destKey)) return -1;
			return sourceValues[destKey];
		}

		/// <summary>
		/// Takes the QSO currently held by the control and normalizes it in place; a control with
		/// no QSO is left alone.
		/// </summary>
		public void ReformatFields(UCQSO _uctrl)
		{
			DXQSO _qso = _uctrl.ActualQSO;
			if (_qso == null)
				return;

			ReformatQSOValues(ref _qso);
		}

		/// <summary>
		/// Normalizes the Rcvd tail after its four-character prefix, then RecInfo, RecInfo2 and
		/// RecInfo3. A non-empty format expression for a field takes precedence; otherwise Rcvd and
		/// RecInfo numbers are zero-padded by type, while RecInfo2 and RecInfo3 are left as they
		/// are. Empty field values are never changed.
		/// </summary>
		public void ReformatQSOValues(ref DXQSO _qso)
		{
			if (_qso == null)
				return;

			// A Rcvd of exactly four characters gives an empty tail, which skips both branches
			// below.
			if (_qso.Rcvd.Length >= 4)
			{	
				string fieldValue = _qso.Rcvd.Substring(4);

				if (cdata.field_rcvd_format_fx != string.Empty && fieldValue != string.Empty )
				{
					ExpressionContext context = new ExpressionContext();
					
					// Fixing the parse culture keeps numeric literals in the expression parsed the
					// same way whatever the machine locale is.
					context.Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
					context.Imports.AddType(typeof(HelperFunc), "Helpers");

					context.Variables["fieldValue"] = fieldValue;
					
					try
					{
						// The $FIELDVALUE token in the configured expression is rewritten to the
						// variable name registered above; an error of any kind in compiling or
						// evaluating it yields ERR instead of throwing.
						IGenericExpression<String> eDynamic = context.CompileGeneric<String>(cdata.field_rcvd_format_fx.Replace("$FIELDVALUE", "fieldValue"));
						var result = eDynamic.Evaluate();
						fieldValue = result;
					}
					catch
					{
						fieldValue = "ERR";
					}

					_qso.Rcvd = _qso.Rcvd.Substring(0, 4) + fieldValue;
					
				}
				else
				{
					string RcvdType = ConditionalExchangeType(_qso, cdata);

					// NR values pad to at least three digits: a tail of "7" becomes "007" while
					// "1234" stays "1234"; text that does not parse as an integer is left
					// unchanged.
					if (cdata.field_rcvd_format_fx == string.Empty && fieldValue != string.Empty && RcvdType == "NR")
					{
						try
						{
							int val;
							if (Int32.TryParse(fieldValue, out val))
							{
								_qso.Rcvd = _qso.Rcvd.Substring(0, 4) + val.ToString("000");
							}
						}
						catch
						{
						}
					}
					else if (cdata.field_rcvd_format_fx == string.Empty && fieldValue != string.Empty && (RcvdType == "CQZONE" || RcvdType == "ITUZONE"))
					{
						try
						{
							int val;
							if (Int32.TryParse(fieldValue, out val))
							{
								// Zone numbers pad to two digits, so "5" becomes "05".
								_qso.Rcvd = _qso.Rcvd.Substring(0, 4) + val.ToString("00");
							}
						}
						catch
						{
						}
					}
				}
			}

			if (cdata.field_recinfo_format_fx != string.Empty && _qso.RecInfo != string.Empty)
			{
				ExpressionContext context = new ExpressionContext();
					
				context.Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
				context.Imports.AddType(typeof(HelperFunc), "Helpers");

				// RecInfo values are trimmed before evaluation, unlike the Rcvd tail.
				context.Variables["fieldValue"] = _qso.RecInfo.Trim();
				
				try
				{
					IGenericExpression<String> eDynamic = context.CompileGeneric<String>(cdata.field_recinfo_format_fx.Replace("$FIELDVALUE", "fieldValue"));
					var result = eDynamic.Evaluate();
					_qso.RecInfo = result;
				}
				catch
				{
					_qso.RecInfo = "ERR";
				}
			}
			else if (cdata.field_recinfo_format_fx == "" && _qso.RecInfo != "" && cdata.field_recinfo_type == "NR")
			{
				try
				{
					int val;
					if (Int32.TryParse(_qso.RecInfo, out val))
					{
						// Same three-digit padding as the Rcvd tail, e.g. "42" becomes "042".
						_qso.RecInfo = val.ToString("000");
					}
				}
				catch
				{
				}
			}
			else if (cdata.field_recinfo_format_fx == "" && _qso.RecInfo != "" && (cdata.field_recinfo_type == "CQZONE" || cdata.field_recinfo_type == "ITUZONE"))
			{
				try
				{
					int val;
					if (Int32.TryParse(_qso.RecInfo, out val))
					{
						_qso.RecInfo = val.ToString("00");
					}
				}
				catch
				{
				}
			}

			// RecInfo2 and RecInfo3 only support format expressions; they have no numeric padding
			// fallback.
			if (cdata.field_recinfo2_format_fx != string.Empty && _qso.RecInfo2 != string.Empty)
			{
				ExpressionContext context = new ExpressionContext();
					
				context.Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
				context.Imports.AddType(typeof(HelperFunc), "Helpers");

				context.Variables["fieldValue"] = _qso.RecInfo2.Trim();
				
				try
				{
					IGenericExpression<String> eDynamic = context.CompileGeneric<String>(cdata.field_recinfo2_format_fx.Replace("$FIELDVALUE", "fieldValue"));
					var result = eDynamic.Evaluate();
					_qso.RecInfo2 = result;
				}
				catch
				{
					_qso.RecInfo2 = "ERR";
				}
			}
			if (cdata.field_recinfo3_format_fx != string.Empty && _qso.RecInfo3 != string.Empty)
			{
				ExpressionContext context = new ExpressionContext();

				context.Options.ParseCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
				context.Imports.AddType(typeof(HelperFunc), "Helpers");

				context.Variables["fieldValue"] = _qso.RecInfo3.Trim();

				try
				{
					IGenericExpression<String> eDynamic = context.CompileGeneric<String>(cdata.field_recinfo3_format_fx.Replace("$FIELDVALUE", "fieldValue"));
					var result = eDynamic.Evaluate();
					_qso.RecInfo3 = result;
				}
				catch
				{
					_qso.RecInfo3 = "ERR";
				}
			}

		}
	}
}
