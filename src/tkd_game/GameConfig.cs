using System.Net;
using tkd;
using tkd.net2;

namespace tkd_game {
    public class GameConfig {
        public Mode mode;
        public Repository repository;
        /// <summary>The computer opponent's behaviour (Resources AI/NAME); it plays player 1.</summary>
        public string aiConfigFile;
        public string deviceName;
        public bool hasPremium;
        public IPAddress broadcastAddress;
        public NetConfig netCfg;

        /// <summary>
        /// Local: both players on this device (against the computer or two local players); the
        /// LAN game is LocalNetwork, which StateLobby calls Lan; Test is the local test scene.
        /// </summary>
        public enum Mode {
            Local,
            LocalNetwork,
            Test,
            Lan = LocalNetwork
        }
    }
}
