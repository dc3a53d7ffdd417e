/*
 * Sends the colour options for one pet race. The race id comes from the catalogue name sent by the
 * client. Each matching pets_racesoncatalogue row becomes the race id, two colour values and two
 * flags.
 */
using System;
using System.Linq;
using System.Data;
using Zaltatro.Source.Database;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Packets
{
    class PetRace : ServerMessage, IMessageEvent
    {
        public int Id { get { return 2775; } }

        public void Invoke(SessionComponent Session, ClientMessage Msg)
        {
            string catalogName = Msg.getString();

            // Takes the second space-separated word with "pet" removed; for example, "a0 pet5"
            // gives race 5. A name without a second word throws.
            int itemId = int.Parse(catalogName.Split(' ')[1].Replace("pet", ""));

            DataTable colors = HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM pets_racesoncatalogue WHERE raceid = '" + itemId + "'");

            Init(2357);
            AppendStringWithBreak(catalogName);
            AppendInt32(colors.Rows.Count);

            foreach (DataRow row in colors.Rows)
            {
                AppendInt32(itemId);
                AppendInt32((int)row["color1"]);
                AppendInt32((int)row["color2"]);
                // Each flag is true only when the column text is exactly "1".
                AppendBool(row["has1color"].ToString() == "1" ? true : false);
                AppendBool(row["has2color"].ToString() == "1" ? true : false);
            }

            Send(Session);
        }
    }
}
