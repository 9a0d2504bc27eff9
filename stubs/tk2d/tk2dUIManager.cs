// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIManager : UnityEngine.MonoBehaviour {
    public static tk2dUIManager Instance__NoCreate { get; }
    public bool UseMultiTouch { get; set; }
}
