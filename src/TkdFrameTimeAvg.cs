/*
 * Averages frame time over a rolling window and broadcasts a coarse performance state through a
 * static event. After the start delay, each Update writes Time.deltaTime into a 180-slot ring
 * buffer. Every 60th slot, the buffer is averaged and checked against thresholds from fastest to
 * slowest. Each broadcast first zeroes ChangedEffects, which listeners use to limit how many of
 * them react.
 */
using UnityEngine;
using System;

public enum TkdFpsState
{
    Low,
    Medium,
    High,
    Max,
}

public class TkdFrameTimeAvg : MonoBehaviour
{
    int frame;
    float startTime;
    float[] dts = new float[180];

    public static int ChangedEffects = 0;

    TkdFpsState state = TkdFpsState.High;

#region Inspector

    [SerializeField]
    float medium = 0.045f;

    [SerializeField]
    float high = 0.035f;

    [SerializeField]
    float max = 0.017f;

    [SerializeField]
    float startDelay = 10f;

#endregion

    void Start()
    {
        startTime = Time.time;
    }

    void Update()
    {
        if (startTime + startDelay > Time.time)
            return;

        frame = (frame + 1) % dts.Length;
        dts[frame] = Time.deltaTime;

        if ((frame % 60) != 0)
            return;

        float sum = 0;

        for (var i = 0; i < dts.Length; i++)
            sum += dts[i];

        // The divisor is always 180, so slots not yet written count as zero. At the first check,
        // 60 frames of 0.03 give 1.8 / 180 = 0.01, which reads as Max.
        var dt = sum / dts.Length;

        if (dt <= max)
            NotifyFpsState(TkdFpsState.Max);
        else if (dt <= high)
            NotifyFpsState(TkdFpsState.High);
        else if (dt <= medium)
            NotifyFpsState(TkdFpsState.Medium);
        else
            NotifyFpsState(TkdFpsState.Low);

        return;
    }

    public static event Action<TkdFpsState> FpsUpdate;

    void NotifyFpsState(TkdFpsState s)
    {
        state = s;
        ChangedEffects = 0;

        Debug.Log("FPS State: " + s);
        if (FpsUpdate != null)
            FpsUpdate(s);
    }

    void OnGUI()
    {
        GUILayout.Label("FPS State: " + state);
    }
}
