// Stands in for the lower-case namespace of the UdpKit library, which the game imports and uses nothing from.
namespace udpkit {
    internal static class Marker { }
}
