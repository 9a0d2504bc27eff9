using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildData : UnityEngine.ScriptableObject {
    public string bundleVersion;
    public static BuildData Instance { get; }
}
