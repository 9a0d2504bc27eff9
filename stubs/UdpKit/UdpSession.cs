// Stand-in for the UdpKit networking library: a session one game announces on the LAN, as another
// game found it. The sockets are the game's own (tkd.net2 on System.Net.Sockets).
using System;
using System.Net;

namespace UdpKit {
    public class UdpSession {
        public UdpSession(Guid serverId, string serverName, string userData, IPEndPoint endPoint) {
            ServerId = serverId;
            ServerName = serverName;
            UserData = userData;
            EndPoint = endPoint;
        }

        public Guid ServerId { get; }
        public string ServerName { get; }
        public string UserData { get; }
        /// <summary>Where the session's game answers.</summary>
        public IPEndPoint EndPoint { get; }
    }
}
