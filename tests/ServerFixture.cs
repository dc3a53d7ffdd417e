using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using GameClient;
using Zaltatro.Source.Configuration;
using Zaltatro.Source.Database;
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
            DatabaseManager Database = new DatabaseManager(new ConfigurationData(Path.Combine(AppContext.BaseDirectory, Settings)));
            string[] Files = new[] { Path.Combine(AppContext.BaseDirectory, "database.sql") }
                .Concat(Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*.sql").OrderBy(f => f)).ToArray();
            foreach (string File in Files)
            {
                Database.getOutput<Action>(System.IO.File.ReadAllText(File));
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

        /// <summary>
        /// The query's answer through the server's own database manager.
        /// </summary>
        public static T Db<T>(string Query)
        {
            return HarmonyEnvironment.dbManager.getOutput<T>(Query);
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
