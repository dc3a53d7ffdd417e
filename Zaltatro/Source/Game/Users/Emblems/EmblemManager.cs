/*
 * Loads the user's badges into Emblems once, at construction, one Emblem per user_badges row in
 * row id order.
 */
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using Zaltatro.Source.Database;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Game.Users.Emblems
{
    /// <summary>
    /// The badges of a session's user, from user_badges.
    /// </summary>
    public class EmblemManager
    {
        public List<Emblem> Emblems = new List<Emblem>();

        public EmblemManager(SessionComponent Session)
        {
            // Queries by Session.User._id; no rows leaves Emblems empty, and nothing refreshes the
            // list afterwards.
            foreach (DataRow Row in HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM user_badges WHERE user_id = @id ORDER BY id", new MySqlParameter("@id", Session.User._id)).Rows)
            {
                using (DatabaseReader Reader = new DatabaseReader(Row))
                {
                    Emblems.Add(new Emblem { Id = Reader.getInt32("id"), Badge_Id = Reader.getString("badge_id"), Badge_Slot = Reader.getInt32("badge_slot") });
                }
            }
        }
    }
}
