// Stand-in for the Android immersive-mode plug-in: there is no navigation bar here, so hiding it
// does nothing.
public static class ImmersiveModeEnabler {
    public static void HideNavigationBar() { }
}
