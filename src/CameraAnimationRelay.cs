/*
 * Forwards a CameraReady call to the assigned callback, if there is one.
 */
using System;
using UnityEngine;

public class CameraAnimationRelay : MonoBehaviour
{
    public Action CameraReadyCallback;

    public void CameraReady()
    {
        if (CameraReadyCallback != null)
        {
            CameraReadyCallback();            
        }
    }
}
