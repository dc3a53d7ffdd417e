using System.Collections.Generic;
using Zaltatro.Source.Sessions;

namespace Zaltatro.Source.Game.Rooms.Pathfinder
{
    /// <summary>
    /// Finds the shortest way over the walkable tiles of the session's room model, diagonals
    /// allowed. A tile whose first item can be neither sat on, walked on nor swum in is left out,
    /// but for the goal: Walk decides there.
    /// </summary>
    public class PathFinder
    {
        private RoomModel Model;
        private Dictionary<KeyValuePair<int, int>, List<RoomItem>> Furniture;

        public PathFinder(SessionComponent Session)
        {
            this.Model = Session.Room.Model;
            this.Furniture = Session.Room.Furniture;
        }

        /// <summary>
        /// True when the first item on the tile can be neither sat on, walked on nor swum in.
        /// </summary>
        public bool IsBlocked(int X, int Y)
        {
            List<RoomItem> Items;
            if (!Furniture.TryGetValue(new KeyValuePair<int, int>(X, Y), out Items))
                return false;
            return !Items[0].GetBase().CanSit && !Items[0].GetBase().CanWalk && !Items[0].GetBase().InteractionType.Contains("pool");
        }

        /// <summary>
        /// The steps after the start, the goal last; one Coord(-500, -500) when there is no way.
        /// </summary>
        public List<Coord> GetPath(int X, int Y, int GoalX, int GoalY)
        {
            List<Coord> Path = new List<Coord>();
            if (!Model.IsWalkable(GoalX, GoalY))
            {
                Path.Add(new Coord(-500, -500));
                return Path;
            }

            Dictionary<Coord, Coord> Previous = new Dictionary<Coord, Coord>();
            Queue<Coord> Open = new Queue<Coord>();
            Coord Start = new Coord(X, Y);
            Coord Goal = new Coord(GoalX, GoalY);
            Previous[Start] = Start;
            Open.Enqueue(Start);

            while (Open.Count > 0 && !Previous.ContainsKey(Goal))
            {
                Coord Tile = Open.Dequeue();
                for (int DX = -1; DX <= 1; DX++)
                {
                    for (int DY = -1; DY <= 1; DY++)
                    {
                        Coord Next = new Coord(Tile.X + DX, Tile.Y + DY);
                        if (Previous.ContainsKey(Next) || !Model.IsWalkable(Next.X, Next.Y) || (!Next.Equals(Goal) && IsBlocked(Next.X, Next.Y)))
                            continue;

                        Previous[Next] = Tile;
                        Open.Enqueue(Next);
                    }
                }
            }

            if (!Previous.ContainsKey(Goal))
            {
                Path.Add(new Coord(-500, -500));
                return Path;
            }

            for (Coord Tile = Goal; !Tile.Equals(Start); Tile = Previous[Tile])
            {
                Path.Insert(0, Tile);
            }
            return Path;
        }
    }
}
