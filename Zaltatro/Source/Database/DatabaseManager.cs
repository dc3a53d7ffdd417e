using System;
using System.Data;
using MySql.Data.MySqlClient;
using Zaltatro.Source.Configuration;

namespace Zaltatro.Source.Database
{
    /// <summary>
    /// Runs queries on MySQL or MariaDB, a connection per call, so that every thread may use it.
    /// New SQL hands its values in as parameters.
    /// </summary>
    public class DatabaseManager
    {
        private readonly string ConnectionString;

        /// <summary>
        /// Reaches the database that the settings' db.host, db.port, db.user, db.password and
        /// db.name name.
        /// </summary>
        public DatabaseManager(ConfigurationData Configuration)
        {
            this.ConnectionString = new MySqlConnectionStringBuilder
            {
                Server = Configuration["db.host"],
                Port = uint.Parse(Configuration["db.port"]),
                UserID = Configuration["db.user"],
                Password = Configuration["db.password"],
                Database = Configuration["db.name"],
                SslMode = MySqlSslMode.Disabled,
                CharacterSet = "utf8mb4"
            }.ConnectionString;

            using (MySqlConnection Connection = new MySqlConnection(ConnectionString))
            {
                Connection.Open();
            }
            Logging.PrintLog("Initialized DatabaseManager on {0}@{1}", Configuration["db.user"], Configuration["db.host"]);
        }

        /// <summary>
        /// DataTable gives the rows, DataRow the first row or null, Action runs the statement and
        /// gives null; any other type gives the first column of the first row, or its default.
        /// </summary>
        public T getOutput<T>(string Query, params MySqlParameter[] Parameters)
        {
            using (MySqlConnection Connection = new MySqlConnection(ConnectionString))
            using (MySqlCommand Command = new MySqlCommand(Query, Connection))
            {
                Connection.Open();
                Command.Parameters.AddRange(Parameters);

                if (typeof(T) == typeof(DataTable) || typeof(T) == typeof(DataRow))
                {
                    DataTable Table = new DataTable();
                    using (MySqlDataAdapter Adapter = new MySqlDataAdapter(Command))
                    {
                        Adapter.Fill(Table);
                    }

                    if (typeof(T) == typeof(DataTable))
                        return (T)(object)Table;

                    return Table.Rows.Count > 0 ? (T)(object)Table.Rows[0] : default(T);
                }

                if (typeof(T) == typeof(Action))
                {
                    Command.ExecuteNonQuery();
                    return default(T);
                }

                object Value = Command.ExecuteScalar();
                if (Value == null || Value == DBNull.Value)
                    return default(T);

                return (T)Convert.ChangeType(Value, typeof(T));
            }
        }

        public void popOutput<T>(string Query, out T Result, params MySqlParameter[] Parameters)
        {
            Result = getOutput<T>(Query, Parameters);
        }

        /// <summary>
        /// Runs the statement and gives the id that it inserted.
        /// </summary>
        public T getActionOutput<T>(string Query, params MySqlParameter[] Parameters)
        {
            using (MySqlConnection Connection = new MySqlConnection(ConnectionString))
            using (MySqlCommand Command = new MySqlCommand(Query, Connection))
            {
                Connection.Open();
                Command.Parameters.AddRange(Parameters);
                Command.ExecuteNonQuery();

                return (T)Convert.ChangeType(Command.LastInsertedId, typeof(T));
            }
        }
    }
}
