/*
 * Holds the player's persistent profile: stats, tutorial and settings flags, arena unlocks, and a
 * count of matches played against each opponent device. Save writes it as one JSON string under a
 * single PlayerPrefs key. Load builds a fresh instance from that string, so every field must
 * appear in both Serialize and Deserialize under the same key. The per-opponent counts are keyed
 * by NameIdSerializer.deviceIdHash and feed isAllowedToJoin, which limits free matches against the
 * same opponent.
 */
using System.Collections.Generic;
using RalneTor;
using UnityEngine;

public class PlayerInfo {
    private const string saveKey = "PlayerInfo";
    /// <summary>
    /// The number of matches allowed against one opponent before isAllowedToJoin refuses, unless
    /// both sides have premium.
    /// </summary>
    private const int FreeMatchesPerOpponent = 1;

    public int avatar;
    public int wonMultiPlayer;
    public int lostMultiPlayer;
    public int wonSinglePlayer;
    public int lostSinglePlayer;
    public int disconnectedLobby;
    public int disconnectedScoreBoard;
    public int disconnectedMultiPlayer;

    public bool hasPlayedTutorial;
    public bool hasCompletedTutorial;
    public bool hasPlayerFirstBoot;
    public bool hasSeenLobbyGuide;
    public bool isPayingUser;
    public bool wonKorea;
    public bool hasPlayedWonKorea;
    public bool hasSeenMultiplayerGuide;

    public bool hasTurnedOffMusic;
    public bool hasTurnedOffSoundEffects;
    public bool hasTurnedOffRecording;

    public string name = "Player";

    private bool unlockedArenaMexico;
    private bool unlockedArenaKorea;

    /// <summary>
    /// Keyed by opponent deviceIdHash. Each value is the number of matches played against that
    /// device.
    /// </summary>
    private Dictionary<int, int> opponentMatches = new Dictionary<int, int>();

    /// <summary>
    /// Only Korea and Mexico can be locked; every other arena reports as unlocked.
    /// </summary>
    public bool GetIsArenaUnlocked(Arena arena) {
        switch (arena) {
            case Arena.Korea:
                return unlockedArenaKorea;
            case Arena.Mexico:
                return unlockedArenaMexico;
            default:
                return true;
        }
    }

    /// <summary>
    /// Arenas other than Korea and Mexico are ignored here, since they have no lock flag.
    /// </summary>
    public void Unlock(Arena arena, bool isUnlocked) {
        switch (arena) {
            case Arena.Korea:
                unlockedArenaKorea = isUnlocked;
                break;
            case Arena.Mexico:
                unlockedArenaMexico = isUnlocked;
                break;
        }
    }

    public bool isAllowedToJoin(NameIdSerializer opponentId, ApplicationSession session) {
        // If both players have a premium account, they are always allowed to join public servers
        if (session.hasPremium && opponentId.opponentHasPremium) return true;
        // Example with the limit of 1: an unseen opponent is allowed. After one
        // increasePlayedMatchesWithOpponent the count is 1, so 1 < 1 fails and joining is refused.
        if (opponentMatches.ContainsKey(opponentId.deviceIdHash)) {
            return opponentMatches[opponentId.deviceIdHash] < FreeMatchesPerOpponent;
        }
        return true;
    }

    public void increasePlayedMatchesWithOpponent(NameIdSerializer opponentId) {
        // The first match against a device starts its count at 0, so the increment below makes it
        // 1.
        if (!opponentMatches.ContainsKey(opponentId.deviceIdHash)) {
            opponentMatches.Add(opponentId.deviceIdHash, 0);
        }
        opponentMatches[opponentId.deviceIdHash] += 1;
    }

