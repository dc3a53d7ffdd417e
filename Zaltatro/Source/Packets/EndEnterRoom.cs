/*
 * Completes a user's entry into a room. It creates their RoomUser and lists the session in the
 * global Rooms map under the room id. It then sends a fixed sequence of messages: group badge,
 * room users, the entering user and their state, room extras, active room info, settings, optional
 * group info, then floor and wall items. Most messages go only to the entering session. The
 * entering user's object and state go to the whole room through SendToRoom. The room's Furniture
 * map is replaced on every entry by one rebuilt from the items table.
 */
using System;
using System.Linq;
using Zaltatro.Source.Database;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Rooms;
using System.Collections.Generic;
using System.Data;
using Zaltatro.Source.Game.Groups;
using MySql.Data.MySqlClient;
using HabboEvents;

namespace Zaltatro.Source.Packets
{ 
	/// <summary>
	/// Class EndEnterRoom.
	/// </summary>
	class EndEnterRoom : ServerMessage, IMessageEvent
	{
		/// <summary>
		/// Packet ID
		/// </summary>
		public int Id
		{
			get
			{
				return Events.AddUserToRoom;
			}
		}
		
		/// <summary>
		/// Invoke
		/// </summary>
		/// <param name="Session">Session</param>
		/// <param name="Msg">Msg</param>
		public void Invoke(SessionComponent Session, ClientMessage Msg)
		{
            #region Creation and Load Session 
            
			// A fresh RoomUser is made on each entry; it must exist before the user loop below,
			// because this session is itself in the list that loop serializes.
			Session.RoomUser = new RoomUser(Session);

            // The first session to enter a room id creates its list; later ones are appended.
            if (!HarmonyEnvironment.Rooms.ContainsKey(Session.Room.Id))
            {
                HarmonyEnvironment.Rooms.Add(Session.Room.Id, new List<SessionComponent>());
                HarmonyEnvironment.Rooms[Session.Room.Id].Add(Session);
            }
            else
            {
                HarmonyEnvironment.Rooms[Session.Room.Id].Add(Session);
            }

			// Only a membership with is_current = '1' is used, and at most one row. The group row
			// is queried only when such a membership exists.
			var Membership = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM groups_memberships WHERE is_current = '1' AND userid = '" + Session.User._id + "' LIMIT 1");
			var Group = (Membership.Rows.Count > 0 ? HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM groups_details WHERE id = '" + (int)Membership.Rows[0]["groupid"] + "'") : null);
			Init(Composers.RoomGroupBadge);
			AppendInt32(1);
			// Without a current membership the badge message carries group id 0 and an empty badge
			// string.
			AppendInt32(Membership.Rows.Count > 0 ? (int)Group.Rows[0]["id"] : 0);
			AppendStringWithBreak(Membership.Rows.Count > 0 ? Group.Rows[0]["badge"].ToString() : "");
			Send(Session);
			
			// Spectator sessions, flagged by the ":spectate" chat command, get one extra message
			// with no payload.
			if (Session.IsSpectator)
			{
				Init(1353);
				Send(Session);
			}

			Init(Composers.RoomUserObject);
			// The count is taken from Room.SessionsActive while the users written come from the
			// global Rooms list, so the two must hold the same sessions for the count to match the
			// entries.
			AppendInt32(Session.Room.SessionsActive.Count);
            foreach (SessionComponent i in HarmonyEnvironment.Rooms[Session.Room.Id])
			{
                i.RoomUser.Serialize(this);
			}

			Send(Session);

			// Then the entering user alone (count 1) is sent to everyone in the room, followed by
			// their state.
			Init(Composers.RoomUserObject);
			AppendInt32(1);
			Session.RoomUser.Serialize(this);
			Session.Room.SendToRoom(this);
			
			Init(Composers.RoomUserState);
			AppendUInt32(1);
			Session.RoomUser.SerializeState(this);
			Session.Room.SendToRoom(this);

			Init(Composers.RoomExtras);
			AppendBool(Session.Room.AllowHidewall);
			AppendInt32(Session.Room.WallThickness);
			AppendInt32(Session.Room.FloorThickness);
			Send(Session);

			Init(Composers.RoomInformationActive);
			AppendBool(true);
			AppendUInt32(Session.Room.Id);
			// Ownership is decided by comparing the room owner's name with the session's username.
			AppendBool(Session.Room.Owner == Session.User._username);
			Send(Session);

			Init(1373);
			AppendInt32(-1);
			AppendInt32(-1);
			AppendBool(false);
			AppendBool(false);
			AppendInt32(-1);
			AppendInt32(-1);
			AppendInt32(0);
			AppendInt32(0);
			Send(Session);

			Init(Composers.RoomSettings);
			AppendBool(false);
			Session.Room.Serialize(this);
			// Four zero ints follow the room's own serialization.
			for (var i = 0; i < 4; i++)
				AppendInt32(0);
			AppendBool(true);
			Send(Session);

			Init(1461);
			AppendInt32(1);//x
			AppendInt32(1);//y
			AppendInt32(2);//rot
			AppendStringWithBreak("Harmony");
			Send(Session);

			// Group info is sent only when the room has a positive GroupId and GroupManager.Parse
			// returns a group. The caption, member count and owner name each take their own query.
			var RoomGroup = Session.Room.GroupId > 0 ? GroupManager.Parse(Session.Room.GroupId) : null;
			if (RoomGroup != null)
			{

				Init(Composers.GroupInfo);
				AppendInt32(Session.Room.GroupId);
				AppendBool(true);
				AppendInt32(0);
				AppendStringWithBreak(RoomGroup.Name);
				AppendStringWithBreak(RoomGroup.Description);
				AppendStringWithBreak(RoomGroup.Badge);
				AppendInt32(RoomGroup.RoomId);
				AppendStringWithBreak(HarmonyEnvironment.dbManager.getOutput<string>("SELECT caption FROM rooms WHERE id = '" + RoomGroup.RoomId + "'"));
				AppendInt32(1);//groupRank
				AppendInt32(HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM groups_memberships WHERE groupid = '" + RoomGroup.Id + "'").Rows.Count);
				AppendBool(false);//hasChat
				AppendStringWithBreak(RoomGroup.Created);
				AppendBool(false);//canMembersDecorate
				AppendBool(false);//isFavorite
				AppendStringWithBreak(HarmonyEnvironment.dbManager.getOutput<string>("SELECT username FROM users WHERE id = '" + RoomGroup.OwnerId + "'"));
				AppendBool(false);//isMember
				AppendBool(false);//isBeingDecoratedByMe
				AppendInt32(0);//status
				Send(Session);
			}
			// Rows are grouped by their (X, Y) tile into lists, so items on one tile form a stack
			// in the order the query returns them.
			DataTable dTable = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM `items` WHERE `roomid` = '" + Session.Room.Id + "'");
			Session.Room.Furniture = new Dictionary<KeyValuePair<int, int>, List<RoomItem>>();

			foreach (DataRow dataRow in (dTable.Rows.Cast<DataRow>()))
			{
				RoomItem roomItem = new RoomItem(dataRow);
				KeyValuePair<int, int> KV = new KeyValuePair<int, int>(roomItem.X, roomItem.Y);

				if (!Session.Room.Furniture.ContainsKey(KV))
                {
                    Session.Room.Furniture.Add(KV, new List<RoomItem>());
                    Session.Room.Furniture[KV].Add(roomItem);
                } 
                else
                {
                    Session.Room.Furniture[KV].Add(roomItem);
                }
			}

			var floorItems = new List<RoomItem>();
			var wallItems = new List<RoomItem>();

			// Items are split by base type: "s" goes to floor items and "i" to wall items. Any
			// other type is sent in neither message.
			foreach (KeyValuePair<KeyValuePair<int, int>, List<RoomItem>> kvpair in Session.Room.Furniture)
				foreach (RoomItem i in kvpair.Value)
					if (i.GetBase().Type == "s")
						floorItems.Add(i);
					else if (i.GetBase().Type == "i")
						wallItems.Add(i);

			Init(Composers.FloorItems);
			// Both item messages carry 1, the user's id and name, the item count and then each
			// item serialized for that user id.
			AppendInt32(1);
			AppendUInt32(Session.User._id);
			AppendStringWithBreak(Session.User._username);
			AppendInt32(floorItems.Count);
			floorItems.ForEach(x => x.Serialize(Session.User._id, this));
			Send(Session);

			Init(580);
			AppendInt32(1);
			AppendUInt32(Session.User._id);
			AppendStringWithBreak(Session.User._username);
			AppendInt32(wallItems.Count);
			wallItems.ForEach(x => x.Serialize(Session.User._id, this));
			Send(Session);
            #endregion
        }
	}
}
