// Stand-in for SQL Server Compact (System.Data.SqlServerCe), whose engine is native Windows code and
// does not run under Mono on Linux. Only the members UserSyn calls; the work is handed to SQLite
// through Mono.Data.Sqlite. As SQL Server Compact does, the data source is a device path with '\'
// as the folder separator, a missing database file is an error, and every engine error reaches the
// caller as SqlCeException.
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    public class SqlCeConnection
    {
        internal SqliteConnection Connection;

        public SqlCeConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            string path = ((string)builder["Data Source"]).Replace('\\', '/');
            Connection = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True");
        }

        public ConnectionState State
        {
            get { return Connection.State; }
        }

        public void Open()
        {
            try
            {
                Connection.Open();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public void Close()
        {
            Connection.Close();
        }
    }

    public class SqlCeParameter
    {
        internal string Name;
        internal object Value;

        public SqlCeParameter(string parameterName, object value)
        {
            Name = parameterName;
            Value = value;
        }
    }

    public class SqlCeCommand
    {
        private string commandText;
        private SqlCeConnection connection;
        public readonly List<SqlCeParameter> Parameters = new List<SqlCeParameter>();

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }

        // SQL Server Compact takes "delete <table>" without FROM; SQLite needs it. Nothing else is
        // rewritten.
        internal SqliteCommand ToSqlite()
        {
            string sql = Regex.Replace(commandText, @"^\s*delete\s+(?!from\b)", "delete from ", RegexOptions.IgnoreCase);
            SqliteCommand command = new SqliteCommand(sql, connection.Connection);
            foreach (SqlCeParameter parameter in Parameters)
            {
                command.Parameters.Add(new SqliteParameter(parameter.Name, parameter.Value));
            }
            return command;
        }

        public int ExecuteNonQuery()
        {
            try
            {
                return ToSqlite().ExecuteNonQuery();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }
    }

    public class SqlCeDataAdapter
    {
        private SqlCeCommand command;

        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            command = selectCommand;
        }

        // Opens and closes the connection itself when it finds it closed.
        public int Fill(DataSet dataSet, string srcTable)
        {
            try
            {
                return new SqliteDataAdapter(command.ToSqlite()).Fill(dataSet, srcTable);
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }
    }
}
