/*
 * Each test logs in a user seeded from the data rows by ticket. It then reads the server's replies
 * field by field with the ClientMessage getters, in exactly the order the server writes them, and
 * compares them with the seeded values. Where a request changes something, the test also reads the
 * changed column back through Client.Db. The helpers Ints and Strings and the loops over counted
 * lists all consume one shared reader position, so every field of every entry must be read, even
 * the entries that are not wanted.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using GameClient;
using Zaltatro.Source.Messages;

namespace Zaltatro.Tests
{
    [Collection("Server")]
    public class UserTests
    {
        /// <summary>
        /// Select is lazy; ToArray runs it from 0 upward, so the values come out in wire order. For
        /// example, Count 3 reads three consecutive integers.
        /// </summary>
        private static int[] Ints(ClientMessage Message, int Count)
        {
            return Enumerable.Range(0, Count).Select(i => Message.getInt32()).ToArray();
        }

        private static string[] Strings(ClientMessage Message, int Count)
        {
            return Enumerable.Range(0, Count).Select(i => Message.getString()).ToArray();
        }

        // The messages of a login after 3401, by header, up to its welcome broadcast (2873).
        private static Dictionary<short, ClientMessage> LoginReplies(Connection Connection)
        {
            // A later message with the same header replaces an earlier one.
            Dictionary<short, ClientMessage> Replies = new Dictionary<short, ClientMessage>();
            Message Message;
            do
            {
                // Receive takes the next message whatever its header. Client.Read asserts that it
                // is not null, so a timeout fails the test instead of looping forever.
                Message = Connection.Receive(Client.Timeout);
                ClientMessage Body = Client.Read(Message);
                Replies[Message.Header] = Body;
            } while (Message.Header != 2873);
            return Replies;
        }

        [Fact]
        public void LoginSendsRankLimitsHomeRoomAndWelcomeAndHomeRoomIsSaved()
        {
            using (Connection Connection = Client.Login("ticket-login"))
            {
                Dictionary<short, ClientMessage> Replies = LoginReplies(Connection);
                Assert.True(HarmonyEnvironment.Sessions.ContainsKey(10));
                Assert.Equal(2, Replies[3289].getInt32());
                Assert.Equal(1u, Replies[3289].getUInt32());

                ClientMessage Limits = Replies[1103];
                int[] Levels = null;
                // The message holds a group count, then each group's name, a pair count, and that
                // many pairs. With a pair count of 2, Ints reads four values, such as 1, 5, 2, 20.
                // Levels stays null if no group is called "UserTest", and the assertion below then
                // fails.
                for (int n = Limits.getInt32(); n > 0; n--)
                {
                    string Group = Limits.getString();
                    int[] Pairs = Ints(Limits, Limits.getInt32() * 2);
                    if (Group == "UserTest")
                        Levels = Pairs;
                }
                Assert.Equal(new[] { 1, 5, 2, 20 }, Levels);

                // The seeded home room is 100; the request below changes it to 101.
                Assert.Equal(100u, Replies[1824].getUInt32());
                Assert.Equal(1, Replies[2873].getInt32());
                Assert.Equal("Welcome u_login to Zaltatro!", Replies[2873].getString());

                Connection.Send(1062, 101);
                Assert.Equal(101u, Client.Expect(Connection, 1824).getUInt32());
                // The reply alone does not prove the change was stored, so the column is read
                // back.
                Assert.Equal(101u, Client.Db<uint>("SELECT home_room FROM users WHERE id = 10"));
            }
        }

        [Fact]
        public void RankAboveFiveGetsStaffMessagesAndStaffCategories()
        {
            Dictionary<short, ClientMessage> Staff, Rank5;
            // The logins run one after the other, and each connection is disposed before the next
            // opens.
            using (Connection Connection = Client.Login("ticket-staff"))
                Staff = LoginReplies(Connection);
            using (Connection Connection = Client.Login("ticket-rank5"))
                Rank5 = LoginReplies(Connection);

            Assert.True(Staff.ContainsKey(1802) && Staff.ContainsKey(2051));
            // The rank-5 user gets neither message.
            Assert.False(Rank5.ContainsKey(1802) || Rank5.ContainsKey(2051));
            Assert.True(CategoryOpen(Staff[300], 100));
            Assert.False(CategoryOpen(Rank5[300], 100));
        }

        private static bool CategoryOpen(ClientMessage Categories, int Id)
        {
            // Each entry is an id, a string and a flag. All three are read even when the id does
            // not match, so the next entry starts at the right place.
            for (int n = Categories.getInt32(); n > 0; n--)
            {
                int CategoryId = Categories.getInt32();
                Categories.getString();
                bool Open = Categories.getBool();
                if (CategoryId == Id)
                    return Open;
            }
            // A missing category throws, so absence is not mistaken for a closed category.
            throw new KeyNotFoundException("category " + Id);
        }

        [Fact]
        public void UserObjectPurseAndHotelViewCarryTheUser()
        {
            using (Connection Connection = Client.Login("ticket-purse"))
            {
                // This one request is answered by 3512, 221, 3817 and 3022, and the test expects
                // them in that order.
                Connection.Send(541);
                ClientMessage User = Client.Expect(Connection, 3512);
                Assert.Equal(13, User.getInt32());
                Assert.Equal(new[] { "u_purse", "hd-190-2", "F", "rich" }, Strings(User, 4));
                // The credits arrive as text with one decimal place.
                Assert.Equal("1234.0", Client.Expect(Connection, 221).getString());
                Assert.Equal(new[] { 2, 0, 567, 105, 89 }, Ints(Client.Expect(Connection, 3817), 5));
                Assert.Equal("club_habbo", Client.Expect(Connection, 3022).getString());

                Connection.Send(2484);
                Client.Expect(Connection, 1455);
                Assert.Equal("13", Client.Expect(Connection, 820).getString());
                Connection.Send(83);
                // Only the seventh integer of the reply is checked; it must be the user id, 13.
                Assert.Equal(13, Ints(Client.Expect(Connection, 2978), 7)[6]);
            }
        }

        [Fact]
        public void FriendsAndRequestsComeFromTheMessengerTablesEachTime()
        {
            using (Connection Connection = Client.Login("ticket-friends"))
            {
                // A new messenger each time: asking twice does not double the lists.
                for (int Time = 0; Time < 2; Time++)
                {
                    Connection.Send(3000);
                    ClientMessage Friends = Client.Expect(Connection, 3410);
                    // The sixth integer is 1, and the friend's id and name follow.
                    Assert.Equal(1, Ints(Friends, 6)[5]);
                    Assert.Equal(15u, Friends.getUInt32());
                    Assert.Equal("u_friend", Friends.getString());
                    ClientMessage Requests = Client.Expect(Connection, 1167);
                    // The integers 1, 1, 16 are followed by the requester's name.
                    Assert.Equal(new[] { 1, 1, 16 }, Ints(Requests, 3));
                    Assert.Equal("u_asker", Requests.getString());
                }
            }
        }

        [Fact]
        public void AchievementsAndProfileCarryWhatTheDatabaseHolds()
        {
            using (Connection Connection = Client.Login("ticket-profile"))
            {
                Connection.Send(2135);
                ClientMessage List = Client.Expect(Connection, 2672);
                object[] Mine = null;
                for (int n = List.getInt32(); n > 0; n--)
                {
                    uint Id = List.getUInt32();
                    // C# evaluates array initializers left to right, so these reads follow wire
                    // order.
                    object[] Entry = { List.getInt32(), List.getString(), List.getInt32(), List.getInt32(), List.getInt32(), List.getInt32(), List.getInt32(),
                        List.getBool(), List.getString(), List.getString(), List.getInt32(), List.getString(), List.getString() };
                    if (Id == 100)
                        Mine = Entry;
                }
                // Mine stays null if achievement 100 is missing, and the comparison then fails.
                Assert.Equal(new object[] { 1, "ACH_UserTest1", 1, 5, 10, 0, 0, false, "social", "", 2, "", "" }, Mine);

                // The request asks for the profile of user 15, the friend seeded above.
                Connection.Send(3615, 15, false);
                ClientMessage Profile = Client.Expect(Connection, 3382);
                Assert.Equal(15, Profile.getInt32());
                Assert.Equal(new[] { "u_friend", "hd-195-3", "a friend", "2012-11-20" }, Strings(Profile, 4));
                Assert.Equal(new[] { 0, 2 }, Ints(Profile, 2));
                // The three flags are gathered into an array so one assertion keeps their order.
                Assert.Equal(new[] { true, false, false }, new[] { Profile.getBool(), Profile.getBool(), Profile.getBool() });
                Assert.Equal(new[] { 1, 100 }, Ints(Profile, 2));
                Assert.Equal(new[] { "Friends club", "b05114s06114", "", "" }, Strings(Profile, 4));
                Assert.True(Profile.getBool());
            }
        }

        [Fact]
        public void ProfileOfAnUnknownIdAlertsWithTheIdAndAnAlertWithoutArgumentsKeepsItsText()
        {
            using (Connection Connection = Client.Login("ticket-asker"))
            {
                // The unknown id comes back inside an alert (425) rather than a profile.
                Connection.Send(3615, 999999, false);
                Assert.Equal("User with id 999999 not found!", Client.Expect(Connection, 425).getString());
                // A caution's text goes out as it is, braces and all.
                Connection.Send(2876, 16, "Mind the {rules}", "");
                Assert.Equal("Mind the {rules}", Client.Expect(Connection, 425).getString());
            }
        }

        [Fact]
        public void BadgesAndTheirSlotsAreListedAndSaved()
        {
            using (Connection Connection = Client.Login("ticket-badges"))
            {
                Connection.Send(115);
                ClientMessage Inventory = Client.Expect(Connection, 1269);
                // After the count come three id and code pairs, then two integers and a code: HC1
                // is the badge already worn in slot 1.
                Assert.Equal(3, Inventory.getInt32());
                Assert.Equal(new object[] { 100, "ADM", 101, "HC1", 102, "GL3", 1, 1, "HC1" }, new object[] { Inventory.getInt32(), Inventory.getString(),
                    Inventory.getInt32(), Inventory.getString(), Inventory.getInt32(), Inventory.getString(), Inventory.getInt32(), Inventory.getInt32(), Inventory.getString() });

                // Five slot and code pairs are sent: GL3 to slot 1, ADM to slot 2, and empty slots
                // marked 0 with an empty code.
                Connection.Send(2487, 1, "GL3", 2, "ADM", 0, "", 0, "", 0, "");
                ClientMessage Worn = Client.Expect(Connection, 1046);
                Assert.Equal(new object[] { 17u, 2, 2, "ADM", 1, "GL3" }, new object[] { Worn.getUInt32(), Worn.getInt32(), Worn.getInt32(), Worn.getString(), Worn.getInt32(), Worn.getString() });
                // Rows in id order are ADM, HC1, GL3, so the stored slots 2, 0, 1 show that HC1
                // lost its slot.
                Assert.Equal(new[] { 2, 0, 1 }, Client.Db<DataTable>("SELECT badge_slot FROM user_badges WHERE user_id = 17 ORDER BY id").Rows.Cast<DataRow>().Select(r => (int)r[0]));

                // The badges of a user who is not online: the handler throws, nothing answers, the session goes on.
                Connection.Send(1672, 999999);
                // This request for user 17 gets the next 1046, so it also shows the earlier
                // request drew no 1046 reply.
                Connection.Send(1672, 17);
                Worn = Client.Expect(Connection, 1046);
                Assert.Equal(new object[] { 17u, 2, 2, "ADM" }, new object[] { Worn.getUInt32(), Worn.getInt32(), Worn.getInt32(), Worn.getString() });

                // A badge the user does not have takes no slot; the others do.
                Connection.Send(2487, 1, "GL3", 2, "NOPE", 0, "", 0, "", 0, "");
                Worn = Client.Expect(Connection, 1046);
                Assert.Equal(new object[] { 17u, 1, 1, "GL3" }, new object[] { Worn.getUInt32(), Worn.getInt32(), Worn.getInt32(), Worn.getString() });
            }
        }

        [Fact]
        public void WardrobeLooksMottoAndTagsComeFromAndGoToTheDatabase()
        {
            using (Connection Connection = Client.Login("ticket-looks"))
            {
                Connection.Send(3154);
                ClientMessage Wardrobe = Client.Expect(Connection, 1483);
                // Three integers come first, then the saved look and gender.
                Assert.Equal(new[] { 1, 1, 1 }, Ints(Wardrobe, 3));
                string[] Saved = Strings(Wardrobe, 2);
                Assert.Equal(new[] { "hd-600-1.ch-630-62", "F" }, Saved);

                // The gender goes before the look, the reverse of the order the wardrobe sent them
                // in.
                Connection.Send(1440, Saved[1], Saved[0]);
                ClientMessage Looks = Client.Expect(Connection, 2522);
                // Two 2522 replies follow. The first carries -1, then look, gender and motto; the
                // second carries the user id.
                Assert.Equal(-1, Looks.getInt32());
                Assert.Equal(new[] { Saved[0], "F", "old motto" }, Strings(Looks, 3));
                Assert.Equal(18, Client.Expect(Connection, 2522).getInt32());
                // CONCAT joins look and gender with a space, matching the string built on the
                // left.
                Assert.Equal(Saved[0] + " F", Client.Db<string>("SELECT CONCAT(look, ' ', gender) FROM users WHERE id = 18"));

                // The smiley checks that non-ASCII text survives the message and the database
                // column unchanged.
                Connection.Send(3166, "new motto ☺");
                Looks = Client.Expect(Connection, 2522);
                Assert.Equal(-1, Looks.getInt32());
                Assert.Equal(new[] { Saved[0], "F", "new motto ☺" }, Strings(Looks, 3));
                Assert.Equal("new motto ☺", Client.Db<string>("SELECT motto FROM users WHERE id = 18"));

                // Tags are asked for by user id, and the reply echoes the id and then gives the
                // tag count.
                Connection.Send(731, 18);
                ClientMessage Tags = Client.Expect(Connection, 3599);
                Assert.Equal(new[] { 18, 2 }, Ints(Tags, 2));
                Assert.Equal(new[] { "pixels", "music" }, Strings(Tags, 2));
            }
        }
    }
}
