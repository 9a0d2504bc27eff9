/*
 * Records one match's setup, with the local player and the opponent, a networked flag, the game
 * mode and win and loss counters. Each player setter first sends that player's voice to the audio
 * system, using slot 0 for me and slot 1 for the opponent.
 */
using MEC;

public class GameSession
{
    public bool isNetworked;
    public GameMode mode;

    OpponentDefinition _me;

    public OpponentDefinition me
    {
        get { return _me; }
        private set {
            // A null value would throw here, before anything is stored.
            AudioInterface.GenericAction("SetVoice", 0, value.voice);
            _me = value;
        }
    }

    OpponentDefinition _opponent;

    public OpponentDefinition opponent
    {
        get { return _opponent; }
        set {
            AudioInterface.GenericAction("SetVoice", 1, value.voice);
            _opponent = value;
        }
    }

    public int MatchesWon;
    public int MatchesLost;


    public void SetMe(PlayerInfo playerInfo)
    {
        // Assigning through the setter sets the voice, then the user's name and avatar are applied
        // to the same object.
        me = OpponentDatabase.Instance.User;
        me.SetUserNameAndAvatar(playerInfo);
    }
}
