using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd.net2 {
    public enum NetGameStatus {
        CONNECTED, CONNECTING, ConnectionFailed, DISCONNECTED, DISCONNECTED_TIMEOUT, FAILED, FAILED_VERSION_MISSMATCH, HandshakeFailedSeeOtherIP, Running, STARTING, StartFailed
    }
}
