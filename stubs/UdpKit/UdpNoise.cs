// Stand-in for the UdpKit networking library: the noise source of its simulated network conditions.
namespace UdpKit {
    public delegate float UdpNoise();
}
