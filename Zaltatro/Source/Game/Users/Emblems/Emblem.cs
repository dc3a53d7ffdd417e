/*
 * Holds one badge: its record id, badge code and the slot it occupies.
 */
using System;

namespace Zaltatro.Source.Game.Users.Emblems
{
    public class Emblem
    {
        #region Public Fields
        public int Id;
        public String Badge_Id;
        public int Badge_Slot;
        #endregion
    }
}
