/*
 * A pet record that can be built from a database row or from explicit values. SerializeInventory
 * writes its fields into a ServerMessage in a fixed order, which PetInventory uses to list the
 * owner's pets.
 */
using System;

using Zaltatro.Source.Database;
using System.Data;
using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Game.Pets
{
    public class Pet
    {
        public uint ID;
        public uint RoomID;
        public string Name;
        public string Race;
        public string Color;
        public uint Type;

        public Pet(DataRow Row)
        {
            // The column names id, room_id, name, race, color and type must exist in the row,
            // because each one is read by name.
            using (var Reader = new DatabaseReader(Row))
            {
                ID = Reader.getUInt32("id");
                RoomID = Reader.getUInt32("room_id");
                Name = Reader.getString("name");
                Race = Reader.getString("race");
                Color = Reader.getString("color");
                Type = Reader.getUInt32("type");
            }
        }

        public Pet(uint ID, uint RoomID, string Name, string Race, string Color, uint Type)
        {
            this.ID = ID;
            this.RoomID = RoomID;
            this.Name = Name;
            this.Race = Race;
            this.Color = Color;
            this.Type = Type;
        }

        public void SerializeInventory(ServerMessage Message)
        {
            Message.AppendUInt32(ID);
            Message.AppendStringWithBreak(Name);
            Message.AppendUInt32(Type);
            // Race is stored as text but sent as a number. A Race that is not a decimal integer
            // makes int.Parse throw, and the entry is never written.
            Message.AppendInt32(int.Parse(Race));
            Message.AppendStringWithBreak(Color);
            Message.AppendInt32(0);
            Message.AppendInt32(0);
            Message.AppendInt32(0);
        }
    }
}
