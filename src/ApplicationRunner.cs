using UnityEngine;
using Hello.ApplicationStateMachine;

/// <summary>
/// Builds the game in the Boot scene: the state machine and the session. It survives scene loads,
/// starts at StateBoot and updates the current state every frame.
/// </summary>
public class ApplicationRunner : MonoBehaviour
{
    private ApplicationStateHandler<BaseState> _stateMachine;
    private ApplicationSession _session;

    public ApplicationSession session
    {
        get { return _session; }
    }

    public BaseState currentState
    {
        get { return _stateMachine.currentState; }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _stateMachine = new ApplicationStateHandler<BaseState>();
        _session = new ApplicationSession(_stateMachine, null);
    }

    private void Start()
    {
        _session.GotoState(new StateBoot(), false);
    }

    private void Update()
    {
        _stateMachine.Update();
    }
}
