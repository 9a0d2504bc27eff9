// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using UnityEngine;

/// <summary>
/// Plays its default clip in a loop from the start when playAutomatically is set, until Stop;
/// SetFrame moves to a frame of the clip.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    [SerializeField]
    tk2dSpriteAnimationClip defaultClip;
    public bool playAutomatically;

    float clipTime;
    bool playing;

    public tk2dSpriteAnimationClip DefaultClip { get { return defaultClip; } }

    public float ClipTimeSeconds
    {
        get { return defaultClip != null && defaultClip.fps > 0 ? clipTime / defaultClip.fps : 0f; }
    }

    void Start()
    {
        playing = playAutomatically;
    }

    void Update()
    {
        if (!playing || defaultClip == null || defaultClip.frames.Length == 0) return;
        clipTime = Mathf.Repeat(clipTime + Time.deltaTime * defaultClip.fps, defaultClip.frames.Length);
    }

    public void SetFrame(int currFrame)
    {
        clipTime = currFrame;
    }

    public void Stop()
    {
        playing = false;
    }
}
