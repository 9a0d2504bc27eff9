/*
 * Network settings stored as an asset (packet loss, ping mean and jitter), plus per-player option
 * data and the arena and game mode enums.
 */
using UnityEngine;

public class TkdNetworkConfig
  : ScriptableObject
{
    [SerializeField]
    public float packetLoss;

    [SerializeField]
    public int pingMean;

    [SerializeField]
    public int pingJitter;

}

public struct TkdPlayerOptions
{
    public string Name;

    // Arena enum for this
    public byte Arena;
    public bool ArenaSet;

    // Avatar Id
    public byte Avatar;

    // Powers
    public byte[] Powers;
}

public enum Arena
{
    Iran, Mexico, Korea, Dojang, Iran_Night, Mexico_Night,
    Korea_Night,
}

public enum GameMode
{
    Normal,
    Tutorial,
    FirstBoot,
}
