/*
 * Two tests of PlayerInfo. The first fills every instance field by reflection, saves, loads, and
 * compares field by field. The second checks the free-match rule for an unpaid joiner. A host's
 * announced id is decoded from its NameIdSerializer data, as a joiner would receive it. That id is
 * the same in each run on one prefs file and different on a new one. One recorded match against a
 * host closes joining to that host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerInfoTests
{
    [Fact]
    public void SavedPlayerInfoLoadsBackWithEveryField()
    {
        // Every field, private ones included, gets a value that is not its default.
        var saved = new PlayerInfo();
        var fields = typeof(PlayerInfo).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        int number = 1;
        foreach (var field in fields)
        {
            // Ints get 1, 2, 3 and so on, so two int fields swapped on load would fail. Any field
            // that is not an int, bool or string gets the dictionary, with a negative key among
            // its entries.
            if (field.FieldType == typeof(int)) field.SetValue(saved, number++);
            else if (field.FieldType == typeof(bool)) field.SetValue(saved, true);
            else if (field.FieldType == typeof(string)) field.SetValue(saved, "Kim");
            else field.SetValue(saved, new Dictionary<int, int> { { 4242, 1 }, { -7, 3 } });
        }

        saved.Save();
        var loaded = PlayerInfo.Load();

        foreach (var field in fields)
            Assert.Equal(field.GetValue(saved), field.GetValue(loaded));
    }

    /// <summary>
    /// An unpaid joiner has one free match against each host, whose announced id is the same in
    /// every run of its install and differs from another install's.
    /// </summary>
    [Fact]
    public void AnUnpaidJoinerHasOneFreeMatchPerHostOverTheHostsRestarts()
    {
        PlayerPrefs.path = null;
        var bo = new ApplicationSession(null, null);
        string ann = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        // The host install's prefs file with a fixed device id, so each run on it announces the
        // same id.
        File.WriteAllText(ann, "{\"deviceId\":\"42\"}");
        // One run of the host: prefs point at the file, then its own id is generated and saved.
        // Its data is then decoded the way a joiner sees it.
        Func<string, NameIdSerializer> announced = prefs => {
            PlayerPrefs.path = prefs;
            var own = new NameIdSerializer();
            own.GenerateForThisDevice("Ann");
            PlayerPrefs.Save();
            var seen = new NameIdSerializer();
            seen.Decode(own.data);
            return seen;
        };

        NameIdSerializer first = announced(ann);
        Assert.Equal(1279202988, first.deviceIdHash);
        Assert.True(bo.playerInfo.isAllowedToJoin(first, bo));
        bo.playerInfo.increasePlayedMatchesWithOpponent(first);
        Assert.False(bo.playerInfo.isAllowedToJoin(announced(ann), bo));
        // A new prefs file stands for another install, whose different id gets its own free match.
        Assert.True(bo.playerInfo.isAllowedToJoin(announced(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs")), bo));
    }
}
