using System;
using UnityEngine;

public partial class TkdGameRunner {
    public tkd.SimulationPhase confirmedPhase { get { return g.ConfirmedState.Phase; } }
    public tkd.SimulationPhase predictedPhase { get { return g.PredictedState.Phase; } }

    /// <summary>
    /// The name the player sent in the options, without padding; null before it arrived.
    /// </summary>
    public string PlayerName(int playerIndex) {
        var name = g.ConfirmedState.Name(playerIndex);
        return name == null ? null : name.Trim(trimNameChars);
    }

    private bool AllOptionsDone() {
        return confirmedState.Options(0).AllSelected && confirmedState.Options(1).AllSelected;
    }

    /// <summary>
    /// Loads the fighter and its mesh, dressed as the avatar the player chose, and keeps it hidden
    /// until the pre-game shows it (the local test scene has no pre-game: there it shows at once).
    /// </summary>
    private unsafe void LoadPlayerAvatar(int playerIndex) {
        var avatar = confirmedState.Avatars[playerIndex] ?? g.LoadAvatar(playerIndex);
        var mesh = avatar.userToken as TkdAvatarNew;
        if (mesh != null) {
            mesh.LoadAvatar(confirmedState.Player(playerIndex)->Avatar);
            mesh.gameObject.SetActive(g.mode == tkd_game.GameConfig.Mode.Test);
        }
    }

    /// <summary>
    /// Places the avatars where the world has them and, in the fight, poses them in their moves;
    /// a fighter reeling from a hit pulses.
    /// </summary>
    private unsafe void AfterUpdate() {
        var w = predictedState;
        bool fighting = w.Phase == tkd.SimulationPhase.Arena || w.Phase == tkd.SimulationPhase.RoundIdle;
        for (int i = 0; i < 2; i++) {
            var avatar = w.Avatars[i] == null ? null : w.Avatars[i].userToken as TkdAvatarNew;
            if (avatar == null || w.Phase < tkd.SimulationPhase.Improvise || w.Phase > tkd.SimulationPhase.RoundIdle) {
                continue;
            }
            var p = w.Player(i);
            avatar.transform.position = new Vector3(p->Position.x.ToFloat(), 0, 0);
            avatar.transform.rotation = Quaternion.Euler(0, p->Facing * 90, 0);
            if (fighting && avatar.bones != null) {
                Animate(w, i, p->Move, 0, p->MoveFrame);
                PulseAvatar(w, i, p->Move == tkd.MoveType.ST_HT_Hit ? 1 : 0, avatar.onHitRimPulse);
            }
        }
    }

    private void HandleEvents(tkd.World w) {
        foreach (var ev in w.Events) {
            HandleEvent(w, ev);
        }
    }

    private void OnClinchPushAway(tkd.World w, tkd.State.Arena.Event ev) {
        AudioInterface.PlaySound("fx_Swing");
        PlayFxOnPlayer(w, ev, "Particles/Move");
    }

    private static GameObject GetFx(string resourcePath) {
        GameObject fx;
        if (!resourcesCache.TryGetValue(resourcePath, out fx)) {
            fx = (GameObject)Resources.Load(resourcePath);
            resourcesCache.Add(resourcePath, fx);
        }
        return fx;
    }

    private void PlayFxOnPlayer(tkd.World w, tkd.State.Arena.Event ev, string resourcePath) {
        var avatar = w.Avatars[ev.Player].userToken as TkdAvatarNew;
        if (avatar != null) {
            GameObject.Instantiate(GetFx(resourcePath), avatar.transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// At the hit player's body or head.
    /// </summary>
    private void PlayFxOnCollider(tkd.World w, tkd.State.Arena.Event ev, string resourcePath) {
        var avatar = w.Avatars[ev.Player].userToken as TkdAvatarNew;
        if (avatar != null) {
            var bone = ev.PlayerCollider == 0 ? avatar.bodyFxBone : avatar.headFxBone;
            GameObject.Instantiate(GetFx(resourcePath), (bone != null ? bone : avatar.transform).position, Quaternion.identity);
        }
    }
}
