/*
 * At construction, finds every type in this assembly that implements IMessageEvent, creates one
 * instance of each with its parameterless constructor, and registers it under its Id. Handle
 * passes each incoming message to the handler registered for its header, and logs headers that
 * have none.
 */
using Zaltatro.Source.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Zaltatro.Source.Packets
{
    public class MessageEvent
    {
        public Dictionary<int, IMessageEvent> _msgEvents = new Dictionary<int, IMessageEvent>();

        public MessageEvent()
        {
            Type[] types = Assembly.GetExecutingAssembly().GetTypes();

            for (int i = 0; i < types.Length; i++)
            {
                Type type = types[i];

                if (type.GetInterface("IMessageEvent", true) != null)
                {
                    // A matching type with no public parameterless constructor makes
                    // GetConstructor return null, and construction fails here.
                    IMessageEvent message = ((IMessageEvent)type.GetConstructor(new Type[0]).Invoke(new object[0]));

                    // Two handlers with the same Id make Add throw ArgumentException.
                    _msgEvents.Add(message.Id, message);
                }
            }

            Logging.PrintLog("Added {0} Message Events", _msgEvents.Count);
        }

        public void Handle(Sessions.SessionComponent Session, ClientMessage Message)
        {
            // An unknown header is logged with the session id and the message body, decoded with
            // the system default encoding and passed through Clean.
            if (_msgEvents.ContainsKey(Message.getHeader()))
                _msgEvents[Message.getHeader()].Invoke(Session, Message);
            else
                Logging.PrintLog("[{0}] [Received] Unregistered header {1} - {2}", Session.Id, Message.getHeader(), HarmonyEnvironment.Clean(Encoding.Default.GetString(Message.Content.ToArray())));
        }
    }
}
