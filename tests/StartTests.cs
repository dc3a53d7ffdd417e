/*
 * Each test runs against the one server that the "Server" collection fixture started. The tests
 * compare the server's caches with table row counts and check which handler types sit under which
 * message ids. They also check that a login registers a session and that closing the connection
 * removes it again. Console output is captured by swapping Console.Out and Console.In for the
 * duration of one test and restoring them afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using Xunit;
using GameClient;
using HabboEvents;
using Zaltatro.Source.Core;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Packets;

namespace Zaltatro.Tests
{
    [Collection("Server")]
    public class StartTests
    {
        /// <summary>
        /// The count goes through the server's own database manager. The table name is joined
        /// straight into the SQL, so only fixed names are passed.
        /// </summary>
        private static int Count(string Table)
        {
            return Client.Db<int>("SELECT COUNT(*) FROM " + Table);
        }

        [Fact]
        public void StartedServerCachesRegistersAndAnswersALogin()
        {
            // Each cache must hold exactly as many entries as its table has rows, so no row was
            // skipped or loaded twice.
            Assert.Equal(Count("catalog_pages_old"), HarmonyEnvironment.Game.ShopManager.Pages.Count);
            Assert.Equal(Count("catalog_items"), HarmonyEnvironment.Game.ShopManager.Products.Count);
            Assert.Equal(Count("navigator_publics"), HarmonyEnvironment.Game.NavigatorManager.Publics.Count);
            Assert.Equal(Count("navigator_flatcats"), HarmonyEnvironment.Game.NavigatorManager.PrivateCategories.Count);
            // The registry is indexed by incoming message id, and IsType demands the exact handler
            // type, not a subclass.
            Assert.IsType<RoomInfo>(HarmonyEnvironment.getMessageEvent._msgEvents[2401]);
            Assert.IsType<PlaceItem>(HarmonyEnvironment.getMessageEvent._msgEvents[3877]);

            using (Connection Connection = Client.Login("ticket-start"))
            {
                // Sessions are keyed by user id, and the row behind "ticket-start" is expected to
                // be user 1.
                Assert.True(HarmonyEnvironment.Sessions.ContainsKey(1));
                // Each Expect blocks for up to Client.Timeout and fails on null, so every step
                // must be answered before the next request goes out.
                Connection.Send(393, 1, "", 0);
                Client.Expect(Connection, 2034);
                Connection.Send(1760);
                Client.Expect(Connection, 2774);
                Connection.Send(1067);
                Client.Expect(Connection, 2640);
                // After these three exchanges, the collection under key 1 of Rooms must hold
                // exactly one entry.
                Assert.Single(HarmonyEnvironment.Rooms[1]);
            }

            // The server cleans up after the disconnect on its own, so the test polls: Until
            // checks every 20 ms, 250 times, then makes one last check.
            Assert.True(Client.Until(() => !HarmonyEnvironment.Sessions.ContainsKey(1) && HarmonyEnvironment.Rooms[1].Count == 0));
        }

        [Fact]
        public void UnknownTicketRegistersNoSession()
        {
            using (Connection Connection = Client.Connect())
            {
                Connection.Send(3083, "no-such-ticket", 0);
                // Half a second is enough here, since no reply is expected; WaitFor returns null
                // when nothing arrives.
                Assert.Null(Connection.WaitFor(3401, 500));
                // A user read from no row would stand under id 0.
                Assert.False(HarmonyEnvironment.Sessions.ContainsKey(0));
            }
        }

        // The stand-in client names what it sends and receives by the ids library.
        [Fact]
        public void IdsLibraryNamesTheMessagesTheServerAnswers()
        {
            using (Connection Connection = Client.Connect())
            {
                Connection.Send(Events.AuthenticateSso, "ticket-named", 0);
                Client.Expect(Connection, Composers.AuthenticationOk);
                Connection.Send(Events.UserObject);
                ClientMessage Reply = Client.Expect(Connection, Composers.UserObject);
                Assert.Equal(4, Reply.getInt32());
                Assert.Equal("named", Reply.getString());
            }
        }

        [Fact]
        public void ConsoleCommandsAndBanner()
        {
            // Both streams are saved so the finally block can restore them for the other tests,
            // because Console is process-wide.
            TextWriter Out = Console.Out;
            TextReader In = Console.In;
            StringWriter Written = new StringWriter();
            try
            {
                using (Connection Connection = Client.Login("ticket-console"))
                {
                    // From here on, output from any thread of the server lands in Written.
                    Console.SetOut(Written);
                    Logging.WriteBanner();
                    ConsoleCommands.Commands["PRINTDATETIME"]();
                    // The input holds one known command and one unknown command, in that order.
                    Console.SetIn(new StringReader("reload_catalog\nnot_a_command\n"));
                    // Freeze reads commands until the input ends, then holds on without them.
                    Thread Reader = new Thread(() => { try { Logging.Freeze(true); } catch (NullReferenceException) { } }) { IsBackground = true };
                    // Freeze blocks, so it runs on a background thread that cannot keep the test
                    // process alive.
                    Reader.Start();

                    byte[] Update = HarmonyEnvironment.CatalogUpdate.ToByteArray();
                    // The header sits in bytes 4 and 5 after a four-byte prefix, high byte first,
                    // as Client.Read also lays it out. For example, bytes 0x0A and 0x1B give
                    // header 0x0A1B.
                    Assert.NotNull(Connection.WaitFor((short)((Update[4] << 8) | Update[5]), Client.Timeout));
                    Assert.True(Client.Until(() => Written.ToString().Contains("No such command not_a_command")));
                    // Join returning false means the reader thread is still alive after 300 ms.
                    Assert.False(Reader.Join(300));
                }
            }
            finally
            {
                Console.SetOut(Out);
                Console.SetIn(In);
            }

            string Text = Written.ToString();
            Assert.Contains("(v" + HarmonyEnvironment.Version + " dev", Text);
            Assert.Contains("(Zaltatro Source)", Text);
            // This is the current-culture text of today's date at midnight, which the
            // PRINTDATETIME output must contain.
            Assert.Contains(DateTime.Now.Date.ToString(), Text);
            Assert.Contains("No such command not_a_command", Text);
            Assert.Contains("Cached", Text);
        }
    }
}
