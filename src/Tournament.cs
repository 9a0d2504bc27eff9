/*
 * Stores a single-elimination bracket for one arena as a binary tree of TournamentMatch nodes.
 * CreateNewTournament builds a full tree with one leaf per opponent. The user's next match is
 * found by searching for an undecided match that has a pre-match won by the user.
 * SetMatchWonByUserAndSimulateRest records the user's win and simulates the other matches at that
 * depth. Save and Load keep the tree as JSON in PlayerPrefs, under a key taken from the arena.
 */
using UnityEngine;
using Hello;
using RalneTor;
using RalderelUtility;

public class Tournament
{
    public Tournament(Arena arena)
    {
        this.arena = arena;
    }

    public Arena arena
    {
        get;
        private set;
    }

    public TournamentMatch tree
    {
        get;
        private set;
    }

    public bool isInProgress
    {
        get
        {
            // A missing or invalid tree counts as not in progress, with a warning.
            if (!isValid) {
                Debug.LogWarning("Tournament not valid, is no longer in progress");
                return false;
            }

            return (tree != null && tree.State != MatchState.Winner);
        }
    }

    public bool isWon
    {
        get
        {
            // The tournament is won only when the root match has a winner and that winner is the
            // user.
            return (tree != null && tree.Winner != null && tree.Winner.isUser);
        }
    }

    public void SetMatchWonByUserAndSimulateRest()
    {
        TournamentMatch next = GetUserNextMatch(tree);
        if (next != null) {
            // The user's side gets the win, then every match at the same depth is simulated so the
            // round is finished.
            next.SetWinner(next.PreMatchA.Winner.isUser ? next.PreMatchA.Winner : next.PreMatchB.Winner);
            SimulateToDepth(tree, next.Depth);
        }
    }

    public OpponentDefinition GetNextMatchOpponent()
    {
        TournamentMatch next = GetUserNextMatch(tree);
        if (next == null) {
            return null;
        }

        // The opponent is whichever pre-match winner is not the user.
        if (next.PreMatchA.Winner.isUser) {
            return next.PreMatchB.Winner;
        }

        return next.PreMatchA.Winner;
    }

    void SimulateToDepth(TournamentMatch tree, int depth)
    {
        if (tree == null) {
            return;
        }

        // The recursion goes down until it reaches nodes at the target depth, and only those are
        // simulated.
        if (tree.Depth < depth) {
            SimulateToDepth(tree.PreMatchA, depth);
            SimulateToDepth(tree.PreMatchB, depth);
        }
        else {
            tree.Simulate();
        }
    }

    private TournamentMatch GetUserNextMatch(TournamentMatch tree)
    {
        // A leaf has no pre-matches and a decided match is over, so neither can be a user's next
        // match. The search is depth first through side A, then side B.
        if (tree == null || tree.State == MatchState.Winner || tree.PreMatchA == null || tree.PreMatchB == null) {
            return null;
        }

        if (tree.PreMatchA.State == MatchState.Winner && tree.PreMatchA.Winner.isUser) {
            return tree;
        }
        else if (tree.PreMatchB.State == MatchState.Winner && tree.PreMatchB.Winner.isUser) {
            return tree;
        }

        TournamentMatch test = GetUserNextMatch(tree.PreMatchA);
        if (test != null) {
            return test;
        }

        test = GetUserNextMatch(tree.PreMatchB);
        if (test != null) {
            return test;
        }

        return null;
    }

    public void CreateNewTournament(OpponentDefinition[] opponents)
    {
        // The zero check is needed because isPowerOfTwo(0) is true.
        if (opponents.Length == 0 || !isPowerOfTwo(opponents.Length)) {
            Debug.LogError(string.Format("invalid number of opponents: {0}, needs to be power of 2 and larger than 0", opponents.Length));
            return;
        }

        tree = CreateTournamentStage(opponents.Length);

        // fill last node
        tree.SetWinnersToLeafNodes(opponents, 0);
    }

    TournamentMatch CreateTournamentStage(int opponents, int slots = 1, int depth = 0)
    {
        TournamentMatch match = new TournamentMatch(depth);

        // The slot count doubles per level. With 8 opponents the slots go 1, 2, 4, 8, giving 8
        // leaves at depth 3. With 1 opponent the root is the only node.
        if (slots < opponents) {
            match.PreMatchA = CreateTournamentStage(opponents, slots * 2, (depth + 1));
            match.PreMatchB = CreateTournamentStage(opponents, slots * 2, (depth + 1));
        }

        return match;
    }

    private bool isPowerOfTwo(int x)
    {
        // For example, 8 & 7 is 0, so 8 passes, while 6 & 5 is 4, so 6 fails.
        return (x & (x-1)) == 0;
    }

    public string arenaName
    {
        get { return arena.ToString(); }
    }

    static int GetArenaSaveKey(Arena pArena)
    {
        int id = (int)pArena;
        // Ids 4 to 7 map onto 0 to 3, so arena 5 saves under "tournament-1", the same key as arena
        // 1.
        if (id > 3) {
            id -= 4;
        }
        return id;
    }

    private bool isValid
    {
        get
        {
            if (tree == null) {
                return false;
            }

            return tree.isValid;
        }
    }

    public string Serialize()
    {
        var json = new JSONNode();
        // The stored arena is the save key, so Deserialize turns it back into an arena through
        // that key.
        json["arena"].asInt = GetArenaSaveKey(arena);
        if (tree != null) {
            json["tree"] = tree.Serialize();
        }
        return json.ToString();
    }

    public static Tournament Deserialize(string jsonString, OpponentDefinition[] opponents)
    {
        // Empty or unparseable data gives null, which Load turns into a new tournament.
        if (string.IsNullOrEmpty(jsonString)) {
            return null;
        }

        var json = JSONNode.CreateFromString(jsonString);
        if (json == null) {
            return null;
        }

        Arena a = (Arena)json["arena"].asInt;

        var t = new Tournament(a);

        // The tree is optional. Without it, the tournament has no tree and isInProgress is false.
        if (json.PropertyExists("tree")) {
            t.tree = TournamentMatch.Deserialize(json["tree"], opponents, 0);
        }

        return t;
    }

    public void Save()
    {
        var json = Serialize();
        PlayerPrefs.SetString("tournament-" + GetArenaSaveKey(arena), json);
    }

    public static Tournament Load(Arena arena)
    {
        var json = PlayerPrefs.GetString("tournament-" + GetArenaSaveKey(arena));
        var t = Deserialize(json, OpponentDatabase.Instance.GetAllOpponents());
        if (t == null) {
            Debug.Log("No tournament data, create new!");
            // A new tournament has no tree until CreateNewTournament is called.
            t = new Tournament(arena);
        }
        return t;
    }
}
