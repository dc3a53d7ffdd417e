/*
 * Exercises a running server through GameClient connections logged in with seeded tickets. The
 * cases cover walking, dancing and actions, furniture placement and stacking, stickies, wheel and
 * moodlight state, groups, gifts, quests, moderation and the game center. Each reply is read field
 * by field from a type string and joined with '|' into one text, so a whole reply compares against
 * one expected string. Several tests also query the database through Client.Db to check that the
 * server saved what it answered. Expected values depend on seeded users, rooms and items known by
 * their ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using GameClient;
using Zaltatro.Source.Game.Rooms.Pathfinder;
using Zaltatro.Source.Messages;

namespace Zaltatro.Tests
{
    [Collection("Server")]
    public class PlayTests
    {
        // The fields of a reply ('i' int, 's' string, 'b' bool) joined with '|'.
        private static string Fields(ClientMessage Message, string Types)
        {
            // Type letters are read in order. Any letter other than 'i' or 's' reads a bool, whose
            // ToString gives "True" or "False", as the expectations spell it.
            return string.Join("|", Types.Select(t => t == 'i' ? Message.getInt32().ToString() : t == 's' ? Message.getString() : Message.getBool().ToString()));
        }

        private static string Read(Connection Connection, short Header, string Types)
        {
            return Fields(Client.Expect(Connection, Header), Types);
        }

        // The next 656 of this user: x, y, z, both directions and the status.
        private static string Status(Connection Connection, int UserId)
        {
            // Status updates for other users are read and dropped until one for UserId arrives.
            while (true)
            {
                ClientMessage Message = Client.Expect(Connection, 656);
                // The first int must be 1 and the second the user id; && leaves the id unread when
                // the first differs, and that message is dropped anyway. Fields then reads x, y, z
                // as text, the two directions and the status, e.g. "0|5|0|2|2|mv 1,5,0.0".
                if (Message.getInt32() == 1 && Message.getInt32() == UserId)
                    return Fields(Message, "iisiis");
            }
        }

        private static Connection Enter(string Ticket, int Room)
        {
            Connection Connection = Client.Login(Ticket);
            // 393 carries the room id, an empty password and 0, and 1067 asks for the room's
            // contents. Enter returns only after the 580 reply.
            Connection.Send(393, Room, "", 0);
            Connection.Send(1067);
            Client.Expect(Connection, 580);
            return Connection;
        }

        [Fact]
        public void WalkIsSeenByTheRoomAndDanceAndActionAnswer()
        {
            using (Connection Walker = Enter("ticket-walker", 400))
            using (Connection Watcher = Enter("ticket-watcher", 400))
            {
                Walker.Send(3514, 1, 5);
                // User 40 starts at 0,5. While walking, the status names the next tile, "mv
                // 1,5,0.0", with direction 2 along +x. On arrival the status is empty and z reads
                // "0.0".
                Assert.Equal("0|5|0|2|2|mv 1,5,0.0", Status(Watcher, 40));
                Assert.Equal("1|5|0.0|2|2|", Status(Watcher, 40));

                // The dance reply 2599 reaches both the dancer and the other user in the room.
                Walker.Send(2603, 1);
                Assert.Equal("40|1", Read(Walker, 2599, "ii"));
                Assert.Equal("40|1", Read(Watcher, 2599, "ii"));
                // The action 3038 with 5 reaches the watcher as 779, followed by a 2575.
                Walker.Send(3038, 5);
                Assert.Equal("40|5", Read(Watcher, 779, "ii"));
                Assert.Equal("40|True", Read(Watcher, 2575, "ib"));
            }
        }

        [Fact]
        public void TwoUsersWalkingAtOnceEachFollowTheirOwnPath()
        {
            using (Connection Walker = Enter("ticket-walker", 400))
            using (Connection Watcher = Enter("ticket-watcher", 400))
            {
                // Both users start on 0,5, so the walker first sees the watcher's own entry.
                Assert.Equal("0|5|0|2|2|", Status(Walker, 41)); // the watcher came in
                Walker.Send(3514, 2, 6);
                // The walker goes from 0,5 to 1,5 (direction 2), then diagonally to 2,6 (direction
                // 3). The watcher's walk to 1,6, started in between, is one diagonal step and
                // shows up on the walker's side.
                Assert.Equal("0|5|0|2|2|mv 1,5,0.0", Status(Watcher, 40));
                Watcher.Send(3514, 1, 6);
                Assert.Equal("1|5|0|3|3|mv 2,6,0.0", Status(Watcher, 40));
                Assert.Equal("2|6|0.0|3|3|", Status(Watcher, 40));
                Assert.Equal("0|5|0|3|3|mv 1,6,0.0", Status(Walker, 41));
                Assert.Equal("1|6|0.0|3|3|", Status(Walker, 41));
            }
        }

        [Fact]
        public void WalkStopsBeforeABlockedTileAndSitsOrStandsOnFurnitureAtTheGoal()
        {
            using (Connection Stroller = Enter("ticket-stroller", 400))
            {
                // The goal is the table tile itself, so the walk ends on 1,4, the free tile before
                // it, turned to 2.
                Stroller.Send(3514, 2, 4); // the table
                Assert.Equal("0|5|0|1|1|mv 1,4,0.0", Status(Stroller, 42));
                Assert.Equal("1|4|0|2|2|", Status(Stroller, 42));
                // The step from 1,4 to 1,3 is along -y, direction 0. On the chair the user takes
                // the chair's direction 4 and the status "sit 1.0 1/".
                Stroller.Send(3514, 1, 3); // the chair, turned to 4
                Assert.Equal("1|4|0|0|0|mv 1,3,0.0", Status(Stroller, 42));
                Assert.Equal("1|3|0|4|4|sit 1.0 1/", Status(Stroller, 42));
                // The rug can be walked on, so the user ends on it with z 0.5.
                Stroller.Send(3514, 2, 2); // the rug, 0.5 high
                Assert.Equal("1|3|0|1|1|mv 2,2,0.0", Status(Stroller, 42));
                Assert.Equal("2|2|0.5|1|1|", Status(Stroller, 42));
            }
        }

        [Fact]
        public void WalkGoesAroundATableToATileBehindIt()
        {
            using (Connection Stroller = Enter("ticket-stroller", 400))
            {
                Stroller.Send(3514, 3, 5); // behind the table at 2,4
                string Last;
                // Statuses are read until one has no move. The way around the table can take any
                // number of steps, so only the last status is checked.
                while ((Last = Status(Stroller, 42)).Contains("mv "))
                {
                }
                Assert.Equal("3|5|0.0|2|2|", Last);
            }
        }

        [Fact]
        public void WalkGoesAroundWallsOrStopsWithoutAWay()
        {
            using (Connection Stroller = Enter("ticket-stroller", 402))
            {
                // With no way to the goal, one status comes at the start tile without "mv", and
                // the user stays on 0,1.
                Stroller.Send(3514, 5, 1); // walled off
                Assert.Equal("0|1|0|2|2|", Status(Stroller, 42));
                Stroller.Send(3514, 0, 0); // a wall
                Assert.Equal("0|1|0|2|2|", Status(Stroller, 42));

                // The path runs 0,1, 1,2, 2,3, 3,2, 3,1. Each status shows the tile being left,
                // the direction to the next tile (3 is +x+y, 1 is +x-y, 0 is -y, as in the
                // Rotation table) and that next tile.
                Stroller.Send(3514, 3, 1);
                Assert.Equal("0|1|0|3|3|mv 1,2,0.0", Status(Stroller, 42));
                Assert.Equal("1|2|0|3|3|mv 2,3,0.0", Status(Stroller, 42));
                Assert.Equal("2|3|0|1|1|mv 3,2,0.0", Status(Stroller, 42));
                Assert.Equal("3|2|0|0|0|mv 3,1,0.0", Status(Stroller, 42));
                Assert.Equal("3|1|0.0|0|0|", Status(Stroller, 42));

                // A new goal during a walk: the first walk stops at its next step, the second goes on alone.
                Stroller.Send(3514, 0, 1);
                Assert.EndsWith("|mv 3,2,0.0", Status(Stroller, 42));
                Stroller.Send(3514, 3, 1);
                Assert.EndsWith("|mv 3,1,0.0", Status(Stroller, 42));
                Assert.Equal("3|1|0.0|0|0|", Status(Stroller, 42));
                // No further 656 arrives within a second, so the first walk does not resume after
                // the second one ends.
                Assert.Null(Stroller.WaitFor(656, 1000));
            }
        }

        [Fact]
        public void RotationPointsToEachOfTheEightNeighbours()
        {
            Rotation Rotation = new Rotation();
            // Calculate(1, 1, x, y) gives the direction from 1,1 to x,y. Here i % 3 is x and i / 3
            // is y, so Around lists the grid row by row; for example i = 5 is 2,1, direction 2.
            // The centre, i = 4, gives 0.
            int[] Around = { 7, 0, 1, 6, 0, 2, 5, 4, 3 };
            for (int i = 0; i < 9; i++)
                Assert.Equal(Around[i], Rotation.Calculate(1, 1, i % 3, i / 3));
        }

        [Fact]
        public void FurnitureIsPlacedOnFloorAndWallAndSwitched()
        {
            using (Connection Decorator = Enter("ticket-decorator", 401))
            {
                // A floor item is placed from "id x y rot". The 3463 reply carries the id, 4009,
                // the position, the rotation and z "0.0", and the row moves to room 401.
                Decorator.Send(3877, "410 3 3 2");
                Assert.Equal("410|4009|3|3|2|0.0|0|0||-1|1|44|decorator", Read(Decorator, 3463, "iiiiisiisiiis"));
                Assert.Equal("401 3 3 2", Client.Db<string>("SELECT CONCAT_WS(' ', roomid, x, y, rot) FROM items WHERE id = 410"));
                // Each 3117 on item 410 is answered by a 3423 whose last field is the new state, 0
                // and then 1; the second state is saved in extradata.
                Decorator.Send(3117, 410);
                Assert.Equal("410|0|0", Read(Decorator, 3423, "sis"));
                Decorator.Send(3117, 410);
                Assert.Equal("410|0|1", Read(Decorator, 3423, "sis"));
                Assert.Equal("1", Client.Db<string>("SELECT extradata FROM items WHERE id = 410"));

                // A wall item is placed from its id and a wall position text, and the 2755 reply
                // carries the same text.
                Decorator.Send(3877, "411 :w=1,2 l=3,4 r");
                Assert.Equal("411|4003|:w=1,2 l=3,4 r||-1|1|44|decorator", Read(Decorator, 2755, "sissiiis"));

                // Item 412 does not stay as an item. The room's wallpaper becomes 201, announced
                // by 1899, and the item's row is deleted.
                Decorator.Send(3877, "412 :w=0,0 l=0,0 l");
                Assert.Equal("wallpaper|201", Read(Decorator, 1899, "ss"));
                Assert.Equal("201", Client.Db<string>("SELECT wallpaper FROM rooms WHERE id = 401"));
                Assert.Null(Client.Db<string>("SELECT id FROM items WHERE id = 412"));
            }
        }

        [Fact]
        public void PlacingAndMovingStackOnTheTile()
        {
            using (Connection Decorator = Enter("ticket-decorator", 403))
            {
                // Each z is the sixth field, a string. The rug lands on the table at 1, the lamp
                // moved onto both sits at 1.5, and a second lamp placed on the first sits at 2.5.
                Decorator.Send(3877, "416 5 5 0"); // the rug onto the table
                Assert.Equal("416|4002|5|5|0|1", Read(Decorator, 3463, "iiiiis"));
                Decorator.Send(1481, 415, 5, 5, 4); // the lamp onto both
                Assert.Equal("415|4009|5|5|4|1.5", Read(Decorator, 2204, "iiiiis"));
                Decorator.Send(3877, "425 5 5 0"); // a lamp onto the lamp at 1.5
                Assert.Equal("425|4009|5|5|0|2.5", Read(Decorator, 3463, "iiiiis"));
                Assert.Equal("5 5 4 1.5", Client.Db<string>("SELECT CONCAT_WS(' ', x, y, rot, z) FROM items WHERE id = 415"));
                // Moving off the stack to an empty tile sets z to 0 in the reply and in the row.
                Decorator.Send(1481, 415, 7, 7, 0); // down onto the floor
                Assert.Equal("415|4009|7|7|0|0", Read(Decorator, 2204, "iiiiis"));
                Assert.Equal("0", Client.Db<string>("SELECT z FROM items WHERE id = 415"));
                // Returning to 5,5 gives 2.5 again, the same z the second lamp got.
                Decorator.Send(1481, 415, 5, 5, 0); // back onto the three it left there
                Assert.Equal("415|4009|5|5|0|2.5", Read(Decorator, 2204, "iiiiis"));
            }
        }

        [Fact]
        public void StickiesAreOpenedSavedAndPlaced()
        {
            using (Connection Decorator = Enter("ticket-decorator", 404))
            {
                // Opening sticky 418 answers 1397 with its stored text: the colour, a space, then
                // the message. Here it is "FFFF33 " with no message.
                Decorator.Send(3383, 418);
                Assert.Equal("418|FFFF33 ", Read(Decorator, 1397, "ss"));
                Assert.Equal("FFFF33 ", Client.Db<string>("SELECT extradata FROM items WHERE id = 418"));
                // Saving sends colour and text separately, and the 402 item update joins them as
                // "9CCEFF it's".
                Decorator.Send(156, 418, "9CCEFF", "it's");
                Assert.Equal("418|4005|:w=1,1 l=1,1 r|9CCEFF it's|-1|1|44", Read(Decorator, 402, "sissiii"));

                // 1332 places sticky 417 at the given wall position and moves its row into room
                // 404.
                Decorator.Send(1332, 417, ":w=2,3 l=4,5 r");
                Assert.Equal("417|4005|:w=2,3 l=4,5 r||-1|1|44|decorator", Read(Decorator, 2755, "sissiiis"));
                Assert.Equal("404", Client.Db<string>("SELECT roomid FROM items WHERE id = 417"));
            }
        }

        [Fact]
        public void WheelAndMoodlightSaveTheirState()
        {
            using (Connection Decorator = Enter("ticket-decorator", 404))
            {
                // Spinning the wheel answers two item updates: the first with state -1, the second
                // with a single digit that is also saved in extradata.
                Decorator.Send(4, 419);
                Assert.Equal("419|4006|:w=2,1 l=1,1 r|-1", Read(Decorator, 402, "siss"));
                string Spun = Read(Decorator, 402, "siss").Split('|')[3];
                Assert.Matches("^[0-9]$", Spun);
                Assert.Equal(Spun, Client.Db<string>("SELECT extradata FROM items WHERE id = 419"));

                // 1340 answers with the moodlight presets in 1433. Each 1908 saves an extradata
                // whose first value turns from 2 to 1 on the second call.
                Decorator.Send(1340);
                Assert.Equal("2|1|1|1|#FF0000|200|2|2|#00FF00|100", Read(Decorator, 1433, "iiiisiiisi"));
                Decorator.Send(1908);
                Assert.Equal("420|4007|:w=3,1 l=1,1 r|2,1,1,#FF0000,200|-1|1|44", Read(Decorator, 402, "sissiii"));
                Assert.Equal("2,1,1,#FF0000,200", Client.Db<string>("SELECT extradata FROM items WHERE id = 420"));
                Decorator.Send(1908);
                Client.Expect(Decorator, 402);
                Assert.Equal("1,1,1,#FF0000,200", Client.Db<string>("SELECT extradata FROM items WHERE id = 420"));
            }
        }

        [Fact]
        public void GroupInfoMembersAndFurniPage()
        {
            using (Connection Member = Client.Login("ticket-guildmember"))
            {
                // Group 400 answers 1681 with its name "Guild", badge "b05" and the member's
                // details. 1916 and 3448 then answer with the group's room 405 and the user's
                // group list.
                Member.Send(3405, 400, true);
                Assert.Equal("400|True|0|Guild|Ours|b05|1|guildmember|1|2|False|jan|True|False|guildmember|True|False|0",
                    Read(Member, 1681, "ibisssisiibsbbsbbi"));
                Member.Send(1916, 400);
                Assert.Equal("400|Guild|405|b05", Read(Member, 2648, "isis"));
                Member.Send(3448);
                Assert.Equal("1|400|Guild|b05|242424|ffffff|False", Read(Member, 2172, "iissssb"));
                Member.Send(3405, 401, false); // rank 3 in 400 only
                Assert.Equal("401|True|0|Owned||b0101|1|guildowner|1|0|False|feb|False|False|guildowner|False|False|0",
                    Read(Member, 1681, "ibisssisiibsbbsbbi"));
            }
        }

        // Enters a room and reads its floor items: the user, one item's fields and its own Types, the owner.
        private static string Floor(Connection Connection, int Room, string Types)
        {
            // The 3667 reply is read as "iisi", then the first item's "iiiiis", the caller's Types
            // and three trailing ints. A caller expecting a second item adds that item's fields to
            // Types.
            Connection.Send(393, Room, "", 0);
            Connection.Send(1067);
            return Read(Connection, 3667, "iisi" + "iiiiis" + Types + "iii");
        }

        [Fact]
        public void GuildFurniShowsItsGroupAndTheOwnerWithoutMembershipIsAdmin()
        {
            using (Connection Owner = Client.Login("ticket-guildowner"))
            {
                // Guild furni 421 lists its group 400 with badge and colours. The fourth int, 1,
                // matches the single item block here; for room 407 it is 2.
                Assert.Equal("1|46|guildowner|1|421|4008|3|3|2|0.0|0|2|5|0|400|b05|242424|ffffff|-1|1|46", Floor(Owner, 405, "iiisssss"));
                // The room's group, the guild furni's group and the gift's purchaser are gone.
                Assert.Equal("1|46|guildowner|2|423|4008|3|3|2|0.0|0|2|5|0|499||||-1|1|46|424|4010|4|4|0|0.0|3007|0|-1|1|46",
                    Floor(Owner, 407, "iiisssss" + "iii" + "iiiiis" + "ii"));

                // 499 gets no 1681, so the next 1681 read is the one for group 401.
                Owner.Send(3405, 499, false); // no such group: no answer
                Owner.Send(3405, 401, false);
                // This matches the member's view of 401 except the thirteenth field, which is True
                // here, so the owner without membership is shown as admin.
                Assert.Equal("401|True|0|Owned||b0101|1|guildowner|1|0|False|feb|True|False|guildowner|False|False|0",
                    Read(Owner, 1681, "ibisssisiibsbbsbbi"));
            }
        }

        [Fact]
        public void GiftShowsItsColoursMessageAndPurchaser()
        {
            using (Connection Stroller = Client.Login("ticket-stroller"))
            {
                // After the item's "iiiiis", "iii" reads 3007, 1 and 6. The 6 matches the six
                // key/value pairs in the twelve strings that follow, EXTRA_PARAM through state.
                Assert.Equal("1|42|stroller|1|422|4010|4|4|0|0.0|3007|1|6|EXTRA_PARAM||MESSAGE|for you|PURCHASER_NAME|watcher|PURCHASER_FIGURE|hd-190-2|PRODUCT_CODE||state|0|-1|1|42",
                    Floor(Stroller, 406, "iii" + new string('s', 12)));
            }
        }

        private static List<string> Quests(Connection Connection)
        {
            Connection.Send(1737);
            ClientMessage Message = Client.Expect(Connection, 3010);
            // 3010 starts with a count, and each block reads as "siiiisiiis".
            return Enumerable.Range(0, Message.getInt32()).Select(i => Fields(Message, "siiiisiiis")).ToList();
        }

        [Fact]
        public void QuestsAreListedAndTheActivatedOneLeadsEachCategory()
        {
            using (Connection Quester = Client.Login("ticket-quester"))
            {
                List<string> Blocks = Quests(Quester);
                Assert.Contains("play_room|0|2|1|400|ENTER|3|0|5|a", Blocks);
                Assert.Contains("play_social|0|1|1|402|FRIEND|5|0|15|c", Blocks);

                // Activating quest 401 answers 1750 with its block. The play_room category then
                // shows 401 instead of 400, while play_social is unchanged.
                Quester.Send(74, 401);
                Assert.Equal("play_room|0|2|2|401|WALK|4|7|10|b", Read(Quester, 1750, "siiiisiiis"));
                Blocks = Quests(Quester);
                Assert.Contains("play_room|0|2|2|401|WALK|4|7|10|b", Blocks);
                Assert.Contains("play_social|0|1|1|402|FRIEND|5|0|15|c", Blocks);
            }
        }

        [Fact]
        public void ModerationToolsAnswer()
        {
            using (Connection Cautioned = Client.Login("ticket-cautioned"))
            using (Connection Moderator = Client.Login("ticket-moderator"))
            {
                // The user's registration and last login are set to 5430 and 30 seconds ago. The
                // 721 reply is checked with these offsets in place and shows 91 and 1 as its
                // fourth and fifth fields.
                Client.Db<Action>("UPDATE user_info SET reg_timestamp = UNIX_TIMESTAMP() - 5430, login_timestamp = UNIX_TIMESTAMP() - 30 WHERE user_id = 49");
                Moderator.Send(287, 49);
                Assert.Equal("49|cautioned||91|1|True|1|2|3|4|be good|0|0|c@play.test", Read(Moderator, 721, "issiibiiiisiis"));
                Moderator.Send(2401, 400);
                Assert.Equal("400|0|False|40|walker|True|Walk room|Walks|2|play|walk|False", Read(Moderator, 3335, "iibisbssissb"));
                // The caution reaches user 49 as a 425 with the message and an empty second
                // string.
                Moderator.Send(2876, 49, "Mind the rules", "a report");
                Assert.Equal("Mind the rules|", Read(Cautioned, 425, "ss"));
                Moderator.Send(2344, 400, 7);
                Assert.Equal("False|7|hi|1|0|22|hi|hi", Read(Moderator, 2454, "bisiiiss"));
            }
        }

        [Fact]
        public void ModerationOfAbsentUsersAndRooms()
        {
            using (Connection Moderator = Client.Login("ticket-moderator"))
            {
                // 499 gets no 721, so the next 721 read belongs to user 43, who is not logged in.
                Moderator.Send(287, 499); // no such user: no answer
                Moderator.Send(287, 43);
                Assert.Equal("43|absent||0|0|False|0|0|0|0|away|0|0|a@play.test", Read(Moderator, 721, "issiibiiiisiis"));
                Moderator.Send(2401, 499); // no such room: no answer
                Moderator.Send(2401, 402);
                // Room 402 gets its 3335 after room 499 got none.
                Assert.Equal(402, Client.Expect(Moderator, 3335).getInt32());
            }
        }

        [Fact]
        public void GameCenterAndSnowstorm()
        {
            using (Connection Gamer = Client.Login("ticket-watcher"))
            {
                // Opening the game center answers three replies in this order.
                Gamer.Send(2382);
                Client.Expect(Gamer, 1120);
                Client.Expect(Gamer, 2330);
                Client.Expect(Gamer, 3839);
                // Game 9 answers 2722 with its id, 1, "s" and 4613, followed by a 416.
                Gamer.Send(500, 9);
                Assert.Equal("9|1|s|4613", Read(Gamer, 2722, "iisi"));
                Client.Expect(Gamer, 416);

                // 267 answers a run of replies. The second 2893 carries 17, 1 and the user's id
                // 41.
                Gamer.Send(267);
                Client.Expect(Gamer, 3587);
                Assert.Equal("0|9|2|1|41|watcher|hd-190-2|M", Read(Gamer, 2775, "iiiiisss"));
                Client.Expect(Gamer, 2593);
                Client.Expect(Gamer, 3951);
                Client.Expect(Gamer, 2893);
                Assert.Equal("17|1|41", Read(Gamer, 2893, "iii"));
                // Chat in the game comes back as 1815 with the user's id.
                Gamer.Send(3286, "snowball!");
                Assert.Equal("41|snowball!", Read(Gamer, 1815, "is"));
                // 12360 answers 3587 with the level "SnowStorm level 9" and the one player.
                Gamer.Send(12360);
                Assert.Equal("1|SnowStorm level 9|0|9|1|10|CuteB|1|1|41|watcher|hd-190-2|M", Read(Gamer, 3587, "isiiiisiiisss"));
            }
        }
    }
}
