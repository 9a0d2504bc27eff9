/*
 * Subscribes to the frame-time averager's FPS event in Awake and unsubscribes in OnDestroy. When
 * the reported state falls below the configured minimum, it destroys the target component, or this
 * whole object if no target is set. The averager resets the shared ChangedEffects counter before
 * each broadcast, so at most one disabler acts per broadcast.
 */
using UnityEngine;

public class TkdDeviceCapsDisabler : MonoBehaviour
{
    /// <summary>
    /// Stays set after acting, so later broadcasts are ignored while this component is still
    /// subscribed after destroying only its target.
    /// </summary>
    bool destroyed = false;

    [SerializeField]
    TkdFpsState minFpsState;

    [SerializeField]
    Component target;

    void Awake()
    {
        TkdFrameTimeAvg.FpsUpdate += FpsNotification;
    }

    void OnDestroy()
    {
        TkdFrameTimeAvg.FpsUpdate -= FpsNotification;
    }

    void Destroy()
    {
        destroyed = true;

        if (target)
        {
            Debug.Log(string.Format("Destroying {0}", target.name));
            Destroy(target);
        }
        else
        {
            Debug.Log(string.Format("Destroying {0}", gameObject.name));
            Destroy(gameObject);
        }
    }

    void FpsNotification(TkdFpsState currentState)
    {
        if (TkdFrameTimeAvg.ChangedEffects != 0 || destroyed)
            return;

        // The enum order Low < Medium < High < Max makes the integer comparison mean worse than
        // the minimum. For example, a minimum of High (2) and a current state of Medium (1)
        // triggers.
        var min = (int)minFpsState;
        var cur = (int)currentState;

        if (cur < min)
        {
            Destroy();
            TkdFrameTimeAvg.ChangedEffects++;
        }
    }
}
