namespace Zaltatro.Source.Game.Rooms.Pathfinder
{
    /// <summary>
    /// The direction from one tile to the next: 0 is y-1, 2 is x+1, 4 is y+1, 6 is x-1 and the odd
    /// numbers the diagonals between.
    /// </summary>
    public class Rotation
    {
        public int Calculate(int X, int Y, int ToX, int ToY)
        {
            if (ToX > X && ToY < Y)
                return 1;
            if (ToX > X && ToY > Y)
                return 3;
            if (ToX < X && ToY > Y)
                return 5;
            if (ToX < X && ToY < Y)
                return 7;
            if (ToX > X)
                return 2;
            if (ToY > Y)
                return 4;
            if (ToX < X)
                return 6;
            return 0;
        }
    }
}
