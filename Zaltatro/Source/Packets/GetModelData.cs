/*
 * Builds a fresh RoomModel from the current room's model name and sends the heightmap packet, then
 * the relative heightmap packet. Session.Room must already be set, and the model is replaced on
 * every call.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Rooms;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    internal class GetModelData : ServerMessage, IMessageEvent
    {
        public int Id { get { return Events.ModelDataRoom; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {

            Session.Room.Model = new RoomModel(Session.Room.ModelName);

            Init(Composers.RoomHeightmap);
            Session.Room.Model.SerializeFirst(this);
            Send(Session);

            Init(Composers.RoomRelativeHeightmap);
            Session.Room.Model.SerializeSecond(this);
            Send(Session);
        }
    }
}
