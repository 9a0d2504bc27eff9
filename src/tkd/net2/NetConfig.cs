using UdpKit;

namespace tkd.net2 {
    /// <summary>
    /// Simulated network conditions (debug builds): the share of packets lost, and the ping in
    /// milliseconds, its jitter scaled by the noise (0..1).
    /// </summary>
    public class NetConfig {
        public UdpNoise noise;
        public float packetLoss;
        public int pingJitter;
        public int pingMean;
    }
}
