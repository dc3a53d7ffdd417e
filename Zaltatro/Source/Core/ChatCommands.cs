/*
 * Maps chat command names to handlers and runs them when a session's chat text is passed to
 * Handle. Handle strips the first character of the first word to form the name and splits the rest
 * into arguments. It then hides the speech bubble and invokes the handler found through
 * HarmonyEnvironment.getChatCommands. Handlers send packets to the caller, broadcast to every
 * session, or change a user's credits or activity points. Those changes update the database and,
 * when the user is online, the cached User object and the client display. Any exception, including
 * an unknown name or bad arguments, makes Handle return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Packets;
using Zaltatro.Source.Core;
using MySql.Data.MySqlClient;

namespace Zaltatro.Source.Core
{
    public class ChatCommands
    {
        /// <summary>
        /// The lookup is exact and case-sensitive; an unknown name throws KeyNotFoundException,
        /// which Handle turns into false.
        /// </summary>
        public Command this[string command]
        {
            get { return Commands[command]; }
        }

        Dictionary<String, Command> Commands = new Dictionary<String, Command>();

        public ChatCommands()
        {
            // Replaces the field's initial empty dictionary with the full table; each new entry
            // needs a method matching the Command delegate.
            Commands = new Dictionary<String, Command> {
                {"credits", GIVE_CREDITS},
                {"spectate", SPECTATE},
                {"ha", HOTELALERT},
                {"poll", POLL},
                {"effect", EFFECT},
                {"pixels", GIVE_PIXELS},
            };
        }

        /// <summary>
        /// args[0] must parse as an integer. The packet carries the caller's own user id, the
        /// effect number and a trailing 0, and goes only to the caller.
        /// </summary>
        void EFFECT(SessionComponent session, String[] args)
        {
            int effect = int.Parse(args[0]);

            ServerMessage effectMessage = new ServerMessage(3597);
            effectMessage.AppendUInt32(session.User._id);
            effectMessage.AppendInt32(effect);
            effectMessage.AppendInt32(0);
            effectMessage.Send(session);
        }

        /// <summary>
        /// Ignores args and sends a fixed question with two answer entries to the caller only.
        /// </summary>
        void POLL(SessionComponent Session, String[] args)
        {
            ServerMessage Message = new ServerMessage(1809);

            Message.AppendStringWithBreak("Am I smart?");
            Message.AppendInt32(2);
            Message.AppendInt32(1);
            Message.AppendStringWithBreak("Yes!");

            Message.AppendInt32(2);
            Message.AppendStringWithBreak("No!");

            Message.Send(Session);
        }

        void HOTELALERT(SessionComponent Session, String[] args)
        {
            // Split turned repeated inner spaces into empty entries, and rejoining with single
            // spaces restores the original text after the command name.
            string message = string.Join(" ", args);

            foreach (var User in HarmonyEnvironment.Sessions)
            {
                User.Value.sendBroadcast(message);
            }
        }

        public void SPECTATE(SessionComponent Session, String[] args)
        {
            // args[0] is used directly as a Sessions key; an id with no session throws, and Handle
            // reports false.
            uint uid = uint.Parse(args[0].ToString());
            HarmonyEnvironment.Sessions[uid].IsSpectator = true;
        }

        /// <summary>
        /// Expects a username and an integer amount. Offline users are updated by reading, adding
        /// and writing back in the database. Online users get the cached balance raised first, the
        /// new total written, the purse refreshed and an alert. Example: 100 cached plus 50 given
        /// writes 150.
        /// </summary>
        public void GIVE_CREDITS(SessionComponent Session, String[] args)
        {
            string username = args[0];
            int credits = int.Parse(args[1]);
            // The username is escaped for the SQL string literal; the returned id is then the key
            // for the Sessions lookup.
            uint UserId = HarmonyEnvironment.dbManager.getOutput<uint>("SELECT id FROM users WHERE username = '" + MySqlHelper.EscapeString(username) + "'");
            if (!HarmonyEnvironment.Sessions.ContainsKey(UserId))
            {
                int existing = HarmonyEnvironment.dbManager.getOutput<int>("SELECT credits FROM users WHERE id = '" + UserId + "'");
                int output = (existing + credits);

                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET credits = '" + output + "' WHERE id = '" + UserId + "'");
            }
            else
            {
                int users_credits = HarmonyEnvironment.Sessions[UserId].User._credits;
                int Total = (users_credits + credits);
                HarmonyEnvironment.Sessions[UserId].User._credits = Total;
                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET credits = '" + Total + "' WHERE id = '" + UserId + "'");
                // GetPurse runs with a null message purely to push the updated balance to the
                // recipient's client.
                new GetPurse().Invoke(HarmonyEnvironment.Sessions[UserId], null);
                HarmonyEnvironment.Sessions[UserId].sendAlert("You received {0} credits from the staff member {1}", "", credits, Session.User._username);
            }
        }

        /// <summary>
        /// Same flow as GIVE_CREDITS but on the activity_points column; for online users
        /// UpdatePixels receives only the amount added, not the new total.
        /// </summary>
        public void GIVE_PIXELS(SessionComponent Session, String[] args)
        {
            string username = args[0];
            int pixels = int.Parse(args[1]);
            uint UserId = HarmonyEnvironment.dbManager.getOutput<uint>("SELECT id FROM users WHERE username = '" + MySqlHelper.EscapeString(username) + "'");
            if (!HarmonyEnvironment.Sessions.ContainsKey(UserId))
            {
                int existing = HarmonyEnvironment.dbManager.getOutput<int>("SELECT activity_points FROM users WHERE id = '" + UserId + "'");
                int output = (existing + pixels);

                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET activity_points = '" + output + "' WHERE id = '" + UserId + "'");
            }
            else
            {
                int users_pixels = HarmonyEnvironment.Sessions[UserId].User._activityPoints;
                int Total = (users_pixels + pixels);
                HarmonyEnvironment.Sessions[UserId].User._activityPoints = Total;
                HarmonyEnvironment.dbManager.getOutput<Action>("UPDATE users SET activity_points = '" + Total + "' WHERE id = '" + UserId + "'");
                HarmonyEnvironment.Sessions[UserId].SendPacket(HarmonyEnvironment.Sessions[UserId].User.UpdatePixels(pixels));
                HarmonyEnvironment.Sessions[UserId].sendAlert("You received {0} pixels from the staff member {1}", "", pixels, Session.User._username);
            }
        }


        public delegate void Command(SessionComponent Session, String[] args);

        /// <summary>
        /// Example: '.effect 12' gives Params {'.effect','12'}, Command 'effect' and Args {'12'}.
        /// With no space in the text, Args stays empty.
        /// </summary>
        internal bool Handle(String Talk, SessionComponent Session)
        {
            try
            {

                var Params = Talk.Split(' ');
                var Command = Params[0].Substring(1);
                var Args = new string[] { };

                if (Params.Length > 1)
                {
                    // Takes everything after the first word and the space that follows it,
                    // trimming further leading spaces so the first argument is not an empty
                    // string.
                    var Rest = Talk.Substring(Params[0].Length + 1).TrimStart(' ');

                    Args = Rest.Split(' ');
                }

                // The bubble is hidden before the lookup, so it is hidden even when the name is
                // unknown and false is returned.
                new HideSpeechBubble().Invoke(Session, null);

                HarmonyEnvironment.getChatCommands[Command].Invoke(Session, Args);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
