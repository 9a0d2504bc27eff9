using tkd;

public partial class StateScoreBoard : BaseState
{
    private bool isLocalPlayerWinner { get { throw new System.NotImplementedException(); } }
}
