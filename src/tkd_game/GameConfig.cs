using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tkd;
using tkd.net2;
using UdpKit;
using System.Net;

namespace tkd_game {
    public class GameConfig {
        public string aiConfigFile;
        public IPAddress broadcastAddress;
        public string deviceName;
        public bool hasPremium;
        public GameConfig.Mode mode;
        public NetConfig netCfg;
        public Repository repository;
        public enum Mode {
            Lan, LocalNetwork, Test
        }
    }
}
