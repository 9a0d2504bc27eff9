using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tkd {
    public enum SimulationPhase {
        Arena, Connected, Connecting, Countdown, Ended, GameOver, Improvise, InGame, Loading, LoadingToBattle, Lobby, Options, PreGame, READYTOPLAY, RoundIdle, Scoreboard, SelectCharacters
    }
}
