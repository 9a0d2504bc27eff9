using RenvaTra.ChainReaction;
using Hello.Dependency;

/// <summary>
/// One step of a load chain: starts loading a dependency and updates it until it is loaded.
/// </summary>
public class DependencyLoadChainEvent : IChainReactionEvent
{
    private IDependency _dependency;

    public DependencyLoadChainEvent(IDependency pDependency)
    {
        _dependency = pDependency;
    }

    public ITimeProvider timeProvider { get; set; }

    public void Begin()
    {
        _dependency.Load();
    }

    public void Update()
    {
        _dependency.Update();
    }

    public void End()
    {
    }

    public bool CheckComplete()
    {
        return _dependency.isLoaded;
    }
}
