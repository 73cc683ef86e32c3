/*
 * Keeps default message texts per contest type in a SQLite file, DefMsgs.sdb, under the given
 * application path. The file has one table, defmessages, whose rows each hold a contest type, a
 * message type and the content. The constructor creates the file if it is absent and opens a
 * long-lived connection. If the file fails an integrity check or lacks the table, the constructor
 * deletes it and builds it again. GetMSGList maps a contest's rows onto a DALMSG, and SaveMSG
 * replaces one row; both use the connection the constructor leaves open.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Threading;
using Utilities;

namespace DXLogDAL
{
	public class DALSQLMSGDB
	{
		private SQLiteConnection dbConnection;

		private string _defFileName = "DefMsgs.sdb";

		private string _fileName = "";

		/// <summary>
		/// A file that exists but fails IsSQLDB is rebuilt from scratch, which discards any stored
		/// messages.
		/// </summary>
		public DALSQLMSGDB(string appPath)
		{
			_fileName = Path.Combine(appPath, _defFileName);
			if (!File.Exists(_fileName))
			{
				CreateDatabase();
			}
			dbConnection = new SQLiteConnection($"Data source={_fileName};Version=3");
			dbConnection.Open();
			if (!IsSQLDB())
			{
				dbConnection.Close();
				dbConnection = null;
				// Collecting first lets SQLite objects that are no longer referenced release the
				// file before File.Delete runs.
				GC.Collect();
				try
				{
					bool deleted = false;
					int attempt = 1;
					// Makes at most seven delete attempts, sleeping 100, 200 and up to 700 ms
					// before each one, so a locked file costs at most 2800 ms of waiting.
					while (attempt < 8 && !deleted)
					{
						try
						{
							Thread.Sleep(attempt * 100);
							File.Delete(_fileName);
							deleted = true;
						}
						catch (IOException)
						{
							attempt++;
						}
					}
					// Runs whether or not the delete succeeded. Any exception from recreating or
					// reopening the file is caught and dropped below.
					CreateDatabase();
					dbConnection = new SQLiteConnection($"Data source={_fileName};Version=3");
					dbConnection.Open();
				}
				catch (Exception ex)
				{
					ex.Message.ToString();
				}
			}
		}

		private bool IsSQLDB()
		{
			SQLiteCommand sQLiteCommand = new SQLiteCommand("pragma quick_check;", dbConnection);
			try
			{
				sQLiteCommand.ExecuteNonQuery();
				ExecSQLCommand("select count(*) from defmessages");
				return true;
			}
			catch
			{
				return false;
			}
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
		/// A second call returns at once because the field is already null.
		/// </summary>
		public void Close()
		{
			if ((object)dbConnection == null)
			{
				return;
			}
			dbConnection.Close();
			dbConnection = null;
		}

		public void CreateDatabase()
		{
			SQLiteConnection.CreateFile(_fileName);
			CreateDBStructure();
		}

		/// <summary>
		/// Assigns dbConnection to a temporary connection and closes it once the table exists, so
		/// the caller must open a new connection afterwards, as the constructor does.
		/// </summary>
		public void CreateDBStructure()
		{
			dbConnection = new SQLiteConnection($"Data source={_fileName};Version=3");
			dbConnection.Open();
			ExecSQLCommand("create table defmessages (contesttype varchar(100), msgtype varchar(30), msgcontent varchar(256))");
			dbConnection.Close();
		}

		/// <summary>
		/// Returns null when the contest type has no rows or any exception occurs. Message types
		/// are matched without regard to case through ToUpper, and unknown types are skipped. When
		/// two rows share a type, the one read later wins; a message with no row keeps its empty
		/// default.
		/// </summary>
		public DALMSG GetMSGList(string contestType)
		{
			try
			{
				DALMSG dALMSG = new DALMSG();
				string text = "select contesttype, msgtype, msgcontent from defmessages where contesttype=@contesttype";
				SQLiteParameter[] parameters = new SQLiteParameter[1]
				{
					new SQLiteParameter("@contesttype", contestType)
				};
				SQLiteCommand sQLiteCommand = new SQLiteCommand(text, dbConnection);
				sQLiteCommand.Parameters.AddRange(parameters);
				SQLiteDataReader sQLiteDataReader = sQLiteCommand.ExecuteReader();
				if (sQLiteDataReader.HasRows)
				{
					dALMSG.ContestName = contestType;
					while (sQLiteDataReader.Read())
					{
						switch (sQLiteDataReader.GetString(1).ToUpper())
						{
						case "MSG_1":
							dALMSG.CWMessage1 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_2":
							dALMSG.CWMessage2 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_3":
							dALMSG.CWMessage3 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_4":
							dALMSG.CWMessage4 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_5":
							dALMSG.CWMessage5 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_6":
							dALMSG.CWMessage6 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_7":
							dALMSG.CWMessage7 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_INS":
							dALMSG.CWMessageINS = sQLiteDataReader.GetString(2);
							break;
						case "MSG_PLUS":
							dALMSG.CWMessagePLUS = sQLiteDataReader.GetString(2);
							break;
						case "MSG_SP_1":
							dALMSG.SP_CWMessage1 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_SP_2":
							dALMSG.SP_CWMessage2 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_SP_3":
							dALMSG.SP_CWMessage3 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_SP_4":
							dALMSG.SP_CWMessage4 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_SP_5":
							dALMSG.SP_CWMessage5 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_SP_6":
							dALMSG.SP_CWMessage6 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_SP_7":
							dALMSG.SP_CWMessage7 = sQLiteDataReader.GetString(2);
							break;
						case "MSG_SP_INS":
							dALMSG.SP_CWMessageINS = sQLiteDataReader.GetString(2);
							break;
						case "MSG_SP_PLUS":
							dALMSG.SP_CWMessagePLUS = sQLiteDataReader.GetString(2);
							break;
						}
					}
					sQLiteDataReader.Close();
					return dALMSG;
				}
				sQLiteDataReader.Close();
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// The delete and the insert run in one transaction, so this method leaves exactly one row
		/// for each contest and message type pair it writes.
		/// </summary>
		public void SaveMSG(string contestType, string msgType, string msgContent)
		{
			SQLiteTransaction tran = dbConnection.BeginTransaction();
			string cmdText = "delete from defmessages where contesttype=@contesttype and msgtype=@msgtype";
			SQLiteParameter[] parameters = new SQLiteParameter[2]
			{
				new SQLiteParameter("@contesttype", contestType),
				new SQLiteParameter("@msgtype", msgType)
			};
			SQLiteCommand sQLiteCommand = new SQLiteCommand(cmdText, dbConnection, tran);
			sQLiteCommand.Parameters.AddRange(parameters);
			sQLiteCommand.ExecuteNonQuery();
			string cmdText2 = "insert into defmessages (contesttype, msgtype, msgcontent) values(@contesttype, @msgtype, @msgcontent)";
			SQLiteParameter[] parameters2 = new SQLiteParameter[3]
			{
				new SQLiteParameter("@contesttype", contestType),
				new SQLiteParameter("@msgtype", msgType),
				new SQLiteParameter("@msgcontent", msgContent)
			};
			SQLiteCommand sQLiteCommand2 = new SQLiteCommand(cmdText2, dbConnection, tran);
			sQLiteCommand2.Parameters.AddRange(parameters2);
			sQLiteCommand2.ExecuteNonQuery();
			tran.Commit();
		}
	}
}
