using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelloEveryplay {
    public static HelloEveryplay Instance { get; }
    public bool isRecordingSupported { get; }
    public void StartRecording() { }
    public void StopRecording() { }
}
