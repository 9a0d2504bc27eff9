using System.Net;

/// <summary>
/// Where LAN discovery sends. On a device that is the Wi-Fi network's broadcast address; here it
/// is the address the host sets (examples/Play's --lan ADDRESS), and this machine's loopback
/// unless one is set, so no run sends beyond this machine.
/// </summary>
public static class NetUtils {
    public static IPAddress broadcastAddress = IPAddress.Loopback;

    /// <summary>
    /// Android drops broadcast packets unless the app holds Wi-Fi's multicast lock; a desktop
    /// socket receives them as it is, so there is nothing to acquire.
    /// </summary>
    public static void AcquireMulticastLock() { }

    public static IPAddress FindBroadcastAddress() {
        return broadcastAddress;
    }
}
