/*
 * Represents one match in a knockout bracket as a binary tree. PreMatchA and PreMatchB are the
 * earlier matches whose winners meet here, and a leaf holds its opponent directly as Winner.
 * State, validity and user-match checks are worked out recursively from the winners below.
 * Simulate resolves unplayed matches from the bottom up using randomised difficulty. The tree can
 * be written to and rebuilt from JSON, with winners stored by opponent id.
 */
using System;
using Hello;
using UnityEngine;

public class TournamentMatch
{
    #region Public Properties

    public OpponentDefinition Winner { get; private set; }

    public TournamentMatch PreMatchA { get; set; }

    public TournamentMatch PreMatchB { get; set; }

    public int Depth { get; set; }

    #endregion

    public TournamentMatch(int depth)
    {
        Depth = depth;
    }

    public void SetWinner(OpponentDefinition winner)
    {
        Winner = winner;
    }

    #region Public Methods

    /// <summary>
    /// True only for an undecided match whose two entrants are both known and at least one of them
    /// is the user.
    /// </summary>
    public bool isCurrentUserMatch
    {
        get
        {
            if (Winner != null)
            {
                return false;
            }

            if (PreMatchA == null || PreMatchB == null)
            {
                return false;
            }

            if (PreMatchA.Winner == null || PreMatchB.Winner == null)
            {
                return false;
            }

            return (PreMatchA.Winner.isUser || PreMatchB.Winner.isUser);
        }
    }

    public bool isValid
    {
        get
        {
            return hasOpponentInEveryBranch(this);
        }
    }

    /// <summary>
    /// Checked in order: a decided match is Winner, a node with no sub-matches is Empty, and one
    /// with a single sub-match is WaitingOpponent. It is ReadyForFight only when both sub-matches
    /// are decided. The check recurses down the tree.
    /// </summary>
    public MatchState State
    {
        get
        {
            if (Winner != null)
            {
                return MatchState.Winner;
            }

            if (PreMatchA == null && PreMatchB == null)
            {
                return MatchState.Empty;
            }

            if (PreMatchA != null && PreMatchB == null)
            {
                return MatchState.WaitingOpponent;
            }

            if (PreMatchA == null && PreMatchB != null)
            {
                return MatchState.WaitingOpponent;
            }

            if (PreMatchA.State == MatchState.Winner && PreMatchB.State == MatchState.Winner)
            {
                return MatchState.ReadyForFight;
            }

            return MatchState.WaitingOpponent;
        }
    }

    public bool isWinnerA
    {
        get
        {
            if (State != MatchState.Winner)
            {
                return false;
            }

            if (PreMatchA == null)
            {
                return false;
            }

            if (PreMatchA.Winner == null)
            {
                return false;
            }

            // The winner is matched to a side by comparing ids, not object identity.
            return PreMatchA.Winner.id == Winner.id;
        }
    }

    public bool isWinnerB
    {
        get
        {
            if (State != MatchState.Winner)
            {
                return false;
            }

            if (PreMatchB == null)
            {
                return false;
            }

            if (PreMatchB.Winner == null)
            {
                return false;
            }

            return PreMatchB.Winner.id == Winner.id;
        }
    }

    /// <summary>
    /// Decided matches are left alone. A node with fewer than two sub-matches is also left without
    /// a winner.
    /// </summary>
    public void Simulate()
    {
        if (State == MatchState.Winner)
        {
            return;
        }

        if (PreMatchA != null && PreMatchB != null)
        {
            // Both sub-matches are resolved first, so their winners are set before they are
            // compared.
            PreMatchA.Simulate();
            PreMatchB.Simulate();

            // Each side's difficulty is moved by a random amount within plus or minus its
            // difficultyRandomChange. For example, difficulty 5 with change 1 gives a value from 4
            // to 6.
            float difficultyA = PreMatchA.Winner.difficulty  + UnityEngine.Random.Range(-PreMatchA.Winner.difficultyRandomChange, PreMatchA.Winner.difficultyRandomChange);
            float difficultyB = PreMatchB.Winner.difficulty + UnityEngine.Random.Range(-PreMatchB.Winner.difficultyRandomChange, PreMatchB.Winner.difficultyRandomChange);

            // A tie goes to side B.
            if (difficultyA > difficultyB)
            {
                Winner = PreMatchA.Winner;
            }
            else
            {
                Winner = PreMatchB.Winner;
            }
        }
    }

    /// <summary>
    /// A node that has a winner counts as valid even if some of its sub-matches are missing.
    /// </summary>
    private bool hasOpponentInEveryBranch(TournamentMatch branch)
    {
        // If it has a winner, it has found a leaf node (ie., won the first match)
        if (branch.Winner != null)
        {
            return true;
        }

        // The match is considered valid if each of the two prematches are valid
        if (branch.PreMatchA != null
            && hasOpponentInEveryBranch(branch.PreMatchA)
            && branch.PreMatchB != null
            && hasOpponentInEveryBranch(branch.PreMatchB))
        {
            return true;
        }

        return false;
    }

    #endregion

    #region Connection Methods

    /// <summary>
    /// Leaves are numbered left to right by doubling the index on the way down. For a 4-leaf tree,
    /// the root passes 0 and 1, and A's leaves get 0 and 1 while B's leaves get 2 and 3, taking
    /// opponents[0] to opponents[3]. The opponents array must have an entry for every leaf index.
    /// </summary>
    public void SetWinnersToLeafNodes(OpponentDefinition[] opponents, int index = 0)
    {
        if (PreMatchA != null && PreMatchB != null)
        {
            PreMatchA.SetWinnersToLeafNodes(opponents, index * 2);
            PreMatchB.SetWinnersToLeafNodes(opponents, index * 2 + 1);
        }
        else
        {
            Winner = opponents[index];
        }
    }

    public RalneTor.JSONNode Serialize()
    {
        RalneTor.JSONNode node = new RalneTor.JSONNode();

        // An undecided match is written with a null winner id.
        node["winner"].asText = (Winner == null) ? null : Winner.id;

        // A missing sub-match is written as an empty node, so both "a" and "b" keys are always
        // present.
        node["a"] = (PreMatchA != null) ? PreMatchA.Serialize() : RalneTor.JSONNode.empty;
        node["b"] = (PreMatchB != null) ? PreMatchB.Serialize() : RalneTor.JSONNode.empty;

        return node;
    }

    public static TournamentMatch Deserialize(RalneTor.JSONNode node, OpponentDefinition[] opponents, int depth = 0)
    {
        if (node == null || node.data == null)
        {
            return null;
        }

        TournamentMatch result = new TournamentMatch(depth);

        string winnerId = node["winner"].asText;
        if (!string.IsNullOrEmpty(winnerId))
        {
            // The winner is looked up by id among the given opponents. If it is not found, Winner
            // stays null and a warning is logged.
            result.Winner = opponents.Find(x => x.id == winnerId);

            if (result.Winner == null)
            {
                Debug.LogWarning("Can't find opponent: " + winnerId + " this tournament will be reset.");
                string s = string.Empty;
                // Lists every known opponent id, separated by spaces, to help trace the missing
                // id.
                foreach (OpponentDefinition item in opponents)
                {
                    s = s + item.id + " ";
                }
                Debug.Log(s);
            }
        }

        // Sub-matches are read only when both keys exist. Each level down adds one to depth.
        if (node.PropertyExists("a") && node.PropertyExists("b"))
        {
            result.PreMatchA = Deserialize(node["a"], opponents, depth + 1);
            result.PreMatchB = Deserialize(node["b"], opponents, depth + 1);
        }

        return result;
    }

    #endregion
}
