/*
 * Draws the tournament bracket and plays its result animations. Validation maps seven
 * TournamentMatch slots by the keys 1 to 7 and gathers two trophy transforms each for Mexico, Iran
 * and Korea. SetArena shows only the trophies named in the arena and resets the clear, win and
 * lose sequences. UpdateTree walks the match tree from the root and gives each node a slot using
 * heap numbering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Hello.Validation;
using CalmefenLibrary;
using SelleNo;
using tkd;
using UnityEngine;
using Action = System.Action;

public class ViewTournamentProgression : View
{
    public Button buttonBack
    {
        get;
        private set;
    }

    public Button buttonNext
    {
        get;
        private set;
    }

    public float MatchStrikeInterval = .3f;

    private Dictionary<String, TournamentMatchComponent> matches;
    private CalmefenSequencePlayer lose;
    private CalmefenSequencePlayer win;
	private CalmefenSequencePlayer drawNewOpponents;
	private CalmefenSequencePlayer animationClear;
    private IDictionary<string, List<Transform>> arenaSpecific;

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        buttonBack = GetElement<Button>("*/ButtonBack");
        buttonNext = GetElement<Button>("*/ButtonNext");
        // Keys are the strings 1 to 7, matching GetMatch, which turns index 0 into key 1.
        matches = GetElements<TournamentMatchComponent>("*/TournamentMatch", "1,2,3,4,5,6,7".Split(','));

        lose = ValidateCalmefenSequencePlayer("Lost", false);
        win = ValidateCalmefenSequencePlayer("Win", false);
		drawNewOpponents = ValidateCalmefenSequencePlayer("DrawNewOpponents", false);
		animationClear = ValidateCalmefenSequencePlayer("Clear", false);

        arenaSpecific = new Dictionary<string, List<Transform>>();
        var enumStrings = new string[] { "Mexico", "Iran", "Korea" };
        foreach (var enumString in enumStrings)
        {
            var trophyList = new List<Transform>();
            trophyList.Add(GetElement<Transform>("*/" + enumString + "Trophy"));
            trophyList.Add(GetElement<Transform>("*/Trophy/" + enumString + "Trophy"));

            arenaSpecific.Add(enumString, trophyList);
        }
    }

    public void SetArena(Arena arena)
    {
        var arenaName = arena.ToString();
        var enumStrings = new string[] { "Mexico", "Iran", "Korea" };

        foreach (var enumString in enumStrings)
        {
            // Uses Contains, so an arena whose name includes Korea shows the Korea trophies, and
            // an arena matching none of the three hides all of them.
            arenaSpecific[enumString].ForEach(e => e.gameObject.SetActive(arenaName.Contains(enumString)));
        }

		if( animationClear != null )
		{
			animationClear.SampleStart();
			animationClear.Play();
		}

        win.SampleStart();
        lose.SampleStart();
        
    }

    protected override void OnViewEnabled()
    {
    }

    public void PlayWinAnimation(Action completeCallback)
    {
        win.SampleStart();
        win.Play(completeCallback);
    }

    public void PlayLoseAnimation(Action completeCallback)
    {
        lose.SampleStart();
        lose.Play(completeCallback);
    }

    public void PlayDrawNewOpponents()
    {
        // Opponent texts are hidden on every slot before the draw animation starts.
        foreach (var kvp in matches)
        {
            kvp.Value.SetAlphaOnOpponentTexts(0);
            
        }
        drawNewOpponents.Play();
    }

    public void UpdateTree(TournamentMatch tree, StateTournamentProgression.ProgressResult progression, bool isNewTournament)
    {
        // A new tournament is animated the same way as a won match.
        UpdateTree(tree, 0, progression == StateTournamentProgression.ProgressResult.WonMatch || isNewTournament);
    }

    /// <summary>
    /// Node i has children at 2i+1 and 2i+2: the root (0) uses key 1, its children (1 and 2) use
    /// keys 2 and 3, and the grandchildren (3 to 6) use keys 4 to 7. Deeper nodes find no slot, and
    /// the recursion stops there.
    /// </summary>
    private void UpdateTree(TournamentMatch tree, int index, bool won)
    {
        var match = GetMatch(index);
        if (match == null) return;

        match.SetMatchAndAnimate(tree, index, MatchStrikeInterval, won);

        if (tree.PreMatchA != null)
        {
            UpdateTree(tree.PreMatchA, index * 2 + 1, won);
            UpdateTree(tree.PreMatchB, index * 2 + 2, won);
        }
    }

    private TournamentMatchComponent GetMatch(int index)
    {
        // Converts the zero-based tree index into the one-based key used when the slots were
        // collected.
        var key = (index + 1).ToString();

        if (matches.ContainsKey(key))
        {
            return matches[key];
        }

        return null;
    }

    protected override void OnViewDisabled()
    {
    }
}
