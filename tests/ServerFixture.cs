using System;
using System.IO;
using System.Linq;
using System.Threading;
using MySql.Data.MySqlClient;
using Xunit;
using GameClient;
using Zaltatro.Source.Configuration;
using Zaltatro.Source.Messages;

namespace Zaltatro.Tests
{
    /// <summary>
    /// Loads the schema and the rows of data/*.sql into the test database, then starts the server
    /// once, as Main does, for every test of the "Server" collection.
    /// </summary>
    public class ServerFixture
    {
        public const string Settings = "zaltatro.test.conf";

        public ServerFixture()
        {
            ConfigurationData Configuration = new ConfigurationData(Path.Combine(AppContext.BaseDirectory, Settings));
            MySqlConnectionStringBuilder Builder = new MySqlConnectionStringBuilder
            {
                Server = Configuration["db.host"],
                Port = uint.Parse(Configuration["db.port"]),
                UserID = Configuration["db.user"],
                Password = Configuration["db.password"],
                Database = Configuration["db.name"],
                SslMode = MySqlSslMode.Disabled
            };

            using (MySqlConnection Connection = new MySqlConnection(Builder.ConnectionString))
            {
                Connection.Open();
                string[] Files = new[] { Path.Combine(AppContext.BaseDirectory, "database.sql") }
                    .Concat(Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*.sql").OrderBy(f => f)).ToArray();
                foreach (string File in Files)
                {
                    new MySqlCommand(System.IO.File.ReadAllText(File), Connection).ExecuteNonQuery();
                }
            }

            HarmonyEnvironment.Initialize(Settings);
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// The stand-in client's connection to the running server, and readers of its replies.
    /// </summary>
    public static class Client
    {
        public const int Timeout = 5000;

        public static Connection Connect()
        {
            return new Connection("127.0.0.1", 21);
        }

        public static Connection Login(string Ticket)
        {
            Connection Connection = Connect();
            Connection.Send(3083, Ticket, 0);
            Assert.NotNull(Connection.WaitFor(3401, Timeout));
            return Connection;
        }

        /// <summary>
        /// The server's own reader over a reply's body.
        /// </summary>
        public static ClientMessage Read(Message Message)
        {
            Assert.NotNull(Message);
            return new ClientMessage(new byte[4], new byte[] { (byte)(Message.Header >> 8), (byte)Message.Header }, Message.Body);
        }

        public static ClientMessage Expect(Connection Connection, short Header)
        {
            return Read(Connection.WaitFor(Header, Timeout));
        }

        public static bool Until(Func<bool> Condition)
        {
            for (int i = 0; i < Timeout / 20; i++)
            {
                if (Condition())
                    return true;
                Thread.Sleep(20);
            }
            return Condition();
        }
    }
}
