using System;
using UnityEngine;

public partial class TkdGameRunner {
    public tkd.SimulationPhase confirmedPhase { get { throw new NotImplementedException(); } }
    public tkd.SimulationPhase predictedPhase { get { throw new NotImplementedException(); } }

    public string PlayerName(int playerIndex) { throw new NotImplementedException(); }
    private bool AllOptionsDone() { throw new NotImplementedException(); }
    private void LoadPlayerAvatar(int playerIndex) { }
    private void AfterUpdate() { }
    private void HandleEvents(tkd.World w) { }
    private void OnClinchPushAway(tkd.World w, tkd.State.Arena.Event ev) { }
    private void PlayFxOnPlayer(tkd.World w, tkd.State.Arena.Event ev, string resourcePath) { }
    private void PlayFxOnCollider(tkd.World w, tkd.State.Arena.Event ev, string resourcePath) { }
}
