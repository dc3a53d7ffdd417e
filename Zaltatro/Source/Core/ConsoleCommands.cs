/*
 * Holds the table of console commands that Logging.Freeze looks up by upper-case name and runs
 * with no arguments.
 */
using System;
using System.Collections.Generic;


namespace Zaltatro.Source.Core
{
    public static class ConsoleCommands
    {
        #region Private Methods
        private static void Clear()
        {
            Console.Clear();
        }

        private static void PrintTime()
        {
            Logging.PrintLog(DateTime.Now.Date.ToString() + " " + DateTime.Now.TimeOfDay);
        }
        #endregion

        /// <summary>
        /// Pages are cached before products. Every connected session then gets the shared
        /// CatalogUpdate packet so its client refreshes.
        /// </summary>
        private static void ReloadCatalog()
        {
            HarmonyEnvironment.Game.ShopManager.CachePages();
            HarmonyEnvironment.Game.ShopManager.CacheProducts();

            foreach (var session in HarmonyEnvironment.Sessions)
            {
                session.Value.SendPacket(HarmonyEnvironment.CatalogUpdate);
            }
        }

        #region Public Fields
        /// <summary>
        /// Keys must stay upper case because Freeze upper-cases input before the lookup.
        /// </summary>
        public static Dictionary<string, Action> Commands = new Dictionary<string, Action> {
            {"PRINTDATETIME", PrintTime},
            {"CLEAR", Clear},
            {"RELOAD_CATALOG", ReloadCatalog}
        };
        #endregion
    }
}
