/*
 * Turns game moments such as booting, store purchases, tutorials, tournaments, match starts and
 * match results into analytics events. Each public method picks a category, an action and a label
 * from the constant strings and passes them to LogEvent, which adds the fixed page name and calls
 * Google.analytics.logEvent. GetArenaName turns Arena values into readable labels. MatchStart
 * hands tutorials to TutorialStart, so both paths record the same event.
 */
using System.Collections.Generic;

public static class GoogleAnalyticsTkd
{
    private const string PAGE = "TKD";
    private const string TITLE = "TKD";
    private const string CATEGORY_GENERAL = "General";
    private const string CATEGORY_STORE = "Store";
    private const string CATEGORY_SINGLEPLAYER = "Singleplayer";
    private const string CATEGORY_MULTIPLAYER = "Multiplayer";
    private const string ACTION_BOOT = "Boot";
    private const string ACTION_BUY = "Buy";
    private const string ACTION_START = "Start";
    private const string ACTION_COMPLETE = "Complete";
    private const string ACTION_CHAMPION = "Champion";
    private const string ACTION_ELIMINATED = "Eliminated";
    private const string ACTION_ERROR = "Error";
    private const string ACTION_WIN = "Win";
    private const string ACTION_LOOSE = "Loose";
    private const string LABEL_TUTORIAL = "Tutorial";
    private const string LABEL_IRAN = "Iran";
    private const string LABEL_MEXICO = "Mexico";
    private const string LABEL_KOREA = "Korea";
    private const string LABEL_DOJANG = "Dojang";
    private const string LABEL_TOURNAMENT = "Tournament";
    private const string LABEL_FREE = "Free";
    private const string LABEL_PREMIUM = "Premium";
    private const string LABEL_LOBBY = "Lobby";
    private const string LABEL_CHARACTER = "Character";
    
    private static Dictionary<string, int> table;

    
    /// <summary>
    /// Every event shares the same page value, and the numeric value defaults to 0 when a caller
    /// gives none.
    /// </summary>
    private static void LogEvent(string pCategory, string pAction, string pLabel, int pValue = 0) 
    {
        Google.analytics.logEvent(PAGE, pCategory, pAction, pLabel, pValue); 
    }

    /// <summary>
    /// Night variants share their daytime label, so "Iran_Night" and "Iran" both report "Iran". Any
    /// arena not listed, for example one added later to the enum, falls through and reports "None".
    /// </summary>
    private static string GetArenaName(Arena pArena)
    {
        switch (pArena)
        {
            case Arena.Dojang: return LABEL_DOJANG;
            case Arena.Iran_Night:
            case Arena.Iran: return LABEL_IRAN;
            case Arena.Korea_Night:
            case Arena.Korea: return LABEL_KOREA;
            case Arena.Mexico_Night:
            case Arena.Mexico: return LABEL_MEXICO;
        }
        return "None";
    }

    public static void Boot(bool pIsPayingUser)
    {
        LogEvent(CATEGORY_GENERAL, ACTION_BOOT, pIsPayingUser ? LABEL_PREMIUM : LABEL_FREE);
    }

    /// <summary>
    /// Only the three exact lowercase keys are replaced; for example "Lobby" or any other string,
    /// including null, is sent unchanged as the label.
    /// </summary>
    public static void Buy(string pLabel)
    {
        switch (pLabel)
        {
            case "tournament":
                pLabel = LABEL_TOURNAMENT;
                break;
            case "lobby":
                pLabel = LABEL_LOBBY;
                break;
            case "characterselect":
                pLabel = LABEL_CHARACTER;
                break;
        }
        LogEvent(CATEGORY_STORE, ACTION_BUY, pLabel);
    }

    public static void TutorialStart()
    {
        LogEvent(CATEGORY_SINGLEPLAYER, ACTION_START, LABEL_TUTORIAL);
    }

    public static void TutorialComplete()
    {
        LogEvent(CATEGORY_SINGLEPLAYER, ACTION_COMPLETE, LABEL_TUTORIAL);
    }

    public static void TournamentEliminated(Arena pArena)
    {
        LogEvent(CATEGORY_SINGLEPLAYER, ACTION_ELIMINATED, GetArenaName(pArena));
    }

    public static void TournamentChampion(Arena pArena)
    {
        LogEvent(CATEGORY_SINGLEPLAYER, ACTION_CHAMPION, GetArenaName(pArena));
    }

    /// <summary>
    /// Only Normal and Tutorial log anything; every other mode sends no event. The tutorial path
    /// ignores both the arena and the multiplayer flag.
    /// </summary>
    public static void MatchStart(Arena pArena, bool pIsMultiplayer, GameMode pMode)
    {
        switch (pMode)
        {
            case GameMode.Normal:
                LogEvent(pIsMultiplayer ? CATEGORY_MULTIPLAYER : CATEGORY_SINGLEPLAYER, ACTION_START, GetArenaName(pArena));
                break;

            case GameMode.Tutorial:
                TutorialStart();
                break;
        }
    }

    /// <summary>
    /// The attack name becomes the label and pAmount becomes the event value, so each call records
    /// one attack's count for a win or a loss.
    /// </summary>
    public static void MatchStats(bool pIsMultiplayer, bool pWinner, string pAttack, int pAmount)
    {
        LogEvent(pIsMultiplayer ? CATEGORY_MULTIPLAYER : CATEGORY_SINGLEPLAYER, pWinner ? ACTION_WIN : ACTION_LOOSE, pAttack, pAmount);
    }

    /// <summary>
    /// The caller's state string is sent as the label of a General/Error event.
    /// </summary>
    public static void Disconnected(string pState)
    {
        LogEvent(CATEGORY_GENERAL, ACTION_ERROR, pState);
    }
}
