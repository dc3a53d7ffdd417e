using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zaltatro.Source.Configuration;
using Zaltatro.Source.Core;
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Packets;
using Zaltatro.Source.Sessions;

namespace Zaltatro
{
    /// <summary>
    /// The start of the server and the state that every part shares.
    /// </summary>
    public static class HarmonyEnvironment
    {
        /// <summary>
        /// Tells the clients that the catalogue changed; no message list names this id.
        /// </summary>
        private const int CatalogUpdateHeader = 1866;

        #region Public Fields
        public static string Version = "1.0";
        public static ConfigurationData Configuration;
        public static DatabaseManager dbManager;
        public static Source.Game.Game Game;
        public static ChatCommands getChatCommands;
        public static MessageEvent getMessageEvent;
        public static Source.Network.Server getServer;

        /// <summary>
        /// Sessions by user id.
        /// </summary>
        public static Dictionary<uint, SessionComponent> Sessions = new Dictionary<uint, SessionComponent>();

        /// <summary>
        /// The sessions in each room, by room id.
        /// </summary>
        public static Dictionary<uint, List<SessionComponent>> Rooms = new Dictionary<uint, List<SessionComponent>>();

        /// <summary>
        /// Banner token → "prime:generator" of the session that asked for it.
        /// </summary>
        public static Dictionary<string, string> SulakeBannerTokens = new Dictionary<string, string>();

        public static ServerMessage CatalogUpdate = new ServerMessage(CatalogUpdateHeader);
        #endregion

        public static void Main(string[] args)
        {
            Logging.WriteBanner();
            Initialize();
            Logging.Freeze(true);
        }

        public static void Initialize(string SettingsFile = "zaltatro.conf")
        {
            Configuration = new ConfigurationData(Path.Combine(AppContext.BaseDirectory, SettingsFile));
            dbManager = new DatabaseManager(Configuration);
            Game = new Source.Game.Game();
            getChatCommands = new ChatCommands();
            getMessageEvent = new MessageEvent();
            getServer = new Source.Network.Server();
        }

        /// <summary>
        /// Seconds since 1970, UTC.
        /// </summary>
        public static double TimeStamp
        {
            get { return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds; }
        }

        /// <summary>
        /// The text with each control character written as [n].
        /// </summary>
        public static string Clean(string Text)
        {
            StringBuilder Builder = new StringBuilder();
            foreach (char Char in Text)
            {
                if (Char < 32)
                    Builder.Append("[" + (int)Char + "]");
                else
                    Builder.Append(Char);
            }
            return Builder.ToString();
        }

        public static string ChatlogDecoder(int Hour, int Minute)
        {
            return Hour.ToString("00") + ":" + Minute.ToString("00");
        }
    }
}
