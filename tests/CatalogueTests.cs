/*
 * Integration tests in the shared "Server" collection. Each test logs in with its own ticket,
 * which gives it its own user, then sends catalogue, purchase, pet and inventory messages. The
 * tests read the replies field by field in wire order and check the database rows through
 * Client.Db. Replies collects everything a request produced by ending the batch with a pet name
 * check; Node and Strings decode repeated parts of the catalogue messages.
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
    public class CatalogueTests
    {
        /// <summary>
        /// The alert text the server sends when a page needs a higher rank; two tests compare
        /// alerts against it.
        /// </summary>
        private const string StaffOnly = "Sorry, this page is for staff's only!";

        private static int Count(string Query)
        {
            // Query is the part after SELECT; for example, "credits FROM users WHERE id = 22"
            // becomes "SELECT credits FROM users WHERE id = 22".
            return Client.Db<int>("SELECT " + Query);
        }

        /// <summary>
        /// Every reply up to the answer to a pet name check sent now, which comes after them all.
        /// </summary>
        private static List<Message> Replies(Connection Connection)
        {
            // Message 32 checks the pet name "end". Its answer, 1718, comes after the replies to
            // everything sent earlier, so reading up to it collects them all. On a timeout Receive
            // returns null and .Header throws, which fails the test.
            Connection.Send(32, "end");
            List<Message> Replies = new List<Message>();
            Message Reply;
            while ((Reply = Connection.Receive(Client.Timeout)).Header != 1718)
                Replies.Add(Reply);
            return Replies;
        }

        /// <summary>
        /// One node of the index (visible, icon colour and image, id, name, caption, children) as "id caption".
        /// </summary>
        private static string Node(ClientMessage Index, out int Children)
        {
            // Skips visible, icon colour and icon image; every read must follow the wire order, or
            // all later fields shift.
            Index.getBool(); Index.getInt32(); Index.getInt32();
            int Id = Index.getInt32();
            Index.getString();
            // For example, id 200 and caption "Test Shop" give "200 Test Shop"; the name read just
            // before the caption is dropped.
            string Node = Id + " " + Index.getString();
            Children = Index.getInt32();
            return Node;
        }

        private static string[] Strings(ClientMessage Message)
        {
            // ToArray reads all the strings at once; a lazy Select alone would read them only when
            // enumerated, out of step with later reads of the same message.
            return Enumerable.Range(0, Message.getInt32()).Select(i => Message.getString()).ToArray();
        }

        [Fact]
        public void IndexHoldsThePagesOfTheRankAndAPageItsProducts()
        {
            using (Connection Connection = Client.Login("ticket-catalogue"))
            {
                Connection.Send(1691);
                ClientMessage Index = Client.Expect(Connection, 2746);
                // Fields before the top-level page count, skipped in order.
                Index.getBool(); Index.getInt32(); Index.getInt32(); Index.getInt32(); Index.getString(); Index.getBool(); Index.getBool();
                List<string> Pages = new List<string>();
                for (int Top = Index.getInt32(); Top > 0; Top--)
                {
                    string Parent = Node(Index, out int Children);
                    Pages.Add(Parent);
                    // Children are read right after their parent, one level deep, and are labelled
                    // "parent > child".
                    for (; Children > 0; Children--)
                        Pages.Add(Parent + " > " + Node(Index, out _));
                }
                // Only pages 200 and 202 are compared: 200 and its child 201 must be listed, and
                // staff page 202 must be absent for this user.
                Assert.Equal(new[] { "200 Test Shop", "200 Test Shop > 201 Test Pets" }, Pages.Where(p => p.StartsWith("200 ") || p.StartsWith("202 ")));

                // Recycler levels: the level, its odds (levels 1-5 only), then each prize's name, 1, type, sprite.
                ClientMessage Recycler = Client.Expect(Connection, 3299);
                List<string> Prizes = new List<string>();
                for (int Levels = Recycler.getInt32(); Levels > 0; Levels--)
                {
                    int Level = Recycler.getInt32();
                    // Only levels 1 to 5 carry an odds value, so other levels skip this read to
                    // stay aligned.
                    if (Level >= 1 && Level <= 5)
                        Recycler.getInt32();
                    for (int Count = Recycler.getInt32(); Count > 0; Count--)
                    {
                        Prizes.Add(Level + " " + Recycler.getString());
                        Recycler.getInt32(); Recycler.getString(); Recycler.getInt32();
                    }
                }
                Assert.Contains("2 test_poster", Prizes);
                // After the recycler levels, messages 2401, 1278 and 3847 must also arrive.
                foreach (short Header in new short[] { 2401, 1278, 3847 })
                    Client.Expect(Connection, Header);

                Connection.Send(596, 200);
                ClientMessage Page = Client.Expect(Connection, 2676);
                Assert.Equal(200, Page.getInt32());
                Page.getString();
                // The two string lists are compared joined together, so only their combined order
                // is checked, not where one list ends.
                Assert.Equal(new[] { "header", "teaser", "text one", "text two" }, Strings(Page).Concat(Strings(Page)));
                // Two products; the first: id, name, credits, pixels, 0, true, one item: type, sprite, extradata, amount.
                Assert.Equal(new object[] { 2, 200, "test_chair", 10, 5 }, new object[] { Page.getInt32(), Page.getInt32(), Page.getString(), Page.getInt32(), Page.getInt32() });
                Page.getInt32(); Page.getBool(); Page.getInt32();
                // The product's single item: type "s", sprite 2001, empty extradata, amount 2.
                Assert.Equal(new object[] { "s", 2001, "", 2 }, new object[] { Page.getString(), Page.getInt32(), Page.getString(), Page.getInt32() });
                // Skips the rest of the first product, so the next int is the second product's id,
                // 201.
                Page.getInt32(); Page.getBool(); Page.getInt32(); Page.getBool();
                Assert.Equal(201, Page.getInt32());

                // Two more requests, each of which must be answered with its own header.
                Connection.Send(3153, 0);
                Client.Expect(Connection, 3277);
                Connection.Send(3697);
                Client.Expect(Connection, 346);
            }
        }

        [Fact]
        public void PageAboveTheRankIsRefused()
        {
            using (Connection Connection = Client.Login("ticket-staffpage"))
            {
                Connection.Send(596, 202);
                List<Message> Replies = CatalogueTests.Replies(Connection);
                Assert.Equal(StaffOnly, Client.Read(Replies.Single(m => m.Header == 425)).getString());
                Assert.DoesNotContain(Replies, m => m.Header == 2676);
            }
        }

        [Fact]
        public void PurchaseTakesCreditsAndPixelsAndInsertsTheAmount()
        {
            using (Connection Connection = Client.Login("ticket-buyer"))
            {
                // Page 200, product 200, no extra data, amount 1; the product's single item has
                // amount 2, so two items are expected.
                Connection.Send(474, 200, 200, "", 1);
                // Credits after the purchase, sent as a decimal string; the database check below
                // must agree with it.
                Assert.Equal("90.0", Client.Expect(Connection, 221).getString());
                ClientMessage Pixels = Client.Expect(Connection, 3817);
                // Balance message in the layout of VirtualUser.UpdatePixels: 2 pairs, then type 0
                // with 45 activity points, 5 fewer than before.
                Assert.Equal(new[] { 2, 0, 45 }, new[] { Pixels.getInt32(), Pixels.getInt32(), Pixels.getInt32() });
                List<int> Added = new List<int>();
                // Each inserted item is announced by its own 753, and its id is the fourth int.
                for (int i = 0; i < 2; i++)
                {
                    ClientMessage New = Client.Expect(Connection, 753);
                    Assert.Equal(new[] { 1, 1, 1 }, new[] { New.getInt32(), New.getInt32(), New.getInt32() });
                    Added.Add(New.getInt32());
                }

                DataTable Items = Client.Db<DataTable>("SELECT id FROM items WHERE userid = 22 AND baseid = 200 AND roomid = 0 ORDER BY id");
                // Ordering the rows by id must give the ids in the order they were announced; the
                // column is unsigned, hence the double cast.
                Assert.Equal(Added, Items.Rows.Cast<DataRow>().Select(r => (int)(uint)r["id"]));
                Assert.Equal(90, Count("credits FROM users WHERE id = 22"));
                Assert.Equal(45, Count("activity_points FROM users WHERE id = 22"));

                Connection.Send(3802);
                ClientMessage Floor = Client.Expect(Connection, 1731);
                Floor.getString(); Floor.getInt32(); Floor.getInt32();
                // The floor list holds both new items, starting with the first one added.
                Assert.Equal(new[] { 2, Added[0] }, new[] { Floor.getInt32(), Floor.getInt32() });
            }
        }

        [Fact]
        public void RefusedPurchasesTakeAndInsertNothing()
        {
            using (Connection Connection = Client.Login("ticket-refused"))
            {
                Connection.Send(474, 202, 203, "", 1); // page 202 is for rank 5
                Connection.Send(474, 201, 200, "", 1); // product 200 is on page 200
                Connection.Send(474, 200, 201, "", 1); // product 201 costs 1000 credits
                List<Message> Replies = CatalogueTests.Replies(Connection);
                // Only two alerts are expected, in the order the purchases were sent: the purchase
                // naming a product that is not on the page is refused without one.
                Assert.Equal(new[] { StaffOnly, "Not enough credits, pixels or crystals" }, Replies.Where(m => m.Header == 425).Select(m => Client.Read(m).getString()));
                // No credits, pixel or new-item message may appear for any of the three purchases.
                Assert.DoesNotContain(Replies, m => m.Header == 221 || m.Header == 3817 || m.Header == 753);
                Assert.Equal(100, Count("credits FROM users WHERE id = 23"));
                Assert.Equal(50, Count("activity_points FROM users WHERE id = 23"));
                // Balances stay at 100 and 50, and user 23 owns no items.
                Assert.Equal(0, Count("COUNT(*) FROM items WHERE userid = 23"));
            }
        }

        [Fact]
        public void PetPurchaseMakesAUserPetsRowButNotWithoutARace()
        {
            using (Connection Connection = Client.Login("ticket-petbuyer"))
            {
                Connection.Send(2775, "a0 pet3");
                ClientMessage Races = Client.Expect(Connection, 2357);
                // The races reply echoes the name that was sent, followed by the listed ints and
                // bools.
                Assert.Equal(new object[] { "a0 pet3", 2, 3, 1, 2, true, false }, new object[] { Races.getString(), Races.getInt32(), Races.getInt32(), Races.getInt32(), Races.getInt32(), Races.getBool(), Races.getBool() });

                // The extra data holds name, race and colour separated by line feeds; they end up
                // in the row's name, race and color columns.
                Connection.Send(474, 201, 202, "Rex\n4\nffffff", 1);
                Assert.Equal("80.0", Client.Expect(Connection, 221).getString());
                ClientMessage Added = Client.Expect(Connection, 3400);
                Added.getBool();
                uint Id = Added.getUInt32();
                Assert.Equal("Rex", Added.getString());
                ClientMessage New = Client.Expect(Connection, 753);
                // The new-item message carries the pet id as its fourth int.
                Assert.Equal(new[] { 1, 3, 1, (int)Id }, new[] { New.getInt32(), New.getInt32(), New.getInt32(), New.getInt32() });
                Assert.Equal(Id, Client.Expect(Connection, 3827).getUInt32());
                DataRow Pet = Client.Db<DataRow>("SELECT * FROM user_pets WHERE user_id = 24");
                Assert.Equal(new object[] { Id, 0u, "Rex", "4", "ffffff", 3u }, new[] { Pet["id"], Pet["room_id"], Pet["name"], Pet["race"], Pet["color"], Pet["type"] });

                // Without a race and colour the purchase adds no pet: there is no 3400 or 753
                // reply, and the table still holds one row.
                Connection.Send(474, 201, 202, "Rex", 1);
                Assert.DoesNotContain(Replies(Connection), m => m.Header == 3400 || m.Header == 753);
                Assert.Equal(1, Count("COUNT(*) FROM user_pets WHERE user_id = 24"));
                Connection.Send(3237);
                ClientMessage Pets = Client.Expect(Connection, 2244);
                Pets.getInt32(); Pets.getInt32();
                // The pet inventory holds exactly one entry, the pet bought above.
                Assert.Equal(new[] { 1, (int)Id }, new[] { Pets.getInt32(), Pets.getInt32() });
            }
        }

        [Fact]
        public void InventoryListsTheFloorAndWallItemsAndPetsNotPlaced()
        {
            using (Connection Connection = Client.Login("ticket-inventory"))
            {
                Connection.Send(3802);
                // Floor items arrive first with kind "S", then wall items with "I"; each list
                // holds one item with the given id and sprite.
                foreach (var Expected in new[] { new { Kind = "S", Id = 200, Sprite = 2001 }, new { Kind = "I", Id = 201, Sprite = 2002 } })
                {
                    ClientMessage List = Client.Expect(Connection, 1731);
                    Assert.Equal(Expected.Kind, List.getString());
                    List.getInt32(); List.getInt32();
                    Assert.Equal(new[] { 1, Expected.Id }, new[] { List.getInt32(), List.getInt32() });
                    Assert.Equal(Expected.Kind, List.getString());
                    Assert.Equal(new[] { Expected.Id, Expected.Sprite }, new[] { List.getInt32(), List.getInt32() });
                }

                Connection.Send(3237);
                ClientMessage Pets = Client.Expect(Connection, 2244);
                // Skips two leading ints; then one pet, id 200 named Bello, with its remaining
                // fields as stored.
                Pets.getInt32(); Pets.getInt32();
                Assert.Equal(new object[] { 1, 200, "Bello", 3, 2, "ffcc00" }, new object[] { Pets.getInt32(), Pets.getInt32(), Pets.getString(), Pets.getInt32(), Pets.getInt32(), Pets.getString() });
            }
        }
    }
}
