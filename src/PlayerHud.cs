/*
 * Drives one player's HUD panel. Validation looks up its texts, stamina bars and animation players
 * by path. SetScore updates the score text and plays effects sized by how much the score rose
 * since the previous call. StartNewGame resets the stored score and the animations. On low-end
 * devices the flag animation is stopped and the per-point effects are skipped.
 */
using System;
using UnityEngine;
using Object = System.Object;
using SelleNo;

public class PlayerHud : ValidatableGUIElement
{
    public tk2dTextMesh textName { get; private set; }
    public tk2dTextMesh textScore { get; private set; }
    public TiledProgressBar spriteStaminaBarCurrentAmount { get; private set; }
    public TiledProgressBar spriteStaminaCurrentMaxBar { get; private set; }
    private CalmefenSequencePlayer scoreEffectAnimation;
    /// <summary>
    /// Holds four effects, indexed by points gained minus one, and is filled during validation.
    /// </summary>
    private CalmefenSequencePlayer[] scorePoints;
    public CalmefenSequencePlayer hitAnimation { get; private set; }
    public CalmefenSequencePlayer staminaLowAnimation { get; private set; }
    tk2dSpriteAnimator flag;

    public void StartNewGame()
    {
        lastScore = 0;
        SetScore(0);
        ResetAnimations();
    }

    void Start()
    {
        if (TkdPerformanceSettings.GetIsLowEndDevice())
        {
            flag.Stop();
        }
    }

    public void ResetAnimations()
    {
        Debug.Log("ResetAnimations");
        scoreEffectAnimation.Stop();
        scoreEffectAnimation.SampleStart();

        // Each point effect is sampled at its start and then played and stopped at once.
        for (int i = 0; i < scorePoints.Length; i++)
        {
            
            scorePoints[i].Stop();
            scorePoints[i].SampleStart();

            scorePoints[i].Play();
            scorePoints[i].Stop();
        }
    }

    /// <summary>
    /// Holds the score from the previous SetScore call and is used to compute the gain.
    /// </summary>
    int lastScore;
    public int SetScore(int score)
    {

         // D2 pads to two digits, so 7 becomes "07". Because strings are compared, an unchanged
         // score plays no effect and returns 0.
         string scoreString = score.ToString("D2");
        int addedScore=0;
        if (scoreString != textScore.text)
        {
            textScore.text = scoreString;
            // A score of 0, as set by StartNewGame, updates the text without the flash effect.
            if (score != 0)
            {
                scoreEffectAnimation.PlayFromStart();
                
            }
            
            // For example, lastScore 3 and score 5 give 2, which plays scorePoints[1]. A drop
            // gives a negative value that plays nothing but is still returned.
            addedScore = score - lastScore;
            if (!TkdPerformanceSettings.GetIsLowEndDevice())
            {

                if (addedScore >= 1 && addedScore <= 4)
                    scorePoints[addedScore - 1].PlayFromStart();
                else if (addedScore > 4)
                {
                    Debug.LogWarning("Got more than 4 points. got " + addedScore);

                    // Gains of 5 to 7 are shown as two effects, the four-point effect plus one for
                    // the remainder. A gain of 8 or more only logs the warning.
                    if (addedScore == 5)
                    {
                        scorePoints[0].PlayFromStart();
                        scorePoints[3].PlayFromStart();
                    }
                    if (addedScore == 6)
                    {
                        scorePoints[1].PlayFromStart();
                        scorePoints[3].PlayFromStart();
                    }
                    if (addedScore == 7)
                    {
                        scorePoints[2].PlayFromStart();
                        scorePoints[3].PlayFromStart();
                    }
                }
            }
        }
        // Updated even when the text matched, so the next gain is measured from this score.
        lastScore = score;
        return addedScore;
    }

    protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        textName = this.GetElement<tk2dTextMesh>("*/Name");
        textScore = this.GetElement<tk2dTextMesh>("*/Score");
        spriteStaminaCurrentMaxBar = this.GetElement<TiledProgressBar>("*/StaminaBarCurrentMax");
        spriteStaminaBarCurrentAmount = this.GetElement<TiledProgressBar>("*/StaminaBarCurrentAmount");
        flag = GetElement<tk2dSpriteAnimator>("*/ScoreFlag");

        staminaLowAnimation = ValidateCalmefenSequencePlayer("StaminaLow", false);
        hitAnimation = ValidateCalmefenSequencePlayer("HitAnimation", false);
        scoreEffectAnimation = ValidateCalmefenSequencePlayer("ScoreEffect", false);
        scorePoints= new SelleNo.CalmefenSequencePlayer[4];
        scorePoints[0] = ValidateCalmefenSequencePlayer("Score1Points", false);
        scorePoints[1] = ValidateCalmefenSequencePlayer("Score2Points", false);
        scorePoints[2] = ValidateCalmefenSequencePlayer("Score3Points", false);
        scorePoints[3] = ValidateCalmefenSequencePlayer("Score4Points", false);

    }
}
