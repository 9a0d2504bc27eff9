/*
 * Parses version strings leniently and shortens them to major.minor plus the first digit of the
 * build number.
 */
using System;
using UnityEngine;

public static class VersionUtil {
    public static Version CreateVersionFromString(string v) {
        try {
            return new Version(v);
        } catch {
        }
        // Reached only when parsing threw, including for null input; new Version() reads as 0.0.
        return new Version();
    }

    public static string TrimVersion(string v) {
        return TrimVersion(CreateVersionFromString(v));
    }

    public static string TrimVersion(Version v) {
        // Build is -1 when absent, so it is clamped to 0. For example, "1.4.27" gives "1.4.2", and
        // "bad" gives "0.0.0".
        return (v.Major + "." + v.Minor + "." + Math.Max(v.Build, 0).ToString().Substring(0, 1));
    }
}
