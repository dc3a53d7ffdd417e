/*
 * Finds the dimmer items among the room's furniture and sets the room's moodlight from one of
 * them. It then sends the preset count, the current preset and each preset's mode, colour and
 * intensity to the sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zaltatro.Source.Messages;
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Furniture;

namespace Zaltatro.Source.Packets
{
    class GetMoodlights : ServerMessage, IMessageEvent
    {
        public int Id
        {
            get { return 1340; }
        }
        public void Invoke(Sessions.SessionComponent Session, ClientMessage Msg)
        {
            var Dictionary = Session.Room.Furniture;
            // Every tile's item list is scanned, and each dimmer found replaces Room.Moodlight.
            // With several dimmers the last one scanned wins; with none, Room.Moodlight stays as
            // it was.
            foreach (var roomItems in Dictionary.Values.ToArray())
            {
                foreach (RoomItem item in roomItems.Where(items => items.GetBase().InteractionType == "dimmer"))
                {
                    Session.Room.Moodlight = new Moodlight(item.Id);
                }
            }

            Init(1433);
            // The count goes first, so the client knows how many preset entries follow.
            AppendInt32(Session.Room.Moodlight.Presets.Count);
            AppendInt32((Session.Room.Moodlight.CurrentPreset));
            int i = 0;
            foreach(MoodlightPreset Preset in Session.Room.Moodlight.Presets)
            {
                // Presets are numbered from 1 in list order. BackgroundOnly is sent as 2 and any
                // other preset as 1.
                i += 1;
                AppendInt32(i);

                AppendInt32(Preset.BackgroundOnly ? 2 : 1);
                AppendStringWithBreak(Preset.ColorCode);
                AppendInt32(Preset.ColorIntensity);
            }
            Send(Session);
        }
    }
}
