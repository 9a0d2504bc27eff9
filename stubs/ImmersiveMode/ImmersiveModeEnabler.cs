// Stand-in for the Android immersive-mode plug-in.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ImmersiveModeEnabler {
    public static void HideNavigationBar() { }
}
