/*
 * Keeps a local SQLite database file in the user's Documents folder, seeded from an embedded
 * resource of the calling assembly. OpenDbConnection decides whether to copy the bundled file over
 * the local one (file missing, forced update, or a newer bundled version read from the config
 * table through GetDBVersion), then opens the synchronous and asynchronous connections that the
 * query and write helpers share. SetNewDb and RestoreDb replace or recopy the file and reopen
 * through the same fields, so OpenDbConnection must have run once first to set _dbName,
 * _dbBundleName and the assembly that CopyFromBundleToLocal reads from. Most methods catch their
 * own exceptions, log to the console and report failure as false, null, default or "0".
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Xml.Serialization;

namespace UtilityLib.Database
{
    public class cBaseDatabase // da chiamare quando non serve tanta gestione
    {
        //Connessione al database locale
        public SQLiteConnection _currentConnection;
        /// <summary>
        /// Opened on the same file as _currentConnection; both are closed together by
        /// closeConnection.
        /// </summary>
        public SQLiteAsyncConnection _asyncConnection;

        protected string _dbName;
        protected string _dbBundleName;
        /// <summary>
        /// Source of the manifest resource streams; set only in OpenDbConnection, so a copy
        /// attempted before that call fails on a null reference.
        /// </summary>
        Assembly _parentAssembly;

        /// <summary>
        /// Closes whichever connections exist and blocks until the asynchronous close finishes; the
        /// fields keep their references afterwards.
        /// </summary>
        public void closeConnection()
        {
            if (_currentConnection != null)
                _currentConnection.Close();
            if (_asyncConnection != null)
                _asyncConnection.CloseAsync().Wait();
        }

        protected void logDbError(Exception ex)
        {
            Console.WriteLine("Errore DB: " + ex.Message);
        }

        /// <summary>
        /// Returns true once both connections are open; any exception, including a copy failure
        /// rethrown by CopyFromBundleToLocal, makes it return false.
        /// </summary>
        public virtual bool OpenDbConnection(string dbName, string dbBundleName, bool checkVersion = false, bool forceUpdate = false)
        {
            try
            {
                closeConnection();
                _dbName = dbName;
                _dbBundleName = dbBundleName;

                // Embedded resources are read from the assembly that calls this method, so the
                // bundled database must be packaged in the caller's assembly, not in this library.
                // A call from within this library (SetNewDb) keeps the assembly taken before.
                Assembly lCaller = Assembly.GetCallingAssembly();
                if (lCaller != typeof(cBaseDatabase).Assembly)
                    _parentAssembly = lCaller;

                //Copy da gestire versione DB
                string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), dbName);
                // A missing file or forceUpdate copies straight away, and checkVersion is then
                // ignored.
                if ((!File.Exists(dbPath)) || forceUpdate)
                {
                    CopyFromBundleToLocal(dbBundleName, dbName);
                }
                else if (checkVersion)
                {

                    // The bundled database is written under a temporary name so its version can be
                    // read without touching the local file.
                    CopyFromBundleToLocal(dbBundleName, dbName, "tempDB.sqlite");

                    string dbVersion;
                    using (var oldConn = new SQLiteConnection(dbPath, true))
                    {
                        dbVersion = GetDBVersion(oldConn);
                    }

                    string tempDbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "tempDB.sqlite");
                    string updDbVersion;
                    using (var newConn = new SQLiteConnection(tempDbPath, true))
                    {
                        updDbVersion = GetDBVersion(newConn);
                    }

                    //Check se devo copiare db
                    if (dbVersion == "0")
                    {
                        CopyFromBundleToLocal(dbBundleName, dbName);
                    }
                    else if (dbVersion != updDbVersion)
                    {
                        // Versions compare by number, not text: local "1.2" and bundled "1.10"
                        // give 1.2 < 1.10, so the bundle is copied; a lower bundled version keeps
                        // the local file. A string that Version cannot parse throws, and the
                        // method returns false.
                        if (new Version(dbVersion) < new Version(updDbVersion))
                            CopyFromBundleToLocal(dbBundleName, dbName);
                    }

                    //cancello file appena create per il controllo, se no avrò eventuali problemi delle join tra query, visto che ho lo stesso db (alias name) di bkg
                    if (File.Exists(tempDbPath))
                        File.Delete(tempDbPath);
                }



                // The second argument is sqlite-net's storeDateTimeAsTicks flag, so DateTime
                // values are stored as ticks.
                _currentConnection = new SQLiteConnection(dbPath, true);
                _asyncConnection = new SQLiteAsyncConnection(dbPath, true);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Errore copia DB: " + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Closes the given connection first so the file is not held open while the bundled copy
        /// overwrites it.
        /// </summary>
        protected virtual void AlignTableDb(SQLiteConnection aSourceConn, string aDbName, string aDbBundleName)
        {
            //utile per chiudere la connection attuale, per poi smanettarci sopra con la class nel dll di un applicazione
            aSourceConn.Close();

            //Copy da gestire versione DB
            CopyFromBundleToLocal(aDbBundleName, aDbName);
        }

        /// <summary>
        /// Without aForceRestore the existing local file is simply reopened.
        /// </summary>
        public bool RestoreDb(string aDbName, string aBundleDbName, bool aForceRestore)
        {
            try
            {
                closeConnection();
                if (aForceRestore)
                {
                    CopyFromBundleToLocal(aBundleDbName, aDbName);
                }

                string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), aDbName);

                // Only the synchronous connection is reopened here; _asyncConnection, closed above,
                // opens again on its next use.
                _currentConnection = new SQLiteConnection(dbPath, true);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Errore recupero DB: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// destinationFileName defaults to localFileName. File.Create truncates an existing file,
        /// so the copy always overwrites. If no resource matches bundleFileName the stream is null
        /// and CopyTo throws into the catch below.
        /// </summary>
        protected virtual void CopyFromBundleToLocal(string bundleFileName, string localFileName, string destinationFileName = null)
        {
            if (string.IsNullOrEmpty(destinationFileName))
                destinationFileName = localFileName;
            string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), destinationFileName);

            try
            {
                //Impostazioni per copia file da bundle per android e da path file per iphone
                using (Stream input = _parentAssembly.GetManifestResourceStream(bundleFileName))
                {
                    using (FileStream output = File.Create(dbPath))
                    {
                        input.CopyTo(output);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Errore copia db dal bundle: " + ex.Message);
                // A partly written file is removed, so the next open finds no file and copies
                // again. The error is rethrown, so the caller reports the failure.
                if (File.Exists(dbPath))
                    File.Delete(dbPath);
                throw;
            }
        }

        /// <summary>
        /// The stream is written from position 0 and the file is reopened with the names remembered
        /// from the last OpenDbConnection, without a version check; since the file now exists and
        /// forceUpdate is false, the bundle does not overwrite it.
        /// </summary>
        public virtual bool SetNewDb(MemoryStream aNewDb, string aLocalFileName)
        {
            string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), aLocalFileName);

            try
            {
                // Connections are closed only when a file is already there, because an open
                // connection would block the delete.
                if (File.Exists(dbPath))
                {
                    //Chiudo la connessione
                    closeConnection();
                    File.Delete(dbPath);
                }

                //scrivo il memory stream per aggiornare il file
                aNewDb.Position = 0;
                using (var fileStream = File.OpenWrite(dbPath))
                {
                    aNewDb.CopyTo(fileStream);
                }

                //lo riapro subito per inserire i dati dell file
                return OpenDbConnection(_dbName, _dbBundleName);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Errore sostituzione db: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Uses the passed connection in preference to the current one. Returns null when neither
        /// exists, the version of the first config row when present, and "0" when the table has no
        /// row or the query throws.
        /// </summary>
        public virtual string GetDBVersion(SQLiteConnection connection = null)
        {
            if (_currentConnection == null && connection == null)
                return null;

            try
            {
                var result = (connection ?? _currentConnection).Query<genericDbString>("select version as valueStr from config").FirstOrDefault();
                if (result != null)
                    return result.valueStr;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQL ERROR: " + ex.Message);
            }

            return "0";
        }


        /// <summary>
        /// A non-empty query wins and the other text arguments are ignored. Otherwise, for "items",
        /// "id&gt;3" and "name" the SQL is "select * from items where id&gt;3 order by name".
        /// </summary>
        public virtual List<T> getTableData<T>(string query, string aTableName, string aWhere, string aOrderBy, SQLiteConnection aConn = null) where T : new()
        {
            try
            {
                if (_currentConnection == null && aConn == null)
                    return null;

                // When both exist, _currentConnection is used and aConn is ignored; aConn serves
                // only when no current connection is open.
                SQLiteConnection sqlConn = _currentConnection;
                if (sqlConn == null)
                    sqlConn = aConn;

                string sql = "";
                if (!string.IsNullOrEmpty(query))
                {
                    //CASO DI QUERY PARTICOLARE
                    sql = query;
                }
                else
                {
                    sql = string.Format("select * from {0}", aTableName);

                    if (!string.IsNullOrEmpty(aWhere))
                        sql += string.Format(" where {0}", aWhere);

                    if (!string.IsNullOrEmpty(aOrderBy))
                        sql += string.Format(" order by {0}", aOrderBy);
                }

                return sqlConn.Query<T>(sql);
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQL ERROR: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Builds the SQL like getTableData but always on _currentConnection, and returns only the
        /// first row, or default(T) when there are none or the query fails.
        /// </summary>
        public T getTableRecord<T>(string aSQL, string aTableName, string aWhere, string aOrderBy) where T : new()
        {
            try
            {
                if (_currentConnection == null)
                    return default(T);

                string sql = "";
                if (!string.IsNullOrEmpty(aSQL))
                    sql = aSQL;
                else
                {
                    sql = "select * from " + aTableName;

                    if (!string.IsNullOrEmpty(aWhere))
                        sql = sql + " where " + aWhere;

                    if (!string.IsNullOrEmpty(aOrderBy))
                        sql = sql + " order by " + aOrderBy;
                }

                List<T> myData = _currentConnection.Query<T>(sql);
                if (myData != null && myData.Count() > 0)
                    return myData[0];

                return default(T);
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQL ERROR: " + ex.Message);
            }

            return default(T);
        }

        public List<cTableInfo> getTableInfo(string aTableName)
        {
            try
            {
                if (_currentConnection == null)
                    return null;

                string sql = string.Format("PRAGMA table_info('{0}') ", aTableName);

                return _currentConnection.Query<cTableInfo>(sql);
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQL ERROR: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// The key value is read by reflection from the property named aDeleteField and bound as a
        /// parameter. A missing property or no open connection throws, and the method returns
        /// false.
        /// </summary>
        public bool deleteRecord(Object aDbObject, string aTableName, string aDeleteField)
        {
            try
            {
                //Recupero il valore del campo da eliminare
                object deleteValue = aDbObject.GetType().GetProperty(aDeleteField).GetValue(aDbObject, null);

                _currentConnection.Execute("delete from " + aTableName + " where " + aDeleteField + "=?", deleteValue);
            }
            catch (Exception ex)
            {
                logDbError(ex);
                return false;
            }
            return true;
        }

        public bool salvaRecord(Object aDbObject, string aTableName, string aUpdateField, bool aInsert)
        {
            try
            {
                List<cFieldDef> tableStruct = getTableData<cFieldDef>("PRAGMA table_info(" + aTableName + ")", null, null, null);

                string fieldList = "";
                string values = "";
                string sql = "";
                object[] paramArray = null;

                // Sizing, with columns id, name, qty and aUpdateField "id": an insert skips the
                // key and binds 2 values; an update binds 3, name and qty for the set list and id
                // for the where; an insert with no key field binds all 3.
                if ((!aInsert) || (aInsert && string.IsNullOrEmpty(aUpdateField)))
                    paramArray = new object[tableStruct.Count];
                else
                    paramArray = new object[tableStruct.Count - 1];

                int arrayIndex = 0;
                foreach (cFieldDef field in tableStruct)
                {
                    // The key column stays out of the list; in an update its value goes only into
                    // the where clause.
                    if (aUpdateField != field.name)
                    {
                        if (fieldList != "")
                        {
                            fieldList += ",";
                            values += ",";
                        }
                        if (aInsert)
                        {
                            fieldList += field.name;
                            values += "?";
                        }
                        else
                        {
                            // For the example columns an update produces "name=?,qty=?".
                            fieldList += (field.name + "=?");
                        }

                        paramArray.SetValue(aDbObject.GetType().GetProperty(field.name).GetValue(aDbObject, null), arrayIndex);
                        arrayIndex++;
                    }
                }

                if (aInsert)
                    sql = "insert into " + aTableName + " (" + fieldList + ") values (" + values + ")";
                else
                {
                    // The key value takes the last slot, which matches the final ? in the where
                    // clause because all other slots are filled in column order.
                    paramArray.SetValue(aDbObject.GetType().GetProperty(aUpdateField).GetValue(aDbObject, null), tableStruct.Count - 1);
                    sql = "update " + aTableName + " set " + fieldList + " where " + aUpdateField + "=?";
                }

                // Parameters are bound in array order, so the order of the ? marks in the SQL must
                // match how paramArray was filled.
                _currentConnection.Execute(sql, paramArray);
            }
            catch (Exception ex)
            {
                logDbError(ex);
                return false;
            }

            return true;
        }


    }
}
