using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public struct Input2 {
        public byte Action;
        public byte Arena;
        public byte Avatar;
        public bool ButtonBackward;
        public bool ButtonBlock;
        public bool ButtonForward;
        public bool ButtonHigh;
        public bool ButtonLow;
        public bool ButtonPower;
        public string Name;
        public byte Power0;
        public byte Power1;
        public byte Power2;
    }
}
