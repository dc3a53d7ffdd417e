/*
 * Builds a catalogue page from a database row using direct unboxing casts, so the column types
 * must match exactly. That means int for ids and icons, uint for min_rank, and strings for the
 * texts and flags.
 */
using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using System;
using System.Data;

namespace Zaltatro.Source.Game.Shop
{
    public class cataloguePages
    {
        internal int Id;
        internal int Parent_Id;
        internal int Icon_Color;
        internal int Icon_Image;

        internal uint Min_Rank;

        internal string Caption;
        internal string Page_Layout;

        internal string[] Page_Headers;
        internal string[] Page_Texts;

        internal bool Visible;
        internal bool Enabled;
        internal bool Club_Only;
        internal bool Vip_Only;

        public static cataloguePages Parse(System.Data.DataRow Row)
        {
            cataloguePages Page = new cataloguePages();

            Page.Id = (int)Row["id"];
            Page.Parent_Id = (int)Row["parent_id"];
            Page.Icon_Color = (int)Row["icon_color"];
            Page.Icon_Image = (int)Row["icon_image"];

            // The unboxing cast needs the column to come back as an unsigned integer; a signed
            // value throws InvalidCastException.
            Page.Min_Rank = (uint)Row["min_rank"];

            Page.Caption = (string)Row["caption"];
            Page.Page_Layout = (string)Row["page_layout"];

            // Both text columns hold pipe-separated lists; 'a|b' gives two entries.
            Page.Page_Headers = ((string)Row["page_text1"]).Split('|');
            Page.Page_Texts = ((string)Row["page_text2"]).Split('|');

            // The flags are stored as strings, and only "1" counts as true.
            Page.Visible = (((string)Row["visible"]) == "1");
            Page.Enabled = (((string)Row["enabled"]) == "1");
            Page.Club_Only = (((string)Row["club_only"]) == "1");
            // Vip_Only is not read from the row and is always false.
            Page.Vip_Only = false;

            return Page;
        }
    }
}
