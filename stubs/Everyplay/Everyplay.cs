// Stand-in for the Everyplay recording SDK.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay {
    public static void PauseRecording() { }
    public static void ResumeRecording() { }
}
