// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using System;
using UnityEngine;

/// <summary>
/// A touchable item. tk2d's UI manager raises the events from touches seen through an enabled
/// tk2dUICamera; here the host's taps come through SimulateDown, SimulateUp and SimulateClick,
/// which raise them only while the item is active and the tk2dUICamera above it (the view's) is
/// enabled.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;
    public event Action OnDown;
    public event Action OnUp;

    /// <summary>True from a taken down until the next up.</summary>
    public bool isPressed { get; private set; }

    public void SimulateDown()
    {
        if (!TakesInput()) return;
        isPressed = true;
        if (OnDown != null) OnDown();
    }

    public void SimulateUp()
    {
        bool wasPressed = isPressed;
        isPressed = false;
        if (wasPressed && TakesInput() && OnUp != null) OnUp();
    }

    public void SimulateClick()
    {
        if (TakesInput() && OnClick != null) OnClick();
    }

    bool TakesInput()
    {
        if (!enabled) return false;
        tk2dUICamera uiCamera = null;
        for (Transform t = transform; t != null; t = t.parent)
        {
            if (!t.gameObject.activeSelf) return false;
            if (uiCamera == null) uiCamera = t.GetComponent<tk2dUICamera>();
        }
        return uiCamera != null && uiCamera.enabled;
    }
}
