/*
 * Listens for TCP clients on port 21 on every interface, and wraps each accepted connection in a
 * SessionComponent with the next local number. After each accept it starts waiting for the next
 * client, so one pending accept is always active. The indexer finds a live session by user id in
 * HarmonyEnvironment.Sessions, or returns null.
 */
using System;
using System.Linq;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using Zaltatro.Source.Sessions;
using Zaltatro.Source.Packets;
using Zaltatro.Source.Database;

namespace Zaltatro.Source.Network
{
    public class Server
    {
        public TcpListener Socket;
        public Thread AcceptThread;
        private int Id;
        public SessionComponent this[uint userid]
        {
            get
            {
                SessionComponent Session = null;
                HarmonyEnvironment.Sessions.TryGetValue(userid, out Session);
                return Session;
            }
        }

        public Server()
        {
            // IPAddress.Any binds every local interface.
            IPEndPoint Point = new IPEndPoint(IPAddress.Any, 21);
            this.Socket = new System.Net.Sockets.TcpListener(Point);
            this.Socket.Start();
            this.Id = 0;
            this.StartAccept();
            Logging.PrintLog("Initialized NetworkServer bound on {0}", Point);
        }
        private void StartAccept()
        {
            this.Socket.BeginAcceptTcpClient(new AsyncCallback(EndAccept), null);
        }
        private void EndAccept(IAsyncResult iar)
        {
            var client = this.Socket.EndAcceptTcpClient(iar);
            if (client != null)
            {
                new SessionComponent(Id, client);
                // The counter is bumped after the session is built, so the first connection gets
                // number 0.
                ++Id;
            }
            // Each callback handles exactly one client, so accepting must be restarted here for
            // further clients to be served.
            this.StartAccept();
        }
    }
}
