/*
 * Shows one bracket match: the names of both entrants, a lose animation on the side that lost, and
 * active and advance animations when the match involves the user. SetMatchAndAnimate first resets
 * both lose animations and then fills in the texts. When advance is set, a lose animation plays
 * after a delay that depends on the match index; otherwise it jumps straight to its end. Each
 * delayed animation is scheduled through its own ChainReactionRunner added to this object.
 */
using System;
using UnityEngine;
using tk2dDynamicFonts;
using SelleNo;

public class TournamentMatchComponent : ValidatableGUIElement {

    tk2dTextMesh textOpponentA;
    tk2dTextMesh textOpponentB;

    CalmefenSequencePlayer animOpponentALose;
    CalmefenSequencePlayer animOpponentBLose;

    CalmefenSequencePlayer animActive;
    CalmefenSequencePlayer animAdvance;


    protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        textOpponentA = GetElement<tk2dTextMesh>("*/OpponentA");
        textOpponentB = GetElement<tk2dTextMesh>("*/OpponentB");

        animOpponentALose = ValidateCalmefenSequencePlayer("OpponentALose", false);
        animOpponentBLose = ValidateCalmefenSequencePlayer("OpponentBLose", false);

        animActive = ValidateCalmefenSequencePlayer("Active", true);
        animAdvance = ValidateCalmefenSequencePlayer("Advance", true);
    }

    public void SetMatchAndAnimate(TournamentMatch match, int index, float interval, bool advance)
    {
        // The lose animations are reset before the early return, so a match without both
        // sub-matches shows neither side as lost.
        DisableLoseAnimations();

        if (match.PreMatchA == null || match.PreMatchB == null)
        {
            return;
        }

        if (match.PreMatchA.Winner == null)
        {
            // An entrant that is not yet known shows the localised "tournament.unknown.player"
            // phrase.
            textOpponentA.text = Globalizer.GetLocalizedPhrase("tournament.unknown.player");   
        }
        else
        {
            textOpponentA.text = match.PreMatchA.Winner.firstName;
        }

        if (match.PreMatchB.Winner == null)
        {
            textOpponentB.text = Globalizer.GetLocalizedPhrase("tournament.unknown.player");
        }
        else
        {
            textOpponentB.text = match.PreMatchB.Winner.firstName;
        }

        if (match.Winner != null)
        {
            // If A did not win, the lose animation shown is always A's, so B is treated as the
            // winner.
            if (match.isWinnerA)
            {
                PlayLose(animOpponentBLose, index, interval, advance);
            }
            else
            {
                PlayLose(animOpponentALose, index, interval, advance);
            }
        }

        if (animActive != null)
        {
            // Only the user's current match gets the active animation. When advance is set, the
            // advance animation plays first and active starts from its completion callback.
            if (match.isCurrentUserMatch)
            {
                animActive.SampleStart();
                if (advance)
                {
                    animAdvance.SampleStart();
                    animAdvance.Play(() => {
                        animActive.Play();
                    });   
                }
                else
                {
                    animActive.Play();
                }
                
            }
            else
            {
                // In every other match, the advance animation is posed at its start.
                animAdvance.SampleStart();
            }
        }
    }

    public void SetAlphaOnOpponentTexts(float alpha)
    {
        textOpponentA.SetAlpha(alpha);
        textOpponentB.SetAlpha(alpha);
    }

    void DisableLoseAnimations()
    {
        animOpponentALose.SampleStart();
        animOpponentBLose.SampleStart();        

        animOpponentALose.gameObject.SetActive(false);
        animOpponentBLose.gameObject.SetActive(false);
    }

    /// <summary>
    /// Without play, the lose state is shown at its end instead of animated.
    /// </summary>
    void PlayLose(CalmefenSequencePlayer anim, int index, float interval, bool play)
    {        
        if (!play)
        {
            anim.SampleEnd();
            anim.gameObject.SetActive(true);
            return;
        }

        float wait = 0f;

        // The wait depends only on index: with interval 1, indexes 3 to 6 wait 0 to 3, indexes 1
        // and 2 wait 4 and 5, and index 0 waits 7.
        if (index >= 3)
        {
            // The waits put matches 3 to 6 first, then 1 and 2, and match 0 last, each one
            // interval apart.
            wait = (index - 3) * interval;
        }
        else if (index > 0)
        {
            wait = 4 * interval + ((index - 1) * interval);
        }
        else
        {
            wait = 7 * interval;
        }

        if (anim == null)
        {
            return;
        }

        DelayedCall(wait,()=>
        {
            anim.gameObject.SetActive(true);
            anim.SampleStart();
            anim.Play();
        });
    }

    void DelayedCall(float delay, Action callback)
    {
        // Each call adds a separate runner, so several lose animations can be scheduled at once
        // without replacing one another.
        var chainReaction = gameObject.AddComponent<ChainReactionRunner>();
        chainReaction.chain.AddDelay(delay);
        chainReaction.chain.AddAction(callback);
        chainReaction.RemoveWhenEmpty = true;
    }
}
