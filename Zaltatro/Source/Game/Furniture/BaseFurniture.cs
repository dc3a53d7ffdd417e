/*
 * Fills the object's own fields from one furniture row, read by id through DatabaseReader, and
 * hands back the same object, so a call can follow new directly.
 */
using System.Data;
using MySql.Data.MySqlClient;
using Zaltatro.Source.Database;

namespace Zaltatro.Source.Game.Furniture
{
    /// <summary>
    /// One row of the furniture table; an unknown id leaves empty strings.
    /// </summary>
    public class BaseFurniture
    {
        public string Type = "";
        public int SpriteId;
        public string ItemName = "";
        public string InteractionType = "";
        public string StackHeight = "";
        public bool CanSit;
        public bool CanWalk;

        public BaseFurniture Parse(uint Id)
        {
            // Row is null when no furniture has this id; DatabaseReader takes it as it is.
            DataRow Row = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM furniture WHERE id = @id", new MySqlParameter("@id", Id));
            using (DatabaseReader Reader = new DatabaseReader(Row))
            {
                Type = Reader.getString("type");
                SpriteId = Reader.getInt32("sprite_id");
                ItemName = Reader.getString("item_name");
                InteractionType = Reader.getString("interaction_type");
                StackHeight = Reader.getString("stack_height");
                CanSit = Reader.getBool("can_sit");
                CanWalk = Reader.getBool("can_walk");
            }
            // Returns this and not a new object: Parse fills the instance it is called on.
            return this;
        }
    }
}
