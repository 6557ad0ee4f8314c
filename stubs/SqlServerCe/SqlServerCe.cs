// Stand-in for System.Data.SqlServerCe (SQL Server Compact), which no package registry here
// serves. It hands the work on to SQLite through Mono.Data.Sqlite: "Data Source = <path>" names
// the database file, and SQLite errors come back as SqlCeException. Only the members that this
// program calls are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum ResultSetOptions
    {
        None = 0,
        Updatable = 1,
        Scrollable = 2
    }

    public class SqlCeException : Exception
    {
        public SqlCeException(Exception inner) : base(inner.Message, inner)
        {
            HResult = inner.HResult;
        }

        public SqlCeException(string sMessage) : base(sMessage)
        {
        }
    }

    public class SqlCeParameter
    {
        public string ParameterName;
        public object Value;

        public SqlCeParameter(string sName, object oValue)
        {
            ParameterName = sName;
            Value = oValue;
        }
    }

    public class SqlCeParameterCollection : List<SqlCeParameter>
    {
    }

    public class SqlCeEngine : IDisposable
    {
        private string sPath;

        public SqlCeEngine(string sConnectionString)
        {
            sPath = SqlCeConnection.DataSource(sConnectionString);
        }

        public void CreateDatabase()
        {
            if (File.Exists(sPath))
            {
                throw new SqlCeException("The database file already exists: " + sPath);
            }
            try
            {
                SqliteConnection.CreateFile(sPath);
            }
            catch (Exception e)
            {
                throw new SqlCeException(e);
            }
        }

        // SQLite's CreateFile holds nothing open
        public void Dispose()
        {
        }
    }

    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection sqliteConn;
        private string sPath;

        public SqlCeConnection(string sConnectionString)
        {
            sPath = SqlCeConnection.DataSource(sConnectionString);
        }

        // "Data Source = c:\folder\file.sdf" -> the file's path
        internal static string DataSource(string sConnectionString)
        {
            // Everything after the first '=' is taken as the path, so a connection string with
            // other keywords after Data Source gives a different path than SQL Server Compact,
            // which parses each keyword on its own.
            return sConnectionString.Substring(sConnectionString.IndexOf('=') + 1).Trim();
        }

        public void Open()
        {
            if (!File.Exists(sPath))
            {
                throw new SqlCeException("The database file cannot be found: " + sPath);
            }
            try
            {
                sqliteConn = new SqliteConnection("Data Source=" + sPath);
                sqliteConn.Open();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e);
            }
        }

        public void Close()
        {
            if (sqliteConn != null)
            {
                sqliteConn.Close();
            }
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(this);
        }

        public void Dispose()
        {
            if (sqliteConn != null)
            {
                sqliteConn.Dispose();
            }
        }
    }

    public class SqlCeCommand : IDisposable
    {
        private SqlCeConnection conn;
        public string CommandText;
        public SqlCeParameterCollection Parameters = new SqlCeParameterCollection();

        internal SqlCeCommand(SqlCeConnection connection)
        {
            conn = connection;
        }

        // SQL Server's convert(nvarchar, <date>, 120) gives yyyy-mm-dd hh:mi:ss; SQLite's strftime does the same.
        private static readonly Regex rxConvert120 = new Regex(@"convert\s*\(\s*nvarchar\s*,\s*(.+?)\s*,\s*120\s*\)", RegexOptions.IgnoreCase);

        private SqliteCommand Prepare()
        {
            if (conn.sqliteConn == null)
            {
                throw new SqlCeException("The connection is not open.");
            }
            SqliteCommand cmd = conn.sqliteConn.CreateCommand();
            cmd.CommandText = rxConvert120.Replace(CommandText, "strftime('%Y-%m-%d %H:%M:%S', $1)");
            foreach (SqlCeParameter p in Parameters)
            {
                cmd.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value ?? DBNull.Value));
            }
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            try
            {
                using (SqliteCommand cmd = Prepare())
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e);
            }
        }

        public SqlCeDataReader ExecuteReader()
        {
            try
            {
                return new SqlCeDataReader(Prepare().ExecuteReader());
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e);
            }
        }

        // SQLite's reader reads forward only; the program reads these result sets from the first
        // row on, as a forward-only reader gives them.
        public SqlCeDataReader ExecuteResultSet(ResultSetOptions options)
        {
            // The options are ignored and a plain forward-only reader comes back, unlike SQL
            // Server Compact, whose SqlCeResultSet can scroll and update rows when those options
            // are asked for.
            return ExecuteReader();
        }

        /// <summary>
        /// Nothing is released here, unlike SQL Server Compact's command, whose Dispose frees what
        /// the command holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        private SqliteDataReader reader;

        internal SqlCeDataReader(SqliteDataReader sqliteReader)
        {
            reader = sqliteReader;
        }

        public bool HasRows
        {
            get { return reader.HasRows; }
        }

        public bool Read()
        {
            try
            {
                return reader.Read();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e);
            }
        }

        public object this[string sColName]
        {
            get { return GetValue(reader.GetOrdinal(sColName)); }
        }

        // A datetime column gives a DateTime as SQL Server Compact does; text that is no date
        // (such as '') reads as 1900-01-01, the date SQL Server gives an empty string.
        public object GetValue(int iIndex)
        {
            if (reader.IsDBNull(iIndex))
            {
                return DBNull.Value;
            }
            if (String.Equals(reader.GetDataTypeName(iIndex), "datetime", StringComparison.OrdinalIgnoreCase))
            {
                DateTime dt;
                if (!DateTime.TryParse(reader.GetString(iIndex), CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    dt = new DateTime(1900, 1, 1);
                }
                return dt;
            }
            return reader.GetValue(iIndex);
        }

        public void Close()
        {
            reader.Close();
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
