/*
 * Maps a chat message to a small emotion code by lowering it and scanning for emoticon substrings.
 * The groups are checked in a fixed order and the first group with any match wins. RoomUser.Chat
 * writes the result into every talk or shout packet it broadcasts.
 */
using System;
using System.Linq;

namespace Zaltatro.Source.Core
{
    public class ChatEmotion
    {
        /// <summary>
        /// Calls ToLower on the argument directly, so a null message throws. Any substring counts
        /// as a match, so a word containing "xd" also returns 1.
        /// </summary>
        internal static int getEmotionNumber(string Message)
        {
            //ALL TEXTS HERE MUST BE LOWERED
            Message = Message.ToLower();

            // Order decides overlaps. For example, "ok >:(" matches nothing in this first group,
            // then matches ">:(" in the second group and returns 2. It never reaches ":(" in the
            // fourth group.
            if (Message.Contains(":)")
                || Message.Contains(":d")
                || Message.Contains("=]")
                || Message.Contains("=d")
                || Message.Contains(":>")
                || Message.Contains("(:")
                || Message.Contains("c:")
                || Message.Contains("<:")
                || Message.Contains("xd")
                )
            {
                return 1;
            }
            else if (Message.Contains(">:(")
                || Message.Contains(":@")
                || Message.Contains(">:o")
                || Message.Contains(">=(")
                || Message.Contains("=@")
                || Message.Contains(">=o")
                )
            {
                return 2;
            }
            else if (Message.Contains(":o")
             || Message.Contains("=o")
             || Message.Contains("<:o")
             || Message.Contains("<=o")
             )
            {
                return 3;
            }
            else if (Message.Contains(":(")
            || Message.Contains("=[")
            || Message.Contains(":'(")
            || Message.Contains("='[")
            || Message.Contains("=(")
            || Message.Contains(":[")
            || Message.Contains(":'[")
            || Message.Contains("):")
            || Message.Contains(")=")
            || Message.Contains("]:")
            || Message.Contains(">:")
            || Message.Contains(":<")
            || Message.Contains(")':")
            || Message.Contains(")'=")
            || Message.Contains(">':")
            || Message.Contains("]':")
            )
            {
                return 4;
            }
            else
            {
                // No emoticon found, for example "hello" returns 0.
                return 0;
            }
        }
    }
}
