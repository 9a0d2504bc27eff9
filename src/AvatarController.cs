/*
 * Plays named animations frame by frame on the TkdAvatarNew attached to the same object. It can
 * either loop one clip or step once through a list of clips. Play and PlaySequenceOnce set up the
 * clip state and enable the component. Update then advances a fractional frame counter by
 * FramesPerSecond each tick and applies the truncated frame to the avatar.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AvatarController : MonoBehaviour
{
    public float FramesPerSecond;
    /// <summary>
    /// Called when a sequence runs past its last clip, then cleared, so each sequence needs its
    /// handler assigned again.
    /// </summary>
    public Action SequenceCompleted;

    TkdAvatarNew avatar;
    TkdUnityRepository repo;
    tkd.Anim anim;
    List<string> sequence;
    /// <summary>
    /// Fractional frame position; Update truncates it, so at 30 FramesPerSecond and 60 ticks a
    /// second each pose is applied for two ticks.
    /// </summary>
    float frame;
    int animationIndex;

    public string AnimationName { get { return anim != null ? anim.name : string.Empty; } }

    void Awake()
    {
        avatar = GetComponent<TkdAvatarNew>();
        repo = new TkdUnityRepository();
    }

    void OnDestroy()
    {
        // Destroying the avatar component runs its OnDestroy, which removes the effect objects it
        // spawned.
        Destroy(avatar);
    }

    public int AvatarId { get; private set; }

    public void Setup(int avatarId)
    {
        AvatarId = avatarId;

        if (avatar == null)
        {
            return;
        }

        avatar.LoadAvatar(AvatarId);
    }

    public AvatarController Play(string animationName, float startFrame = 0)
    {
        if (avatar == null)
        {
            return this;
        }

        enabled = true;

        anim = repo.LoadAnim(animationName);
        // Wraps the start into the clip: a start of 25 on a 20-frame clip begins at frame 5.
        startFrame %= anim.frames.Length;
        frame = startFrame;
        sequence = null;

        TkdAnimUtils.Apply(avatar, anim, (int)frame);

        return this;
    }
    public AvatarController PlaySequenceOnce(params string[] animationNames)
    {
        if (avatar == null)
        {
            return this;
        }

        enabled = true;

        sequence = new List<string>(animationNames);
        frame = 0;
        // Set to -1 because PlayNextInSequence increments before reading; an empty list fires
        // completion at once.
        animationIndex = -1;
        PlayNextInSequence();

        return this;
    }

    bool isPlayingSequence { get { return sequence != null; } }

    bool PlayNextInSequence()
    {
        animationIndex++;
        if (animationIndex > sequence.Count - 1)
        {
            if (SequenceCompleted != null)
            {
                SequenceCompleted();
                SequenceCompleted = null;
            }
            return false;
        }
        var animationName = sequence[animationIndex];
        anim = repo.LoadAnim(animationName);
        return true;
    }

    void Update()
    {
        frame += Time.deltaTime * FramesPerSecond;

        if (avatar != null && anim != null)
        {
            if (frame >= anim.frames.Length)
            {
                if (isPlayingSequence)
                {
                    // Captured before PlayNextInSequence replaces anim with the next clip.
                    var animationLength = anim.frames.Length;
                    if (PlayNextInSequence())
                    {
                        // Carries the overshoot into the next clip using the length of the clip
                        // that just ended: reaching 22.4 on a 20-frame clip starts the next clip
                        // at 2.4.
                        frame = Mathf.Repeat(frame, animationLength);
                    }
                    else
                    {
                        // Holds the final pose; each later overshoot lands here again without
                        // firing the already cleared callback.
                        frame = anim.frames.Length - 1;
                    }
                }
                else
                {
                    frame = Mathf.Repeat(frame, anim.frames.Length);
                }
            }        

            TkdAnimUtils.Apply(avatar, anim, (int)frame);
        }
    }

    public void Disable()
    {
        avatar.UnloadAvatar(AvatarId);
    }
}
