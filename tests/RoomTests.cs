/*
 * Drives the navigator, room creation and settings, voting, room entry, chat and staff commands
 * against the running server. It uses users 30 to 39, each logged in with the ticket "rooms-" plus
 * its id. Replies are read into object arrays by type letters, so each field compares with its
 * boxed type: a 'u' field equals 34u but not 34. Some checks reach into the server process through
 * HarmonyEnvironment, reading the navigator's publics or moving a session's room user, and others
 * query the database. Dispose waits after each test until none of these users has a session left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using GameClient;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Messages;

namespace Zaltatro.Tests
{
    [Collection("Server")]
    public class RoomTests : IDisposable
    {
        // Types (i int, u uint, s string, b bool) of a room user (id, name, motto, look, id, x, y,
        // z, 0, 1, gender, group id, 1 or -1, group name, badge, 0) and of a chat line.
        private const string User = "usssuiisiisiissi", Chat = "usiiii";

        // Each test ends once the server has let go of its users.
        public void Dispose()
        {
            // Range(30, 10) covers ids 30 to 39. The assertion fails if Client.Until reports that
            // any of their sessions stayed.
            Assert.True(Client.Until(() => Enumerable.Range(30, 10).All(Id => !HarmonyEnvironment.Sessions.ContainsKey((uint)Id))));
        }

        private static object[] Read(ClientMessage Reply, string Types)
        {
            // Any letter other than i, u and s reads a bool. Each value keeps its own boxed type,
            // which Assert.Equal on object arrays compares.
            return Types.Select(t => t == 'i' ? Reply.getInt32() : t == 'u' ? Reply.getUInt32() : t == 's' ? Reply.getString() : (object)Reply.getBool()).ToArray();
        }

        private static object[] Expect(Connection Connection, short Header, string Types)
        {
            return Read(Client.Expect(Connection, Header), Types);
        }

        private static void Is(Connection Connection, short Header, string Types, params object[] Values)
        {
            Assert.Equal(Values, Expect(Connection, Header, Types));
        }

        // Logs user Id in (to its last reply, the welcome) and enters a room if given.
        private static Connection Login(uint Id, int Room = 0)
        {
            Connection Connection = Client.Login("rooms-" + Id);
            // 2873 is the last login reply, so the connection is ready for requests.
            Client.Expect(Connection, 2873);
            if (Room == 0)
                return Connection;
            // 393 enters with an empty password, 1760 asks for the model and 1067 for the users
            // and items; the 580 reply ends the entry.
            Connection.Send(393, Room, "", 0);
            Connection.Send(1760);
            Connection.Send(1067);
            Client.Expect(Connection, 580);
            return Connection;
        }

        // A room as RoomData.Serialize writes it, its tags as one array.
        private static object[] Room(ClientMessage Reply)
        {
            // A room is ten fields, then a count of tag strings and a closing bool. The tags go
            // into one string[], so a room matches a literal such as { 300u, ..., new[] {
            // "zaltagone", "zaltagtwo" }, true }.
            object[] Room = Read(Reply, "ussiiisiii");
            return Room.Concat(new object[] { Read(Reply, new string('s', Reply.getInt32())).Cast<string>().ToArray(), Reply.getBool() }).ToArray();
        }

        private static List<object[]> Rooms(Connection Connection, int Mode, string Text)
        {
            ClientMessage Reply = Client.Expect(Connection, 3435);
            // 3435 echoes the search mode and text before the count of rooms.
            Assert.Equal(new object[] { Mode, Text }, Read(Reply, "is"));
            return Enumerable.Range(0, Reply.getInt32()).Select(i => Room(Reply)).ToList();
        }

        private static uint[] Ids(List<object[]> Rooms)
        {
            return Rooms.Select(r => (uint)r[0]).ToArray();
        }

        [Fact]
        public void NavigatorListsPublicsAndOwnRooms()
        {
            using (Connection Nav = Login(30))
            {
                Nav.Send(1694);
                ClientMessage Reply = Client.Expect(Nav, 1929);
                int Count = Reply.getInt32();
                // The count must equal the server's own list of publics, read in process.
                Assert.Equal(HarmonyEnvironment.Game.NavigatorManager.Publics.Count, Count);
                List<object[]> Publics = new List<object[]>();
                for (int i = 0; i < Count; i++)
                {
                    object[] Public = Read(Reply, "ississuii");
                    int Type = (int)Public[8];
                    // The ninth field selects what follows: 1 a string, 2 a room of which only the
                    // id is kept, 4 a bool. Any other type has nothing more, stored as null.
                    Publics.Add(Public.Append(Type == 1 ? Reply.getString() : Type == 2 ? Room(Reply)[0] : Type == 4 ? (object)Reply.getBool() : null).ToArray());
                }
                // A room public shows the room's caption and description, then its own caption.
                Assert.Equal(new object[] { 300, "Zalnav Alpha", "zalfinder one", 1, "Zalpublic stored", "zal.png", 7u, 0, 2, 300u }, Publics.Single(p => (int)p[0] == 300));
                // One whose room is gone has no room to write.
                Assert.Equal(3, Publics.Single(p => (int)p[0] == 301)[8]);

                // 1002 lists the user's own rooms with mode 5 and the owner's name.
                Nav.Send(1002);
                List<object[]> Own = Rooms(Nav, 5, "rooms_nav");
                Assert.Equal(new uint[] { 300, 301 }, Ids(Own));
                Assert.Equal(new object[] { 300u, "Zalnav Alpha", "rooms_nav", 0, 3, 25, "zalfinder one", 0, 300, 0, new[] { "zaltagone", "zaltagtwo" }, true }, Own[0]);
            }
        }

        [Fact]
        public void SearchesAndListsFindTheirRooms()
        {
            using (Connection Nav = Login(30))
            {
                // A category lists all room types, fewest users first; -1 private rooms only, most users first.
                Nav.Send(1050, "300");
                // Category 300 holds both room types, with 301 first because it has fewer users.
                Assert.Equal(new uint[] { 301, 300 }, Ids(Rooms(Nav, 1, "300")));
                Nav.Send(1050, "-1");
                uint[] All = Ids(Rooms(Nav, 1, "-1"));
                // Lists are capped at 50, so the expected length is the count of private rooms or
                // 50, whichever is smaller.
                Assert.Equal(Math.Min(50, Client.Db<int>("SELECT COUNT(*) FROM rooms WHERE roomtype = 'private'")), All.Length);
                Assert.DoesNotContain(301u, All);
                Assert.Equal(300u, All[0]);

                Nav.Send(2598, "zaltagtwo");
                Assert.Equal(new uint[] { 300 }, Ids(Rooms(Nav, 1, "zaltagtwo")));
                // Text finds captions (301) and descriptions (300).
                Nav.Send(1290, "zalfinder");
                Assert.Equal(new uint[] { 300, 301 }, Ids(Rooms(Nav, 8, "zalfinder")));
                // The "owner:" prefix searches by owner and answers with mode 5 and the bare name.
                Nav.Send(1290, "owner:rooms_nav");
                Assert.Equal(new uint[] { 300, 301 }, Ids(Rooms(Nav, 5, "rooms_nav")));

                // A tag counts the users of its rooms; the fewest first.
                Nav.Send(668);
                // 3553 carries a count, then a name and a user count per tag. Only the seeded
                // "zaltag" tags are compared, in the order sent.
                ClientMessage Reply = Client.Expect(Nav, 3553);
                IEnumerable<object[]> Tags = Enumerable.Range(0, Reply.getInt32()).Select(i => Read(Reply, "si")).ToList();
                Assert.Equal(new object[] { "zaltagtwo", 3, "zaltagone", 5 }, Tags.Where(t => ((string)t[0]).StartsWith("zaltag")).SelectMany(t => t));
                Nav.Send(2317);
                // 2317 answers a list whose first room is 301.
                Assert.Equal(301u, Ids(Rooms(Nav, 1, ""))[0]);

                Nav.Send(2832);
                // 241 reads as a bool, a count of 2, then two rooms, each as id, caption and bool.
                Is(Nav, 241, "biusbusb", false, 2, 300u, "Zalnav Alpha", false, 301u, "Zalfinder Beta", false);
            }
        }

        [Fact]
        public void CreatedRoomIsSavedAndMadeHome()
        {
            using (Connection Maker = Login(33))
            {
                Maker.Send(577);
                // Before any room is created, 577 answers 0 and 50.
                Is(Maker, 398, "ii", 0, 50);

                Maker.Send(3913, "Zalcreated", "model_a");
                object[] Created = Expect(Maker, 521, "us");
                Assert.Equal("Zalcreated", Created[1]);
                // The row stores the caption, the model and the owner's user name, "rooms_voter"
                // for user 33.
                Assert.Equal("Zalcreated|model_a|rooms_voter", Client.Db<string>("SELECT CONCAT_WS('|', caption, model_name, owner) FROM rooms WHERE id = " + Created[0]));

                // Created[0] is a boxed uint and must be unboxed as uint before the int
                // conversion; a direct (int) cast of the box throws InvalidCastException.
                Maker.Send(1062, (int)(uint)Created[0]);
                Is(Maker, 1824, "uu", Created[0], Created[0]);
                Assert.Equal(Created[0], Client.Db<uint>("SELECT home_room FROM users WHERE id = 33"));
            }
        }

        [Fact]
        public void SavedSettingsReachTheRoomsRowAndAreReadBack()
        {
            using (Connection Owner = Login(32, 303))
            {
                // State 2 is stored as "password", and the 2 before "zalx" counts the tags, which
                // are stored joined with ';'. The last six values reach the row's allow_pets
                // through floorthickness columns.
                Owner.Send(2715, 303, "Zalsaved", "saved desc", 2, "pw", 50, 12, 2, "zalx", "zaly", 0, false, true, true, true, 1, -1);
                ClientMessage Reply = Client.Expect(Owner, 1225);
                Assert.False(Reply.getBool());
                Assert.Equal(new object[] { 303u, "Zalsaved", "rooms_setter", 2, 0, 50, "saved desc", 0, 12, 0, new[] { "zalx", "zaly" }, false }, Room(Reply));
                Assert.Equal(new object[] { 0, 0, 0, 0, true }, Read(Reply, "iiiib"));
                // 1810 repeats the last three values sent: true, 1 and -1.
                Is(Owner, 1810, "bii", true, 1, -1);
                Assert.Equal("Zalsaved|saved desc|pw|password|12|zalx;zaly;|50|0|1|1|1|1|-1", Client.Db<string>("SELECT CONCAT_WS('|', caption, description, password, state, category, tags, users_max, " +
                    "allow_pets, allow_pets_eat, allow_walkthrough, allow_hidewall, wallthickness, floorthickness) FROM rooms WHERE id = 303"));

                Owner.Send(288, 303);
                // 288 reads the saved settings back as 2577.
                Is(Owner, 2577, "ussiiiiissiiiiiiiiii", 303u, "Zalsaved", "saved desc", 2, 12, 50, 50, 2, "zalx", "zaly", 1, 0, 1, 1, 1, 1, -1, 2, 1, 2);
            }
        }

        [Fact]
        public void EveryVoteIsSavedAndAUserVotesOnce()
        {
            using (Connection Other = Login(35, 304))
            using (Connection Voter = Login(33))
            {
                Voter.Send(393, 304, "", 0);
                // Entering room 304 answers 1272 with score 5 and true. After this user's vote,
                // the score is 6 and the bool is false.
                Is(Voter, 1272, "ib", 5, true);
                Voter.Send(1067);
                Client.Expect(Voter, 580);

                Voter.Send(2783, 0);
                Is(Voter, 1272, "ib", 6, false);
                // Another user's vote in the room counts too.
                Other.Send(2783, 0);
                // The other user's vote raises the same score to 7, and the row holds it.
                Is(Other, 1272, "ib", 7, false);
                Assert.Equal(7, Client.Db<int>("SELECT score FROM rooms WHERE id = 304"));

                // A repeated vote leaves the score at 7, as the 1272 on the next entry shows.
                Voter.Send(2783, 0); // a second vote counts no more
                Voter.Send(393, 304, "", 0);
                Is(Voter, 1272, "ib", 7, false);
            }
        }

        [Fact]
        public void EnteringARoomSendsRoomModelAndUsers()
        {
            using (Connection Guest = Login(34))
            {
                Guest.Send(393, 305, "", 0);
                // Entry answers in order: 2034, the model name with the room id, the landscape
                // decoration and 3926.
                Client.Expect(Guest, 2034);
                Is(Guest, 322, "su", "model_a", 305u);
                Is(Guest, 1899, "ss", "landscape", "0.0");
                Is(Guest, 3926, "i", 0);

                Guest.Send(1760);
                // Heightmap rows are separated by '\r', and the first two rows of model_a are
                // checked.
                Assert.StartsWith("xxxxxxxxxx\rx00000000x\r", Client.Expect(Guest, 2774).getString());
                Client.Expect(Guest, 1250);

                Guest.Send(1067);
                object[] Self = Expect(Guest, 2640, "i" + User);
                // Indices 0, 1, 2, 6, 7 and 8 of "i" + User pick the user count, id, name, x, y
                // and z.
                Assert.Equal(new object[] { 1, 34u, "rooms_first", 0, 5, "0" }, new[] { 0, 1, 2, 6, 7, 8 }.Select(i => Self[i]));
                Is(Guest, 1585, "bub", true, 305u, false);
                // Room 305 has no floor items, so the count after the owner's name is 0.
                Is(Guest, 3667, "iusi", 1, 34u, "rooms_first", 0);

                Guest.Send(393, 308, "wrong", 0);
                // A wrong password gets no 2034 within 500 ms; the right one enters.
                Assert.Null(Guest.WaitFor(2034, 500));
                Guest.Send(393, 308, "zalpw", 0);
                Client.Expect(Guest, 2034);
            }
        }

        [Fact]
        public void SecondUserSeesTheFirstWhereItStands()
        {
            using (Connection First = Login(34, 307))
            using (Connection Second = Login(35))
            {
                // The first user's RoomUser is moved inside the server process before the second
                // user enters, so the list shows 3, 4 and "1.0" instead of the start tile.
                RoomUser Standing = HarmonyEnvironment.Sessions[34].RoomUser;
                Standing.X = 3;
                Standing.Y = 4;
                Standing.Z = "1.0";
                Second.Send(393, 307, "", 0);
                Second.Send(1067);
                object[] Both = Expect(Second, 2640, "i" + User + User);
                // Index 17 starts the second user in "i" + User + User, and indices 22 to 24 are
                // its x, y and z.
                Assert.Equal(new object[] { 2, 34u, 3, 4, "1.0", 35u, 0, 5, "0" }, new[] { 0, 1, 6, 7, 8, 17, 22, 23, 24 }.Select(i => Both[i]));

                // The first user is told where the newcomer stands.
                Is(First, 656, "uuiisiis", 1u, 35u, 0, 5, "0", 2, 2, "");
            }
        }

        [Fact]
        public void OwnerEntersDecoratedGroupRoomWithItems()
        {
            using (Connection Owner = Login(31))
            {
                Owner.Send(393, 302, "", 0);
                Is(Owner, 1899, "ss", "wallpaper", "201");
                Is(Owner, 1899, "ss", "floor", "110");
                Is(Owner, 1899, "ss", "landscape", "1.5");
                // 3926 answers 4 for this room, where room 305 answered 0.
                Is(Owner, 3926, "i", 4);
                Client.Expect(Owner, 3157);
                Is(Owner, 1272, "ib", 0, false);
                // The home room sends its model unasked.
                Client.Expect(Owner, 2774);

                Owner.Send(1067);
                Is(Owner, 391, "iis", 1, 300, "b0503");
                // Skipping twelve fields lands on the owner's group id, the 1, the group name and
                // the badge.
                Assert.Equal(new object[] { 300, 1, "Zalgroup", "b0503" }, Expect(Owner, 2640, "i" + User).Skip(12).Take(4));
                Is(Owner, 1681, "ibisssisiibsbbs", 300, true, 0, "Zalgroup", "zal group", "b0503", 302, "Zaldeco", 1, 1, false, "2026-01-01", false, false, "rooms_deco");
                Is(Owner, 3667, "iusiuiiiisiisiiu", 1, 31u, "rooms_deco", 1, 300u, 3001, 2, 3, 4, "0.0", 0, 0, "on", -1, 1, 31u);
                Is(Owner, 580, "iusisissiiu", 1, 31u, "rooms_deco", 1, "301", 3002, ":w=1,2 l=3,4 r", "7", -1, 1, 31u);

                // No such room: no entry. A room left before its entry ends stops no other.
                Owner.Send(393, 399, "", 0);
                Assert.Null(Owner.WaitFor(2034, 500));
                Owner.Send(393, 301, "", 0);
                Client.Expect(Owner, 2034);
                Owner.Send(393, 305, "", 0);
                Client.Expect(Owner, 2034);
            }
        }

        [Fact]
        public void TalkAndShoutReachTheRoomWithEmotionAndBubblesShow()
        {
            using (Connection First = Login(34, 306))
            using (Connection Second = Login(35, 306))
            {
                // The first int after the text is the emotion: 1 for ":)" and 0 for "HEY".
                First.Send(3027, "hello :)", 0, 0);
                foreach (Connection Connection in new[] { First, Second })
                    Is(Connection, 616, Chat, 34u, "hello :)", 1, 0, 0, -1);
                First.Send(1189, "HEY", 0);
                Is(Second, 675, Chat, 34u, "HEY", 0, 0, 0, -1);
                // 2130 and 456 answer 583 with 1 and with 0.
                First.Send(2130);
                Is(First, 583, "ui", 34u, 1);
                First.Send(456);
                Is(First, 583, "ui", 34u, 0);
            }
        }

        [Fact]
        public void EmotionIsTheFirstGroupWhoseSmileyTheTextHolds()
        {
            string[] Texts = { "hi", "so XD", ">:( grr", "oh :o", "<:o", "sad =[" };
            // "hi" holds no smiley and gives 0; each other text maps to the listed number in
            // order.
            Assert.Equal(new[] { 0, 1, 2, 3, 1, 4 }, Texts.Select(Zaltatro.Source.Core.ChatEmotion.getEmotionNumber));
        }

        [Fact]
        public void StaffColoursAndWhispersToTheNamedUserOnly()
        {
            using (Connection Staff = Login(36, 306))
            using (Connection Plain = Login(34, 306))
            using (Connection Named = Login(35))
            {
                // For user 36 the "b:" and "n:" prefixes are removed and set the second int to 2
                // and 1. User 34's "b:plain" stays as typed, with 0.
                Staff.Send(3027, "b:bold", 0, 0);
                Is(Plain, 616, Chat, 36u, "bold", 0, 2, 0, -1);
                Staff.Send(3027, "n:neon", 0, 0);
                Is(Plain, 616, Chat, 36u, "neon", 0, 1, 0, -1);
                Staff.Send(1189, "b:loud", 0);
                Is(Plain, 675, Chat, 36u, "loud", 0, 2, 0, -1);
                Plain.Send(3027, "b:plain", 0, 0);
                Is(Plain, 616, Chat, 34u, "b:plain", 0, 0, 0, -1);

                // 2019 takes the target's name, then the text, and only the named user gets 3486.
                Plain.Send(2019, "rooms_second hello there friend");
                Is(Named, 3486, Chat, 34u, "hello there friend", 0, 0, 0, -1);
                Assert.Null(Staff.WaitFor(3486, 300));
                Assert.Null(Plain.WaitFor(3486, 300));
                // A name that is offline or unknown answers the sender with 425.
                Plain.Send(2019, "rooms_offline hi");
                Is(Plain, 425, "s", "Sorry, this user is offline or doesnt exist");
            }
        }

        [Fact]
        public void CreditsAndPixelsReachOnlineAndOfflineUsersAndOtherTextIsChat()
        {
            using (Connection Giver = Login(34, 306))
            using (Connection Taker = Login(35))
            {
                // 221 gives the new balance as "70.0", and the command itself is not sent out as
                // chat.
                Giver.Send(3027, ":credits rooms_second 50", 0, 0);
                Is(Taker, 221, "s", "70.0");
                Is(Taker, 425, "s", "You received 50 credits from the staff member rooms_first");
                Assert.Null(Giver.WaitFor(616, 300));

                // The offline user's credits and pixels change only in the database. The online
                // user gets 3817 and a 425 for the pixels.
                Giver.Send(3027, ":credits rooms_offline 25", 0, 0);
                Giver.Send(3027, ":pixels rooms_offline 7", 0, 0);
                Giver.Send(3027, ":pixels rooms_second 3", 0, 0);
                Is(Taker, 3817, "iiiii", 2, 0, 8, 105, 0);
                Is(Taker, 425, "s", "You received 3 pixels from the staff member rooms_first");
                // Rows 35 and 37 read as credits and pixels: user 35 has 70 and 8, user 37 has 125
                // and 17.
                Assert.Equal("70|8|125|17", Client.Db<string>("SELECT GROUP_CONCAT(credits, '|', activity_points ORDER BY id SEPARATOR '|') FROM users WHERE id IN (35, 37)"));

                // An unknown command goes out as chat.
                Giver.Send(3027, ":nosuch zal", 0, 0);
                Is(Giver, 616, Chat, 34u, ":nosuch zal", 0, 0, 0, -1);
            }
        }

        [Fact]
        public void SpectateAlertPollAndEffect()
        {
            using (Connection Staff = Login(36, 306))
            using (Connection Other = Login(35))
            {
                // :spectate is no chat and marks the speaker; with a user id, that user.
                Staff.Send(3027, ":spectate", 0, 0);
                // :spectate alone answers 583 with 0 for the staff user itself.
                Is(Staff, 583, "ui", 36u, 0);
                Assert.Null(Staff.WaitFor(616, 300));
                Staff.Send(3027, ":spectate 35", 0, 0);
                // ":ha" sends 2873 with 1 and the text to each online user.
                Staff.Send(3027, ":ha the hotel closes", 0, 0);
                foreach (Connection Connection in new[] { Staff, Other })
                    Is(Connection, 2873, "is", 1, "the hotel closes");
                Staff.Send(3027, ":poll", 0, 0);
                Is(Staff, 1809, "s", "Am I smart?");
                Staff.Send(3027, ":effect 5", 0, 0);
                Is(Staff, 3597, "uii", 36u, 5, 0);

                // Both users, each marked by a :spectate above, get a 1353 on entering room 306.
                foreach (Connection Connection in new[] { Staff, Other })
                {
                    Connection.Send(393, 306, "", 0);
                    Connection.Send(1067);
                    Assert.NotNull(Connection.WaitFor(1353, Client.Timeout));
                }
            }
        }
    }
}
