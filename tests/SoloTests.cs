using System;
using System.Linq;
using tkd;
using UnityEngine;
using Xunit;

/// <summary>
/// The solo jobs played through the game from the Boot scene: taps on the views' buttons and the
/// HUD buttons held as touches, as the host does.
/// </summary>
public unsafe class SoloTests : IDisposable
{
    ApplicationRunner runner;

    public void Dispose()
    {
        Unibiller.RecordPurchaseForTest(Store.UnlockId, 0);
        Input.SetTouches();
    }

    ApplicationSession session { get { return runner.session; } }

    /// <summary>A run of a player whose first boot is done, home reached and its welcome popup closed.</summary>
    void Boot(string playerInfo, string savedTournament = null)
    {
        runner = Game.Boot("{\"name\":\"Kim\",\"hasPlayerFirstBoot\":true" + playerInfo + "}");
        if (savedTournament != null)
        {
            PlayerPrefs.SetString("tournament-0", savedTournament);
            PlayerPrefs.Save();
            runner = Game.Restart();
        }
        Game.Home(runner);
    }

    void SelectArena(Arena arena)
    {
        Game.Click("ViewHome/ButtonSolo");
        Game.Until<StateSelectTournament>(runner, 10);
        Engine.Frames(90);
        Game.Click("ViewSelectTournament/Button" + ((int)arena + 1));
    }

    static string Text(string path)
    {
        return Game.Find(path).GetComponent<tk2dTextMesh>().text;
    }

    /// <summary>The names in a bracket slot (1 the final, 2-3 the semifinals, 4-7 the first round); ? for one unknown yet.</summary>
    static string[] Bracket(int slot)
    {
        string unknown = Globalizer.GetLocalizedPhrase("tournament.unknown.player");
        return new[] { "A", "B" }.Select(side => Text("ViewTournamentProgression/TournamentMatch" + slot + "/Opponent" + side))
            .Select(name => name == unknown ? "?" : name).ToArray();
    }

    /// <summary>
    /// The match from its countdown to the score board's OK. To win, the player steps in and kicks
    /// high each time the last move is over; to lose, the player stands while the computer kicks.
    /// </summary>
    void Fight(bool win)
    {
        StateGame game = Game.Until<StateGame>(runner, 900);
        for (int n = 0; !(runner.currentState is StateScoreBoard); n++, Engine.Frame())
        {
            Assert.True(n < 16000, "the match did not end");
            World world = game.GameRunner.confirmedState;
            Player me = *world.Player(0);
            if (!win || game.GameRunner.confirmedPhase != SimulationPhase.Arena) Game.Hold();
            else if (world.Player(1)->Position.x - me.Position.x > Real.Ratio(150, 100)) Game.Hold("ButtonRight");
            else if (me.Move == MoveType.ST_Idle && n % 2 == 0) Game.Hold("ButtonAttackHigh");
            else Game.Hold();
        }
        Game.Hold();
        Assert.Equal(win, session.viewManager.GetView<ViewResult>().TextWin.gameObject.activeInHierarchy);
        Engine.Frames(180);
        Game.Click("ViewResult/ButtonOK");
        Game.Until<StateTournamentProgression>(runner, 600);
    }

