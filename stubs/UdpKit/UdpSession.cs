// Stand-in for the UdpKit networking library.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UdpKit {
    public class UdpSession {
        public Guid ServerId { get; }
        public string ServerName { get; }
        public string UserData { get; }
    }
}
