using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net;

public static class NetUtils {
    public static void AcquireMulticastLock() { }
    public static IPAddress FindBroadcastAddress() { throw new System.NotImplementedException(); }
}
