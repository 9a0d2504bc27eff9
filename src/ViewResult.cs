/*
 * Result screen view that looks up its buttons, win and lose groups, sequence players and
 * per-player score texts by scene path. On enable, it fills the win, lose and scoreboard headings
 * with localized text.
 */
using UnityEngine;
using SelleNo;
using Hello.Animations.Sequences;

public class ViewResult : View
{
    public Button buttonOK;
    public Button buttonOKDojang;
    public Button buttonReplay;
    public Button buttonHome;
    public Button buttonShareRecording;
    public tk2dTextMesh[] gameScore;
    public tk2dTextMesh[] matchHistory;
    public Button[] danceButtons;
    public Transform groupYouWin;
    public Transform groupYouLose;
    public CalmefenSequencePlayer resultLose;
    public CalmefenSequencePlayer resultWin;

    public tk2dTextMesh TextWin { get; private set; }
    public tk2dTextMesh TextLose { get; private set; }

    public tk2dTextMesh TextGameScore { get; private set; }
    public tk2dTextMesh TextMatchHistory { get; private set; }

    protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        buttonOK = GetElement<Button>("*/ButtonOK");
        buttonOKDojang = GetElement<Button>("*/ButtonOKDojang");

        buttonReplay = GetElement<Button>("*/ButtonReplay");
        buttonHome = GetElement<Button>("*/ButtonHome");
        buttonShareRecording = GetElement<Button>("*/ButtonEverPlay");

        groupYouWin = GetElement<Transform>("*/YouWin");
        groupYouLose = GetElement<Transform>("*/YouLoose");

        resultLose = ValidateCalmefenSequencePlayer("ResultLose", false);
        resultWin = ValidateCalmefenSequencePlayer("ResultWin", false);

        // Three dance buttons, found at the paths Dance1 to Dance3.
        danceButtons = new Button[3];
        for (int i = 0; i < danceButtons.Length; i++)
        {
            danceButtons[i] = GetElement<Button>("*/Dance" + (i + 1));
        }

        matchHistory = new tk2dTextMesh[2];
        gameScore = new tk2dTextMesh[2];
        // Two per-player text pairs, under Player0 and Player1.
        for (int i = 0; i < 2; i++)
        {
            gameScore[i] = GetElement<tk2dTextMesh>("*/Player" + i + "/GameScore");
            matchHistory[i] = GetElement<tk2dTextMesh>("*/Player" + i + "/MatchHistory");
        }

        TextWin = GetElement<tk2dTextMesh>("*/YouWin/UpperBoard/Text/Win/TextWin");
        TextLose = GetElement<tk2dTextMesh>("*/YouWin/UpperBoard/Text/Lose/TextLose");

        TextGameScore = GetElement<tk2dTextMesh>("*/YouWin/ScoreBoard/TitleSpace/Text");
        TextMatchHistory = GetElement<tk2dTextMesh>("*/YouWin/ScoreBoard/TitleSpace2/Text");
    }

    /// <summary>
    /// Each heading is set only if its lookup produced an element.
    /// </summary>
    protected override void OnViewEnabled()
    {
        if (TextWin != null)
            TextWin.text = Globalizer.GetLocalizedPhrase("result.win");

        if (TextLose != null)
            TextLose.text = Globalizer.GetLocalizedPhrase("result.lose");

        if (TextGameScore != null)
            TextGameScore.text = Globalizer.GetLocalizedPhrase("result.gamescore");

        if (TextMatchHistory != null)
            TextMatchHistory.text = Globalizer.GetLocalizedPhrase("result.matchhistory");
    }

    protected override void OnViewDisabled()
    {
    }
}
