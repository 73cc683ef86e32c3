/*
 * Holds one contest's loaded configuration and turns it into working data. The constructor reads a
 * definition text from an embedded resource or a file and hands each carriage-return-separated
 * line to ContestCFGLineProcessor, which fills cdata and the public lists. Any text between the
 * multiplier start and end tags is also kept aside in StrCustomMultList. LoadDatabaseFiles then
 * does one stage per call, chosen by load level: level 1 stores the DXCC searcher, level 2 builds
 * the custom multiplier dictionaries, and higher levels load the SCP, warning, allocation,
 * points-table and guess databases and start a background prefill thread; a call at one level does
 * none of the other levels' work. CreateQSOFromCabrilloLine parses a Cabrillo QSO line by walking
 * the configured field order, and ConvertConfigToCabrillo maps configuration choices to Cabrillo
 * header values; both read DalHeader, and the parser also reads MyDXCC.
 */
using System;
using Flee.PublicTypes;
using DXLogCalculators;
using DXLogDAL;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace DXLog.net
{
	public partial class ContestDefinition
	{
		/// <summary>
		/// Relative folder under _appPath that is passed to every DBLoader, DBFile and
		/// guess-database load as the database location.
		/// </summary>
		private const string _dbPath = @"Database\";

		private string _definitionFileName = string.Empty;

		private readonly string _appPath = string.Empty;

		/// <summary>
		/// Set by LoadDatabaseFiles at load level 1 or below and stays null until then;
		/// CreateQSOFromCabrilloLine calls it through ?., so a null searcher leaves the QSO's DXCC
		/// null.
		/// </summary>
		private DXCCSearcher _dxccSearcher = null;

		/// <summary>
		/// Either an empty MasterSCP when SCP is disabled for the current category, or the one read
		/// by DBLoader; LoadContestDBFile appends prefill callsigns to it.
		/// </summary>
		private MasterSCP _masterSCP = null;

		/// <summary>
		/// Own DXCC entity; CreateQSOFromCabrilloLine calls SetMyDXCC when it is null, and its
		/// MainPrefix selects among slash-separated Cabrillo field choices.
		/// </summary>
		public DXCC MyDXCC = null;
			
		public string _myMult1 = string.Empty;
		public string _myMult2 = string.Empty;
		public string _myMult3 = string.Empty;
		public bool AllowInvalidEntries = true;

		/// <summary>
		/// Filled from a four-part FROM_TABLE(...) points type in LoadDatabaseFiles: the key type
		/// and the source and destination key IDs, each trimmed and upper-cased.
		/// </summary>
		public string PointsTableKeyType;
		public string PointsTableSourceKeyID;
		public string PointsTableDestKeyID;

		private DALHeader _dalHeader = null;
		public DALHeader DalHeader
		{
			get { return _dalHeader; }
			set { _dalHeader = value; }
		}

		public string DefinitionFileName
		{
			get { return _definitionFileName; }
			set { _definitionFileName = value; }
		}

		/// <summary>
		/// Built by CreateMultList: CustomMultList has one entry per official multiplier key, while
		/// CustomMultKeys maps every accepted spelling or alias to that official key.
		/// </summary>
		public Dictionary<string, CustomMult> CustomMultList = new();
		public Dictionary<string, string> CustomMultKeys = new();
		/// <summary>
		/// Text from the multiplier start tag up to, but not including, the end tag, with line
		/// feeds removed; CreateMultList parses it.
		/// </summary>
		public string StrCustomMultList = string.Empty;

		public List<ContestPointsRgx> PointsQSORgx = new();
		public List<ContestPointsCalcFRgx> PointsQSOCalcFRgx = new();

		public List<BandMinLimits> bandMinLimits = new();

		public Dictionary<string, double> Points_BandBonus = new();
		public Dictionary<string, Dictionary<string, int>> PointsTableList = new();
		public List<WarningInfo> WarningInfoList = null;
		public FrequencyAllocation FrequencyAllocation = null;

		public Dictionary<string, int> Mult1_BandBonus = new();
		public Dictionary<string, int> Mult2_BandBonus = new();
		public Dictionary<string, int> Mult3_BandBonus = new();

		public List<MultException> Mult1_Exception = new();
		public List<MultException> Mult2_Exception = new();
		public List<MultException> Mult3_Exception = new();

		public Dictionary<string, int> Mult1_Multiplier = new();
		public Dictionary<string, int> Mult2_Multiplier = new();
		public Dictionary<string, int> Mult3_Multiplier = new();

		/// <summary>
		/// One list per multiplier number; the index is multNumber-1, so AddMultRepeatData and
		/// GetMultRepeatData accept only 1 to 3.
		/// </summary>
		public List<MultRepeatData>[] MultRepeatDataList = new List<MultRepeatData>[3]
		{
			new List<MultRepeatData>(),
			new List<MultRepeatData>(),
			new List<MultRepeatData>()
		};
		public Dictionary<string, BandPlan> BandPlanList;

		public Dictionary<string, QTC> QTCRecvList = new();
		public Dictionary<string, QTC> QTCSentList = new();
		public QTC QTCStock = new();
		public List<int> QTCQSOIDSentList = new();
		public int ActualQTCGroup = 0;

		private List<string> UsedADIFkeys;

		/// <summary>
		/// Windows high-resolution timer imports from Kernel32.
		/// </summary>
		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceFrequency(out long lpFrequency);

		/// <summary>
		/// Parses a semicolon-separated list in which each item is a multiplier key, optionally
		/// followed by a repeat count in brackets. For example, "A[3]; B" adds A with RepeatCount 3
		/// and B with RepeatCount 1. Blank items are skipped.
		/// </summary>
		public void AddMultRepeatData(int multNumber, string listData)
		{
			string[] theList = listData.Split(';');
			foreach (string element in theList)
			{
				int repCount = 1;
				string mult = element.Trim();
				if (mult != string.Empty)
				{
					if (mult.Contains("["))
					{
						int ix = mult.IndexOf("[");
						// Everything from the bracket on, with the brackets stripped, is taken as
						// the count; if it does not parse, TryParse sets repCount to 0 rather than
						// leaving it at 1.
						string repStr = mult.Substring(ix).Replace("[", "").Replace("]", ""); ;
						int.TryParse(repStr, out repCount);
						mult = mult.Substring(0, ix);
					}
					MultRepeatData md = new MultRepeatData() { MultKey = mult, RepeatCount = repCount };
					MultRepeatDataList[multNumber-1].Add(md);
				}
			}
		}

		public MultRepeatData GetMultRepeatData(int multNumber, string multKey)
		{
			// Returns the first entry whose key matches exactly and case-sensitively, or null when
			// none does.
			if (MultRepeatDataList[multNumber-1].Exists(obj => obj.MultKey == multKey))
				return MultRepeatDataList[multNumber-1].Find(obj => obj.MultKey == multKey);
			else 
				return null;
		}

		public ContestConfigData cdata = new ContestConfigData();

		/// <summary>
		/// Up to five prefill database files, one per cdata.dbFileDef slot, filled in by the
		/// background loader; a slot stays null when its file name is empty or SCP is disabled.
		/// </summary>
		public DBFile[] dbFile = new DBFile[5];
		public bool DbFileIsEmpty
		{
			// True when no slot is loaded, which also holds while the background loader has not
			// yet filled any slot.
			get { return dbFile[0] == null && dbFile[1] == null && dbFile[2] == null && dbFile[3] == null && dbFile[4] == null; }
		}
		public int CTYFileType = 1;

		/// <summary>
		/// Constructor, Parameters: Path + Definition File Name, fromManifest flag (true: read resource; false: read .cfg file)
		/// </summary>
		public ContestDefinition(string AppPath, string _filename, bool fromManifest, bool checksyntax)
		{
			// Both branches parse the same way and differ only in the source: an embedded resource
			// named by _filename, or a file on disk.
			if (fromManifest)
			{
				_definitionFileName = _filename;
				_appPath = AppPath;
				Stream strm = Assembly.GetExecutingAssembly().GetManifestResourceStream(_filename);
				StreamReader sr1 = new StreamReader(strm);
				// Line feeds are dropped and lines are later split on carriage returns alone, so
				// the text must use CR or CRLF line ends to be read as separate lines.
				string allLines = sr1.ReadToEnd().Replace("\n", "");
				sr1.Close();

				#region Manage [MULTIPLIERS START] && [MULTIPLIERS END] Tags

				// The slice starts at the start tag and stops just before the end tag, so it keeps
				// the start tag, which CreateMultList strips; when there is no end tag, nothing is
				// kept.
				int mstart = allLines.IndexOf("[MULTIPLIERS START]");


				if (mstart >= 0)
				{
					int mend = allLines.IndexOf("[MULTIPLIERS END]", mstart);
					if (mend >= 0)
					{
						StrCustomMultList = allLines.Substring(mstart, (mend - mstart));
					}
				}
				#endregion

				string[] lines1 = allLines.Split('\r');

				ContestCFGLineProcessor contestCFGLineProcessor = new ContestCFGLineProcessor();

				// Every line, including blank ones and those inside the multiplier block, is
				// passed with this instance to the processor, which fills it.
				foreach (string line in lines1)
					contestCFGLineProcessor.Process_cfg_line(this,line, _definitionFileName, checksyntax);
			}
			else
			{
				_definitionFileName = _filename;
				_appPath = AppPath;
				// The path is used as given; a missing file makes File.OpenText throw out of the
				// constructor.
				StreamReader sr = File.OpenText(_filename);
				string allLines = sr.ReadToEnd().Replace("\n", "");
				sr.Close();

				#region Manage [MULTIPLIERS START] && [MULTIPLIERS END] Tags

				int mstart = allLines.IndexOf("[MULTIPLIERS START]");


				if (mstart >= 0)
				{
					int mend = allLines.IndexOf("[MULTIPLIERS END]", mstart);
					if (mend >= 0)
					{
						StrCustomMultList = allLines.Substring(mstart, (mend - mstart));
					}
				}
				#endregion

				string[] lines = allLines.Split('\r');

				ContestCFGLineProcessor contestCFGLineProcessor = new ContestCFGLineProcessor();

				foreach (string line in lines)
					contestCFGLineProcessor.Process_cfg_line(this, line, _definitionFileName, checksyntax);
			}
		}

		/// <summary>
		/// Rebuilds CustomMultList and CustomMultKeys from StrCustomMultList. If the text has VALID
		/// FOR sections, only the first section whose condition holds is parsed; otherwise the
		/// whole text is parsed. Each line is a GROUP-&gt; list, a numeric range KEY=lo-hi, a key
		/// with brace alternatives, or a plain KEY=Name pair. Because Dictionary.Add rejects
		/// duplicates, a key that is already present throws.
		/// </summary>
		public void CreateMultList()
		{
			string mult_list = string.Empty;
			CustomMultKeys = new Dictionary<string, string>();
			CustomMultList = new Dictionary<string, CustomMult>();

			// Removes the start tag and its carriage return, left at the front by the
			// constructor's slice.
			StrCustomMultList = StrCustomMultList.Replace("[MULTIPLIERS START]\r", "");

			// Find VALID FOR
			if (StrCustomMultList.Contains("[VALID FOR="))
			{
				Helper help = new Helper();
				int ident = 0;
				int end_ident = 0;
				// Find the first matching Valid. If found, end this loop.
				while (ident >= 0)
				{
					// Each search starts from ident; after a section fails, ident is advanced by
					// one so that the next search finds the following tag.
					ident = StrCustomMultList.IndexOf("[VALID FOR=", ident);
					if (ident >= 0)
					{
						// The condition is the text between the tag's equals sign and its closing
						// bracket, which must be followed by optional spaces and a carriage
						// return.
						string valid_for = Regex.Match(StrCustomMultList.Substring(ident), @"\[VALID FOR=(.+?)\] *\r").Groups[1].Value;
						bool isFinal;
						string variable;
						string rgx;
						help.ExtractRgxValues(valid_for, null, this, out isFinal,out variable, out rgx);
						// A section is chosen when the regex result equals isFinal, so isFinal
						// decides whether a match or a non-match selects it.
						if (Regex.IsMatch(variable,rgx) == isFinal)
						{
							end_ident = StrCustomMultList.IndexOf("[END VALID FOR]",ident);
							break;
						}
						ident++;
					}
				}
				// ident is -1 when no section was chosen, which leaves mult_list and both
				// dictionaries empty.
				if (ident >= 0)
				{
					// The body starts after the carriage return that ends the VALID FOR line and
					// runs up to the END VALID FOR tag.
					int ix = StrCustomMultList.IndexOf("\r", ident)+1;
					mult_list = StrCustomMultList.Substring(ix, end_ident - ix);
				}
			}
			else // No "valids" found
			{
				mult_list = StrCustomMultList;
			}


			// search for group
			string[] lines = mult_list.Split('\r');
			foreach (string line in lines)
			{
				// GROUP-> lines are upper-cased as a whole, so their group IDs and keys are upper
				// case; for example "GROUP->g1: a/b, c" gives keys A and C in group G1, with B
				// mapped to A.
				if (line.Trim().ToUpper().StartsWith("GROUP->"))
				{
					// The line must contain a colon; otherwise ix is -1 and Substring throws.
					int ix = line.Trim().ToUpper().IndexOf(":");
					string ID_Group = line.Trim().ToUpper().Substring(0, ix).Replace("GROUP->", "").Trim();
					string val_list = line.Trim().ToUpper().Substring(ix + 1).Trim();
					string[] values = val_list.Split(',');
					foreach (string val in values)
						if (val.Contains("/"))
						{
							string[] Lvalues = val.Trim().Split('/');
							CustomMult cm0 = new CustomMult() { MultGroup = ID_Group, MultKey = Lvalues[0].Trim(), MultName = Lvalues[0].Trim() };
							// Every alias, including the first, maps to the first value, and only
							// the first becomes a CustomMult entry.
							foreach (string lValue in Lvalues)
							CustomMultKeys.Add(lValue.Trim(), Lvalues[0].Trim()); // All MultKeys
							CustomMultList.Add(cm0.MultKey, cm0); // This is the official one
						}
						else
						{
							CustomMult cm = new CustomMult() { MultGroup = ID_Group, MultKey = val.Trim(), MultName = val.Trim() };
							CustomMultKeys.Add(cm.MultKey, cm.MultKey);
							CustomMultList.Add(cm.MultKey, cm);
						}
				}
				else
					if (line.Contains("="))
					{
						string[] bits = line.Split('=');
						// Range form: the value has exactly one hyphen and the key has no brace
						// list, as in K=1-3.
						if (bits[1].Contains("-") && !bits[0].Contains("{") && bits[1].Split('-').GetUpperBound(0) == 1)
						{
							try
							{
								int loBound;
								int hiBound;
								if (int.TryParse(bits[1].Split('-')[0], out loBound) && int.TryParse(bits[1].Split('-')[1], out hiBound))
								{
									// One key is generated per number; with custom_mult_length 0,
									// K=1-3 yields K1, K2 and K3.
									for (int i = loBound; i <= hiBound; i++)
									{
										string words_generated = bits[0].ToUpper();
										if (cdata.custom_mult_length == 0)
											words_generated += i;
										else
											words_generated += i.ToString().PadLeft(cdata.custom_mult_length - words_generated.Length, '0');
										CustomMult cm = new CustomMult() { MultKey = words_generated, MultName = words_generated };
										CustomMultKeys.Add(words_generated, words_generated);
										CustomMultList.Add(words_generated, cm);
									}
								}
								else
								{
									// When the bounds are not whole numbers, the whole key becomes
									// a single multiplier and also serves as its name.
									CustomMult cm = new CustomMult() { MultKey = bits[0], MultName = bits[0] };
									CustomMultKeys.Add(cm.MultKey, cm.MultKey);
									CustomMultList.Add(cm.MultKey, cm);
								}
							}
							catch
							{
								// Any exception during range expansion falls back to a single
								// entry for the raw key.
								CustomMult cm = new CustomMult() { MultKey = bits[0], MultName = bits[0] };
								CustomMultKeys.Add(cm.MultKey, cm.MultKey);
								CustomMultList.Add(cm.MultKey, cm);
							}
						}
						else
						{
							if (bits[0].Contains("{"))
							{
								// Brace form X{X1;X2}=Name: the text before the brace is the
								// official key, and only the listed alternatives map to it.
								int ix = bits[0].IndexOf("{");
								string[] alternatives = bits[0].Substring(ix).Replace("{", "").Replace("}", "").Split(';');
								var key = bits[0].Substring(0, ix);
								CustomMult cm = new CustomMult() { MultKey = key, MultName = bits[1] };
								CustomMultList.Add(cm.MultKey,cm);
								foreach (string alternative in alternatives)
									CustomMultKeys.Add(alternative, cm.MultKey);
							}
							else
							{
								// Plain KEY=Name: the key maps to itself; lines with no '=' that
								// do not start with GROUP-> are ignored.
								CustomMult cm = new CustomMult() { MultKey = bits[0], MultName = bits[1] };
								CustomMultKeys.Add(cm.MultKey, cm.MultKey);
								CustomMultList.Add(cm.MultKey, cm);
							}
						}
					}
			}
		}

		/// <summary>
		/// Any exception in the current stage is shown in a message box instead of propagating, and
		/// the remaining steps of that stage are skipped.
		/// </summary>
		public void LoadDatabaseFiles(int loadLevel, DBLoader newDBLoader, DXCCSearcher newDXCCSearcher)
		{
			try
			{
				DBLoader dbLoader = newDBLoader;

				// Load 1st level: DXCC
				if (loadLevel <= 1)
				{
					// Level 1 or below only keeps the searcher passed in and returns.
					_dxccSearcher = newDXCCSearcher;
					return;

				}
				// Define custom multipliers
				if (loadLevel <= 2)
				{
					// Level 2 builds custom multipliers only when the constructor found a
					// multiplier block.
					if (StrCustomMultList != string.Empty)
						CreateMultList();
					return;
				}

				// scp_database_disable holds either one value for all categories or one value per
				// category in the order of cdata.categories; YES leaves an empty MasterSCP.
				if (cdata.scp_database_disable[cdata.scp_database_disable.Length == 1 ? 0 : 
					Array.IndexOf(cdata.categories, DalHeader.ContestCategory)] == "YES")
				{
					_masterSCP = new MasterSCP();
				}
				else
				{
					dbLoader = new DBLoader(_appPath, _dbPath, cdata.masterscp_db_type, cdata.masterscp_db_filename);
					_masterSCP = dbLoader.masterSCP;
				}

				// Load warning file
				if (cdata.warning_file != string.Empty)
				{
					dbLoader = new DBLoader(_appPath, _dbPath, "WARNINGFILE", cdata.warning_file);
					WarningInfoList = dbLoader.WarningInfoList;
				}

				// Load frequency allocations
				dbLoader = new DBLoader(_appPath, _dbPath, "FREQUENCYALLOCATION", "Allocations.json");
				FrequencyAllocation = dbLoader.FrequencyAllocation;

				// Runs after _masterSCP is set, because the prefill thread appends callsigns to
				// it.
				LoadPrefillDatabases();

				if (cdata.points_type.StartsWith("FROM_TABLE"))
				{
					// points_type has the form FROM_TABLE(file;keytype;source;dest); the text
					// between the parentheses must split into exactly four parts, or no table is
					// loaded.
					int loc = cdata.points_type.IndexOf("(");
					int loc2 = cdata.points_type.IndexOf(")", loc);
					if (loc > -1 && loc2 > -1)
					{
						string[] extItem = cdata.points_type.Substring(loc + 1, loc2 - loc - 1).Split(';');
						if (extItem.Length == 4)
						{
							var pointsTable = extItem[0];
							PointsTableKeyType = extItem[1].Trim().ToUpper();
							PointsTableSourceKeyID = extItem[2].Trim().ToUpper();
							PointsTableDestKeyID = extItem[3].Trim().ToUpper();
							dbLoader = new DBLoader(_appPath, _dbPath, "POINTS_TABLE", pointsTable);
							PointsTableList = dbLoader.pointsTable;
						}
					}
				}

				if (cdata.rgxGuessDB.Count > 0)
				{
					// Each guess database loads its own file from the same database folder.
					foreach (RGXGuessDB rgx in cdata.rgxGuessDB)
						rgx.LoadFile(_appPath, _dbPath);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("DB file loading error.\nDescription: "+ex.Message, "Critical error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clears dbFile and, when any of the five definitions names a file, loads them on a
		/// separate named thread so the caller does not wait; dbFile slots fill in while that
		/// thread runs.
		/// </summary>
		public void LoadPrefillDatabases()
		{
			// Array initialization
			dbFile = new DBFile[5];

			bool loadcontest = cdata.dbFileDef[0].DBFileName != string.Empty || cdata.dbFileDef[1].DBFileName != string.Empty ||
												 cdata.dbFileDef[2].DBFileName != string.Empty || cdata.dbFileDef[3].DBFileName != string.Empty ||
												 cdata.dbFileDef[4].DBFileName != string.Empty;

			//Load contest database file
			if (loadcontest)
			{
				Thread th = new Thread(LoadContestDBFile) {Name = "Load contest DB file thread"};
				th.Start();
							
			}
		}

		//Load prefill callsigns db from a thread
		private void LoadContestDBFile()
		{			
			// Loads nothing when SCP is disabled for the current category, using the same
			// per-category lookup as LoadDatabaseFiles.
			if(cdata.scp_database_disable[cdata.scp_database_disable.Length == 1 ? 0 :
				   Array.IndexOf(cdata.categories, DalHeader.ContestCategory)] != "YES")
				for (int i = 0 ; i < 5 ; i++)
				{
					if (cdata.dbFileDef[i].DBFileName != string.Empty)
					{
						// The callsigns returned by GetCallSignList(0, "*") for each loaded file
						// are appended to the master SCP.
						dbFile[i] = new DBFile(_appPath, _dbPath, cdata.dbFileDef[i].DBFileName, cdata.dbFileDef[i].DBFileType);
						// Add callsigns to MasterSCP file
						if (_masterSCP != null && dbFile[i] != null)
							ConcatenateSCP(dbFile[i].GetCallSignList(0, "*"));
					}
				}
		}


		/// <summary>
		/// Replaces BandPlanList with the plan read from bandplan_&lt;id&gt;.txt; for example, ID 2
		/// reads bandplan_2.txt.
		/// </summary>
		public void LoadBandPlan(int bandplanID)
		{
			DBLoader dbLoader = new DBLoader(_appPath, _dbPath, "BANDPLAN", $"bandplan_{bandplanID}.txt");
			BandPlanList = dbLoader.bandPlanList;
		}


		/// <summary>
		/// Copies each definition into the backup array, which must be at least as long;
		/// RestoreDBFilesDefinition copies them back.
		/// </summary>
		public void BackupDBFilesDefinition()
		{
			for (int i = 0; i < cdata.dbFileDef.Length; i++)
			{
				cdata.dbFileDefBackup[i] = cdata.dbFileDef[i];
			}
		}

		public void RestoreDBFilesDefinition()
		{
			for (int i = 0; i < cdata.dbFileDef.Length; i++)
			{
				cdata.dbFileDef[i] = cdata.dbFileDefBackup[i];
			}
		}

		private readonly ExpressionContext[] execContextMult = new ExpressionContext[3];
		private readonly IGenericExpression<string>[] eGenericMult = new IGenericExpression<string>[3];

		private readonly ExpressionContext[] execContextFormat = new ExpressionContext[3];
		private readonly IGenericExpression<string>[] eGenericFormat = new IGenericExpression<string>[3];

		/// <summary>
		/// Builds a new Flee context on each call, with $FIELDVALUE replaced by a variable holding
		/// inValue, HelperFunc imported as Helpers, and en-US number parsing; any compile or
		/// evaluation error yields an empty string.
		/// </summary>
		private string FormatExpression(string inValue, string formatEx)
		{
			string retvalue = string.Empty;
			try
			{
				ExpressionContext execContextFormat = new ExpressionContext();
				execContextFormat.Options.ParseCulture = CultureInfo.GetCultureInfo("en-US");
				execContextFormat.Imports.AddType(typeof(HelperFunc), "Helpers");
				execContextFormat.Variables["fieldValue"] = inValue;

				IGenericExpression<string> eGenericFormat = execContextFormat.CompileGeneric<string>(formatEx.Replace("$FIELDVALUE", "fieldValue"));


				string rslt = eGenericFormat.Evaluate();
				retvalue = rslt;
			}
			catch
			{
				;
			}
			return retvalue;
		}

		/// <summary>
		/// The key picks a pair of parallel arrays, and the result is the Cabrillo value at
		/// origValue's index in the config array, upper-cased. Unknown keys give an empty string.
		/// An origValue that is not in the list gives index -1, which throws, so the catch also
		/// returns an empty string.
		/// </summary>
		public string ConvertConfigToCabrillo(string cabrilloKey, string origValue)
		{
			string retvalue;
			try
			{
				string[] configValues;
				string[] cabrilloValues;
				switch (cabrilloKey)
				{
					case "CATEGORY-OPERATOR":
						configValues = cdata.categories;
						cabrilloValues = cdata.cabrillo_operator;
						break;
					case "CATEGORY-TRANSMITTER":
						configValues = cdata.categories;
						cabrilloValues = cdata.cabrillo_transmitter;
						break;
					case "CATEGORY-ASSISTED":
						configValues = cdata.categories;
						cabrilloValues = cdata.cabrillo_assisted;
						break;
					case "CATEGORY-OVERLAY":
						configValues = cdata.overlay;
						cabrilloValues = cdata.cabrillo_overlay;
						break;
					case "CATEGORY-STATION":
						configValues = cdata.station;
						cabrilloValues = cdata.cabrillo_station;
						break;
					case "CATEGORY-BAND":
						// CATEGORY-BAND: a single value applies to every category, and a count
						// that differs from the category count yields AUTO.
						if (cdata.cabrillo_band.Length == 1)
							return cdata.cabrillo_band[0];
						else
							if (cdata.categories.Length != cdata.cabrillo_band.Length)
							return "AUTO";
						else
						{
							configValues = cdata.categories;
							cabrilloValues = cdata.cabrillo_band;
						}
						break;
					case "CATEGORY-POWER":
						configValues = cdata.cclass;
						cabrilloValues = cdata.cabrillo_power;
						break;
					case "CATEGORY-TIME":
						configValues = cdata.categories;
						cabrilloValues = cdata.cabrillo_time;
						break;
					case "LOCATION":
						configValues = cdata.categories;
						cabrilloValues = cdata.cabrillo_location;
						break;
					default:
						return string.Empty;
				}

				// When assisted is disabled, CATEGORY-ASSISTED yields ASSISTED regardless of
				// origValue.
				if (cabrilloKey == "CATEGORY-ASSISTED" && cdata.cabrillo_assisted_disabled)
					retvalue = "ASSISTED";
				else
					if (cabrilloValues != null)
					retvalue = cabrilloValues[Array.IndexOf(configValues, origValue)];
				else
					retvalue = string.Empty;
			}
			catch
			{
				retvalue = string.Empty;
			}
			return retvalue.ToUpper();
		}

		/// <summary>
		/// Reads the line's words in the order given by cdata.cabrillo_line, with ctLiIx pointing
		/// at the next unread word. Header values found on the line are written into _header. bad
		/// is only ever set, never cleared, when a required word is missing or fails its check.
		/// qsoNumber is incremented for every line and becomes the QSO number when no NR field is
		/// read.
		/// </summary>
		public DXQSO CreateQSOFromCabrilloLine(DALHeader _header, string line, ref int qsoNumber, ref bool bad)
		{
			List<string> contest_line = new List<string>();
			DXQSO qso = new DXQSO(this);
			bool nrFound = false;
			// The first call adopts _header and sets MyDXCC from it, because choice processing
			// needs MyDXCC.
			if (DalHeader == null)
			{
				DalHeader = _header;
			}

			if (MyDXCC == null)
			{
				SetMyDXCC(_header);
			}

			#region Line split

			int ix = 0;
			// Tabs become spaces and runs of spaces separate words, so no empty words are
			// produced.
			string line1 = line.Replace('\t', ' ');
			while (ix < line1.Length)
			{
				string word = "";
				while (ix < line1.Length && line1.Substring(ix, 1) != " ")
				{
				
					word += line1.Substring(ix, 1);
					ix++;
				}
				if (word != "")
					contest_line.Add(word);
				while (ix < line1.Length && line1.Substring(ix, 1) == " ")
				{
					ix++;
				}
			}

			#endregion

			int ctLiIx = 0;
			foreach (string st in cdata.cabrillo_line)
			{
				// A field in parentheses is optional: a missing word does not set bad, and RCVD2
				// and the RECINFO fields read the word without consuming it.
				bool opt = st.StartsWith("(");
				string stValue = st.Replace("(", "").Replace(")", "").Trim();
				#region Choice processing
				// For slash-separated choices, the first choice that matches MyDXCC.MainPrefix
				// followed by >, or a *RGX:pattern>>name choice whose pattern matches this QSO,
				// supplies the field name; if none does, the last choice is used.
				if (stValue.Contains("/"))
				{
					var retValue = string.Empty;
					var choices = stValue.Split('/');
					foreach (var choice in choices)
					{
						if (Regex.IsMatch(choice, @"^*" + MyDXCC.MainPrefix + ">"))
						{
							retValue = Regex.Replace(choice, @"^.+>", "");
							break;
						}
						if (choice.StartsWith("*RGX:") && choice.Contains(">>"))
						{
							string strRgx = Regex.Match(choice, @"\*RGX:(.+)>>").Groups[1].Value;
							// The DXCC is looked up from the callsign read so far, so CALL must
							// come before such a field in cabrillo_line for the lookup to use it.
							if (qso.QSODXCC == null || qso.QSODXCC.MainPrefix == string.Empty)
								qso.QSODXCC = _dxccSearcher?.findDXCC(qso.Callsign);
							if (Helper.CheckRgxPattern(strRgx.Split(';'), qso, this))
							{
								retValue = Regex.Replace(choice, @".+>>", "");
								break;
							}
						}
					}
					if (retValue == string.Empty)
						stValue = choices[choices.GetUpperBound(0)];
					else
						stValue = retValue;
				}
				#endregion

				// Remove formatting.
				if (stValue.Contains(@"{F="))
				{
					// Format specs like {F=...} are removed; the greedy match removes everything
					// up to the last closing brace.
					stValue = Regex.Replace(stValue,"{F=.+}", "");
				}

				switch (stValue)
				{
#region FREQ processing
					#region FREQ
					case "FREQ":
						if (ctLiIx < contest_line.Count)
						{
							// The word is converted to kHz by QSOFreqFromCabrilloFreq and then
							// mapped to a band.
							decimal freq = QSOFreqFromCabrilloFreq(contest_line[ctLiIx],ref bad);
							qso.Band = GetBandFromFreq(freq);
							qso.Frequency_kHz = freq;
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;
					#endregion

					#region MODE
					case "MODE":
						if (ctLiIx < contest_line.Count)
						{
							// Configured Cabrillo mode codes map to the contest mode at the same
							// index; any other code gets a standard mapping but still marks the
							// line bad.
							if (cdata.Cabrillo_Modes.Contains(contest_line[ctLiIx]))
								qso.Mode = cdata.Modes[Array.IndexOf(cdata.Cabrillo_Modes, contest_line[ctLiIx])];
							else
							{
								qso.Mode = contest_line[ctLiIx] switch
								{
									"CW" => "CW",
									"FM" => "FM",
									"RY" => "RTTY",
									"PH" => "SSB",
									"PS" => "PSK31",
									"PM" => "PSK63",
									"PO" => "PSK125",
									"DG" => "FT8",
									_ => "???",
								};
								bad = true;
							}
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;
					#endregion
#endregion

#region DATE-TIME processing


					case "DATE":
						if (ctLiIx < contest_line.Count)
						{							
							DateTime dtAux;
							// On a failed parse dtAux is the default DateTime; the date is stored
							// as UTC without conversion.
							bad = bad | !DateTime.TryParse(contest_line[ctLiIx], out dtAux);
							qso.QSOTime = new DateTime(dtAux.Ticks, DateTimeKind.Utc);
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;
					case "TIME":
						if (ctLiIx < contest_line.Count)
						{
							int hr, min;
							// TIME adds hours and minutes to the date already set, so DATE must
							// come first; for example, 1435 adds 14 hours and 35 minutes. The word
							// must have at least four characters.
							bad = bad | !int.TryParse(contest_line[ctLiIx].Substring(0, 2), out hr) | !int.TryParse(contest_line[ctLiIx].Substring(2, 2), out min);
							qso.QSOTime = qso.QSOTime.AddHours(hr);
							qso.QSOTime = qso.QSOTime.AddMinutes(min);
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;
					case "PERIOD":
						if (ctLiIx < contest_line.Count)
						{
							int iAux;
							bad = bad | !int.TryParse(contest_line[ctLiIx], out iAux);
							qso.Period = iAux;
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;
#endregion

#region QSO DATA processing
					// The own callsign word is consumed but not stored.
					case "MYCALL":
						if (ctLiIx < contest_line.Count)
						{
							// skip
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;

					case "SENT":
						if (ctLiIx < contest_line.Count)
						{
							qso.Sent = contest_line[ctLiIx];
							// RST check: the first character is 1 to 5, then an optional 1 to 9,
							// then 1 to 9, A or S, so 599 passes; only the start is anchored.
							bad = bad || !Regex.IsMatch(contest_line[ctLiIx], "^[1-5][1-9]?[1-9AS]");
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;

					case "NR":
						if (ctLiIx < contest_line.Count)
						{
							int iAux;
							bad = bad | !int.TryParse(contest_line[ctLiIx], out iAux);
							qso.Nr = iAux;
							nrFound = true;
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;

					case "EXCHANGE":
						if (ctLiIx < contest_line.Count)
						{
							// Written to both _header and DalHeader, which can be different
							// objects when DalHeader was set earlier.
							_header.Exchange= contest_line[ctLiIx];
							DalHeader.Exchange = contest_line[ctLiIx];
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;

					case "CALL":
						if (ctLiIx < contest_line.Count)
						{
							qso.Callsign = contest_line[ctLiIx];
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;
						
					case "RCVD1":
						if (ctLiIx < contest_line.Count)
						{
							qso.Rcvd = contest_line[ctLiIx];
							bad = bad || !Regex.IsMatch(contest_line[ctLiIx], "^[1-5][1-9]?[1-9AS]");
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;
					case "RCVD2":
						if (ctLiIx < contest_line.Count)
						{
							// Rcvd is padded with spaces to four characters before RCVD2 is
							// appended: 59 and 14 give "59  14"; a Rcvd longer than four
							// characters marks the line bad.
							var add = 4 - qso.Rcvd.Length;
							if (add >= 0)
							{
								qso.Rcvd += new string(' ',add) + contest_line[ctLiIx];
								if (!opt)
								{
									ctLiIx++;
								}
							}
							else
							{
								bad = true;
							}
						}
						else
						{
							bad = bad || !opt;
						}
						break;

					case "RECINFO":
						if (ctLiIx < contest_line.Count)
						{
							// Hyphens are removed from the received info.
							qso.RecInfo = contest_line[ctLiIx].Replace("-", "");
							if (!opt)
							{
								ctLiIx++;
							}
						}
						else
						{
							bad = bad || !opt;
						}
						break;
					
					#region RECINFO2
					case "RECINFO2":
						if (ctLiIx < contest_line.Count)
						{
							qso.RecInfo2 = contest_line[ctLiIx].Replace("-", "");
							if (!opt)
							{
								ctLiIx++;
							}
						}
						else
						{
							bad = bad || !opt;
						}
						break;
						#endregion

						#region RECINFO3
					case "RECINFO3":
						if (ctLiIx < contest_line.Count)
						{
							qso.RecInfo3 = contest_line[ctLiIx].Replace("-", "");
							if (!opt)
							{
								ctLiIx++;
							}
						}
						else
						{
							bad = bad || !opt;
						}
						break;
					#endregion

					case "MYCQZONE":
						if (ctLiIx < contest_line.Count)
						{
							_header.CQZone = contest_line[ctLiIx];

							bad = bad || !Regex.IsMatch(contest_line[ctLiIx], @"^\d+$");
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;

					case "OPNAME":
						if (ctLiIx < contest_line.Count)
						{
							_header.ContestOPName = contest_line[ctLiIx];
							bad = bad || !Regex.IsMatch(contest_line[ctLiIx], "^[A-Z]+$");
							ctLiIx++;
						}
						else
						{
							bad = true;
						}
						break;

					// DUMMY consumes no word.
					case "DUMMY":
						break;

					case "STN":
						{
							// The STN code defaults to R; only multi-operator categories use the
							// 0/1 word: with ONE transmitter, 1 gives M, and with TWO, 0 gives R1
							// and 1 gives R2.
							string stncod = "R";
							string stColOp = "SINGLE-OP";
							string stColTr = "ONE";

							if (cdata.categories.Contains(_header.ContestCategory))
							{
								int ix2 = Array.IndexOf(cdata.categories, _header.ContestCategory);
								stColOp = cdata.cabrillo_operator[ix2];
								stColTr = cdata.cabrillo_transmitter[ix2];

							}

							if (ctLiIx < contest_line.Count)
							{
								bad = bad || !Regex.IsMatch(contest_line[ctLiIx], "^[01]$");

								if (stColOp == "MULTI-OP")
								{
									switch (stColTr)
									{
										case "ONE":
											if (contest_line[ctLiIx] == "0") 
												stncod = "R";
											else 
												stncod = "M";
											break;

										case "TWO":
											if (contest_line[ctLiIx] == "0")
												stncod = "R1";
											else 
												stncod = "R2";
											break;
										default:
											break;
									}
								}
								ctLiIx++;
							}
							else
							{
								// A missing STN word marks the line bad only when the field is
								// required and the category is not single-operator.
								bad = bad || !opt && !(stColOp == "SINGLE-OP");
							}
							qso.Stn = stncod;
							break;
						}
					default:
						// Unknown field names skip one word.
						ctLiIx++;

						break;
#endregion
				}
			}
			qsoNumber++;
			// Without an NR field, the running count becomes the QSO number: the third line parsed
			// gets 3 if qsoNumber started at 0.
			if (!nrFound)qso.Nr = qsoNumber;
			return qso;
		}

		/// <summary>
		/// Returns kHz: a number above 1000 is taken as kHz and anything else as MHz times 1000, so
		/// 14025 stays 14025 and 7.025 becomes 7025. A value like 2.4G is read as GHz and gives
		/// 2400000. Anything else returns 0 and sets bad.
		/// </summary>
		private decimal QSOFreqFromCabrilloFreq(string freqstring, ref bool bad)
		{
			if (Decimal.TryParse(freqstring, out var retValue))
			{
				return retValue > 1000 ? +retValue : retValue * 1000;
			}
			if (Regex.IsMatch(freqstring, "^[1-9]\\.?[0-9]{1,2}G$"))
			{
				return Decimal.Parse(freqstring.Replace("G","")) * 1000000;
			}

			bad = true;
			return 0;
		}
	}
}
