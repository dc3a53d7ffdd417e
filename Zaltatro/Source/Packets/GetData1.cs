/*
 * Answers client message 83 by building one outgoing message, header 2978, that carries the
 * session user's id, username, look and gender among fixed integer fields, then sends it back to
 * that session.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Game.Rooms;


namespace Zaltatro.Source.Packets
{
    class GetData1 : ServerMessage, IMessageEvent
    {
        public int Id { get { return 83; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            // The append order below is the field layout the receiver reads, so inserting or
            // reordering an append shifts every later field.
            Init(2978);
            AppendInt32(2012);
            AppendInt32(47);
            AppendInt32(0);
            AppendInt32(0);
            AppendInt32(4620);
            AppendInt32(1);
            AppendUInt32(Session.User._id);
            AppendInt32(0);
            AppendInt32(1);
            AppendStringWithBreak(Session.User._username);
            AppendStringWithBreak(Session.User._look);
            AppendStringWithBreak(Session.User._gender);
            AppendInt32(1);
            AppendInt32(3);
            Send(Session);
        }
    }
}
