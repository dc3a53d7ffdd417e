/*
 * Lists whether a room is open, locked or password-protected.
 */
namespace Zaltatro.Source.Game.Rooms
{
    public enum RoomState
    {
        OPEN,
        LOCKED,
        PASSWORD
    }
}
