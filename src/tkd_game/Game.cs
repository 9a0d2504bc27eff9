using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tkd;
using tkd.net2;
using UdpKit;

namespace tkd_game {
    public class Game {
        public Game(GameConfig cfg) { }
        public float AliasedPing { get; }
        public int BytesPerSecondSent { get; }
        public World ConfirmedState { get; }
        public void Dispose() { }
        public void ForgetSessions() { }
        public UdpSession[] FoundSessions { get; }
        public tkd.GameConfig GameConfig { get; }
        public bool IsHost { get; }
        public bool IsNetworkedGame { get; }
        public void JoinSession(UdpSession session) { }
        public int LocalPlayerIndex { get; }
        public int LocalPredictedFrames { get; }
        public tkd_game.GameConfig.Mode mode { get; }
        public NetGameQoS NetworkQoS { get; }
        public NetGameStatus NetworkStatus { get; }
        public float Ping { get; }
        public World PredictedState { get; }
        public int RemotePredictedFrames { get; }
        public Action<World> StateConfirmedCallback;
        public void Update(float dt, Input2 localInput) { }
        public void Update(float dt, Input2 p0, Input2 p1) { }
    }
}
