using System;
using System.Data;
using MySql.Data.MySqlClient;
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;

namespace Zaltatro.Source.Game.Rooms
{
    /// <summary>
    /// A room model of the room_models table: the door and the heightmap, a row of tiles a line,
    /// each tile its height (0-9) or 'x' where nobody walks.
    /// </summary>
    public class RoomModel
    {
        public int DoorX, DoorY, DoorRot;
        public double DoorZ;
        public string[] Heightmap;

        public RoomModel(string Name)
        {
            DataRow Row = HarmonyEnvironment.dbManager.getOutput<DataRow>("SELECT * FROM room_models WHERE id = @id", new MySqlParameter("@id", Name));
            using (DatabaseReader Reader = new DatabaseReader(Row))
            {
                DoorX = Reader.getInt32("door_x");
                DoorY = Reader.getInt32("door_y");
                DoorZ = Reader.getDouble("door_z");
                DoorRot = Reader.getInt32("door_dir");
                Heightmap = Reader.getString("heightmap").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public bool IsWalkable(int X, int Y)
        {
            return Y >= 0 && Y < Heightmap.Length && X >= 0 && X < Heightmap[Y].Length && Heightmap[Y][X] != 'x';
        }

        /// <summary>
        /// The heightmap (2774).
        /// </summary>
        public void SerializeFirst(ServerMessage Message)
        {
            Message.AppendStringWithBreak(string.Join("\r", Heightmap) + "\r");
        }

        /// <summary>
        /// The relative heightmap (1250): the same tiles, with the door at its own height.
        /// </summary>
        public void SerializeSecond(ServerMessage Message)
        {
            string[] Rows = (string[])Heightmap.Clone();
            if (IsWalkable(DoorX, DoorY))
                Rows[DoorY] = Rows[DoorY].Substring(0, DoorX) + ((int)DoorZ).ToString() + Rows[DoorY].Substring(DoorX + 1);
            Message.AppendStringWithBreak(string.Join("\r", Rows) + "\r");
        }
    }
}
