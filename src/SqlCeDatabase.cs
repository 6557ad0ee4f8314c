/*
 * Wraps one SQL Server Compact database file and one connection to it, held in a field. The file's
 * path is the folder and the name joined with no separator. A caller checks for or creates the
 * file with DoesDatabaseExist and CreateDB, opens it with ConnectDB, and then runs the query
 * helpers. Each helper builds a command on that connection, so ConnectDB must have succeeded
 * first. Failures come back as a false result, with the exception text and HResult in ref
 * parameters, rather than as exceptions. The Config and Account methods build SQL text by
 * concatenation, look for a row by UniqueID, and then update or insert it through GlobalVars.dbi.
 */
using System;
using System.Drawing.Imaging;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.IO;

namespace Fenvilia
{
    class SqlCeDatabase
    {
        /// <summary>
        /// This is joined to sDBName by plain concatenation, so it must end in a path separator: a
        /// folder of c:\data\ and a name of x.sdf give c:\data\x.sdf.
        /// </summary>
        private string sDBFolder;
        private string sDBName;
        /// <summary>
        /// Null whenever no connection is held. IsDBOpen reads only this field, and every query
        /// helper dereferences it.
        /// </summary>
        private SqlCeConnection cesqlConn;
        /// <summary>
        /// Caches a positive file check: once it is true, DoesDatabaseExist returns without looking
        /// at the disk again.
        /// </summary>
        private bool bDatabaseExists;

        /// <summary>
        /// Numbering starts at 1021 and each later member is one more, so eSettingIDSiteID is 1022
        /// and eSettingSelectedCameraName is 1031. Inserting or reordering members shifts every
        /// value after that point.
        /// </summary>
        public enum eSettingID
        {
            eSettingLogin = 1021,
            eSettingIDSiteID,
            eSettingPassword,
            eSettingCurrentSection,
            eSettingGPSEnabled,
            eSettingGPSCommPort,
            eSettingGPSGPSisBluetooth,
            eSettingGPSBaud,
            eSettingRtoLReading,
            eSettingShowAllSections,
            eSettingSelectedCameraName
        };

        /// <summary>
        /// Each value is fixed explicitly from 0 to 3, so reordering the members does not change
        /// them.
        /// </summary>
        public enum eStatusID
        {
            eStatusNotComplete = 0,
            eStatusMarkComplete = 1,
            eStatusUploadedOK = 2,
            eStatusUploadedErr = 3,
        };