    [Fact]
    public void AnIranTournamentIsDrawnAndSavedAWinAdvancesTheUserAndALossStartsAFreshBracket()
    {
        Unibiller.RecordPurchaseForTest(Store.UnlockId);
        Boot(",\"hasPlayedTutorial\":true,\"hasSeenMultiplayerGuide\":true");
        SelectArena(Arena.Iran);
        Game.Until<StateTournamentProgression>(runner, 600);
        Engine.Frames(60);

        // The user and seven of Iran's fighters, saved at once (by night or day: one save).
        Assert.Equal(Arena.Iran, (Arena)((int)session.tournament.arena % 4));
        TournamentMatch tree = session.tournament.tree;
        TournamentMatch[] firstRound = { tree.PreMatchA.PreMatchA, tree.PreMatchA.PreMatchB, tree.PreMatchB.PreMatchA, tree.PreMatchB.PreMatchB };
        var fighters = firstRound.SelectMany(m => new[] { m.PreMatchA.Winner, m.PreMatchB.Winner }).ToList();
        Assert.Equal(8, fighters.Distinct().Count());
        Assert.True(fighters[0].isUser);
        Assert.All(fighters.Skip(1), o => Assert.Contains(o, OpponentDatabase.Instance.OpponentsIran));
        Assert.Equal(fighters[7].firstName, Tournament.Load(Arena.Iran).tree.PreMatchB.PreMatchB.PreMatchB.Winner.firstName);
        Assert.Equal(new[] { "Kim", fighters[1].firstName }, Bracket(4));
        Assert.Equal(new[] { fighters[6].firstName, fighters[7].firstName }, Bracket(7));
        Assert.Equal(new[] { "?", "?" }, Bracket(2));

        // A won match moves the user on, the other first-round matches are played, and it is saved.
        Game.Click("ViewTournamentProgression/ButtonNext");
        Fight(true);
        Engine.Frames(120);
        string semifinalist = session.tournament.GetNextMatchOpponent().firstName;
        Assert.Equal(new[] { "Kim", semifinalist }, Bracket(2));
        Assert.DoesNotContain("?", Bracket(3));
        Assert.Equal(semifinalist, Tournament.Load(Arena.Iran).GetNextMatchOpponent().firstName);

        // Back and in again, the bracket is drawn without advancing: each first-round loser is marked.
        Game.Click("ViewTournamentProgression/ButtonBack");
        Game.Until<StateSelectTournament>(runner, 600);
        Engine.Frames(90);
        Game.Click("ViewSelectTournament/Button1");
        Game.Until<StateTournamentProgression>(runner, 600);
        var progression = session.viewManager.GetView<ViewTournamentProgression>();
        Assert.Equal(4, progression.GetComponentsInChildren<Transform>(false).Count(t => t.name.EndsWith("Lose")));

        // A lost match plays the lost animation back to the tournament select; the bracket is gone.
        Game.Click("ViewTournamentProgression/ButtonNext");
        Fight(false);
        Game.Until<StateSelectTournament>(runner, 600);
        Assert.Null(Tournament.Load(Arena.Iran).tree);
        Assert.Equal(1, session.playerInfo.wonSinglePlayer);
        Assert.Equal(1, session.playerInfo.lostSinglePlayer);

        Engine.Frames(90);
        Game.Click("ViewSelectTournament/Button1");
        Game.Until<StateTournamentProgression>(runner, 600);
        Engine.Frames(60);
        Assert.Equal("Kim", Bracket(4)[0]);
        Assert.Equal(new[] { "?", "?" }, Bracket(2));
        Assert.NotNull(Tournament.Load(Arena.Iran).tree);
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>A restart brings the saved bracket back, with its arena as saved: Iran by day.</summary>
    [Fact]
    public void WinningTheFinalOfASavedIranBracketUnlocksMexico()
    {
        var bracket = new Tournament(Arena.Iran);
        bracket.CreateNewTournament(OpponentDatabase.Instance.GetRandomAndUser(Arena.Iran, 8));
        bracket.SetMatchWonByUserAndSimulateRest();
        bracket.SetMatchWonByUserAndSimulateRest();
        string finalist = bracket.GetNextMatchOpponent().firstName;

        Unibiller.RecordPurchaseForTest(Store.UnlockId);
        Boot(",\"hasPlayedTutorial\":true,\"hasSeenMultiplayerGuide\":true", bracket.Serialize());
        SelectArena(Arena.Iran);
        Game.Until<StateTournamentProgression>(runner, 600);
        Engine.Frames(60);
        Assert.Equal(Arena.Iran, session.tournament.arena);
        Assert.Equal(new[] { "Kim", finalist }, Bracket(1));

        Game.Click("ViewTournamentProgression/ButtonNext");
        Fight(true);
        Assert.True(session.tournament.isWon);
        Assert.Null(session.tournament.GetNextMatchOpponent());
        Game.Until<StateSelectTournament>(runner, 600);
        Engine.Frames(120);

        Assert.True(session.playerInfo.GetIsArenaUnlocked(Arena.Mexico));
        Assert.False(session.playerInfo.GetIsArenaUnlocked(Arena.Korea));
        Assert.Contains("\"mexico\":true", PlayerPrefs.GetString("PlayerInfo"));
        // Mexico's lock is opened (scaled away), Korea's is not.
        Assert.Equal(0f, Game.Find("ViewSelectTournament/Lock2").transform.localScale.x);
        Assert.Equal(1f, Game.Find("ViewSelectTournament/Lock3").transform.localScale.x);
        Assert.Empty(Engine.exceptions);
    }

    ViewTutorial tutorial { get { return session.viewManager.GetView<ViewTutorial>(); } }

    /// <summary>The instruction shown, or null in a try-it step.</summary>
    string Instruction()
    {
        var text = tutorial.GetComponentsInChildren<tk2dTextMesh>(true).First(t => t.name == "TextTutorial");
        return text.gameObject.activeInHierarchy ? text.text : null;
    }

    void Step(string key, string button)
    {
        Assert.Equal(Globalizer.GetLocalizedPhrase(key), Instruction());
        Game.Click("ViewTutorial/" + button);
    }

    /// <summary>A try-it step: the buttons held until its Good shows, then on to the next step.</summary>
    void Try(params string[] buttons)
    {
        Assert.Null(Instruction());
        Game.Hold(buttons);
        for (int n = 0; !tutorial.IsShowingGood; n++, Engine.Frame()) Assert.True(n < 300, "no Good for " + buttons[0]);
        Game.Hold();
        for (int n = 0; tutorial.IsShowingGood; n++, Engine.Frame()) Assert.True(n < 120);
    }

    [Fact]
    public void TheTrainingHallsTrainingOpponentStartsTheTutorialWhichPlayedToItsEndLeadsHomeToTheNextGuide()
    {
        Boot("");
        SelectArena(Arena.Dojang);
        Game.Until<StateSelectDojanOpponent>(runner, 600);
        Engine.Frames(60);

        // The opponents with their difficulties, the exclamation mark, and a bracket of four.
        Assert.Equal(new[] { "Tutorial", "Medium", "Hard", "Extreme" }, Enumerable.Range(1, 4).Select(i => Text("ButtonOpponent" + i + "/AnimatedSprite1/TextMesh2")));
        Assert.All(Enumerable.Range(2, 3), i => Assert.Equal("Training", Text("ButtonOpponent" + i + "/AnimatedSprite1/trainingText")));
        Assert.True(Game.Find("ViewSelectDojanOpponent/Utropstecken").activeInHierarchy);
        Assert.True(session.tournament.isInProgress);
        Assert.Equal(2, session.tournament.tree.PreMatchA.PreMatchA.Depth);

        Game.Click("ButtonOpponent1");
        Game.Until<StateGame>(runner, 600);
        Assert.Equal(GameMode.Tutorial, session.gameSession.mode);
        // The fighters speak with this match's voices (slot 1 is the training opponent, Coach Park).
        Assert.Equal(OpponentDefinition.Voice.Male1, ((AudioHandler)UnityEngine.Object.FindObjectOfType(typeof(AudioHandler))).Player1Voice);
        Assert.Equal(8388608, ArenaSim.ARENA_FRAMES);
        for (int n = 0; session.stateGame.GameRunner.confirmedPhase != SimulationPhase.Arena; n++, Engine.Frame()) Assert.True(n < 400);

        Step("tutorial.welcome", "NextGroup/ButtonNext");
        Step("tutorial.move", "NextGroup/ButtonOk");
        Try("ButtonRight");
        Try("ButtonLeft");
        // Back skips the try-it steps to the instruction before them.
        Step("tutorial.kick.low", "ButtonBack");
        Step("tutorial.move", "NextGroup/ButtonOk");
        Try("ButtonRight");
        Try("ButtonLeft");
        Step("tutorial.kick.low", "NextGroup/ButtonOk");
        Try("ButtonAttackLow");
        Step("tutorial.kick.high", "NextGroup/ButtonOk");
        Try("ButtonAttackHigh");
        Step("tutorial.block", "NextGroup/ButtonOk");
        Try("ButtonBlock");
        Assert.True(Game.Find("ViewTutorial/ButtonIndicator").activeSelf);
        Step("tutorial.stamina", "NextGroup/ButtonNext");
        Step("tutorial.focus", "NextGroup/ButtonOk");
        Try("ButtonFocus");
        Step("tutorial.score", "NextGroup/ButtonNext");
        Step("tutorial.tryit", "NextGroup/ButtonOk");

        // The last try asks for 3 to 5 points at once: a body kick's point does not do.
        World world = session.stateGame.GameRunner.confirmedState;
        for (int n = 0; world.Player(1)->Position.x - world.Player(0)->Position.x > Real.Ratio(120, 100); n++, Engine.Frame())
        {
            Assert.True(n < 300);
            Game.Hold("ButtonRight");
        }
        int score = world.Player(0)->Score;
        for (int n = 0; world.Player(0)->Score == score; n++, Engine.Frame())
        {
            Assert.True(n < 300);
            Game.Hold(n % 30 == 0 ? new[] { "ButtonAttackLow" } : new string[0]);
        }
        Assert.Equal(score + ArenaSim.BODY_POINTS, world.Player(0)->Score);
        Game.Hold();
        Engine.Frames(180);
        Assert.False(tutorial.IsShowingGood);
        Assert.Null(Instruction());
        Try("ButtonAttackHigh");

        Assert.False(session.viewManager.GetView<ViewHud>().buttonPause.gameObject.activeSelf);
        Assert.Contains("\"hasCompletedTutorial\":true", PlayerPrefs.GetString("PlayerInfo"));
        Step("tutorial.done", "NextGroup/ButtonOk");
        Game.Until<StateHome>(runner, 10);
        Engine.Frames(60);
        Assert.Equal(Globalizer.GetLocalizedPhrase("home.story.multiplayer.title"), Text("ViewStoryPopup/Board/TextTitle"));
        ViewHome home = session.viewManager.GetView<ViewHome>();
        Assert.True(home.BlingMultiButton.gameObject.activeInHierarchy && home.ExclamationMulti.gameObject.activeInHierarchy);
        Assert.False(home.BlingSoloButton.gameObject.activeSelf || home.ExclamationSolo.gameObject.activeSelf);
        Assert.Empty(Engine.exceptions);
    }
}
