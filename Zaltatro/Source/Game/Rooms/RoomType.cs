/*
 * Distinguishes a public room from a private one by its type.
 */
namespace Zaltatro.Source.Game.Rooms
{
    public enum RoomType
    {
        PUBLIC,
        PRIVATE
    }
}
