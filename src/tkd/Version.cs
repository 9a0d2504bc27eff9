using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public static class Version {
        public static System.Version AssemblyVersion { get { return typeof(Version).Assembly.GetName().Version; } }
        public static System.Version BundleVersion { get; set; }
    }
}
