using UnityEngine;
using tkd;
using tkd.State.Arena;

public partial class StateGame : BaseState
{
    private bool isPaused { get { throw new System.NotImplementedException(); } }
    private int Round { get { throw new System.NotImplementedException(); } }

    private void HandleCountDown() { }
    private void HandleArena() { }
    private void UpdateHud(ArenaState arena, bool isCountdown) { }
}
