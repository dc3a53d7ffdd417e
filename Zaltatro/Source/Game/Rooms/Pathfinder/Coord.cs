/*
 * A tile position; struct value equality lets it serve as a dictionary key.
 */
namespace Zaltatro.Source.Game.Rooms.Pathfinder
{
    public struct Coord
    {
        public int X;
        public int Y;

        public Coord(int X, int Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }
}
