/*
 * Moves a user toward a clicked tile. Invoke clears IsWalking, which makes any walk already
 * running exit at its next step. Under a lock on the RoomUser it stores the goal and sets
 * RequestWalk, then starts a thread running MoveTo on a new Walk bound to the session. MoveTo
 * takes the same lock, asks PathFinder for a path and steps one tile every 450 ms, sending "mv"
 * statuses. At the goal it sets a status from the first item on that tile.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Zaltatro.Source.Game.Rooms;
using Zaltatro.Source.Game.Rooms.Pathfinder;
using Zaltatro.Source.Messages;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Database;
using HabboEvents;

namespace Zaltatro.Source.Packets
{
	/// <summary>
	/// Class Walk.
	/// </summary>
	class Walk : ServerMessage, IMessageEvent
	{
		/// <summary>
		/// The Session.
		/// </summary>
		private SessionComponent session;

		/// <summary>
		/// The Packet.
		/// </summary>
		public int Id
		{
			get
			{
				return Events.Walk;
			}
		}

		/// <summary>
		/// The walking Session.
		/// </summary>
		public SessionComponent Session
		{
			get
			{
				return session;
			}
			set
			{
				session = value;
			}
		}

		/// <summary>
		/// Invoke
		/// </summary>
		/// <param name="Session">The Session.</param>
		/// <param name="Msg">The Message.</param>
		public void Invoke(SessionComponent Session, ClientMessage Msg)
		{
			// Marks the user active before the move starts.
			Session.RoomUser.UnIdle();

			int goalX = Msg.getInt32();
			int goalY = Msg.getInt32();

			Session.RoomUser.IsWalking = false; // a walk under way stops at its next step
			lock (Session.RoomUser)
			{
				Session.RoomUser.GoalX = goalX;
				Session.RoomUser.GoalY = goalY;
				Session.RoomUser.RequestWalk = true;
			}

			// MoveTo takes no arguments, so a new Walk carries the session into the thread instead
			// of this handler instance.
			var t = new Thread(new ThreadStart(new Walk { Session = Session }.MoveTo));
			t.Start();
		}

		/// <summary>
		/// Moves to.
		/// </summary>
		private void MoveTo()
		{
			lock (Session.RoomUser) // one walk of a user at a time: the next waits for this one to stop
			if (Session.RoomUser.RequestWalk)
			{
				Session.RoomUser.IsWalking = true;
				// CompleteWalk starts true so the first path step is taken.
				Session.RoomUser.CompleteWalk = true;
                PathFinder pathFinder = new PathFinder(Session);
                // The path is computed once from the position at this moment; blocking is
                // rechecked per step below.
                List<Coord> Path = pathFinder.GetPath(Session.RoomUser.X, Session.RoomUser.Y, Session.RoomUser.GoalX, Session.RoomUser.GoalY);
				foreach (Coord Coord in Path)
				{
					// IsWalking is read at every step, so a new walk request that clears it ends
					// this loop here.
					if (!Session.RoomUser.IsWalking)
					{
						Session.RoomUser.RequestWalk = false;
						break;
					}
					// A path entry of (-500, -500) ends the walk where the user stands and clears
					// the goal.
					if (Coord.X == -500 && Coord.Y == -500)
					{
						Session.RoomUser.GoalX = -1;
						Session.RoomUser.GoalY = -1;
						Session.RoomUser.SerializeStatus("");
						Session.RoomUser.IsWalking = false;
						Session.RoomUser.RequestWalk = false;
						break;
					}
					if (Session.RoomUser.CompleteWalk)
					{
						Session.RoomUser.CompleteWalk = false;
						int x = Coord.X;
						int y = Coord.Y;
						Rotation Rotation = new Rotation();
						// The facing is worked out from the current tile to the next one before
						// the user moves.
						int Rotate = Rotation.Calculate(Session.RoomUser.X, Session.RoomUser.Y, x, y);
						Session.RoomUser.Direction = Rotate;
                        if (pathFinder.IsBlocked(Coord.X, Coord.Y)) // furniture may have been placed since the path was found
                        {
                            Session.RoomUser.SerializeStatus("");
                            Session.RoomUser.IsWalking = false;
                            Session.RoomUser.RequestWalk = false;
                            break;
                        }
                        else
                        {
						Session.RoomUser.SerializeStatus("mv " + x + "," + y + ",0.0");
						Session.RoomUser.X = x;
						Session.RoomUser.Y = y;
						// The sleep runs while the lock is held, so a 10-tile path takes about 4.5
						// s and a new request's thread waits that long at most for its turn.
						Thread.Sleep(450);
						Session.RoomUser.CompleteWalk = true;
					    }
                    }
					// Only the first item in the goal tile's stack is checked. A sittable item
					// turns the user to its rotation and sits them at its stack height. A walkable
					// item sets Z to its stack height. A "pool" interaction sends a message with
					// the user id, 30 and 0.
					if (Coord.X == Session.RoomUser.GoalX && Coord.Y == Session.RoomUser.GoalY)
					{
						Session.RoomUser.GoalX = -1;
						Session.RoomUser.GoalY = -1;
                        if (Session.Room.Furniture.ContainsKey(new KeyValuePair<int, int>(Coord.X, Coord.Y)))
                        {
                            if (Session.Room.Furniture[new KeyValuePair<int, int>(Coord.X, Coord.Y)][0].GetBase().CanSit)
                            {
                                Session.RoomUser.Direction = Session.Room.Furniture[new KeyValuePair<int, int>(Coord.X, Coord.Y)][0].Rot;
                                Session.RoomUser.SerializeStatus("sit " + Session.Room.Furniture[new KeyValuePair<int, int>(Coord.X, Coord.Y)][0].GetBase().StackHeight + " 1/");
							}
                            else if (Session.Room.Furniture[new KeyValuePair<int, int>(Coord.X, Coord.Y)][0].GetBase().CanWalk)
                            {
                                Session.RoomUser.Z = Session.Room.Furniture[new KeyValuePair<int, int>(Coord.X, Coord.Y)][0].GetBase().StackHeight;
                                Session.RoomUser.SerializeStatus("");
                            }
                            else if (Session.Room.Furniture[new KeyValuePair<int, int>(Coord.X, Coord.Y)][0].GetBase().InteractionType.Contains("pool"))
                            {
                                Init(3597);
                                AppendUInt32(Session.User._id);
                                AppendInt32(30);
                                AppendInt32(0);
                                Send(Session);
                                Session.RoomUser.SerializeStatus("");
                            }
                            else
                            {
                                Session.RoomUser.SerializeStatus("");
                            }
                        }
                        else
						{
							// A goal tile with no furniture puts the user back at height "0.0".
							Session.RoomUser.Z = "0.0";
							Session.RoomUser.SerializeStatus("");
						}
						// Both flags are cleared so the next request starts from a stopped state.
						Session.RoomUser.IsWalking = false;
						Session.RoomUser.RequestWalk = false;
						break;
					}
				}
			}
		}
	}
}
