using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UdpKit;

namespace tkd.net2 {
    public class NetConfig {
        public UdpNoise noise;
        public float packetLoss;
        public int pingJitter;
        public int pingMean;
    }
}
