/*
 * Builds and parses the "hash::name" string that identifies a player across sessions.
 * GenerateForThisDevice sets the name and a hash of a random id that is stored once per install in
 * PlayerPrefs. The data property renders both values. Decode reads them back, either directly or
 * through SetSessionInfo, which also records the opponent's premium flag.
 */
using System;
using UnityEngine;

public class NameIdSerializer {
    private string _playerName;

    private static int thisDeviceId {
        get {
            // A stored value of 0 means "no id yet". In that case a random id is drawn and
            // persisted, so later reads in this install return the same value.
            int deviceId = PlayerPrefs.GetInt("deviceId", 0);
            if (deviceId == 0) {
                deviceId = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                PlayerPrefs.SetInt("deviceId", deviceId);
            }
            return deviceId;
        }
    }

    int GetThisDeviceIdHash() {
        // A fixed prefix is joined to the device id before hashing, so the hash is taken over text
        // rather than the raw number.
        return StableHash("taekwondo" + thisDeviceId);
    }

    // The engine's string hash is the same in every run; .NET's is not, and the id must be.
    static int StableHash(string text) {
        int hash = 0;
        foreach (char c in text) {
            // In C#'s default unchecked context this wraps on overflow, so long inputs still give
            // an int. For example, "ab" gives 0*31+97 = 97, then 97*31+98 = 3105.
            hash = hash * 31 + c;
        }
        return hash;
    }

    public string playerName {
        get {
            return _playerName ?? "Unset";
        }

        set {
            _playerName = value;
        }
    }

    public string data {
        get {
            // Decode splits this back into the same pair. For example, hash -42 and name "Ann"
            // give "-42::Ann".
            return deviceIdHash + "::" + playerName;
        }
    }

    public void GenerateForThisDevice(string playerName) {
        this.playerName = playerName;
        deviceIdHash = GetThisDeviceIdHash();
    }

    public void SetSessionInfo(UdpKit.UdpSession sessionInfo) {
        Decode(sessionInfo.ServerName);
        opponentHasPremium = sessionInfo.GetHasPremium();
    }

    public bool Decode(string encodedData) {
        int parsedHash;

        // IndexOf finds the first "::", so a name may itself contain "::". A null input throws
        // here. Examples: "12::Bob" parses to 12, and "ab::Bob" hashes "ab". Both "::Bob" (split
        // 0) and "Bob" fall to the else branch.
        int split = encodedData.IndexOf("::");
        if (split > 0) {
            playerName = encodedData.Substring(split + 2);
            if(int.TryParse(encodedData.Substring(0, split), out parsedHash)) {
                deviceIdHash = parsedHash;
                return true;
            } else {
                deviceIdHash = StableHash(encodedData.Substring(0, split));
                return true;
            }
        } else {
            playerName = "Unknown";
            if (int.TryParse(encodedData, out parsedHash)) {
                deviceIdHash = parsedHash;
                return true;
            }
            // On failure the name has already been set to "Unknown", but deviceIdHash keeps its
            // previous value.
            return false;
        }
    }

    public int deviceIdHash { get; private set; }
    public bool opponentHasPremium { get; private set; }

}
