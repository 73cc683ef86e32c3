/*
 * Scores one QSO by the mode in cdata.points_type and returns -1 when the QSO earns nothing or
 * cannot be scored. Several modes first try the regex rules in PointsQSORgx, where the first rule
 * that matches wins. The distance modes build a QRB from our own grid or exchange to the first
 * received field typed GRID, and write the azimuth and distance back into the QSO's Az and QRB
 * fields. The FROM_TABLE modes fall back to a table keyed by our exchange and a received field.
 * Most paths end with the band bonus applied at the bottom.
 */
using System;
using System.Linq;
using DXLogDAL;
using DXLogCalculators;
using System.Data.OleDb;
using System.Windows.Forms;
using DXLog.net.Forms;
namespace DXLog.net
{
	public partial class ContestDefinition
	{
		/// <summary>
		/// Working our own callsign always scores -1, before any other rule is checked.
		/// </summary>
		public int CalculateQSOPoints(DXQSO _qso)
		{
			if (_dalHeader.Callsign == _qso.Callsign) return -1;
			int res = -1;
			double dBandMultiplier = 1;
			int exch_multiplier = 1;
			int rcvd_multiplier = 1;
			// Slash counts act as multipliers: an exchange of "A/B/C" gives 3. The received fields
			// do not combine, because each later allowed field overwrites rcvd_multiplier, so
			// RecInfo3 wins over RecInfo2, RecInfo and Rcvd4. Only the CALC and regex FROM_TABLE
			// results are multiplied.
			if (cdata.slash_multiple_qsos)
			{

				if (cdata.cfg_mult_slash_allowed && DalHeader.Exchange.Contains('/')) exch_multiplier = DalHeader.Exchange.Split('/').Length;
				if (cdata.field_rcvd_slash_allowed && _qso.Rcvd4.Contains('/')) rcvd_multiplier = _qso.Rcvd4.Split('/').Length;
				if (cdata.field_recinfo_slash_allowed && _qso.RecInfo.Contains('/')) rcvd_multiplier = _qso.RecInfo.Split('/').Length;
				if (cdata.field_recinfo2_slash_allowed && _qso.RecInfo2.Contains('/')) rcvd_multiplier = _qso.RecInfo2.Split('/').Length;
				if (cdata.field_recinfo3_slash_allowed && _qso.RecInfo3.Contains('/')) rcvd_multiplier = _qso.RecInfo3.Split('/').Length;
			}

			// The band bonus defaults to 1. The returns at the RAEM case, the QRB regex match and
			// the empty-grid case skip it.
			if (Points_BandBonus.ContainsKey(_qso.Band)) dBandMultiplier = Points_BandBonus[_qso.Band];
			switch (cdata.points_type)
			{
				case "CALC":
					// Rules are tried in list order, and the first rule whose CalcPoints reports a
					// match sets the points.
					foreach (ContestPointsRgx cpr in PointsQSORgx)
					{
						int ex;
						if (cpr.CalcPoints(_qso, this, out ex) == true)
						{
							res = ex;
							break;
						}
					}
					// Some logs may have slash stations, if so we need to multiply with the slash participant
					if (res > -1) res = res * exch_multiplier * rcvd_multiplier;
					break;
				case "QRB":
					// A regex match here returns at once, without the band bonus.
					if (PointsQSORgx.Count > 0)
					{
						foreach (ContestPointsRgx cpr in PointsQSORgx)
						{
							int ex;
							if (cpr.CalcPoints(_qso, this, out ex) == true)
							{
								res = ex;
								return res;
							}
						}
					}
					// Let's go to the fallback
					{
						string grid;
						// The grid comes from the first of RecInfo, RecInfo2 or RecInfo3 whose
						// type starts with GRID, and otherwise from Rcvd4.
						if (cdata.field_recinfo_type.StartsWith("GRID")) grid = _qso.RecInfo;
						else if (cdata.field_recinfo2_type.StartsWith("GRID")) grid = _qso.RecInfo2;
						else if (cdata.field_recinfo3_type.StartsWith("GRID")) grid = _qso.RecInfo3;
						else grid = _qso.Rcvd4;
						// An empty grid scores 0 rather than -1. A QRB that throws leaves res at
						// -1, and the check below turns that into -1.
						if (grid != string.Empty)
						{
							try
							{
								QRB t = new QRB(_dalHeader.GridSquare, grid, true);
								_qso.Az = t.Azimuth.ToString();
								res = t.Distance;
								_qso.QRB = t.Distance;
							}
							catch { };
						}
						else
						{
							return 0;
						}
						if (res == -1) return -1;
					}
					break;
				case "QRB+GRIDP2":
					{
						string grid;
						if (cdata.field_recinfo_type.StartsWith("GRID")) grid = _qso.RecInfo;
						else if (cdata.field_recinfo2_type.StartsWith("GRID")) grid = _qso.RecInfo2;
						else if (cdata.field_recinfo3_type.StartsWith("GRID")) grid = _qso.RecInfo3;
						else grid = _qso.Rcvd4;
						if (grid != string.Empty)
						{
							try
							{
								DXLogCalculators.QRB t = new DXLogCalculators.QRB(_dalHeader.GridSquare, grid, true);
								_qso.Az = t.Azimuth.ToString();

								// A negative grid distance marks the QSO unscored, and any other
								// value earns two extra points, so a distance of 3 scores 5. The
								// QRB field stores these points, not kilometres.
								int tres = MaidenheadLocator.GridDistance(_dalHeader.GridSquare, grid);
								res = (tres < 0) ? -1 : (tres + 2);
								_qso.QRB = res;
							}
							catch
							{
								return -1;
							}
						}
						else
						{
							res = 0;
						}
					}
					break;
				case "QRB_EXCHANGE+CALCF":
				case "QRB+CALCF":
					{
						string bfrom; string bto;
						// Modes whose name contains EXCHANGE measure from our exchange instead of
						// our grid square.
						bfrom = (cdata.points_type.Contains("EXCHANGE")) ? DalHeader.Exchange : DalHeader.GridSquare;
						if (cdata.field_recinfo_type.StartsWith("GRID")) bto = _qso.RecInfo;
						else if (cdata.field_recinfo2_type.StartsWith("GRID")) bto = _qso.RecInfo2;
						else if (cdata.field_recinfo3_type.StartsWith("GRID")) bto = _qso.RecInfo3;
						else bto = _qso.Rcvd4;

						try
						{
							// If the QRB throws, the distance stays 0, so the QSO can still be
							// scored by a formula.
							int qrb = 0;
							try
							{
								QRB t = new QRB(bfrom, bto, true);
								_qso.Az = t.Azimuth.ToString();
								qrb = t.Distance;
								_qso.QRB = t.Distance;
							}
							catch { }

							if (PointsQSOCalcFRgx.Count > 0)
							{
								foreach (ContestPointsCalcFRgx cpcfr in PointsQSOCalcFRgx)
								{
									string cpcf;
									// The first formula rule that matches returns its own result,
									// so later rules and the plain distance below are skipped.
									if (cpcfr.CalcFormula(_qso, this, qrb, out cpcf))
									{
										// Every VALUE{...} token is replaced by a distance before
										// the formula is evaluated; a token whose key is neither
										// QRB nor *QRB leaves the QSO unscored.
										while (cpcf.Contains("VALUE{")) {
											int i = cpcf.IndexOf("VALUE{");
											int k = cpcf.IndexOf("}", i);
											string vb = cpcf.Substring(i, k-i+1);
											string sws = vb.Replace("VALUE{", "").Replace("}", "");
											// For example, "VALUE{QRB:IARU}" splits into the key
											// "QRB" and the argument "IARU".
											string[] sw = sws.Split(':');

											switch (sw[0])
											{
												case "QRB":
													if (sw[1].ToUpper() == "IARU") // we need to calculate the distance from the outer gridsquare (4pos)
													{
														try
														{
															// Both locators are cut to four characters, and a
															// QSO within the same square counts as a fixed 50.
															string bfrom4 = bfrom.Substring(0, 4);
															string bto4 = bto.Substring(0, 4);
															if (bfrom4 == bto4)
															{
																qrb = 50;
																_qso.QRB = (int)50;
															}
															else
															{
																QRB tt = new QRB(bfrom4, bto4, true);
																qrb = tt.Distance;
																_qso.QRB = (int)tt.Distance;
															}
														}
														catch { qrb = 0; }
													}
													else // we are using the DXCC Prefix of the exchange or QTH Locator, depending on Station Location
													{
														try
														{
															// Here the argument is the far end, measured from
															// our own location.
															QRB t = new QRB(bfrom, sw[1], true);
															qrb = t.Distance;
															_qso.QRB = (int)t.Distance;
														}
														catch { qrb = 0; }
													}

													cpcf = cpcf.Replace(vb, qrb.ToString());
													break;
												case "*QRB": // the start cty is fixed
													try
													{
														// Here the argument is the starting point, measured
														// to the received grid.
														QRB t = new QRB(sw[1], bto, true);
														qrb = t.Distance;
														_qso.QRB = (int)t.Distance;
													}
													catch { qrb = 0; }

													cpcf = cpcf.Replace(vb, qrb.ToString());
													break;
												default:
													return -1;
											}
										}
										// The formula result is scaled by the band bonus, and the
										// cast drops any fraction.
										return (int)(cpcfr.CalcPoints(qrb, cpcf) * dBandMultiplier);
									}
								}
							}
							// With no formula match, the points are the plain distance, which is 0
							// when the QRB failed.
							res = qrb;
						}
						catch (Exception ex)
						{
							// An exception is swallowed, so res stays -1 only if it was thrown
							// before the assignment above.
							string aa = ex.Message;
						}
						if (res == -1) return -1;
					}
					break;
				case "RAEM":
					// RAEM points come straight from the helper, with no slash multiplier and no
					// band bonus.
					return HelperFunc.GetRAEMPoints(_qso.Callsign, DalHeader.Exchange.ToUpper().Trim(), _qso.RecInfo);
				default:
					break;

			}

			// A matched rule value below -1 acts as a table multiplier rather than as points: -3
			// sets upper_multiplier to 3, and the table result is then tripled.
			if (res == -1 && cdata.points_type.StartsWith("FROM_TABLE"))
			{
				bool res_from_table = false;
				int upper_multiplier = 1;

				foreach (ContestPointsRgx cpr in PointsQSORgx)
				{
					int ex;
					if (cpr.CalcPoints(_qso, this, out ex) == true)
					{
						if (ex < -1)
						{
							upper_multiplier = Math.Abs(ex);
						}
						else
						{
							res = ex;
							res_from_table = true;
						}
						break;
					}
				}

				if (res > -1) res = res * exch_multiplier * rcvd_multiplier;

				if (res_from_table == false)
				{
					string Value1=string.Empty;
					string Value2=string.Empty;
					switch (PointsTableSourceKeyID)
					{
						case "EXCHANGE":
							Value1 = _dalHeader.Exchange;
							break;
					}
					switch (PointsTableDestKeyID)
					{
						case "RCVD":
							// Only the text after the first four characters of Rcvd is used as the
							// key.
							Value2 = _qso.Rcvd.Length > 4 ? _qso.Rcvd.Substring(4) : string.Empty;
							break;
						case "RECINFO":
							Value2 = _qso.RecInfo;
							break;
						case "RECINFO2":
							Value2 = _qso.RecInfo2;
							break;
						case "RECINFO3":
							Value2 = _qso.RecInfo3;
							break;
					}

					// Do I have to modify the source value?
					if (this.PointsTableKeyType == "INT")
					{
						int iValue;
						// INT keys are normalised, so "007" looks up as "7". Values that do not
						// parse stay as they are.
						if (int.TryParse(Value1, out iValue)) Value1 = iValue.ToString();
						if (int.TryParse(Value2, out iValue)) Value2 = iValue.ToString();
					}

					res = GetPointsFromTable(Value1, Value2) * upper_multiplier;
				}
			}

			// The result is truncated after the bonus: 5 points on a band with a bonus of 1.5
			// gives 7.
			if (res > -1) return (int)((double)res * dBandMultiplier);
			else return -1;
		}
	}
}
