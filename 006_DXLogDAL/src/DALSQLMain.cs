/*
 * Stores a contest log in one SQLite file and keeps two plain-text side files, notes and gab, next
 * to it. The database holds QSO rows, their scoring rows, QTC rows, schedules, a multiplier plan,
 * and header settings split across key/value, CW-message and window-layout tables. The constructor
 * creates the schema if the file is missing or empty, and rebuilds the file through DALMain when
 * the first SQL statement fails on it. It then upgrades the schema one version at a time up to
 * _dbVersion. Every query goes through the single dbConnection field, so after Close no database
 * method works until ReOpen builds a new connection. Each write either wraps one operation in its
 * own transaction or takes a caller's transaction so that a batch commits together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;
using ErrorLogger;

namespace DXLogDAL
{
    /// <summary>
    /// One instance owns one open connection plus the three file paths derived from the constructor
    /// argument; its methods do not lock, so concurrent calls on one instance share that connection
    /// unguarded.
    /// </summary>
    public class DALSQLMain
    {
        /// <summary>
        /// Path of the SQLite database file; the notes and gab file names are built by appending
        /// suffixes to it.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Notes side file: the database path plus ".not", so "contest.db" gives "contest.db.not".
        /// </summary>
        private string _noteFileName;
        /// <summary>
        /// Gab side file: the database path plus "_gab.txt", so "contest.db" gives
        /// "contest.db_gab.txt".
        /// </summary>
        private string _gabFileName;
        /// <summary>
        /// The one connection every query and transaction uses; CreateDBStructure,
        /// ConvertFromOldFormat and ReOpen replace it, and Close sets it to null.
        /// </summary>
        private SQLiteConnection dbConnection;
        /// <summary>
        /// Schema version stamped into new files and the target CheckDBVersion upgrades older files
        /// to; raising it needs a matching step in MigrateDBStructure and the same tables or
        /// columns in CreateDBStructure, or new and upgraded files will differ.
        /// </summary>
        private int _dbVersion = 7;

        /// <summary>
        /// The order of steps matters: the schema must exist before the connection opens, the
        /// format check must run before any table is read, and the version upgrade must finish
        /// before any caller reads columns that newer versions added.
        /// </summary>
        public DALSQLMain(string fileName)
        {
            _fileName = fileName;
            _noteFileName = fileName + ".not";
            _gabFileName = fileName + "_gab.txt";
            // A zero-length file is treated like a missing one; CreateDatabase then skips creating
            // the file and builds the tables inside the empty existing file.
            if (!File.Exists(_fileName) || new FileInfo(_fileName).Length == 0)
            {
                // CreateDatabase closes the connection it used to build the tables, so a fresh
                // connection is opened just below.
                CreateDatabase();
            }
            // DateTimeKind=Utc in the connection string makes the provider hand back DateTime
            // values marked as UTC, which matches the SpecifyKind calls the write methods apply.
            dbConnection = new SQLiteConnection(string.Format("Data source={0};Version=3;DateTimeKind=Utc", _fileName));
            // Once this connection is open, a file that is not a SQLite database only fails at its
            // first statement, which is the IsSQLDB probe that follows.
            dbConnection.Open();
            // if database structure and if old data file, convert to SQL
            if(!(IsSQLDB()))
                ConvertFromOldFormat();
            // check database version, potentially update to new version
            CheckDBVersion();
            // to write fast -> unsafe
            ExecSQLCommand("pragma synchronous=off;");
        }

        /// <summary>
        /// Also clears the scoring rows, so no qsodatacalc row is left for a QSO that no longer
        /// exists; the two deletes run as separate statements with no shared transaction.
        /// </summary>
        public void DeleteQSOData()
        {
            ExecSQLCommand("delete from qsodata;");
            DeleteQSODataCalc();
        }


        /// <summary>
        /// Removes only the scoring rows and keeps the QSOs; afterwards CalcDataExists returns
        /// false until WriteQSOCalcData or a WriteQSO call with insertCalc set adds rows again.
        /// </summary>
        public void DeleteQSODataCalc()
        {
            ExecSQLCommand("delete from qsodatacalc;");
        }

        /// <summary>
        /// Empties qtcdata as a single statement outside any transaction.
        /// </summary>
        public void DeleteQTCData()
        {
            ExecSQLCommand("delete from qtcdata;");
        }
        public void ReOpen()
        {
            dbConnection = new SQLiteConnection(string.Format("Data source={0};Version=3;DateTimeKind=Utc", _fileName));
            dbConnection.Open();
            // check database version, potentially update to new version
            CheckDBVersion();
        }

        /// <summary>
        /// convert from DALMain to DALSQLMain
        /// DALMain uses DALQSO
        /// </summary>
        private void ConvertFromOldFormat()
        {
            // The old-format reader needs the file to itself, so the SQLite connection is closed
            // and the field cleared before DALMain opens the same path.
            dbConnection.Close();
            dbConnection = null;
            DALMain dalm = new DALMain(_fileName);
            // The backup is requested before the file is deleted below, because everything read
            // from the old file afterwards lives only in memory until it is written back.
            dalm.CreateBackupFile();
            DALHeader dalhdr = dalm.ReadHeader();
            // Every old record is loaded into memory at once, so memory use grows with the size of
            // the old log.
            List<DALQSO> dalqsoList = dalm.ReadAllQSO();
            dalm.Close();
            // Deleting the file makes CreateDatabase create a brand-new file at the current schema
            // version, so CheckDBVersion later finds nothing to migrate.
            File.Delete(_fileName);
            CreateDatabase();
            dbConnection = new SQLiteConnection(string.Format("Data source={0};Version=3;DateTimeKind=Utc", _fileName));
            dbConnection.Open();
            // The header is written in its own transaction, so it is committed before, and
            // separately from, the QSO batch below.
            WriteHeader(dalhdr);
            // All converted QSOs share one transaction, so they are committed together with one
            // commit instead of one per row.
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            foreach(DALQSO qso in dalqsoList)
                WriteQSO(new DALSQLQSO(qso), true, tran, false);
            tran.Commit();
        }

        /// <summary>
        /// Calling Close again is harmless: the null check returns at once. Any other database
        /// method called before ReOpen will use a null connection.
        /// </summary>
        public void Close()
        {
            if (dbConnection == null)
                return;
            dbConnection.Close();
            dbConnection = null;
        }

        private bool IsSQLDB()
        {
            SQLiteCommand testCmd = new SQLiteCommand("pragma quick_check;", dbConnection);
            try
            {
                testCmd.ExecuteNonQuery();
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Replaces a single header key by deleting its rows and inserting one new row in one
        /// transaction, which leaves exactly one row for pKey even if duplicates existed. CW
        /// message names passed here land in headerinfo rather than cwrttymsgs; ReadHeader sends
        /// both tables through the same switch, so they still load.
        /// </summary>
        public void WriteHeader(DALHeader header, string pKey)
        {
            // read pKey from headerinfo table, when not existing, add, when exists, update
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            // The delete and the insert each get their own parameter list; the insert's list comes
            // from GetSqlHeaderParam, which also carries @parName.
            SQLiteParameter pKeyParm = new SQLiteParameter("@parName");
            pKeyParm.Value = pKey;
            parms.Add(pKeyParm);

            // The delete and the insert commit as one unit, so the key is not left removed once
            // the commit succeeds.
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            ExecSQLCommand("delete from headerinfo where hdrname=@parName", parms, tran);
            string cmdTxt = "insert into headerinfo (hdrname,hdrvalue) values(@parName,@parValue)";
            // GetSqlHeaderParam picks the value: known names map to DALHeader properties, and any
            // other name is looked up among the custom parameters.
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam(pKey, header), tran);
            tran.Commit();
        }

        /// <summary>
        /// Rewrites the whole header from scratch. It empties the key/value, CW message and both
        /// layout tables, then inserts every fixed key, each custom parameter, the CW messages and
        /// the layouts, and commits all of it together at the end.
        /// </summary>
        public void WriteHeader(DALHeader header)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            ExecSQLCommand("delete from headerinfo", null, tran);
            ExecSQLCommand("delete from cwrttymsgs", null, tran);
            ExecSQLCommand("delete from formlayout", null, tran);
            ExecSQLCommand("delete from formlayoutcolors", null, tran);

            // The stored key names are what SetDALHeaderParam matches on when reading back.
            // "Address3" carries AddressCountry and "WAZZone" carries CQZone, so renaming a key
            // here without doing the same there breaks the round trip.
            string cmdTxt = "insert into headerinfo (hdrname,hdrvalue) values(@parName,@parValue)";
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("Callsign", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("Address1", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("Address2", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("Address3", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("AddressCity", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("AddressState", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("AddressZip", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("RequestCertificate", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("Email", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("Club", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ContestCategory", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ContestClass", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ContestMode", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ContestName", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ContestOperators", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ContestOPName", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ContestOverlay", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ContestStation", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ContestPower", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("DXCCPrefix", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("Exchange", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("GridSquare", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("ITUZone", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("LiveScoreAutoSend", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("Name", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("State", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("WAZZone", header), tran);
            // Custom parameters take the default branch of GetSqlHeaderParam, so their values come
            // from GetCustomParameter under their own names.
            foreach (string key in header.CustomParameters.Keys)
            {
                ExecSQLCommand(cmdTxt, GetSqlHeaderParam(key, header), tran);
            }
            // The same @parName and @parValue pair is reused for a different table; ReadHeader
            // later sends these rows through the same SetDALHeaderParam switch as headerinfo.
            cmdTxt = "insert into cwrttymsgs (msgname,msgvalue) values(@parName,@parValue)";
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("CWMessage1", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("CWMessage2", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("CWMessage3", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("CWMessage4", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("CWMessage5", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("CWMessage6", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("CWMessage7", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("CWMessageINS", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("CWMessagePLUS", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("SP_CWMessage1", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("SP_CWMessage2", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("SP_CWMessage3", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("SP_CWMessage4", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("SP_CWMessage5", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("SP_CWMessage6", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("SP_CWMessage7", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("SP_CWMessageINS", header), tran);
            ExecSQLCommand(cmdTxt, GetSqlHeaderParam("SP_CWMessagePLUS", header), tran);
            // Each layout adds one formlayout row and 20 formlayoutcolors rows inside this same
            // transaction.
            foreach (CustomFormLayoutClass cfl in header.FormLayoutList)
            {
                SaveFormLayout(cfl.FormID, cfl.FormLayout, tran);
            }
            tran.Commit();
        }

        /// <summary>
        /// Replaces or adds one QSO together with its scoring row, in a transaction of its own.
        /// </summary>
        public void WriteQSO(DALSQLQSO qso)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            WriteQSO(qso, false, tran, true);
            tran.Commit();
        }

        /// <summary>
        /// Writes the whole list in one transaction. An empty list commits an empty transaction. An
        /// exception partway leaves the transaction uncommitted, so none of the rows written so far
        /// are committed.
        /// </summary>
        public void WriteBulkQSOS(List<DALSQLQSO> qsoList, bool insertOnly, bool insertCalc)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            foreach (DALSQLQSO qso in qsoList)
            {
                WriteQSO(qso, insertOnly, tran, insertCalc);
            }
            tran.Commit();
        }


        /// <summary>
        /// Same as the single-QSO overload but lets the caller choose between insert-only and
        /// replace, and whether the scoring row is written too.
        /// </summary>
        public void WriteQSO(DALSQLQSO qso, bool insertOnly, bool insertCalc)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            WriteQSO(qso, insertOnly, tran, insertCalc);
            tran.Commit();
        }

        /// <summary>
        /// Core QSO writer; it runs inside the caller's transaction and never commits. With
        /// insertOnly true, an existing idqso makes the insert throw, because idqso is the primary
        /// key of qsodata. With it false, the old row is deleted first, so the effect is a replace.
        /// </summary>
        public void WriteQSO(DALSQLQSO qso, bool insertOnly, SQLiteTransaction tran, bool insertCalc)
        {
            // The column list, the values list and the 22 parameter names must line up; a new
            // column needs an entry in all three and in the parameter array size.
            string cmdTxt = "insert into qsodata (idqso,band,period,frequency,mode,qsotime,callsign,sent,nr,rcvd,recinfo,recinfo2,recinfo3,stn,originstnid,originidqso,xqso,qsotimestamp,qsoguid,operator,recfileindex,recfileposition) ";
            cmdTxt += "values (@idqso,@band,@period,@frequency,@mode,@qsotime,@callsign,@sent,@nr,@rcvd,@recinfo,@recinfo2,@recinfo3,@stn,@originstnid,@originidqso,@xqso,@qsotimestamp,@qsoguid,@operator,@recfileindex,@recfileposition)";
            SQLiteParameter[] parm = new SQLiteParameter[22];

            parm[0] = new SQLiteParameter("@idqso", qso.IDQSO);
            parm[1] = new SQLiteParameter("@band", qso.Band);
            parm[2] = new SQLiteParameter("@period", qso.Period);
            parm[3] = new SQLiteParameter("@frequency", qso.Frequency);
            parm[4] = new SQLiteParameter("@mode", qso.Mode);
            // SpecifyKind only relabels the value as UTC and does not convert it: a local 10:00 is
            // stored as 10:00. The stored time is therefore whatever clock the caller filled in.
            parm[5] = new SQLiteParameter("@qsotime", DateTime.SpecifyKind(qso.QSOTime,DateTimeKind.Utc));
            parm[6] = new SQLiteParameter("@callsign", qso.Callsign);
            parm[7] = new SQLiteParameter("@sent", qso.Sent);
            parm[8] = new SQLiteParameter("@nr", qso.Nr);
            parm[9] = new SQLiteParameter("@rcvd", qso.Rcvd);
            parm[10] = new SQLiteParameter("@recinfo", qso.RecInfo);
            parm[11] = new SQLiteParameter("@recinfo2", qso.RecInfo2);
            parm[12] = new SQLiteParameter("@recinfo3", qso.RecInfo3);
            parm[13] = new SQLiteParameter("@stn", qso.Stn);
            parm[14] = new SQLiteParameter("@originstnid", qso.OriginStnID);
            parm[15] = new SQLiteParameter("@originidqso", qso.OriginIDQSO);
            parm[16] = new SQLiteParameter("@xqso", qso.XQSO);
            parm[17] = new SQLiteParameter("@qsotimestamp", DateTime.SpecifyKind(qso.Timestamp,DateTimeKind.Utc));
            parm[18] = new SQLiteParameter("@qsoguid", qso.QSOGuid);
            parm[19] = new SQLiteParameter("@operator", qso.Operator);
            parm[20] = new SQLiteParameter("@recfileindex", qso.RecFileIndex);
            parm[21] = new SQLiteParameter("@recfileposition", qso.RecFilePosition);

            // In replace mode the delete and the insert run in the same transaction. If no row has
            // this id, the delete affects nothing and the call behaves as a plain insert.
            if (!insertOnly)
            {
                SQLiteCommand delCmd = new SQLiteCommand(string.Format("delete from qsodata where idqso={0}", qso.IDQSO), dbConnection, tran);
                delCmd.ExecuteNonQuery();
            }
            SQLiteCommand sqlCmd = new SQLiteCommand(cmdTxt, dbConnection, tran);
            sqlCmd.Parameters.AddRange(parm);
            sqlCmd.ExecuteNonQuery();
            // The scoring row follows the same insertOnly rule as the QSO row, so a replace
            // updates both tables together.
            if (insertCalc)
                WriteQSOCalcData(qso, insertOnly, tran);
        }


        /// <summary>
        /// Plain insert with no key check: adding the same schedule twice stores two rows, and
        /// RemoveSKED would then delete both.
        /// </summary>
        public void WriteSKED(DALSQLSKED sked)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();

            string cmdTxt = "insert into skeds (callsign,skedtime,frequency,mode,comments) ";
            cmdTxt += "values (@callsign,@skedtime,@frequency,@mode,@comments)";
            SQLiteParameter[] parm = new SQLiteParameter[5];

            parm[0] = new SQLiteParameter("@callsign", sked.Callsign);
            // RemoveSKED builds its time parameter the same way; the equality match on skedtime
            // depends on both sides being stored in the same form.
            parm[1] = new SQLiteParameter("@skedtime", DateTime.SpecifyKind(sked.SkedTime,DateTimeKind.Utc));
            parm[2] = new SQLiteParameter("@frequency", sked.Frequency);
            parm[3] = new SQLiteParameter("@mode", sked.Mode);
            parm[4] = new SQLiteParameter("@comments", sked.Comments);

            SQLiteCommand sqlCmd = new SQLiteCommand(cmdTxt, dbConnection, tran);
            sqlCmd.Parameters.AddRange(parm);
            sqlCmd.ExecuteNonQuery();
            tran.Commit();
        }

        /// <summary>
        /// Deletes every schedule whose callsign and time both match; frequency, mode and comments
        /// play no part in the match.
        /// </summary>
        public void RemoveSKED(DALSQLSKED sked)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();

            string cmdTxt = "delete from skeds where callsign=@callsign and skedtime=@skedtime ";
            SQLiteParameter[] parm = new SQLiteParameter[2];

            parm[0] = new SQLiteParameter("@callsign", sked.Callsign);
            parm[1] = new SQLiteParameter("@skedtime", DateTime.SpecifyKind(sked.SkedTime, DateTimeKind.Utc));

            SQLiteCommand sqlCmd = new SQLiteCommand(cmdTxt, dbConnection, tran);
            sqlCmd.Parameters.AddRange(parm);
            sqlCmd.ExecuteNonQuery();
            tran.Commit();
        }


        /// <summary>
        /// Always replaces: any scoring row with this IDQSO is deleted before the new one is
        /// inserted.
        /// </summary>
        public void WriteQSOCalcData(DALSQLQSO qso)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            WriteQSOCalcData(qso, false, tran);
            tran.Commit();
        }

        /// <summary>
        /// Writes scoring rows for the whole list in one transaction; this path never touches
        /// qsodata.
        /// </summary>
        public void WriteBulkQSOCalcData(List<DALSQLQSO> qsoList, bool insertOnly)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            foreach (DALSQLQSO qso in qsoList)
            {
                WriteQSOCalcData(qso, insertOnly, tran);
            }
            tran.Commit();
        }

        /// <summary>
        /// Core scoring writer, run inside the caller's transaction. The row is linked to its QSO
        /// only through the matching idqso value, and since idqso is this table's primary key, an
        /// insert-only write of an existing id throws.
        /// </summary>
        public void WriteQSOCalcData(DALSQLQSO qso, bool insertOnly, SQLiteTransaction tran)
        {
            string cmdTxt = "insert into qsodatacalc (idqso,points,mult1,mult2,mult3,dxcc,cqzone,ituzone,invalidqso,doubleqso,multkey) ";
            cmdTxt += "values (@idqso,@points,@mult1,@mult2,@mult3,@dxcc,@cqzone,@ituzone,@invalidqso,@doubleqso,@multkey)";
            SQLiteParameter[] parm = new SQLiteParameter[11];

            // idqso must equal the QSO's id in qsodata; the pair is what DeleteQSOData and the
            // replace logic rely on to keep the two tables aligned.
            parm[0] = new SQLiteParameter("@idqso", qso.IDQSO);
            parm[1] = new SQLiteParameter("@points", qso.Points);
            parm[2] = new SQLiteParameter("@mult1", qso.Mult1);
            parm[3] = new SQLiteParameter("@mult2", qso.Mult2);
            parm[4] = new SQLiteParameter("@mult3", qso.Mult3);
            parm[5] = new SQLiteParameter("@dxcc", qso.DXCC);
            parm[6] = new SQLiteParameter("@cqzone", qso.CQZone);
            parm[7] = new SQLiteParameter("@ituzone", qso.ITUZone);
            parm[8] = new SQLiteParameter("@invalidqso", qso.InvalidQSO);
            parm[9] = new SQLiteParameter("@doubleqso", qso.DoubleQSO);
            parm[10] = new SQLiteParameter("@multkey", qso.MultKey);
            if (!insertOnly)
            {
                SQLiteCommand delCmd = new SQLiteCommand(string.Format("delete from qsodatacalc where idqso={0}", qso.IDQSO), dbConnection, tran);
                delCmd.ExecuteNonQuery();
            }
            SQLiteCommand sqlCmd = new SQLiteCommand(cmdTxt, dbConnection, tran);
            sqlCmd.Parameters.AddRange(parm);
            sqlCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Always replaces one QTC row by id, in its own transaction.
        /// </summary>
        public void WriteQTC(DALSQLQTC qtc)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            WriteQTC(qtc, false, tran);
            tran.Commit();
        }

        /// <summary>
        /// Writes each QTC in replace mode inside one transaction, so the list is committed as a
        /// unit.
        /// </summary>
        public void WriteBulkQTC(List<DALSQLQTC> qtcList)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            foreach (DALSQLQTC qtc in qtcList)
                WriteQTC(qtc, false, tran);
            tran.Commit();
        }

        /// <summary>
        /// Core QTC writer, run in the caller's transaction; as with QSOs, idqtc is the primary
        /// key, so insert-only on an existing id throws.
        /// </summary>
        public void WriteQTC(DALSQLQTC qtc, bool insertOnly, SQLiteTransaction tran)
        {
            string cmdTxt = "insert into qtcdata (idqtc,frequency,band,mode,datatime,callsign,datagroup,datanumber,qtctime,qtccall,qtcserial,qtcband,originstnid,originidqtc,issentqtc) ";
            cmdTxt += "values (@idqtc,@frequency,@band,@mode,@datatime,@callsign,@datagroup,@datanumber,@qtctime,@qtccall,@qtcserial,@qtcband,@originstnid,@originidqtc,@issentqtc)";
            SQLiteParameter[] parm = new SQLiteParameter[15];

            parm[0] = new SQLiteParameter("@idqtc", qtc.IDQTC);
            parm[1] = new SQLiteParameter("@frequency", qtc.Frequency);
            parm[2] = new SQLiteParameter("@band", qtc.Band);
            parm[3] = new SQLiteParameter("@mode", qtc.Mode);
            parm[4] = new SQLiteParameter("@datatime", DateTime.SpecifyKind(qtc.DataTime,DateTimeKind.Utc));
            parm[5] = new SQLiteParameter("@callsign", qtc.Callsign);
            parm[6] = new SQLiteParameter("@datagroup", qtc.Group);
            parm[7] = new SQLiteParameter("@datanumber", qtc.Number);
            // QTC time is stored as text (a varchar(6) column) rather than as a datetime, unlike
            // datatime just above.
            parm[8] = new SQLiteParameter("@qtctime", qtc.QTCTime);
            parm[9] = new SQLiteParameter("@qtccall", qtc.QTCCall);
            parm[10] = new SQLiteParameter("@qtcserial", qtc.QTCSerial);
            parm[11] = new SQLiteParameter("@qtcband", qtc.QTCBand);
            parm[12] = new SQLiteParameter("@originstnid", qtc.OriginSTNID);
            parm[13] = new SQLiteParameter("@originidqtc", qtc.OriginIDQTC);
            parm[14] = new SQLiteParameter("@issentqtc", qtc.IsSentQTC);
            if (!insertOnly)
            {
                // Replace mode removes the earlier row with this idqtc before the insert below.
                SQLiteCommand delCmd = new SQLiteCommand(string.Format("delete from qtcdata where idqtc={0}", qtc.IDQTC), dbConnection, tran);
                delCmd.ExecuteNonQuery();
            }
            SQLiteCommand sqlCmd = new SQLiteCommand(cmdTxt, dbConnection, tran);
            sqlCmd.Parameters.AddRange(parm);
            sqlCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Replaces one multiplier-plan row in its own transaction.
        /// </summary>
        public void WriteMultPlan(DALSQLMultPlan multplan)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            WriteMultPlan(multplan, false, tran);
            tran.Commit();
        }
        /// <summary>
        /// Replaces each plan row in the list inside a single transaction.
        /// </summary>
        public void WriteMultPlanList(List<DALSQLMultPlan> mlist)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            foreach (DALSQLMultPlan mp in mlist)
                WriteMultPlan(mp, false, tran);
            tran.Commit();
        }

        /// <summary>
        /// Core plan writer. The mode column is always written as an empty string whatever
        /// multPlan.Mode holds. The delete key from GetMultPlanKeyParams also uses an empty mode,
        /// so replace mode finds the rows written here.
        /// </summary>
        public void WriteMultPlan(DALSQLMultPlan multPlan, bool insertOnly, SQLiteTransaction tran)
        {
            string cmdTxt = "insert into mult_plan (multnumber, multid, band, mode) ";
            cmdTxt += "values (@multnumber,@multid,@band,@mode)";
            SQLiteParameter[] parm = new SQLiteParameter[4];

            parm[0] = new SQLiteParameter("@multnumber", multPlan.MultNumber);
            parm[1] = new SQLiteParameter("@multid", multPlan.MultID);
            parm[2] = new SQLiteParameter("@band", multPlan.Band);
            parm[3] = new SQLiteParameter("@mode", string.Empty);
            if (!insertOnly)
            {
                // The delete takes a separate parameter set in which a null MultID or Band becomes
                // an empty string.
                SQLiteCommand delCmd = new SQLiteCommand("delete from mult_plan where multnumber=@multnumber and multid=@multid and band=@band and mode=@mode", dbConnection, tran);
                delCmd.Parameters.AddRange(GetMultPlanKeyParams(multPlan));
                delCmd.ExecuteNonQuery();
            }
            SQLiteCommand sqlCmd = new SQLiteCommand(cmdTxt, dbConnection, tran);
            sqlCmd.Parameters.AddRange(parm);
            sqlCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Removes every plan row matching number, id and band with an empty mode, committed in its
        /// own transaction.
        /// </summary>
        public void DeleteMultPlan(DALSQLMultPlan multPlan)
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            SQLiteCommand delCmd = new SQLiteCommand("delete from mult_plan where multnumber=@multnumber and multid=@multid and band=@band and mode=@mode", dbConnection, tran);
            delCmd.Parameters.AddRange(GetMultPlanKeyParams(multPlan));
            delCmd.ExecuteNonQuery();
            tran.Commit();
        }

        /// <summary>
        /// Builds the four key parameters for plan deletes; null MultID or Band become empty
        /// strings and mode is always empty, matching what WriteMultPlan stores for mode.
        /// </summary>
        private SQLiteParameter[] GetMultPlanKeyParams(DALSQLMultPlan multPlan)
        {
            SQLiteParameter[] parm = new SQLiteParameter[4];
            parm[0] = new SQLiteParameter("@multnumber", multPlan.MultNumber);
            parm[1] = new SQLiteParameter("@multid", multPlan.MultID ?? string.Empty);
            parm[2] = new SQLiteParameter("@band", multPlan.Band ?? string.Empty);
            parm[3] = new SQLiteParameter("@mode", string.Empty);
            return parm;
        }

        /// <summary>
        /// Empties the whole multiplier plan in one transaction.
        /// </summary>
        public void DeleteCompleteMultPlan()
        {
            SQLiteTransaction tran = dbConnection.BeginTransaction();
            SQLiteCommand delCmd = new SQLiteCommand("delete from mult_plan", dbConnection, tran);
            delCmd.ExecuteNonQuery();
            tran.Commit();
        }

        /// <summary>
        /// Returns the number of QSO rows; count(*) yields a single row even on an empty table, so
        /// the result is 0 there.
        /// </summary>
        public int ExpectedSize()
        {
            int expSize = 0;
            SQLiteCommand sqlCmd = new SQLiteCommand("select count(*) from qsodata", dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            if (sqlReader.HasRows && sqlReader.Read())
            {
                expSize = sqlReader.GetInt32(0);
            }
            sqlReader.Close();
            return expSize;
        }

        /// <summary>
        /// Returns the highest idqso, or 0 when the table is empty, because max() then yields one
        /// NULL row, which the IsDBNull check skips. With ids 1, 2 and 5 the result is 5.
        /// </summary>
        public int MaxIDQSO()
        {
            int maxIDQSO = 0;
            SQLiteCommand sqlCmd = new SQLiteCommand("select max(idqso) from qsodata", dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            if (sqlReader.HasRows && sqlReader.Read() && !sqlReader.IsDBNull(0))
            {
                maxIDQSO = sqlReader.GetInt32(0);
            }
            sqlReader.Close();
            return maxIDQSO;
        }

        /// <summary>
        /// True once qsodatacalc holds at least one row; it does not check that every QSO has a
        /// scoring row.
        /// </summary>
        public bool CalcDataExists()
        {
            int expSize = 0;
            SQLiteCommand sqlCmd = new SQLiteCommand("select count(*) from qsodatacalc", dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            if (sqlReader.HasRows && sqlReader.Read())
            {
                expSize = sqlReader.GetInt32(0);
            }
            sqlReader.Close();
            return expSize > 0;
        }

        /// <summary>
        /// Reads every plan row with no ordering, so the row order is whatever SQLite returns. A
        /// NULL in any column makes GetString throw and ends the whole read.
        /// </summary>
        public List<DALSQLMultPlan> ReadAllMultPlan()
        {
            List<DALSQLMultPlan> newMult = new List<DALSQLMultPlan>();

            SQLiteCommand sqlCmd = new SQLiteCommand("select multnumber,multid,band,mode from mult_plan", dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            while (sqlReader.Read())
            {
                DALSQLMultPlan qso = new DALSQLMultPlan();
                qso.MultNumber = sqlReader.GetInt32(0);
                qso.MultID = sqlReader.GetString(1);
                qso.Band = sqlReader.GetString(2);
                qso.Mode = sqlReader.GetString(3);
                newMult.Add(qso);
            }
            sqlReader.Close();
            return newMult;
        }

        /// <summary>
        /// Reads all QSOs ordered by idqso. Columns 0 to 18 use getters that throw on NULL. Only
        /// recfileindex, recfileposition and xqso are NULL-checked: migrations added them to
        /// existing tables, so older rows hold NULL there.
        /// </summary>
        public List<DALSQLQSO> ReadAllQSO()
        {
            List<DALSQLQSO> qsoList = new List<DALSQLQSO>();

            string cmdTxt = "select ";
            // xqso is selected last (index 21) even though it sits between originidqso and
            // qsotimestamp in the table, so the reader indexes below follow this list, not the
            // table layout.
            cmdTxt += " t1.idqso,t1.band,t1.period,t1.frequency,t1.mode,t1.qsotime,t1.callsign,t1.sent,t1.nr,t1.rcvd,t1.recinfo,t1.recinfo2,t1.recinfo3,t1.stn,t1.originstnid,t1.originidqso,t1.qsotimestamp,t1.qsoguid,t1.operator,t1.recfileindex, t1.recfileposition, t1.xqso";
            cmdTxt += " from qsodata t1 ";
            cmdTxt += " order by t1.idqso";
            SQLiteCommand sqlCmd = new SQLiteCommand(cmdTxt, dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            while (sqlReader.Read())
            {
                DALSQLQSO qso = new DALSQLQSO();
                qso.IDQSO = sqlReader.GetInt32(0);
                qso.Band = sqlReader.GetString(1);
                qso.Period = sqlReader.GetInt32(2);
                qso.Frequency = sqlReader.GetDouble(3);
                qso.Mode = sqlReader.GetString(4);
                // Comes back marked as UTC because of the DateTimeKind setting in the connection
                // string.
                qso.QSOTime = sqlReader.GetDateTime(5);
                qso.Callsign = sqlReader.GetString(6);
                qso.Sent = sqlReader.GetString(7);
                qso.Nr = sqlReader.GetInt32(8);
                qso.Rcvd = sqlReader.GetString(9);
                qso.RecInfo = sqlReader.GetString(10);
                qso.RecInfo2 = sqlReader.GetString(11);
                qso.RecInfo3 = sqlReader.GetString(12);
                qso.Stn = sqlReader.GetString(13);
                qso.OriginStnID = sqlReader.GetString(14);
                qso.OriginIDQSO = sqlReader.GetInt32(15);
                qso.Timestamp = sqlReader.GetDateTime(16);
                // The qsoguid column is declared uniqueidentifier, and the provider returns it
                // through GetGuid.
                qso.QSOGuid = sqlReader.GetGuid(17);
                qso.Operator = sqlReader.GetString(18);
                // A NULL here leaves the property at whatever DALSQLQSO starts with.
                if (!sqlReader.IsDBNull(19))
                    qso.RecFileIndex = sqlReader.GetInt32(19);
                if (!sqlReader.IsDBNull(20))
                    qso.RecFilePosition = sqlReader.GetInt64(20);
                if (!sqlReader.IsDBNull(21))
                    qso.XQSO = sqlReader.GetBoolean(21);
                qsoList.Add(qso);
            }
            sqlReader.Close();
            return qsoList;
        }

        /// <summary>
        /// Reads schedules ordered by time. Any exception while reading is swallowed, and the rows
        /// read so far are returned: if the third row has NULL comments, the result holds the first
        /// two.
        /// </summary>
        public List<DALSQLSKED> ReadAllSkeds()
        {
            List<DALSQLSKED> qsoList = new List<DALSQLSKED>();

            string cmdTxt = "select ";
            cmdTxt += " callsign,skedtime,frequency,mode,comments";
            cmdTxt += " from skeds ";
            cmdTxt += " order by skedtime";
            SQLiteCommand sqlCmd = new SQLiteCommand(cmdTxt, dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            try
            {
                while (sqlReader.Read())
                {
                    DALSQLSKED qso = new DALSQLSKED();
                    qso.Callsign = sqlReader.GetString(0);
                    qso.SkedTime = sqlReader.GetDateTime(1);
                    qso.Frequency = sqlReader.GetDouble(2);
                    qso.Mode = sqlReader.GetString(3);
                    qso.Comments = sqlReader.GetString(4);
                    qsoList.Add(qso);
                }
            }
            catch
            {

            }
            sqlReader.Close();
            return qsoList;
        }

        /// <summary>
        /// Loads the QSO with this id using the same columns and NULL handling as ReadAllQSO;
        /// returns null when no row matches.
        /// </summary>
        public DALSQLQSO ReadQSO(int id)
        {
            string cmdTxt = "select ";
            cmdTxt += " t1.idqso,t1.band,t1.period,t1.frequency,t1.mode,t1.qsotime,t1.callsign,t1.sent,t1.nr,t1.rcvd,t1.recinfo,t1.recinfo2,t1.recinfo3,t1.stn,t1.originstnid,t1.originidqso,t1.qsotimestamp,t1.qsoguid,t1.operator,t1.recfileindex, t1.recfileposition, t1.xqso";
            cmdTxt += " from qsodata t1 ";
            cmdTxt += " where t1.idqso={0}";

            // The id is an int, formatted straight into the query text.
            SQLiteCommand sqlCmd = new SQLiteCommand(String.Format(cmdTxt, id), dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            if (sqlReader.HasRows && sqlReader.Read())
            {
                DALSQLQSO qso = new DALSQLQSO();
                qso.IDQSO = sqlReader.GetInt32(0);
                qso.Band = sqlReader.GetString(1);
                qso.Period = sqlReader.GetInt32(2);
                qso.Frequency = sqlReader.GetDouble(3);
                qso.Mode = sqlReader.GetString(4);
                qso.QSOTime = sqlReader.GetDateTime(5);
                qso.Callsign = sqlReader.GetString(6);
                qso.Sent = sqlReader.GetString(7);
                qso.Nr = sqlReader.GetInt32(8);
                qso.Rcvd = sqlReader.GetString(9);
                qso.RecInfo = sqlReader.GetString(10);
                qso.RecInfo2 = sqlReader.GetString(11);
                qso.RecInfo3 = sqlReader.GetString(12);
                qso.Stn = sqlReader.GetString(13);
                qso.OriginStnID = sqlReader.GetString(14);
                qso.OriginIDQSO = sqlReader.GetInt32(15);
                qso.Timestamp = sqlReader.GetDateTime(16);
                qso.QSOGuid = sqlReader.GetGuid(17);
                qso.Operator = sqlReader.GetString(18);
                if (!sqlReader.IsDBNull(19))
                    qso.RecFileIndex = sqlReader.GetInt32(19);
                if (!sqlReader.IsDBNull(20))
                    qso.RecFilePosition = sqlReader.GetInt64(20);
                if (!sqlReader.IsDBNull(21))
                    qso.XQSO = sqlReader.GetBoolean(21);
                return qso;
            }
            return null;
        }

        /// <summary>
        /// Reads all QTCs ordered by idqtc. Only qtcband and originstnid may be NULL and come back
        /// as empty strings; a NULL in any other column throws.
        /// </summary>
        public List<DALSQLQTC> ReadAllQTC()
        {
            List<DALSQLQTC> qtclist = new List<DALSQLQTC>();

            SQLiteCommand sqlCmd = new SQLiteCommand("select idqtc,frequency,band,mode,datatime,callsign,datagroup,datanumber,qtctime,qtccall,qtcserial,qtcband,originstnid,originidqtc,issentqtc from qtcdata order by idqtc", dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            while (sqlReader.Read())
            {
                DALSQLQTC qtc = new DALSQLQTC();
                qtc.IDQTC = sqlReader.GetInt32(0);
                qtc.Frequency = sqlReader.GetDouble(1);
                qtc.Band = sqlReader.GetString(2);
                qtc.Mode = sqlReader.GetString(3);
                qtc.DataTime = sqlReader.GetDateTime(4);
                qtc.Callsign = sqlReader.GetString(5);
                qtc.Group = sqlReader.GetString(6);
                qtc.Number = sqlReader.GetString(7);
                qtc.QTCTime = sqlReader.GetString(8);
                qtc.QTCCall = sqlReader.GetString(9);
                qtc.QTCSerial = sqlReader.GetString(10);
                // Comparing the column value with DBNull.Value detects SQL NULL before GetString
                // would throw on it.
                qtc.QTCBand = sqlReader[11] == DBNull.Value ? string.Empty : sqlReader.GetString(11);
                qtc.OriginSTNID = sqlReader[12] == DBNull.Value ? string.Empty : sqlReader.GetString(12);
                qtc.OriginIDQTC = sqlReader.GetInt32(13);
                qtc.IsSentQTC = sqlReader.GetBoolean(14);
                qtclist.Add(qtc);
            }
            sqlReader.Close();
            return qtclist;
        }


        /// <summary>
        /// Stores one layout as a formlayout row plus exactly 20 colour rows with ids 0 to 19. A
        /// null ColorFlags is replaced by 20 zeros; an array shorter than 20 throws inside the
        /// caller's transaction before it commits.
        /// </summary>
        private void SaveFormLayout(int layoutID, DALHeader.StructFormLayout fml, SQLiteTransaction tran)
        {
            SQLiteCommand sqlCmd = new SQLiteCommand("insert into formlayout (idform,state,locx,locy,fontname,fontsize,width,height,flag,titlecolor,fixedsize) values (@idform,@state,@locx,@locy,@fontname,@fontsize,@width,@height,@flag,@titlecolor,@fixedsize)", dbConnection, tran);
            SQLiteParameter[] parm = new SQLiteParameter[11];
            parm[0] = new SQLiteParameter("@idform", layoutID);
            // The boolean is stored as 1 or 0 in a bit column and read back with GetBoolean.
            parm[1] = new SQLiteParameter("@state", fml.State == true ? 1 : 0);
            parm[2] = new SQLiteParameter("@locx", fml.LocX);
            parm[3] = new SQLiteParameter("@locy", fml.LocY);
            parm[4] = new SQLiteParameter("@fontname", fml.FontName ?? string.Empty);
            // The size is stored as an int but read back with GetByte, so sizes are expected to
            // stay within a byte's range.
            parm[5] = new SQLiteParameter("@fontsize", (int)fml.FontSize);
            parm[6] = new SQLiteParameter("@width", fml.Width);
            parm[7] = new SQLiteParameter("@height", fml.Height);
            parm[8] = new SQLiteParameter("@flag", fml.Flag ?? string.Empty);
            parm[9] = new SQLiteParameter("@titlecolor", fml.TitleBarColor ?? string.Empty);
            parm[10] = new SQLiteParameter("@fixedsize", fml.FixedSize);
            sqlCmd.Parameters.AddRange(parm);
            sqlCmd.ExecuteNonQuery();
            // All three values are ints, formatted straight into the SQL text for each colour row.
            string cmdTxt = "insert into formlayoutcolors (idform, colorflagid, colorvalue) values ({0},{1},{2})";
            if (fml.ColorFlags == null)
                fml.ColorFlags = new int[20];
            for (int i = 0; i < 20; i++)
            {
                sqlCmd = new SQLiteCommand(String.Format(cmdTxt, layoutID, i, fml.ColorFlags[i]), dbConnection, tran);
                sqlCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads one layout by form id. With no matching row the layout keeps its default field
        /// values, but ColorFlags is still a 20-slot array filled from any colour rows found. A
        /// colorflagid outside 0 to 19 throws.
        /// </summary>
        private DALHeader.StructFormLayout ReadFormLayout(int layoutID)
        {
            DALHeader.StructFormLayout fml = new DALHeader.StructFormLayout();
            SQLiteCommand sqlCmd = new SQLiteCommand(String.Format("select idform,state,locx,locy,fontname,fontsize,width,height,flag,titlecolor,fixedsize from formlayout where idform={0}", layoutID), dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            if (sqlReader.HasRows && sqlReader.Read())
            {
                fml.State = sqlReader.GetBoolean(1);
                fml.LocX = sqlReader.GetInt16(2);
                fml.LocY = sqlReader.GetInt16(3);
                fml.FontName = sqlReader.GetString(4);
                fml.FontSize = sqlReader.GetByte(5);
                fml.Width = sqlReader.GetInt16(6);
                fml.Height = sqlReader.GetInt16(7);
                fml.Flag = sqlReader.GetString(8);
                // A NULL title colour, as in rows written before that column was added, is read as
                // "1".
                fml.TitleBarColor = sqlReader.IsDBNull(9) ? "1" : sqlReader.GetString(9);
                fml.FixedSize = sqlReader.GetInt16(10);
            }
            sqlReader.Close();
            fml.ColorFlags = new int[20];
            sqlCmd = new SQLiteCommand(String.Format("select idform,colorflagid,colorvalue from formlayoutcolors where idform={0}", layoutID), dbConnection);
            sqlReader = sqlCmd.ExecuteReader();
            while (sqlReader.Read())
            {
                fml.ColorFlags[sqlReader.GetInt32(1)] = sqlReader.GetInt32(2);
            }
            return fml;
        }


        /// <summary>
        /// Loads every layout including fixedsize; ReadHeader falls back to ReadFormLayoutsOld when
        /// this query throws.
        /// </summary>
        private List<CustomFormLayoutClass> ReadFormLayouts()
        {
            string cmdTxt = "select idform,state,locx,locy,fontname,fontsize,width,height,flag,titlecolor,fixedsize from formlayout";
            return ReadFormLayoutsBase(cmdTxt);
        }

        /// <summary>
        /// Same as ReadFormLayouts but without fixedsize in the select list; used only as
        /// ReadHeader's fallback.
        /// </summary>
        private List<CustomFormLayoutClass> ReadFormLayoutsOld()
        {
            string cmdTxt = "select idform,state,locx,locy,fontname,fontsize,width,height,flag,titlecolor from formlayout";
            return ReadFormLayoutsBase(cmdTxt);
        }

        /// <summary>
        /// Reads the layout rows first and closes that reader, then runs one colour query per
        /// layout, so N layouts cost N+1 queries. Each colour array has 20 slots indexed by
        /// colorflagid.
        /// </summary>
        private List<CustomFormLayoutClass> ReadFormLayoutsBase(string cmd)
        {
            List<CustomFormLayoutClass> fmll = new List<CustomFormLayoutClass>();
            SQLiteCommand sqlCmd = new SQLiteCommand(cmd, dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            while (sqlReader.HasRows && sqlReader.Read())
            {
                DALHeader.StructFormLayout fml = new DALHeader.StructFormLayout();
                fml.State = sqlReader.GetBoolean(1);
                fml.LocX = sqlReader.GetInt16(2);
                fml.LocY = sqlReader.GetInt16(3);
                fml.FontName = sqlReader.GetString(4);
                fml.FontSize = sqlReader.GetByte(5);
                fml.Width = sqlReader.GetInt16(6);
                fml.Height = sqlReader.GetInt16(7);
                fml.Flag = sqlReader.GetString(8);
                fml.TitleBarColor = sqlReader.IsDBNull(9) ? "1" : sqlReader.GetString(9);
                // A NULL fixedsize, as in rows written before that column was added, becomes -1.
                fml.FixedSize = sqlReader.IsDBNull(10) ? (short)-1 : sqlReader.GetInt16(10);
                CustomFormLayoutClass cfl = new CustomFormLayoutClass();
                cfl.FormID = sqlReader.GetInt32(0);
                cfl.FormLayout = fml;
                fmll.Add(cfl);
            }
            sqlReader.Close();
            foreach (CustomFormLayoutClass cfl in fmll)
            {
                cfl.FormLayout.ColorFlags = new int[20];
                sqlCmd = new SQLiteCommand(String.Format("select idform,colorflagid,colorvalue from formlayoutcolors where idform={0}", cfl.FormID), dbConnection);
                sqlReader = sqlCmd.ExecuteReader();
                while (sqlReader.Read())
                {
                    cfl.FormLayout.ColorFlags[sqlReader.GetInt32(1)] = sqlReader.GetInt32(2);
                }
            }
            return fmll;
        }


        /// <summary>
        /// Builds a header from headerinfo and then cwrttymsgs, sending every row through
        /// SetDALHeaderParam. A row that fails, such as ("Club", NULL) where GetString throws, is
        /// logged as a warning with "(null)" shown and skipped, and the rest of the rows still
        /// load.
        /// </summary>
        public DALHeader ReadHeader()
        {
            DALHeader dalhdr = new DALHeader();
            string cmdTxt = "select hdrname,hdrvalue from headerinfo";
            SQLiteCommand sqlCmd = new SQLiteCommand(cmdTxt, dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            while (sqlReader.Read())
            {
                string key = null;
                string value = null;
                try
                {
                    key = sqlReader.GetString(0);
                    value = sqlReader.GetString(1);
                    SetDALHeaderParam(ref dalhdr, key, value);
                }
                catch (Exception ex)
                {
                    ErrorLog.Warn("Log file header bad for hdrinfo key " + (key == null ? "(null)" : key) + " value " + (value == null ? "(null)" : value), ex);
                }
            }
            sqlReader.Close();

            cmdTxt = "select msgname,msgvalue from cwrttymsgs";
            sqlCmd = new SQLiteCommand(cmdTxt, dbConnection);
            sqlReader = sqlCmd.ExecuteReader();
            while (sqlReader.Read())
            {
                string key = null;
                string value = null;
                try
                {
                    key = sqlReader.GetString(0);
                    value = sqlReader.GetString(1);
                    SetDALHeaderParam(ref dalhdr, key, value);
                }
                catch (Exception ex)
                {
                    ErrorLog.Warn("Log file header bad for cwmsgs key " + (key == null ? "(null)" : key) + " value " + (value == null ? "(null)" : value), ex);
                }
            }
            // Any exception from the full layout query switches to the query without fixedsize.
            try
            {
                dalhdr.FormLayoutList = ReadFormLayouts();
            }
            catch
            {
                dalhdr.FormLayoutList = ReadFormLayoutsOld();
            }
            return dalhdr;
        }

        /// <summary>
        /// Inverse of GetSqlHeaderParam: the stored name picks the DALHeader property. "Address3"
        /// fills AddressCountry and "WAZZone" fills CQZone, and any unknown name becomes a custom
        /// parameter instead of being dropped.
        /// </summary>
        private void SetDALHeaderParam(ref DALHeader dh, string pKey, string pValue)
        {
            switch (pKey)
            {
                case "Callsign":
                    dh.Callsign = pValue;
                    break;
                case "Address1":
                    dh.Address1 = pValue;
                    break;
                case "Address2":
                    dh.Address2 = pValue;
                    break;
                case "Address3":
                    dh.AddressCountry = pValue;
                    break;
                case "AddressCity":
                    dh.AddressCity = pValue;
                    break;
                case "AddressState":
                    dh.AddressState = pValue;
                    break;
                case "AddressZip":
                    dh.AddressZip = pValue;
                    break;
                case "RequestCertificate":
                    dh.RequestCertificate = pValue;
                    break;
                case "Email":
                    dh.Email = pValue;
                    break;
                case "Club":
                    dh.Club = pValue;
                    break;
                case "ContestCategory":
                    dh.ContestCategory = pValue;
                    break;
                case "ContestClass":
                    dh.ContestClass = pValue;
                    break;
                case "ContestMode":
                    dh.ContestMode = pValue;
                    break;
                case "ContestName":
                    dh.ContestName = pValue;
                    break;
                case "ContestOperators":
                    dh.ContestOperators = pValue;
                    break;
                case "ContestOPName":
                    dh.ContestOPName = pValue;
                    break;
                case "ContestOverlay":
                    dh.ContestOverlay = pValue;
                    break;
                case "ContestStation":
                    dh.ContestStation = pValue;
                    break;
                case "ContestPower":
                    dh.ContestPower= pValue;
                    break;
                case "CWMessage1":
                    dh.CWMessage1 = pValue;
                    break;
                case "CWMessage2":
                    dh.CWMessage2 = pValue;
                    break;
                case "CWMessage3":
                    dh.CWMessage3 = pValue;
                    break;
                case "CWMessage4":
                    dh.CWMessage4 = pValue;
                    break;
                case "CWMessage5":
                    dh.CWMessage5 = pValue;
                    break;
                case "CWMessage6":
                    dh.CWMessage6 = pValue;
                    break;
                case "CWMessage7":
                    dh.CWMessage7 = pValue;
                    break;
                case "CWMessageINS":
                    dh.CWMessageINS = pValue;
                    break;
                case "CWMessagePLUS":
                    dh.CWMessagePLUS = pValue;
                    break;
                case "SP_CWMessage1":
                    dh.SP_CWMessage1 = pValue;
                    break;
                case "SP_CWMessage2":
                    dh.SP_CWMessage2 = pValue;
                    break;
                case "SP_CWMessage3":
                    dh.SP_CWMessage3 = pValue;
                    break;
                case "SP_CWMessage4":
                    dh.SP_CWMessage4 = pValue;
                    break;
                case "SP_CWMessage5":
                    dh.SP_CWMessage5 = pValue;
                    break;
                case "SP_CWMessage6":
                    dh.SP_CWMessage6 = pValue;
                    break;
                case "SP_CWMessage7":
                    dh.SP_CWMessage7 = pValue;
                    break;
                case "SP_CWMessageINS":
                    dh.SP_CWMessageINS = pValue;
                    break;
                case "SP_CWMessagePLUS":
                    dh.SP_CWMessagePLUS = pValue;
                    break;
                case "DXCCPrefix":
                    dh.DXCCPrefix = pValue;
                    break;
                case "Exchange":
                    dh.Exchange = pValue;
                    break;
                case "GridSquare":
                    dh.GridSquare = pValue;
                    break;
                case "ITUZone":
                    dh.ITUZone = pValue;
                    break;
                case "LiveScoreAutoSend":
                    dh.LiveScoreAutoSend = pValue;
                    break;
                case "Name":
                    dh.Name = pValue;
                    break;
                case "State":
                    dh.State = pValue;
                    break;
                case "WAZZone":
                    dh.CQZone = pValue;
                    break;
                // A key that matches no case, including a misspelt fixed key, round-trips as a
                // custom parameter under that same name.
                default:
                    dh.SetCustomParameter(pKey, pValue);
                    break;
            }
        }

        private List<SQLiteParameter> GetSqlHeaderParam(string pName, DALHeader dh)
        {
            List<SQLiteParameter> parms = new List<SQLiteParameter>();
            SQLiteParameter pParam = new SQLiteParameter("@parName");
            pParam.Value = pName;
            parms.Add(pParam);
            pParam = new SQLiteParameter("@parValue");
            switch (pName)
            {
                case "Callsign":
                    pParam.Value = dh.Callsign;
                    break;
                case "Address1":
                    pParam.Value = dh.Address1;
                    break;
                case "Address2":
                    pParam.Value = dh.Address2;
                    break;
                case "Address3":
                    pParam.Value = dh.AddressCountry;
                    break;
                case "AddressCity":
                    pParam.Value = dh.AddressCity;
                    break;
                case "AddressState":
                    pParam.Value = dh.AddressState;
                    break;
                case "AddressZip":
                    pParam.Value = dh.AddressZip;
                    break;
                case "RequestCertificate":
                    pParam.Value = dh.RequestCertificate;
                    break;
                case "Email":
                    pParam.Value = dh.Email;
                    break;
                case "Club":
                    pParam.Value = dh.Club;
                    break;
                case "ContestCategory":
                    pParam.Value = dh.ContestCategory;
                    break;
                case "ContestClass":
                    pParam.Value = dh.ContestClass;
                    break;
                case "ContestMode":
                    pParam.Value = dh.ContestMode;
                    break;
                case "ContestName":
                    pParam.Value = dh.ContestName;
                    break;
                case "ContestOperators":
                    pParam.Value = dh.ContestOperators;
                    break;             
                case "ContestOPName":
                    pParam.Value = dh.ContestOPName;
                    break;
                case "ContestOverlay":
                    pParam.Value = dh.ContestOverlay;
                    break;
                case "ContestStation":
                    pParam.Value = dh.ContestStation;
                    break;
                case "ContestPower":
                    pParam.Value = dh.ContestPower;
                    break;
                case "CWMessage1":
                    pParam.Value = dh.CWMessage1;
                    break;
                case "CWMessage2":
                    pParam.Value = dh.CWMessage2;
                    break;
                case "CWMessage3":
                    pParam.Value = dh.CWMessage3;
                    break;
                case "CWMessage4":
                    pParam.Value = dh.CWMessage4;
                    break;
                case "CWMessage5":
                    pParam.Value = dh.CWMessage5;
                    break;
                case "CWMessage6":
                    pParam.Value = dh.CWMessage6;
                    break;
                case "CWMessage7":
                    pParam.Value = dh.CWMessage7;
                    break;
                case "CWMessageINS":
                    pParam.Value = dh.CWMessageINS;
                    break;
                case "CWMessagePLUS":
                    pParam.Value = dh.CWMessagePLUS;
                    break;
                case "SP_CWMessage1":
                    pParam.Value = dh.SP_CWMessage1;
                    break;
                case "SP_CWMessage2":
                    pParam.Value = dh.SP_CWMessage2;
                    break;
                case "SP_CWMessage3":
                    pParam.Value = dh.SP_CWMessage3;
                    break;
                case "SP_CWMessage4":
                    pParam.Value = dh.SP_CWMessage4;
                    break;
                case "SP_CWMessage5":
                    pParam.Value = dh.SP_CWMessage5;
                    break;
                case "SP_CWMessage6":
                    pParam.Value = dh.SP_CWMessage6;
                    break;
                case "SP_CWMessage7":
                    pParam.Value = dh.SP_CWMessage7;
                    break;
                case "SP_CWMessageINS":
                    pParam.Value = dh.SP_CWMessageINS;
                    break;
                case "SP_CWMessagePLUS":
                    pParam.Value = dh.SP_CWMessagePLUS;
                    break;
                case "DXCCPrefix":
                    pParam.Value = dh.DXCCPrefix;
                    break;
                case "Exchange":
                    pParam.Value = dh.Exchange;
                    break;
                case "GridSquare":
                    pParam.Value = dh.GridSquare;
                    break;
                case "ITUZone":
                    pParam.Value = dh.ITUZone;
                    break;
                case "LiveScoreAutoSend":
                    pParam.Value = dh.LiveScoreAutoSend;
                    break;
                case "Name":
                    pParam.Value = dh.Name;
                    break;
                case "State":
                    pParam.Value = dh.State;
                    break;
                case "WAZZone":
                    pParam.Value = dh.CQZone;
                    break;
                // Names not handled above are read from the custom parameters, which is how
                // WriteHeader stores each custom key.
                default:
                    pParam.Value = dh.GetCustomParameter(pName);
                    break;
            }
            parms.Add(pParam);
            return parms;
        }

        /// <summary>
        /// Appends one line to the notes file. The first write creates the file and puts three '#'
        /// lines before the note; later writes only append. Two calls therefore leave a file of
        /// five lines.
        /// </summary>
        public void WriteNote(string _newNote)
        {
            // open file, if not exists, create file, insert _newNote at end
            StreamWriter sw;
            if (!File.Exists(_noteFileName))
            {
                sw = File.CreateText(_noteFileName);
                sw.WriteLine("#");
                sw.WriteLine("# Notes file generated by DXLog.net");
                sw.WriteLine("#");
            }
            else
                sw = File.AppendText(_noteFileName);
            sw.WriteLine(_newNote);
            sw.Close();
        }

        /// <summary>
        /// Deletes the notes file if present; the next WriteNote recreates it with the '#' lines
        /// again.
        /// </summary>
        public void ClearNote()
        {
            if (File.Exists(_noteFileName))
                File.Delete(_noteFileName);
        }

        /// <summary>
        /// Deletes the gab file if present; ReadGab then returns an empty list.
        /// </summary>
        public void ClearGab()
        {
            if (File.Exists(_gabFileName))
                File.Delete(_gabFileName);
        }

        /// <summary>
        /// Appends each string as its own line. Unlike notes, a new gab file gets no leading lines,
        /// and an empty list still creates the file if it was missing.
        /// </summary>
        public void WriteGab(List<string> _newGab)
        {
            // open file, if not exists, create file, insert _newGab at end
            StreamWriter sw;
            if (File.Exists(_gabFileName))
                sw = File.AppendText(_gabFileName);
            else
                sw = File.CreateText(_gabFileName);
            foreach (string s in _newGab)
            {
                sw.WriteLine(s);
            }
            sw.Close();
        }

        /// <summary>
        /// Returns every line of the gab file in order, or an empty list when the file does not
        /// exist.
        /// </summary>
        public List<string> ReadGab()
        {
            List<string> gabList = new List<string>();
            if (File.Exists(_gabFileName))
            {
                StreamReader sr = File.OpenText(_gabFileName);
                while (!sr.EndOfStream)
                {
                    string s = sr.ReadLine();
                    gabList.Add(s);
                }
                sr.Close();
            }
            return gabList;
        }


        /// <summary>
        /// Creates the file only when it is missing, so an existing empty file is reused, then
        /// builds all tables; the connection is closed again on return.
        /// </summary>
        private void CreateDatabase()
        {
            if (!File.Exists(_fileName))
                SQLiteConnection.CreateFile(_fileName);
            CreateDBStructure();
        }

        /// <summary>
        /// Reads the stored schema version and upgrades when it is below _dbVersion. A missing row
        /// or a value that does not parse leaves 0, and if several rows exist the last one read
        /// wins. A stored "4" runs the 4→5, 5→6 and 6→7 steps.
        /// </summary>
        private void CheckDBVersion()
        {
            // check if DB Version exists init at version=1
            // upgrade to current version number possible steps
            // version=1 -> version=2
            int dbVersion = 0;
            SQLiteCommand sqlCmd = new SQLiteCommand("select infokey,infovalue from dbinfo where infokey='DBVersion'", dbConnection);
            SQLiteDataReader sqlReader = sqlCmd.ExecuteReader();
            while (sqlReader.Read())
            {
                string key = sqlReader.GetString(0);
                // TryParse writes 0 to dbVersion when parsing fails, so a bad value behaves like a
                // missing one.
                Int32.TryParse(sqlReader.GetString(1), out dbVersion);
            }
            sqlReader.Close();
            // Version 0 reaches MigrateDBStructure, but no step there starts at 0, so nothing
            // changes.
            if (dbVersion < _dbVersion)
                MigrateDBStructure(dbVersion);
        }

        /// <summary>
        /// Builds the complete current schema, including every column the migration steps add, and
        /// stamps it with _dbVersion so CheckDBVersion finds nothing to do. It assigns dbConnection
        /// because ExecSQLCommand uses that field, and closes it at the end.
        /// </summary>
        private void CreateDBStructure()
        {
            dbConnection = new SQLiteConnection(string.Format("Data source={0};Version=3;DateTimeKind=Utc", _fileName));
            dbConnection.Open();
            ExecSQLCommand("create table dbinfo (infokey varchar(30), infovalue varchar(30))");
            // The version is stored as text in infovalue; CheckDBVersion parses it back with
            // TryParse.
            ExecSQLCommand(string.Format("insert into dbinfo (infokey,infovalue) values('DBVersion','{0}')", _dbVersion));
            ExecSQLCommand("create table headerinfo (hdrname varchar(30), hdrvalue varchar(150))");
            ExecSQLCommand("create table cwrttymsgs (msgname varchar(30), msgvalue varchar(200))");
            ExecSQLCommand("create table formlayout (idform int, state bit, locx int, locy int, fontname varchar(20), fontsize int, width int, height int, flag varchar(2), titlecolor varchar(2), fixedsize int)");
            ExecSQLCommand("create table formlayoutcolors (idform int, colorflagid int, colorvalue int)");
            ExecSQLCommand("create table skeds(callsign varchar(20), skedtime datetime, frequency double, mode varchar(10), comments varchar(255))");
            ExecSQLCommand("create table mult_plan(multnumber int, multid varchar(50), band varchar(20), mode varchar(20))");

            string cmdTxt = "create table qsodata (";
            // In SQLite an "integer primary key" column is the rowid, so ids must be unique.
            cmdTxt += "idqso integer primary key asc,";
            cmdTxt += "band varchar(10),";
            cmdTxt += "period integer,";
            cmdTxt += "frequency double,";
            cmdTxt += "mode varchar(10),";
            cmdTxt += "qsotime datetime,";
            cmdTxt += "callsign varchar(20),";
            cmdTxt += "sent varchar(5),";
            cmdTxt += "nr integer,";
            cmdTxt += "rcvd varchar(30),";
            cmdTxt += "recinfo varchar(60),";
            cmdTxt += "recinfo2 varchar(60),";
            cmdTxt += "recinfo3 varchar(60),";
            cmdTxt += "stn varchar(10),";
            cmdTxt += "originstnid varchar(30),";
            cmdTxt += "originidqso integer,";
            cmdTxt += "xqso bit,";
            cmdTxt += "qsotimestamp datetime,";
            cmdTxt += "qsoguid uniqueidentifier,";
            cmdTxt += "operator varchar(30),";
            cmdTxt += "recfileindex integer,";
            cmdTxt += "recfileposition integer";
            cmdTxt += ")";
            ExecSQLCommand(cmdTxt);
            cmdTxt = "create table qsodatacalc (";
            cmdTxt += "idqso integer primary key asc,";
            cmdTxt += "points integer,";
            cmdTxt += "mult1 varchar(30),";
            cmdTxt += "mult2 varchar(30),";
            cmdTxt += "mult3 varchar(30),";
            cmdTxt += "dxcc varchar(30),";
            cmdTxt += "cqzone varchar(5),";
            cmdTxt += "ituzone varchar(5),";
            cmdTxt += "invalidqso bit,";
            cmdTxt += "doubleqso bit,";
            cmdTxt += "multkey integer)";
            ExecSQLCommand(cmdTxt);
            cmdTxt = "create table qtcdata (";
            cmdTxt += "idqtc integer primary key asc,";
            cmdTxt += "frequency double,";
            cmdTxt += "band varchar(20),";
            cmdTxt += "mode varchar(20),";
            cmdTxt += "datatime datetime,";
            cmdTxt += "callsign varchar(20),";
            cmdTxt += "datagroup varchar(10),";
            cmdTxt += "datanumber varchar(10),";
            cmdTxt += "qtctime varchar(6),";
            cmdTxt += "qtccall varchar(16),";
            cmdTxt += "qtcserial varchar(8),";
            cmdTxt += "qtcband varchar(20),";
            cmdTxt += "originstnid varchar(30),";
            cmdTxt += "originidqtc integer,";
            cmdTxt += "issentqtc bit";
            cmdTxt += ")";
            ExecSQLCommand(cmdTxt);
            // Closed here so the constructor and ConvertFromOldFormat open their own connection
            // afterwards.
            dbConnection.Close();
          }

        /// <summary>
        /// Runs one statement on the shared connection with no transaction and no parameters; any
        /// exception is rethrown to the caller.
        /// </summary>
        private void ExecSQLCommand(string sqlCmd)
        {
            SQLiteCommand cmd = new SQLiteCommand(sqlCmd, dbConnection);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs one statement inside the given transaction, adding each parameter from the list; a
        /// null list means a statement without parameters.
        /// </summary>
        private void ExecSQLCommand(string sqlCmd, List<SQLiteParameter> sqlParams, SQLiteTransaction trans)
        {
            SQLiteCommand cmd = new SQLiteCommand(sqlCmd, dbConnection, trans);
            if (sqlParams != null)
            {
                foreach (SQLiteParameter parm in sqlParams)
                {
                    cmd.Parameters.Add(parm);
                }
            }
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Copies the open database into a new file using SQLite's online backup. It returns false
        /// on any exception and true once the copy has finished and the target is closed.
        /// </summary>
        public bool CreateBackup(string bckFileName)
        {
            try
            {
                // CreateFile makes an empty database file at the given path before the copy.
                SQLiteConnection.CreateFile(bckFileName);
                SQLiteConnection backupFile = new SQLiteConnection(string.Format("Data source={0};Version=3;DateTimeKind=Utc", bckFileName));
                backupFile.Open();
                // A page count of -1 copies every page in one step; no progress callback is given.
                dbConnection.BackupDatabase(backupFile, "main", "main", -1, null, -1);
                backupFile.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// The cascading ifs apply each step in order, and each step raises initVersion so the next
        /// one runs too: starting at 5 adds xqso, then fixedsize, and ends at 7. No transaction is
        /// used, so if a step throws, the stored version stays at the last completed step and that
        /// step is attempted again next time.
        /// </summary>
        private void MigrateDBStructure(int initVersion)
        {
            // Version 1 files lack the skeds table.
            if (initVersion == 1)
            {
                ExecSQLCommand("create table skeds(callsign varchar(20), skedtime datetime, frequency double, mode varchar(10), comments varchar(255))");
                ExecSQLCommand("update dbinfo set infovalue='2' where infokey='DBVersion'");
                initVersion = 2;
            }
            if (initVersion == 2)
            {
                ExecSQLCommand("alter table formlayout add column titlecolor varchar(2)");
                ExecSQLCommand("update dbinfo set infovalue='3' where infokey='DBVersion'");
                initVersion = 3;
            }
            if (initVersion == 3)
            {
                ExecSQLCommand("alter table qsodata add column recfileindex integer");
                ExecSQLCommand("alter table qsodata add column recfileposition integer");
                ExecSQLCommand("update dbinfo set infovalue='4' where infokey='DBVersion'");
                initVersion = 4;
            }
            if (initVersion == 4)
            {
                ExecSQLCommand("create table mult_plan(multnumber int, multid varchar(50), band varchar(20), mode varchar(20))");
                ExecSQLCommand("update dbinfo set infovalue='5' where infokey='DBVersion'");
                initVersion = 5;
            }
            if (initVersion == 5)
            {
                ExecSQLCommand("alter table qsodata add column xqso bit");
                ExecSQLCommand("update dbinfo set infovalue='6' where infokey='DBVersion'");
                initVersion = 6;
            }
            // The final step does not raise initVersion; a later step added after it would need
            // that assignment here so that it runs too.
            if (initVersion == 6)
            {
                ExecSQLCommand("alter table formlayout add column fixedsize integer");
                ExecSQLCommand("update dbinfo set infovalue='7' where infokey='DBVersion'");
            }
        }

    }
}
