/*
 * Meant to be driven by its owner each frame: Receive handles incoming datagrams and checks
 * timeouts, and Send announces, retries a join or sends inputs; the owner appends its own inputs
 * to Local and reads the peer's inputs from Remote. Every packet starts with a magic byte, a
 * Packet type byte and the sender's 16-byte id, followed by a body that depends on the type.
 * Status, QoS, Ping and IsHost are public results that Receive, Handle and Connect update. If a
 * NetConfig is given, packets wait in a delay list that only Send flushes. Dispose tells a
 * connected peer Bye and closes the socket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UdpKit;

namespace tkd.net2 {
    /// <summary>
    /// One game's side of a LAN match, on a UDP socket of its own. Until it is joined or joins, it
    /// announces its session to every discovery port of the broadcast address and lists the
    /// sessions the others announce; a session not heard for SessionExpiry leaves the list. The
    /// joined game hosts (player 0). Connected, both send each other their inputs every frame, each
    /// packet carrying all inputs the peer has not acknowledged yet, so a lost packet costs nothing.
    /// </summary>
    public class NetLink {
        /// <summary>Each game binds the first free port of these; announcements go to all of them.</summary>
        public const int FirstPort = 47810, PortCount = 16;
        /// <summary>
        /// Times are in seconds, as read from realtimeSinceStartup; with an announce every 0.25 s,
        /// a session expires after about eight missed announcements.
        /// </summary>
        const float AnnounceInterval = 0.25f, SessionExpiry = 2f, JoinInterval = 0.25f, JoinTimeout = 5f;
        /// <summary>
        /// Quality thresholds: more than 0.25 s of silence or a ping over 200 ms is UNSTABLE, more
        /// than 1 s is BAD, and more than 5 s drops the link.
        /// </summary>
        const float UnstableAfter = 0.25f, BadAfter = 1f, TimeoutAfter = 5f, UnstablePingMs = 200f;
        /// <summary>
        /// The count travels as one byte, so this limit must stay at 255 or below.
        /// </summary>
        const int MaxInputsPerPacket = 40;
        /// <summary>
        /// Datagrams whose first byte differs from this are ignored.
        /// </summary>
        const byte Magic = 0x7b;
        /// <summary>
        /// The values are positional and sent as the second byte, so reordering them breaks
        /// compatibility between games.
        /// </summary>
        enum Packet : byte { Announce, Join, Accept, Refuse, Inputs, Bye }

        /// <summary>
        /// Chosen at random for each instance; it identifies this game in every packet and settles
        /// which side hosts when two games join each other.
        /// </summary>
        readonly Guid id = Guid.NewGuid();
        readonly string name, userData;
        readonly IPAddress address;
        readonly NetConfig netCfg;
        readonly UdpClient socket;
        readonly int port;
        readonly Dictionary<Guid, UdpSession> sessions = new Dictionary<Guid, UdpSession>();
        readonly Dictionary<Guid, float> lastAnnounced = new Dictionary<Guid, float>();
        /// <summary>
        /// Packets held back by the simulated network, each with its due time, bytes and
        /// destination.
        /// </summary>
        readonly List<KeyValuePair<float, KeyValuePair<byte[], IPEndPoint>>> delayed = new List<KeyValuePair<float, KeyValuePair<byte[], IPEndPoint>>>();
        readonly Random random = new Random();

        UdpSession joining;
        IPEndPoint peer;
        Guid peerId;
        /// <summary>
        /// Because lastAnnounce starts at float.MinValue, the first Send announces at once.
        /// peerTime holds the peer's latest send time, which is echoed back so the peer can measure
        /// ping.
        /// </summary>
        float joinStarted, lastJoinSent, lastAnnounce = float.MinValue, lastHeard, peerTime, secondStarted;
        /// <summary>
        /// peerAck is the number of Local inputs the peer has reported holding.
        /// </summary>
        int peerAck, bytesThisSecond;

        public NetGameStatus Status;
        public NetGameQoS QoS = NetGameQoS.GOOD;
        public bool IsHost;
        /// <summary>Round trip time in milliseconds.</summary>
        public float Ping;
        public int BytesPerSecondSent;
        /// <summary>This game's inputs and the peer's, by frame from the match's start.</summary>
        public readonly List<Input2> Local = new List<Input2>(), Remote = new List<Input2>();

        static float Now { get { return UnityEngine.Time.realtimeSinceStartup; } }

        public NetLink(string name, string userData, IPAddress address, NetConfig netCfg) {
            // Name defaults to an empty string because it is written with
            // BinaryWriter.Write(string), which needs a non-null value.
            this.name = name ?? "";
            this.userData = userData;
            this.address = address ?? IPAddress.Loopback;
            this.netCfg = netCfg;
            // With a loopback address, both games on one machine bind to loopback; otherwise the
            // socket listens on every interface.
            var bindTo = IPAddress.IsLoopback(this.address) ? IPAddress.Loopback : IPAddress.Any;
            // Tries the ports in order and keeps the first one that binds; a port in use throws
            // SocketException. For example, two games on one machine get ports 47810 and 47811.
            for (int p = FirstPort; p < FirstPort + PortCount && socket == null; p++) {
                try {
                    socket = new UdpClient(new IPEndPoint(bindTo, p));
                    port = p;
                } catch (SocketException) {
                }
            }
            // Without a socket, the status is StartFailed and every other method returns early.
            if (socket == null) {
                Status = NetGameStatus.StartFailed;
                UdpLog.Error("LAN: no free port in " + FirstPort + ".." + (FirstPort + PortCount - 1));
                return;
            }
            socket.EnableBroadcast = true;
            // CONNECTED here means only that the socket is ready; IsConnected tells whether a peer
            // is linked.
            Status = NetGameStatus.CONNECTED;
        }

        public bool IsConnected { get { return peer != null; } }

        public bool IsLost {
            get {
                return Status == NetGameStatus.DISCONNECTED || Status == NetGameStatus.DISCONNECTED_TIMEOUT
                    || Status == NetGameStatus.FAILED || Status == NetGameStatus.FAILED_VERSION_MISSMATCH;
            }
        }

        /// <summary>How many of this game's inputs the peer has.</summary>
        public int PeerAck { get { return peerAck; } }

        public UdpSession[] Sessions {
            // Returns a snapshot, so the caller's array is unaffected when Receive changes the
            // dictionary later.
            get { return new List<UdpSession>(sessions.Values).ToArray(); }
        }

        /// <summary>
        /// lastAnnounced is kept, so a game that announces again reappears in the list.
        /// </summary>
        public void ForgetSessions() {
            sessions.Clear();
        }

        /// <summary>
        /// Does nothing without a socket, while connected, or when the session is null. Calling it
        /// while already joining switches the target and restarts the timeout.
        /// </summary>
        public void Join(UdpSession session) {
            if (socket == null || peer != null || session == null) {
                return;
            }
            joining = session;
            joinStarted = Now;
            // Because lastJoinSent is float.MinValue, the next Send sends the first Join at once.
            lastJoinSent = float.MinValue;
            Status = NetGameStatus.CONNECTING;
        }

        /// <summary>
        /// Reads what arrived, then drops the sessions and the peer that went quiet.
        /// </summary>
        public void Receive() {
            if (socket == null) {
                return;
            }
            float now = Now;
            // Reads every datagram already waiting, so each call catches up fully.
            while (socket.Available > 0) {
                IPEndPoint from = null;
                byte[] data;
                try {
                    data = socket.Receive(ref from);
                } catch (SocketException) {
                    break;
                }
                try {
                    Handle(data, from, now);
                } catch (Exception ex) when (ex is EndOfStreamException || ex is ArgumentException) {
                    // Not one of ours.
                }
            }

            // Iterates over a copy, because removing entries while enumerating the dictionary
            // itself would throw.
            foreach (var entry in new List<KeyValuePair<Guid, float>>(lastAnnounced)) {
                if (now - entry.Value > SessionExpiry) {
                    lastAnnounced.Remove(entry.Key);
                    sessions.Remove(entry.Key);
                }
            }
            // The timeout counts from the Join call, not from the last Join packet sent.
            if (joining != null && now - joinStarted > JoinTimeout) {
                joining = null;
                Status = NetGameStatus.ConnectionFailed;
            }
            // For example, 0.5 s of silence gives UNSTABLE, 2 s gives BAD, and 6 s sets
            // DISCONNECTED_TIMEOUT, after which QoS is no longer updated.
            if (peer != null && !IsLost) {
                float silence = now - lastHeard;
                if (silence > TimeoutAfter) {
                    Status = NetGameStatus.DISCONNECTED_TIMEOUT;
                } else {
                    QoS = silence > BadAfter ? NetGameQoS.BAD
                        : silence > UnstableAfter || Ping > UnstablePingMs ? NetGameQoS.UNSTABLE : NetGameQoS.GOOD;
                }
            }
        }

        void Handle(byte[] data, IPEndPoint from, float now) {
            var r = new BinaryReader(new MemoryStream(data));
            if (r.ReadByte() != Magic) {
                return;
            }
            var type = (Packet)r.ReadByte();
            var sender = new Guid(r.ReadBytes(16));
            // Drops packets that carry this game's own id.
            if (sender == id) {
                return;
            }
            // Any packet from the peer counts as a sign of life, whatever its type.
            if (peer != null && sender == peerId) {
                lastHeard = now;
            }

            switch (type) {
                case Packet.Announce:
                    // The name, user data and endpoint from the first announcement are kept; later
                    // announcements only refresh the time.
                    if (!sessions.ContainsKey(sender)) {
                        sessions[sender] = new UdpSession(sender, r.ReadString(), r.ReadString(), from);
                    }
                    lastAnnounced[sender] = now;
                    break;

                case Packet.Join:
                    OnJoin(new UdpSession(sender, r.ReadString(), r.ReadString(), from), now);
                    break;

                case Packet.Accept:
                    // Accepts from a game other than the join target are ignored, and so is a
                    // repeated Accept after connecting, because joining is null by then.
                    if (joining != null && joining.ServerId == sender) {
                        Connect(from, sender, false, now);
                    }
                    break;

                case Packet.Refuse:
                    if (joining != null && joining.ServerId == sender) {
                        joining = null;
                        // The Refuse body is a status byte, such as FAILED_VERSION_MISSMATCH,
                        // which becomes this game's status.
                        Status = (NetGameStatus)r.ReadByte();
                    }
                    break;

                case Packet.Inputs:
                    if (sender == peerId) {
                        OnInputs(r, now);
                    }
                    break;

                case Packet.Bye:
                    // A Bye from the peer sets DISCONNECTED unless the link was already lost.
                    if (sender == peerId && !IsLost) {
                        Status = NetGameStatus.DISCONNECTED;
                    }
                    break;
            }
        }

        /// <summary>
        /// A game joins this one: it hosts, unless it is taken, is joining another itself, or the
        /// versions differ. Two games joining each other at once: the lower id hosts.
        /// </summary>
        void OnJoin(UdpSession guest, float now) {
            // Once linked, this game ignores joins from everyone but its guest. The guest keeps
            // sending Join until it is accepted, so each repeat gets another Accept in case the
            // earlier one was lost.
            if (peer != null) {
                if (IsHost && guest.ServerId == peerId) {
                    SendTo(Header(Packet.Accept), peer);
                }
                return;
            }
            // While joining another game, this game ignores other joins. The one exception is a
            // Join from the game it is joining, and only when its own id sorts lower. For example,
            // if A and B join each other and A's id is lower, A accepts B and hosts, and B, still
            // joining A, then takes A's Accept.
            if (joining != null && !(joining.ServerId == guest.ServerId && id.CompareTo(guest.ServerId) < 0)) {
                return;
            }
            var own = new UdpSession(id, name, userData, null);
            // When the two sessions' bundle versions differ, the guest gets a Refuse with
            // FAILED_VERSION_MISSMATCH and this game stays unlinked.
            if (!own.GetBundleVersion().Equals(guest.GetBundleVersion())) {
                var refuse = Header(Packet.Refuse);
                refuse.Write((byte)NetGameStatus.FAILED_VERSION_MISSMATCH);
                SendTo(refuse, guest.EndPoint);
                return;
            }
            Connect(guest.EndPoint, guest.ServerId, true, now);
            SendTo(Header(Packet.Accept), peer);
        }

        /// <summary>
        /// Sets lastHeard, so the silence timeout counts from the moment of linking.
        /// </summary>
        void Connect(IPEndPoint to, Guid with, bool host, float now) {
            peer = to;
            peerId = with;
            IsHost = host;
            joining = null;
            lastHeard = now;
            Status = NetGameStatus.CONNECTED;
        }

        /// <summary>
        /// Reads the Inputs body in the order Send writes it: sender time, echoed time,
        /// acknowledged count, first frame, count, then the inputs.
        /// </summary>
        void OnInputs(BinaryReader r, float now) {
            float sent = r.ReadSingle();
            float echo = r.ReadSingle();
            // Math.Max keeps a late, reordered packet from lowering the acknowledgment.
            peerAck = Math.Max(peerAck, r.ReadInt32());
            int first = r.ReadInt32();
            int count = r.ReadByte();
            // An echo of 0 means the peer has not yet heard from this game; the ping is smoothed
            // by 10%, so 100 ms followed by a sample of 200 ms gives 110 ms.
            if (echo > 0) {
                float ms = (now - echo) * 1000f;
                Ping = Ping == 0 ? ms : Ping * 0.9f + ms * 0.1f;
            }
            peerTime = sent;
            for (int f = first; f < first + count; f++) {
                var input = ReadInput(r);
                // Every input is read so the reader stays aligned, but only the next missing frame
                // is kept. For example, with Remote.Count at 10, a packet holding frames 8 to 12
                // adds frames 10 to 12.
                if (f == Remote.Count) {
                    Remote.Add(input);
                }
            }
        }

        /// <summary>
        /// Announces, retries a join, or sends the peer the inputs it lacks (every call: it is also
        /// the heartbeat).
        /// </summary>
        public void Send() {
            if (socket == null) {
                return;
            }
            float now = Now;
            // Announces only while idle, neither linked nor joining.
            if (peer == null && joining == null && now - lastAnnounce >= AnnounceInterval) {
                lastAnnounce = now;
                var announce = Header(Packet.Announce);
                announce.Write(name);
                announce.Write(userData);
                // Sends to every discovery port of the address except this game's own port.
                for (int p = FirstPort; p < FirstPort + PortCount; p++) {
                    if (p != port) {
                        SendTo(announce, new IPEndPoint(address, p));
                    }
                }
            }
            if (joining != null && now - lastJoinSent >= JoinInterval) {
                lastJoinSent = now;
                var join = Header(Packet.Join);
                join.Write(name);
                join.Write(userData);
                SendTo(join, joining.EndPoint);
            }
            if (peer != null && !IsLost) {
                var w = Header(Packet.Inputs);
                // Math.Max keeps the time above 0, because the receiver treats 0 as no echo.
                w.Write(Math.Max(now, 1e-3f));
                w.Write(peerTime);
                // The peer reads this as its acknowledgment: how many of its inputs this game
                // holds.
                w.Write(Remote.Count);
                // Resends everything the peer has not acknowledged, up to 40 inputs. For example,
                // with 100 local inputs and peerAck at 50, frames 50 to 89 go out; Math.Min guards
                // against an ack larger than Local.
                int first = Math.Min(peerAck, Local.Count);
                int count = Math.Min(Local.Count - first, MaxInputsPerPacket);
                w.Write(first);
                w.Write((byte)count);
                for (int f = first; f < first + count; f++) {
                    WriteInput(w, Local[f]);
                }
                SendTo(w, peer);
            }
            for (int i = 0; i < delayed.Count; i++) {
                if (delayed[i].Key <= now) {
                    Transmit(delayed[i].Value.Key, delayed[i].Value.Value);
                    // Decrementing i after RemoveAt makes the next entry, which has shifted down,
                    // get checked.
                    delayed.RemoveAt(i--);
                }
            }
            // Publishes the bytes sent over each window of at least one second.
            if (now - secondStarted >= 1f) {
                BytesPerSecondSent = bytesThisSecond;
                bytesThisSecond = 0;
                secondStarted = now;
            }
        }

        /// <summary>Tells the peer this game is gone and closes the socket.</summary>
        public void Dispose() {
            if (socket == null) {
                return;
            }
            if (peer != null && !IsLost) {
                // Bye goes out directly, skipping the simulated delay, because the socket is
                // closed right after.
                Transmit(((MemoryStream)Header(Packet.Bye).BaseStream).ToArray(), peer);
            }
            socket.Close();
        }

        /// <summary>
        /// Writes the 18-byte header: magic byte, type byte and the 16 bytes of the id.
        /// </summary>
        BinaryWriter Header(Packet type) {
            var w = new BinaryWriter(new MemoryStream());
            w.Write(Magic);
            w.Write((byte)type);
            w.Write(id.ToByteArray());
            return w;
        }

        /// <summary>
        /// Sends at once, or as the debug build's simulated network would: some packets lost, the
        /// rest after half a noisy ping.
        /// </summary>
        void SendTo(BinaryWriter packet, IPEndPoint to) {
            var bytes = ((MemoryStream)packet.BaseStream).ToArray();
            if (netCfg == null) {
                Transmit(bytes, to);
            } else if (random.NextDouble() >= netCfg.packetLoss) {
                float noise = netCfg.noise != null ? netCfg.noise() * 2f - 1f : 0f;
                // Maps noise to the range -1 to 1 and halves the ping, treating the ping values as
                // milliseconds. For example, pingMean 100, pingJitter 20 and noise 0.75 give a 110
                // ms ping and a delay of 0.055 s.
                float delay = Math.Max(0f, netCfg.pingMean + netCfg.pingJitter * noise) / 2000f;
                delayed.Add(new KeyValuePair<float, KeyValuePair<byte[], IPEndPoint>>(Now + delay, new KeyValuePair<byte[], IPEndPoint>(bytes, to)));
            }
        }

        void Transmit(byte[] bytes, IPEndPoint to) {
            try {
                socket.Send(bytes, bytes.Length, to);
                // Counts only bytes actually handed to the socket, so dropped or still-delayed
                // packets are not counted.
                bytesThisSecond += bytes.Length;
            } catch (SocketException) {
                // Nobody at that port: the next announcement or heartbeat goes out anyway.
            }
        }

        /// <summary>
        /// Buttons are packed into one flag byte, with bit 64 marking that a name follows; for
        /// example, forward and block give 1 | 4 = 5.
        /// </summary>
        static void WriteInput(BinaryWriter w, Input2 i) {
            w.Write(i.Action);
            w.Write((byte)((i.ButtonForward ? 1 : 0) | (i.ButtonBackward ? 2 : 0) | (i.ButtonBlock ? 4 : 0)
                | (i.ButtonLow ? 8 : 0) | (i.ButtonHigh ? 16 : 0) | (i.ButtonPower ? 32 : 0) | (i.Name != null ? 64 : 0)));
            w.Write(i.Avatar);
            w.Write(i.Power0);
            w.Write(i.Power1);
            w.Write(i.Power2);
            w.Write(i.Arena);
            if (i.Name != null) {
                w.Write(i.Name);
            }
        }

        /// <summary>
        /// Must read the fields in exactly the order WriteInput writes them.
        /// </summary>
        static Input2 ReadInput(BinaryReader r) {
            var i = new Input2 { Action = r.ReadByte() };
            int buttons = r.ReadByte();
            i.ButtonForward = (buttons & 1) != 0;
            i.ButtonBackward = (buttons & 2) != 0;
            i.ButtonBlock = (buttons & 4) != 0;
            i.ButtonLow = (buttons & 8) != 0;
            i.ButtonHigh = (buttons & 16) != 0;
            i.ButtonPower = (buttons & 32) != 0;
            i.Avatar = r.ReadByte();
            i.Power0 = r.ReadByte();
            i.Power1 = r.ReadByte();
            i.Power2 = r.ReadByte();
            i.Arena = r.ReadByte();
            if ((buttons & 64) != 0) {
                i.Name = r.ReadString();
            }
            return i;
        }
    }
}