    /// <summary>
    /// These keys must match the ones read in Deserialize. Renaming a key on one side only loses
    /// that value on the next Load.
    /// </summary>
    private JSONNode Serialize() {
        var node = new JSONNode();
        node["name"].asText = name;
        node["avatar"].asInt = avatar;
        node["korea"].asBool = unlockedArenaKorea;
        node["mexico"].asBool = unlockedArenaMexico;
        node["wonKorea"].asBool = wonKorea;
        node["isPayingUser"].asBool = isPayingUser;
        node["wonMultiPlayer"].asInt = wonMultiPlayer;
        node["lostMultiPlayer"].asInt = lostMultiPlayer;
        node["wonSinglePlayer"].asInt = wonSinglePlayer;
        node["lostSinglePlayer"].asInt = lostSinglePlayer;
        node["disconnectedLobby"].asInt = disconnectedLobby;
        node["disconnectedScoreBoard"].asInt = disconnectedScoreBoard;
        node["disconnectedMultiPlayer"].asInt = disconnectedMultiPlayer;

        node["hasPlayedTutorial"].asBool = hasPlayedTutorial;
        node["hasCompletedTutorial"].asBool = hasCompletedTutorial;
        node["hasPlayerFirstBoot"].asBool = hasPlayerFirstBoot;
        node["hasSeenMultiplayerGuide"].asBool = hasSeenMultiplayerGuide;
        node["hasSeenLobbyGuide"].asBool = hasSeenLobbyGuide;
        node["hasPlayedWonKorea"].asBool = hasPlayedWonKorea;
        node["hasTurnedOffMusic"].asBool = hasTurnedOffMusic;
        node["hasTurnedOffSoundEffects"].asBool = hasTurnedOffSoundEffects;
        node["hasTurnedOffRecording"].asBool = hasTurnedOffRecording;

        // JSON object keys are strings, so the int hashes are written with ToString and parsed
        // back with int.Parse when loading.
        var opponents = new JSONNode();
        foreach (KeyValuePair<int, int> opponent in opponentMatches) {
            opponents[opponent.Key.ToString()].asInt = opponent.Value;
        }

        node["opponents"] = opponents;
        return node;
    }

    /// <summary>
    /// Always builds a new instance, so the caller gets an object separate from any profile already
    /// in use.
    /// </summary>
    private static PlayerInfo Deserialize(JSONNode node) {
        var playerInfo = new PlayerInfo();
        playerInfo.name = node["name"].asText;
        playerInfo.avatar = node["avatar"].asInt;
        playerInfo.unlockedArenaKorea = node["korea"].asBool;
        playerInfo.unlockedArenaMexico = node["mexico"].asBool;
        playerInfo.wonKorea = node["wonKorea"].asBool;
        playerInfo.isPayingUser = node["isPayingUser"].asBool;

        playerInfo.wonSinglePlayer = node["wonSinglePlayer"].asInt;
        playerInfo.lostSinglePlayer = node["lostSinglePlayer"].asInt;
        playerInfo.wonMultiPlayer = node["wonMultiPlayer"].asInt;
        playerInfo.lostMultiPlayer = node["lostMultiPlayer"].asInt;
        playerInfo.disconnectedLobby = node["disconnectedLobby"].asInt;
        playerInfo.disconnectedScoreBoard = node["disconnectedScoreBoard"].asInt;
        playerInfo.disconnectedMultiPlayer = node["disconnectedMultiPlayer"].asInt;

        playerInfo.hasPlayedTutorial = node["hasPlayedTutorial"].asBool;
        playerInfo.hasCompletedTutorial = node["hasCompletedTutorial"].asBool;
        playerInfo.hasPlayerFirstBoot = node["hasPlayerFirstBoot"].asBool;
        playerInfo.hasSeenMultiplayerGuide = node["hasSeenMultiplayerGuide"].asBool;
        playerInfo.hasSeenLobbyGuide = node["hasSeenLobbyGuide"].asBool;
        playerInfo.hasPlayedWonKorea = node["hasPlayedWonKorea"].asBool;
        playerInfo.hasTurnedOffMusic = node["hasTurnedOffMusic"].asBool;
        playerInfo.hasTurnedOffSoundEffects = node["hasTurnedOffSoundEffects"].asBool;
        playerInfo.hasTurnedOffRecording = node["hasTurnedOffRecording"].asBool;

        playerInfo.opponentMatches = new Dictionary<int, int>();
        foreach (KeyValuePair<string, JSONNode> opponent in node["opponents"].dictionaryValues) {
            // Add throws on a duplicate key, and int.Parse throws on a non-numeric key. Keys
            // written by Serialize are unique int strings.
            playerInfo.opponentMatches.Add(int.Parse(opponent.Key), opponent.Value.asInt);
        }

        // A null or empty stored name falls back to the same default the field starts with.
        if (string.IsNullOrEmpty(playerInfo.name)) {
            playerInfo.name = "Player";
        }

        return playerInfo;
    }

    /// <summary>
    /// Played counts are derived rather than stored. For example, 3 wins and 2 losses give 5.
    /// </summary>
    public int playedMultiPlayer {
        get { return wonMultiPlayer + lostMultiPlayer; }
    }

    public int playedSinglePlayer {
        get { return wonSinglePlayer + lostSinglePlayer; }
    }

    public void Save() {
        PlayerPrefs.SetString(saveKey, Serialize().ToString());
        // PlayerPrefs.Save writes the preferences to disk now instead of waiting for the
        // application to quit.
        PlayerPrefs.Save();
    }

    public static PlayerInfo Load() {
        // Reads back exactly the string Save wrote under the same key and rebuilds the profile
        // from it.
        string data = PlayerPrefs.GetString(saveKey);
        var node = JSONNode.CreateFromString(data);
        return Deserialize(node);
    }
}
