/*
 * Completes two seconds after a chosen player scores an accepted amount. Activate subscribes
 * OnScore to the game's score callback and Deactivate unsubscribes it, so each Activate needs a
 * matching Deactivate. OnScore latches the first matching score, and GetIsComplete waits out the
 * delay.
 */
using UnityEngine;

public class WaitForScoreAction : TutorialAction
{
    public int ScoreNeeded;
    public int MaxScoreNeeded;
    public int playerId;

    bool isDone;
    float doneTime;
    const float doneDelay = 2f;

    public override void Activate(ViewManager vm)
    {
        // Reset on each activation so a score from an earlier activation doesn't count.
        isDone = false;
        session.stateGame.ScoreCallback += OnScore;
    }

    public override bool MustCompleteToBeDone
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Exact match on ScoreNeeded; when MaxScoreNeeded is larger, any score from ScoreNeeded up to
    /// it is also accepted. With 3 and 5, scores of 3 through 5 pass.
    /// </summary>
    bool GetIsScoreWithinRange(int scoreAmount)
    {
        if( scoreAmount == ScoreNeeded)
        {
            return true;
        }

        if(MaxScoreNeeded > ScoreNeeded)
        {
            if(scoreAmount >= ScoreNeeded && scoreAmount <= MaxScoreNeeded)
            {
                return true;
            }
        }

        return false;
    }

    void OnScore(int playerId, int scoreAmount)
    {
        // Scores by the other player are ignored, and only the first accepted score sets doneTime.
        if (this.playerId == playerId)
        {
            if (GetIsScoreWithinRange(scoreAmount) == true && isDone == false)
            {
                isDone = true;
                doneTime = Time.time;
            }
        }
    }

    public override void Deactivate(ViewManager vm)
    {
        session.stateGame.ScoreCallback -= OnScore;
    }

    public override bool GetIsComplete()
    {
        // If the score was accepted at t=8, this becomes true after t=10.
        return (isDone && doneTime + doneDelay < Time.time);
    }
}
