/*
 * Applies a room-settings message to the room the session is in. Every field is read from the
 * message in a fixed order before any check. If the id matches the current room and the user owns
 * it, the values go onto the room data and into the rooms table. The room is then sent back as a
 * settings message followed by a message with the wall and floor extras.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MySql.Data.MySqlClient;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class SetSettings : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return Events.SetRoomSettings; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            // Fields must be read in exactly the order the client writes them; skipping or
            // reordering one shifts every later value.
            uint _Id = Msg.getUInt32();
            string _Caption = Msg.getString();
            string _Desc = Msg.getString();

            int State = Msg.getInt32();
            string Password = Msg.getString();

            int UsersMax = Msg.getInt32();
            int Category = Msg.getInt32();

            // TagCount says how many tag strings follow; zero or a negative count reads none.
            int TagCount = Msg.getInt32();
            List<string> Tags = new List<string>();

            for (int i = 0; i < TagCount; i++)
            {
                Tags.Add(Msg.getString());
            }

            // Reading UCount moves past that integer, so the four flags and two thicknesses after
            // it line up.
            int UCount     = Msg.getInt32();
            bool AllowPets  = Msg.getBool();
            bool EatPets    = Msg.getBool();
            bool Walkthrough  = Msg.getBool();
            bool Hidewall   = Msg.getBool();

            int WallThickness   = Msg.getInt32();
            int FloorThickness  = Msg.getInt32();

            // The settings are those of the room the owner is in.
            if (Session.Room.Id != _Id || Session.Room.Owner != Session.User._username)
                return;
            // The copied values go onto the session's room data, which is stored back in
            // Session.Room after the database write.
            RoomData Data = Session.Room;
            Data.Id = _Id;
            Data.Caption = _Caption;
            Data.Description = _Desc;
            // The integer is cast to RoomState without a range check, so any number is kept as
            // given.
            Data.RoomState = (RoomState)State;
            Data.Password = Password;
            Data.UsersMax = UsersMax;
            Data.Category = Category;
            // The tag list replaces the previous tags entirely.
            Data.Tags = Tags.ToArray();
            Data.AllowPets = AllowPets;
            Data.AllowPetsEat = EatPets;
            Data.AllowWalkthrough = Walkthrough;
            Data.AllowHidewall = Hidewall;
            Data.FloorThickness = FloorThickness;
            Data.WallThickness = WallThickness;

            // Tags are stored as one string with ';' after each, so "a" and "b" give "a;b;" and no
            // tags give an empty string.
            string TagList = "";
            foreach (string Tag in Tags) { TagList = TagList + Tag + ";"; }
            string StateName;
            // The database keeps the state as a name: 0 is open, 1 is locked, and every other
            // value, including negative ones, is password.
            switch (State)
            {
                case 0:
                    StateName = "open";
                    break;
                case 1:
                    StateName = "locked";
                    break;
                default:
                    StateName = "password";
                    break;
            }

            // The UPDATE targets Data.Id, which equals the checked room id. Text fields are
            // escaped, and numbers and flags are written directly as digits.
            HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE rooms SET caption = '" + MySqlHelper.EscapeString(_Caption) + "', description = '" + MySqlHelper.EscapeString(_Desc) + "', password = '" + MySqlHelper.EscapeString(Password) + "', category = '" +
                Category + "', state = '" + StateName + "', tags = '" + MySqlHelper.EscapeString(TagList) + "', users_max = " + UsersMax + ", allow_pets = '" + (AllowPets ? "1" : "0") + "', allow_pets_eat = " + (EatPets ? "1" : "0") +
                ", allow_walkthrough = " + (Walkthrough ? "1" : "0") + ", allow_hidewall = " + (Data.AllowHidewall ? "1" : "0") + ", floorthickness = " + Data.FloorThickness +
              ", wallthickness = " + Data.WallThickness + " WHERE id = " + Data.Id);
            Session.Room = Data;

            // The settings reply is false, the room's own serialized data, four zero integers,
            // then true.
            Init(Composers.RoomSettings);
            AppendBool(false);
            Session.Room.Serialize(this);
            for (int i = 0; i < 4; i++) { AppendInt32(0); }
            AppendBool(true);
            Send(Session);

            // The second message is built only after the first is sent, and repeats the hidewall
            // flag and the wall and floor thicknesses.
            Init(Composers.RoomExtras);
            AppendBool(Session.Room.AllowHidewall);
            AppendInt32(Session.Room.WallThickness);
            AppendInt32(Session.Room.FloorThickness);
            Send(Session);
        }
    }
}
