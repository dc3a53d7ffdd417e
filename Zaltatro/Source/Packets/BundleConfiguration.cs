/*
 * Answers the bundle-configuration request with a fixed reply of seven integers. Nothing is read
 * from the message or the user, so every client gets the same values.
 */
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
    class BundleConfiguration : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get
            {
                return Events.ProductBundleConfiguration;
            }
        }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            Init(Composers.Bundle);
            AppendInt32(100);
            AppendInt32(6);
            AppendInt32(1);
            AppendInt32(1);
            AppendInt32(2);
            AppendInt32(40);
            AppendInt32(99);
            Send(Session);
        }
    }
}
