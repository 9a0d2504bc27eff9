// Stand-in for the Everyplay recording SDK (gameplay video recording): this machine has no
// recorder, so recording is never supported and the calls record nothing.
public static class Everyplay {
    public static bool IsRecordingSupported() { return false; }
    public static void StartRecording() { }
    public static void StopRecording() { }
    public static void PauseRecording() { }
    public static void ResumeRecording() { }
}
