/*
 * Reads a dimmer's presets from moodlight_presets in id order, then reads its on flag and chosen
 * preset from the item's extradata. GenerateExtraData writes both back in the same comma-separated
 * layout.
 */
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using Zaltatro.Source.Database;

namespace Zaltatro.Source.Game.Furniture
{
    /// <summary>
    /// The state of a dimmer: its presets from moodlight_presets, and whether it is on and which
    /// preset it shows from its extradata, "state,preset,background,color,intensity" (state and
    /// background 2 for yes, 1 for no).
    /// </summary>
    public class Moodlight
    {
        public List<MoodlightPreset> Presets = new List<MoodlightPreset>();
        /// <summary>
        /// One-based position in Presets, so preset 1 is Presets[0].
        /// </summary>
        public int CurrentPreset = 1;
        public bool Enabled;

        public Moodlight(uint ItemId)
        {
            foreach (DataRow Row in HarmonyEnvironment.dbManager.getOutput<DataTable>("SELECT * FROM moodlight_presets WHERE item_id = @id ORDER BY id", new MySqlParameter("@id", ItemId)).Rows)
            {
                using (DatabaseReader Reader = new DatabaseReader(Row))
                {
                    Presets.Add(new MoodlightPreset(Reader.getString("color_code"), Reader.getInt32("color_intensity"), Reader.getBool("background_only")));
                }
            }

            // A null extradata becomes an empty string. Splitting that gives a single element, so
            // the check below fails and the defaults stay: off, preset 1.
            string[] State = (HarmonyEnvironment.dbManager.getOutput<string>("SELECT extradata FROM items WHERE id = @id", new MySqlParameter("@id", ItemId)) ?? "").Split(',');
            int Preset;
            // Enabled is only read when the preset field parses, so "2,x" leaves the dimmer off.
            if (State.Length > 1 && int.TryParse(State[1], out Preset))
            {
                Enabled = State[0] == "2";
                CurrentPreset = Preset;
            }
        }

        public string GenerateExtraData()
        {
            // An out-of-range preset falls back to black at intensity 255, not background-only.
            // For example, CurrentPreset 3 with two stored presets takes this fallback.
            MoodlightPreset Preset = CurrentPreset >= 1 && CurrentPreset <= Presets.Count ? Presets[CurrentPreset - 1] : new MoodlightPreset("#000000", 255, false);
            // For example, an enabled dimmer on preset 2 whose preset is background-only "#FF0000"
            // at 100 gives "2,2,2,#FF0000,100".
            return (Enabled ? 2 : 1) + "," + CurrentPreset + "," + (Preset.BackgroundOnly ? 2 : 1) + "," + Preset.ColorCode + "," + Preset.ColorIntensity;
        }
    }
}
