/*
 * Holds one dimmer preset's colour code, intensity and background-only flag. Moodlight reads these
 * from moodlight_presets and writes them into extradata through GenerateExtraData.
 */
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Database;
using System.Net.Sockets;
using Zaltatro.Source.Packets;
using System.Timers;

namespace Zaltatro.Source.Game.Furniture
{
    public class MoodlightPreset
    {
        internal string ColorCode;
        internal int ColorIntensity;
        internal bool BackgroundOnly;

        internal MoodlightPreset(string ColorCode, int ColorIntensity, bool BackgroundOnly)
        {
            this.ColorCode = ColorCode;
            this.ColorIntensity = ColorIntensity;
            this.BackgroundOnly = BackgroundOnly;
        }
    }
}