        /// <summary>
        /// Only stores the location. No file is checked or opened until DoesDatabaseExist, CreateDB
        /// or ConnectDB is called.
        /// </summary>
        public SqlCeDatabase(string sDatabaseFolder, string sDatabaseName)
        {
            sDBFolder = sDatabaseFolder;
            sDBName = sDatabaseName;
            cesqlConn = null;
            bDatabaseExists = false;
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each quote, so it's
        /// becomes it''s. A null value is written as the empty literal ''.
        /// </summary>
        private static string SqlQuote(string sValue)
        {
            if (sValue == null)
                return ("");
            return (sValue.Replace("'", "''"));
        }

        /// <summary>
        /// A missing file is not cached, so after CreateDB a later call looks at the disk again and
        /// can then return true.
        /// </summary>
        public bool DoesDatabaseExist()
        {
            bool bResult = true;
            if (bDatabaseExists)
            {
                return (true);
            }
            if (File.Exists(sDBFolder + sDBName))
            {
                bDatabaseExists = true;
                bResult = true;
            }
            else
            {
                bDatabaseExists = false;
                bResult = false;
            }
            return (bResult);
        }
        
        public bool CreateDB(ref string sErrMessage, ref int iErrCode)
        {
            bool bResult = true;
            // Creates the file at folder plus name and leaves bDatabaseExists alone, so
            // DoesDatabaseExist still checks the disk afterwards.
            SqlCeEngine cesqlEn = new SqlCeEngine("Data Source = " + sDBFolder + sDBName);
            try
            {
                cesqlEn.CreateDatabase();
            }
            catch (SqlCeException e)
            {
                // e.ToString gives the exception type, message and stack trace, not only the
                // message.
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }
            cesqlEn.Dispose();
            return (bResult);
        }

        /// <summary>
        /// Can be called again to reconnect: any connection already held is closed and replaced
        /// before the new one opens.
        /// </summary>
        public bool ConnectDB(ref string sErrMessage, ref int iErrCode)
        {
            bool bResult = true;
            try
            {
                //open
                if (cesqlConn != null)
                    cesqlConn.Close();
                cesqlConn = null;
                cesqlConn = new SqlCeConnection("Data Source = " + sDBFolder + sDBName);
                cesqlConn.Open();
            }
            catch (SqlCeException e)
            {
                // A connection that did not open is let go, so IsDBOpen reports false.
                if (cesqlConn != null)
                    cesqlConn.Dispose();
                cesqlConn = null;
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }
            return (bResult);
        }

        /// <summary>
        /// Close is called on the field with no null check, so the caller must have connected
        /// first. The field is cleared even when Close throws, so IsDBOpen reports false afterwards
        /// either way.
        /// </summary>
        public bool DisconnectDB(ref string sErrMessage, ref int iResult)
        {
            bool bResult = true;
            try
            {
                cesqlConn.Close();
            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iResult = e.HResult;
                bResult = false;
            }
            cesqlConn = null;
            return (bResult);
        }

        /// <summary>
        /// Reports only whether a connection object is held, not its State, so a connection that
        /// dropped after opening still counts as open.
        /// </summary>
        public bool IsDBOpen()
        {
            if (cesqlConn == null)
                return (false);
            return (true);
        }

        /// <summary>
        /// Reads one integer column from the first matching row. The SQL is joined from the
        /// arguments as given: ("Config", "UniqueID = 5", "Long1") runs select Long1 from Config
        /// where UniqueID = 5, so any text values in sWhereClause must already be quoted. No
        /// matching row gives false with iResult 0 and an empty sErrMessage, which tells it apart
        /// from a database error. iErrCode is written only on error.
        /// </summary>
        public bool SelectReturnIntCol(string sTable, string sWhereClause, string sColName, ref int iResult, ref string sErrMessage, ref int iErrCode)
        {
            string sSQL;
            sErrMessage = "";
            bool bResult = true;

            SqlCeCommand cesqlcmd = cesqlConn.CreateCommand();
            SqlCeDataReader SQLRead = null;

            try
            {
                sSQL = "select " + sColName + " from " + sTable + " where " + sWhereClause;
                cesqlcmd.CommandText = sSQL;
                SQLRead = cesqlcmd.ExecuteReader();
                if (SQLRead.Read())
                {
                    // A NULL column value makes Convert.ToInt32 throw InvalidCastException, which
                    // is not a SqlCeException and so passes the catch below.
                    iResult = Convert.ToInt32(SQLRead[sColName]);
                    bResult = true;
                }
                else
                {
                    iResult = 0;
                    bResult = false;
                }
            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }
            finally
            {
                // Reader and command are let go on every path, an error's too.
                if (SQLRead != null)
                {
                    SQLRead.Close();
                    SQLRead.Dispose();
                }
                cesqlcmd.Dispose();
            }
            return (bResult);
        }

        /// <summary>
        /// Same lookup as SelectReturnIntCol but for a text column, with optional parameters that
        /// sWhereClause can reference by name. No row gives false with sResult empty. A row whose
        /// column is NULL gives true, also with sResult empty, because DBNull converts to an empty
        /// string.
        /// </summary>
        public bool SelectReturnStringCol(string sTable, string sWhereClause, string sColName, ref string sResult, ref string sErrMessage, ref int iErrCode, params SqlCeParameter[] aParams)
        {
            string sSQL;
            sErrMessage = "";
            bool bResult = true;

            SqlCeCommand cesqlcmd = cesqlConn.CreateCommand();
            SqlCeDataReader SQLRead = null;

            try
            {
                sSQL = "select " + sColName + " from " + sTable + " where " + sWhereClause;
                cesqlcmd.CommandText = sSQL;
                cesqlcmd.Parameters.AddRange(aParams);
                SQLRead = cesqlcmd.ExecuteReader();
                if (SQLRead.Read())
                {
                    sResult = SQLRead[sColName].ToString();
                    bResult = true;
                }
                else
                {
                    sResult = "";
                    bResult = false;
                }
            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }
            finally
            {
                // Reader and command are let go on every path, an error's too.
                if (SQLRead != null)
                {
                    SQLRead.Close();
                    SQLRead.Dispose();
                }
                cesqlcmd.Dispose();
            }
            return (bResult);
        }

        /// <summary>
        /// Returns the newest stamp_updated among the matching rows as text in SQL style 120,
        /// yyyy-mm-dd hh:mi:ss. An aggregate with no grouping always yields one row, so when
        /// nothing matches, max is NULL and the result is true with sResult empty.
        /// </summary>
        public bool SelectMaxStampUpdate(string sTable, string sWhereClause, ref string sResult, ref string sErrMessage, ref int iErrCode, params SqlCeParameter[] aParams)
        {
            string sSQL;
            sErrMessage = "";
            bool bResult = true;

            SqlCeCommand cesqlcmd = cesqlConn.CreateCommand();

            try
            {
                SqlCeDataReader SQLRead = null;
                sSQL = "select convert(nvarchar, max(stamp_updated),120) as maxstamp from " + sTable + " where " + sWhereClause;
                cesqlcmd.CommandText = sSQL;
                cesqlcmd.Parameters.AddRange(aParams);
                SQLRead = cesqlcmd.ExecuteReader();
                if (SQLRead.Read())
                {
                    sResult = SQLRead["maxstamp"].ToString();
                    bResult = true;
                }
                else
                {
                    sResult = "";
                    bResult = false;
                }
                SQLRead.Close();
                SQLRead.Dispose();
            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }
            cesqlcmd.Dispose();
            return (bResult);
        }
        

        /// <summary>
        /// The reader is handed to the caller, who must close it. On no rows, sqlRead is left
        /// unchanged and the empty reader is closed here.
        /// </summary>
        public bool SelectReturnReader(string sTable, string sWhereClause, string sColumnList, ref SqlCeDataReader sqlRead, ref string sErrMessage, ref int iErrCode, params SqlCeParameter[] aParams)
        {
            SqlCeCommand cesqlcmd = cesqlConn.CreateCommand();
            string sSQL;
            sErrMessage = "";

            SqlCeDataReader reader;
            bool bResult = true;
            try
            {
                reader = null;
                sSQL = "select " + sColumnList + " from " + sTable + " where " + sWhereClause;

                cesqlcmd.CommandText = sSQL;
                cesqlcmd.Parameters.AddRange(aParams);
                // A scrollable result set lets the caller move through the rows in either
                // direction, not only forward. It stays bound to the held connection, so it must
                // be read before DisconnectDB.
                reader = cesqlcmd.ExecuteResultSet(ResultSetOptions.Scrollable);

                // HasRows answers the empty case without advancing the reader, so a true result
                // hands over a reader still positioned before its first row.
                if (reader.HasRows)
                {
                    sqlRead = reader;
                    bResult = true;
                }
                else
                {
                    reader.Close();
                    bResult = false;
                }
            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }
            cesqlcmd.Dispose();
            return (bResult);
        }

        /// <summary>
        /// Runs any statement on the held connection, binding any parameters by name in sCmd. The
        /// affected row count is discarded, so an update whose where clause matches nothing still
        /// returns true.
        /// </summary>
        public bool ExecuteNonQuery(string sCmd, ref string sErrMessage, ref int iErrCode, params SqlCeParameter[] aParams)
        {
            SqlCeCommand cesqlcmd = cesqlConn.CreateCommand();
            sErrMessage = "";
            bool bResult = true;
            try
            {
                cesqlcmd.CommandText = sCmd;
                cesqlcmd.Parameters.AddRange(aParams);
                cesqlcmd.ExecuteNonQuery();
            }
            catch (SqlCeException e)
            {
                sErrMessage = e.ToString();
                iErrCode = e.HResult;
                bResult = false;
            }

            cesqlcmd.Dispose();
            return (bResult);
        }



        //Config Methods
        public bool ConfigItemAddorUpdate(ConfigItemClass ci, ref string sErrMessage, ref int iErrCode, ref int iCountUpdated, ref int iCountAdded)
        {
            bool bResult = true;
            string sTable = "Config";
            string sWhereClause;
            string sColName = "Code";
            string sResult = "";
            string sSQLCommand;
            // Both error outputs are reset here, so the caller sees only this call's error.
            iErrCode = 0;
            sErrMessage = "";

            // The Code value is read only as a probe and is not used: a returned row means this
            // UniqueID exists and is updated, otherwise a new row is inserted. A failed lookup
            // also returns false, so it too leads to the insert path.
            sWhereClause = "UniqueID = " + ci.iUniqueID.ToString();

            if (SelectReturnStringCol(sTable, sWhereClause, sColName, ref sResult, ref sErrMessage, ref iErrCode))
            {
                // The update sets every column except Long1, so a value written by SetSectionState
                // survives a later update of the same item. Only the insert writes iLong1.
                sSQLCommand = "update " + sTable + " set ConfigID = " + ci.iConfigID.ToString() +
                                ", Code = '" + SqlQuote(ci.sCode) + "'" +
                                ", Descr = '" + SqlQuote(ci.sDescr) + "'" +
                                ", Text1Qual = '" + SqlQuote(ci.sText1Qual) + "'" +
                                ", Text1 = '" + SqlQuote(ci.sText1) + "'" +
                                ", Text2Qual = '" + SqlQuote(ci.sText2Qual) + "'" +
                                ", Text2 = '" + SqlQuote(ci.sText2) + "'" +
                                ", Text3Qual = '" + SqlQuote(ci.sText3Qual) + "'" +
                                ", Text3 = '" + SqlQuote(ci.sText3) + "'" +
                                ", Long2 = " + ci.iLong2.ToString() +
                                ", Long3 = " + ci.iLong3.ToString() +
                                ", stamp_updated = '" + SqlQuote(ci.sStampUpdated) + "'" +
                                ", Version = " + ci.iVersion.ToString() +
                                ", Deleted = " + ci.iDeleted.ToString() + 
                                " where UniqueID = " + ci.iUniqueID.ToString();
                try
                {
                    bResult = GlobalVars.dbi.ExecuteNonQuery(sSQLCommand, ref sErrMessage, ref iErrCode);
                }
                catch
                {
                    bResult = false;
                    return (bResult);
                }
                // The counters are only incremented, never reset, so a caller can pass the same
                // ones across a batch to total its updates and inserts.
                if (bResult) iCountUpdated++;
            }
            else
            {
                sSQLCommand = "insert into " + sTable +
                                " (UniqueID, ConfigID, Code, Descr, Text1Qual, Text1, Text2Qual, Text2, Text3Qual, Text3,  Long1, Long2, Long3, stamp_updated, Deleted, Version) values (" +
                                ci.iUniqueID.ToString() + ", " + ci.iConfigID.ToString() + ", " +
                                "'" + SqlQuote(ci.sCode) + "', " +
                                "'" + SqlQuote(ci.sDescr) + "', " +
                                "'" + SqlQuote(ci.sText1Qual) + "', " +
                                "'" + SqlQuote(ci.sText1) + "', " +
                                "'" + SqlQuote(ci.sText2Qual) + "', " +
                                "'" + SqlQuote(ci.sText2) + "', " +
                                "'" + SqlQuote(ci.sText3Qual) + "', " +
                                "'" + SqlQuote(ci.sText3) + "', " +
                                "" + ci.iLong1.ToString() + ", " + ci.iLong2.ToString() + ", " + ci.iLong3.ToString() + ", " +
                                "'" + SqlQuote(ci.sStampUpdated) + "', " +
                                "" + ci.iDeleted.ToString() + ", " + ci.iVersion.ToString() + " ) ";
                try
                {
                    bResult = GlobalVars.dbi.ExecuteNonQuery(sSQLCommand, ref sErrMessage, ref iErrCode);
                }
                catch
                {
                    bResult = false;
                    return (bResult);
                }
                if (bResult) iCountAdded++;
            }
            return (bResult);
        }
        
        //Account Methods
        public bool AccountItemAddorUpdate(AccountItemClass ai, ref string sErrMessage, ref int iErrCode, ref int iCountUpdated, ref int iCountAdded)
        {
            bool bResult = true;
            string sTable = "Account";
            string sWhereClause;
            string sColName = "AccountCode";
            string sResult = "";
            string sSQLCommand;
            iErrCode = 0;
            sErrMessage = "";

            // As with Config, a row found for this UniqueID means update, and anything else, a
            // failed lookup included, means insert.
            sWhereClause = "UniqueID = " + ai.iUniqueID.ToString();

            if (SelectReturnStringCol(sTable, sWhereClause, sColName, ref sResult, ref sErrMessage, ref iErrCode))
            {
                // The update refreshes only the base account fields. The New* columns, OldReading,
                // NewReading, DeviceTypeID, Latitude, Longitude, ExtraServices and
                // stamp_status_change keep their stored values, such as those
                // AccountUpdateEditedFields wrote.
                sSQLCommand = "update " + sTable + " set AccountCode = '" + SqlQuote(ai.sAccountCode) + "'" +
                                ", ServiceNo = " + ai.iServiceNo.ToString() +
                                ", Name = '" + SqlQuote(ai.sName) + "'" +
                                ", Address1 = '" + SqlQuote(ai.sAddress1) + "'" +
                                ", Address2 = '" + SqlQuote(ai.sAddress2) + "'" +
                                ", MeterSN = '" + SqlQuote(ai.sMeterSN) + "'" +
                                ", AMRSN = '" + SqlQuote(ai.sAMRSN) + "'" +
                                ", RouteID = '" + SqlQuote(ai.sRouteID) + "'" +
                                ", SectionID = " + ai.iSectionID.ToString() +
                                ", MeterTypeID = " + ai.iMeterTypeID.ToString() +
                                ", ReadTypeID = " + ai.iReadTypeID.ToString() +
                                ", MeterResolutionID = " + ai.iMeterResolutionID.ToString() +
                                ", Status = " + ai.iStatus.ToString() +
                                ", InstallerID = " + ai.iInstallerID.ToString() + 
                                ", stamp_updated = '" + SqlQuote(ai.sStampUpdated) + "'" +
                                ", Deleted = " + ai.iDeleted.ToString() +
                                ", Version = " + ai.iVersion.ToString() +
                                " where UniqueID = " + ai.iUniqueID.ToString();
                try
                { 
                    bResult = GlobalVars.dbi.ExecuteNonQuery(sSQLCommand, ref sErrMessage, ref iErrCode);
                }
                catch
                {
                    bResult = false;
                    return (bResult);
                }
                if (bResult) iCountUpdated++;
            }
            else
            {
                // A new row takes every column from the item except stamp_status_change, which
                // starts as SQL null.
                sSQLCommand = "insert into " + sTable +
                                " (UniqueID, AccountCode, ServiceNo, Name, Address1, Address2, MeterSN, NewMeterSN, AMRSN, NewAMRSN, RouteID, NewRouteID, SectionID, MeterTypeID, ReadTypeID, MeterResolutionID, NewMeterResolutionID, Status, InstallerID, OldReading, NewReading, DeviceTypeID, Latitude, Longitude, ExtraServices, stamp_updated, stamp_status_change, Deleted, Version) values (" +
                                ai.iUniqueID.ToString() + ", " +
                                "'" + SqlQuote(ai.sAccountCode) + "', " +
                                "'" + ai.iServiceNo.ToString() + "', " +
                                "'" + SqlQuote(ai.sName) + "', " +
                                "'" + SqlQuote(ai.sAddress1) + "', " +
                                "'" + SqlQuote(ai.sAddress2) + "', " +
                                "'" + SqlQuote(ai.sMeterSN) + "', " +
                                "'" + SqlQuote(ai.sNewMeterSN) + "', " +
                                "'" + SqlQuote(ai.sAMRSN) + "', " +
                                "'" + SqlQuote(ai.sNewAMRSN) + "', " +
                                "'" + SqlQuote(ai.sRouteID) + "', " +
                                "'" + SqlQuote(ai.sNewRouteID) + "', " +
                                "" + ai.iSectionID.ToString() + ", " +
                                "" + ai.iMeterTypeID.ToString() + ", " +
                                "" + ai.iReadTypeID.ToString() + ", " +
                                "" + ai.iMeterResolutionID.ToString() + ", " +
                                "" + ai.iNewMeterResolutionID.ToString() + ", " +
                                "" + ai.iStatus.ToString() + ", " +
                                "" + ai.iInstallerID.ToString() + ", " +
                                "" + ai.iOldReading.ToString() + ", " +
                                "" + ai.iNewReading.ToString() + ", " +
                                "" + ai.iDeviceTypeID.ToString() + ", " +
                                "'" + SqlQuote(ai.sLatitude) + "', " +
                                "'" + SqlQuote(ai.sLongitude) + "', " +
                                "'" + SqlQuote(ai.sExtraServices) + "', " +
                                "'" + SqlQuote(ai.sStampUpdated) + "', " +
                                "null, " +
                                "" + ai.iDeleted.ToString() + ", " + ai.iVersion.ToString() + " ) ";
                try
                {
                    bResult = GlobalVars.dbi.ExecuteNonQuery(sSQLCommand, ref sErrMessage, ref iErrCode);
                }
                catch
                {
                    bResult = false;
                    return (bResult);
                }
                if (bResult) iCountAdded++;
            }
            return (bResult);
        }

        /// <summary>
        /// Writes the fields edited on the device back to the row with the item's UniqueID,
        /// together with AMRSN, Status and stamp_status_change. stamp_updated and the base fields
        /// stay as they are. A UniqueID with no row changes nothing and still returns true.
        /// </summary>
        public bool AccountUpdateEditedFields(AccountItemClass ai, ref string sErrMessage, ref int iErrCode)
        {
            bool bResult = true;
            string sTable = "Account";
            string sSQLCommand;
            iErrCode = 0;
            sErrMessage = "";

            sSQLCommand = "update " + sTable + " set NewMeterSN = '" + SqlQuote(ai.sNewMeterSN) + "'" +
                            ", NewAMRSN = '" + SqlQuote(ai.sNewAMRSN) + "'" +
                            ", AMRSN = '" + SqlQuote(ai.sAMRSN) + "'" +
                            ", NewRouteID = '" + SqlQuote(ai.sNewRouteID) + "'" +
                            ", NewMeterResolutionID = " + ai.iNewMeterResolutionID.ToString() +
                            ", Status = " + ai.iStatus.ToString() +
                            ", InstallerID = " + ai.iInstallerID.ToString() +
                            ", OldReading = " + ai.iOldReading.ToString() +
                            ", NewReading = " + ai.iNewReading.ToString() +
                            ", DeviceTypeID = " + ai.iDeviceTypeID.ToString() +
                            ", Latitude = '" + SqlQuote(ai.sLatitude) + "'" +
                            ", Longitude = '" + SqlQuote(ai.sLongitude) + "'" +
                            ", ExtraServices = '" + SqlQuote(ai.sExtraServices) + "'" +
                            ", stamp_status_change = '" + SqlQuote(ai.sStampStatusChange) + "'" +
                            " where UniqueID = " + ai.iUniqueID.ToString();
            try
            {
                bResult = GlobalVars.dbi.ExecuteNonQuery(sSQLCommand, ref sErrMessage, ref iErrCode);
            }
            catch
            {
                bResult = false;
                return (bResult);
            }
            return (bResult);
        }

        /// <summary>
        /// Sets one row's Status: (42, 1) runs update Account set Status = 1 where UniqueID = 42.
        /// iStatus is written as given, with no check against eStatusID.
        /// </summary>
        public bool AccountUpdateStatus(int iUniqueID, int iStatus, ref string sErrMessage, ref int iErrCode)
        {
            bool bResult = true;
            sErrMessage = "";
            iErrCode = 0;
            string sTable = "Account";
            string sSQLCommand;
            sSQLCommand = "update " + sTable + " set Status = " + iStatus.ToString() +
                            " where UniqueID = " + iUniqueID.ToString();
            try
            {
                bResult = GlobalVars.dbi.ExecuteNonQuery(sSQLCommand, ref sErrMessage, ref iErrCode);
            }
            catch
            {
                bResult = false;
                return (bResult);
            }
            return (bResult);
        }
        
        /// <summary>
        /// Writes iSelected into Config.Long1 for one row. The error text and code go to locals and
        /// are dropped, so the caller learns only success or failure.
        /// </summary>
        public bool SetSectionState(int iUniqueID, short iSelected)
        {
            bool bResult = true;
            string sTable = "Config";
            string sErrMessage = ""; 
            int iErrCode = 0;
            string sSQLCommand;
            sSQLCommand = "update " + sTable + " set Long1 = " + iSelected.ToString() +
                            " where UniqueID = " + iUniqueID.ToString();
            try
            {
                bResult = GlobalVars.dbi.ExecuteNonQuery(sSQLCommand, ref sErrMessage, ref iErrCode);
            }
            catch
            {
                bResult = false;
                return (bResult);
            }
            return (bResult);
        }


    }
}
