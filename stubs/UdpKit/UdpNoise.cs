// Stand-in for the UdpKit networking library.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UdpKit {
    public delegate float UdpNoise();
}
