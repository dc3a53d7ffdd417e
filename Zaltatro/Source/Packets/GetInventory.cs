/*
 * Sends the user's inventory as two Inventory messages, floor items under "S" and wall items under
 * "I". Both are built from the id-to-DataRow maps held by InventoryComponent. For each row, its
 * baseid is resolved to a BaseFurniture to get the type and sprite. Fixed flags and placeholders
 * are written around these values.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Zaltatro.Source.Database;
using Zaltatro.Source.Game.Furniture;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
	/// <summary>
	/// Class GetInventory.
	/// </summary>
	class GetInventory : ServerMessage, IMessageEvent
	{
		/// <summary>
		/// The Packet.
		/// </summary>
		public int Id
		{
			get
			{
				return Events.Inventory;
			}
		}

		/// <summary>
		/// Invoke
		/// </summary>
		/// <param name="Session">The Session.</param>
		/// <param name="Msg">The Message.</param>
		public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            var Floor = Session.User.InventoryComponent.getFloorItems();
            var Wall = Session.User.InventoryComponent.getWallItems();

			Init(Composers.Inventory);
			AppendStringWithBreak("S");
			AppendInt32(1);
			AppendInt32(1);
			// The count written first must equal the entries that follow; each entry writes the
			// row id twice, around the upper-cased type.
			AppendInt32(Floor.Count);
			foreach (KeyValuePair<uint, DataRow> items in Floor)
			{
				using (DatabaseReader reader = new DatabaseReader(items.Value))
				{
					// A BaseFurniture is parsed for every entry, so inventory size sets how many
					// base lookups run.
					BaseFurniture furniture = new BaseFurniture().Parse(reader.getUInt32("baseid"));
					AppendUInt32(reader.getUInt32("id"));
					AppendStringWithBreak(furniture.Type.ToUpper());
					AppendUInt32(reader.getUInt32("id"));
					AppendInt32(furniture.SpriteId);
					AppendInt32(1);
					AppendInt32(0);
					AppendStringWithBreak(reader.getString("extradata"));
					AppendBool(false);
					AppendBool(true);
					AppendBool(true);
					AppendBool(true);
					AppendInt32(-1);
					// Floor entries end with an empty string and a 0 that wall entries do not
					// write.
					AppendStringWithBreak("");
					AppendInt32(0);
				}
            }
            Send(Session);
			
			Init(Composers.Inventory);
			AppendStringWithBreak("I");
			AppendInt32(1);
			AppendInt32(1);
			AppendInt32(Wall.Count);
			foreach (KeyValuePair<uint, DataRow> items in Wall)
			{
				using (DatabaseReader reader = new DatabaseReader(items.Value))
				{
					BaseFurniture furniture = new BaseFurniture().Parse(reader.getUInt32("baseid"));
					AppendUInt32(reader.getUInt32("id"));
					AppendStringWithBreak(furniture.Type.ToUpper());
					AppendUInt32(reader.getUInt32("id"));
					AppendInt32(furniture.SpriteId);
					AppendInt32(1);
					AppendInt32(0);
					AppendStringWithBreak(reader.getString("extradata"));
					AppendBool(false);
					AppendBool(true);
					AppendBool(true);
					AppendBool(true);
					AppendInt32(-1);
				}
            }
			Send(Session);
        }
    }
}
