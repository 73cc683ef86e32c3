/*
 * Stores spot statistics per mult in a SQLite file at a path the caller chooses. A dbinfo table
 * holds a DBVersion entry, and a dxc_stats table holds rows keyed by mult number, ID, band and
 * mode. The constructor builds the schema for a missing or empty file, opens one shared
 * connection, checks the stored version and sets synchronous=off. A write replaces a row by
 * deleting on the four key columns and then inserting, inside a transaction. ReadAllMultStat
 * returns every row.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;
using Utilities;

namespace DXLogDAL
{
	public class DALSQLOther
	{
		private string _fileName;

		private SQLiteConnection dbConnection;

		private int _dbVersion = 1;

		private object lockObject = new object();

		/// <summary>
		/// The result of IsSQLDB is ignored. CheckDBVersion queries dbinfo, so a file without that
		/// table makes the constructor throw.
		/// </summary>
		public DALSQLOther(string fileName)
		{
			_fileName = fileName;
			if (!File.Exists(_fileName) || new FileInfo(_fileName).Length == 0L)
			{
				CreateDatabase();
			}
			dbConnection = new SQLiteConnection($"Data source={_fileName};Version=3");
			dbConnection.Open();
			IsSQLDB();
			CheckDBVersion();
			// With synchronous=off, SQLite does not wait for disk flushes, which trades durability
			// on power loss for write speed.
			ExecSQLCommand("pragma synchronous=off;");
		}

		/// <summary>
		/// Replaces dbConnection without closing the previous connection, so call Close first.
		/// </summary>
		public void ReOpen()
		{
			dbConnection = new SQLiteConnection($"Data source={_fileName};Version=3");
			dbConnection.Open();
			CheckDBVersion();
		}

		public void Close()
		{
			if ((object)dbConnection == null)
			{
				return;
			}
			dbConnection.Close();
			dbConnection = null;
		}

		private bool IsSQLDB()
		{
			SQLiteCommand sQLiteCommand = new SQLiteCommand("pragma quick_check;", dbConnection);
			try
			{
				sQLiteCommand.ExecuteNonQuery();
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Serialises writers through lockObject and commits the delete-then-insert as one
		/// transaction.
		/// </summary>
		public void WriteMultStat(DALSQLMultStat multstat)
		{
			lock (lockObject)
			{
				using (SQLiteTransaction tran = dbConnection.BeginTransaction())
				{
					WriteMultStat(multstat, insertOnly: false, tran);
					tran.Commit();
				}
			}
		}

		/// <summary>
		/// Takes no lock and commits nothing, because the caller owns tran. With insertOnly set to
		/// true the delete is skipped, so any existing row with the same four keys stays and a
		/// second row is added.
		/// </summary>
		public void WriteMultStat(DALSQLMultStat multStat, bool insertOnly, SQLiteTransaction tran)
		{
			string text = "insert into dxc_stats (multnumber, multid, band, mode, spotscount, lastspottime) ";
			text += "values (@multnumber,@multid,@band,@mode,@spotscount,@lastspottime)";
			// SpecifyKind only relabels LastSpotTime as UTC; it does not shift the clock value.
			SQLiteParameter[] parameters = new SQLiteParameter[6]
			{
				new SQLiteParameter("@multnumber", multStat.MultNumber),
				new SQLiteParameter("@multid", multStat.MultID),
				new SQLiteParameter("@band", multStat.Band),
				new SQLiteParameter("@mode", multStat.Mode),
				new SQLiteParameter("@spotscount", multStat.SpotCount),
				new SQLiteParameter("@lastspottime", DateTime.SpecifyKind(multStat.LastSpotTime, DateTimeKind.Utc))
			};
			if (!insertOnly)
			{
				SQLiteCommand deleteCommand = new SQLiteCommand("delete from dxc_stats where multnumber=@multnumber and multid=@multid and band=@band and mode=@mode", dbConnection, tran);
				deleteCommand.Parameters.Add(new SQLiteParameter("@multnumber", multStat.MultNumber));
				deleteCommand.Parameters.Add(new SQLiteParameter("@multid", multStat.MultID));
				deleteCommand.Parameters.Add(new SQLiteParameter("@band", multStat.Band));
				deleteCommand.Parameters.Add(new SQLiteParameter("@mode", multStat.Mode));
				deleteCommand.ExecuteNonQuery();
			}
			SQLiteCommand sQLiteCommand = new SQLiteCommand(text, dbConnection, tran);
			sQLiteCommand.Parameters.AddRange(parameters);
			sQLiteCommand.ExecuteNonQuery();
		}

		/// <summary>
		/// Text ending in Z is parsed with en-US rules and adjusted to UTC. If that parse fails,
		/// the time is left at DateTime.MinValue. Other values go through GetDateTime and are
		/// relabelled as UTC.
		/// </summary>
		public List<DALSQLMultStat> ReadAllMultStat()
		{
			List<DALSQLMultStat> list = new List<DALSQLMultStat>();
			SQLiteDataReader sQLiteDataReader = new SQLiteCommand("select multnumber,multid,band,mode,spotscount,lastspottime from dxc_stats", dbConnection).ExecuteReader();
			while (sQLiteDataReader.Read())
			{
				DALSQLMultStat item = new DALSQLMultStat
				{
					MultNumber = sQLiteDataReader.GetInt32(0),
					MultID = sQLiteDataReader.GetString(1),
					Band = sQLiteDataReader.GetString(2),
					Mode = sQLiteDataReader.GetString(3),
					SpotCount = sQLiteDataReader.GetInt32(4)
				};
				string text = sQLiteDataReader.GetString(5);
				if (text.EndsWith("Z"))
				{
					DateTime.TryParse(text, System.Globalization.CultureInfo.GetCultureInfo("en-US"), System.Globalization.DateTimeStyles.AdjustToUniversal, out item.LastSpotTime);
				}
				else
				{
					item.LastSpotTime = DateTime.SpecifyKind(sQLiteDataReader.GetDateTime(5), DateTimeKind.Utc);
				}
				list.Add(item);
			}
			sQLiteDataReader.Close();
			return list;
		}

		/// <summary>
		/// A zero-length file is reused as it is; CreateFile runs only when no file exists at the
		/// path.
		/// </summary>
		private void CreateDatabase()
		{
			if (!File.Exists(_fileName))
			{
				SQLiteConnection.CreateFile(_fileName);
			}
			CreateDBStructure();
		}

		/// <summary>
		/// result stays 0 when the DBVersion row is missing or not an integer, and if several rows
		/// exist the last one read wins. Any value below _dbVersion (1) goes to MigrateDBStructure.
		/// </summary>
		private void CheckDBVersion()
		{
			int result = 0;
			SQLiteCommand sQLiteCommand = new SQLiteCommand("select infokey,infovalue from dbinfo where infokey='DBVersion'", dbConnection);
			SQLiteDataReader sQLiteDataReader = sQLiteCommand.ExecuteReader();
			while (sQLiteDataReader.Read())
			{
				string infoKey = sQLiteDataReader.GetString(0);
				int.TryParse(sQLiteDataReader.GetString(1), out result);
			}
			sQLiteDataReader.Close();
			if (result < _dbVersion)
			{
				MigrateDBStructure(result);
			}
		}

		/// <summary>
		/// Writes _dbVersion into dbinfo, so a new file passes CheckDBVersion without migration.
		/// This method closes the connection it opened, and the constructor opens another one
		/// afterwards.
		/// </summary>
		private void CreateDBStructure()
		{
			dbConnection = new SQLiteConnection($"Data source={_fileName};Version=3");
			dbConnection.Open();
			ExecSQLCommand("create table dbinfo (infokey varchar(30), infovalue varchar(30))");
			ExecSQLCommand($"insert into dbinfo (infokey,infovalue) values('DBVersion','{_dbVersion}')");
			ExecSQLCommand("create table dxc_stats(multnumber int, multid varchar(50), band varchar(20), mode varchar(20), spotscount int, lastspottime datetime)");
			dbConnection.Close();
		}

		private void ExecSQLCommand(string sqlCmd)
		{
			SQLiteCommand sQLiteCommand = new SQLiteCommand(sqlCmd, dbConnection);
			try
			{
				sQLiteCommand.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Adds the parameters in list order; a null list runs the statement without parameters.
		/// </summary>
		private void ExecSQLCommand(string sqlCmd, List<SQLiteParameter> sqlParams, SQLiteTransaction trans)
		{
			SQLiteCommand sQLiteCommand = new SQLiteCommand(sqlCmd, dbConnection, trans);
			if (sqlParams != null)
			{
				foreach (SQLiteParameter sqlParam in sqlParams)
				{
					sQLiteCommand.Parameters.Add(sqlParam);
				}
			}
			sQLiteCommand.ExecuteNonQuery();
		}

		private void MigrateDBStructure(int initVersion)
		{
		}
	}
}
