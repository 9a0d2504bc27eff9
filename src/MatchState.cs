/// <summary>
/// Match progress states with explicit values from 0 (Empty) to 3 (Winner).
/// </summary>
public enum MatchState
{
    Empty = 0,
    WaitingOpponent = 1,
    ReadyForFight = 2,
    Winner = 3,
}
