// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIItem : UnityEngine.MonoBehaviour {
    public event Action OnClick;
    public event Action OnDown;
    public event Action OnUp;
    public void SimulateClick() { }
}
