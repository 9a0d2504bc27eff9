using System.Collections.Generic;
using UnityEngine;
using Hello.Dependency;

/// <summary>
/// A screen of the game: it knows the session and its view manager, lists what must be loaded
/// before it begins, and goes back when Escape (Android's back key) is released.
/// </summary>
public class BaseState : Hello.ApplicationStateMachine.ApplicationState
{
    public ApplicationSession session { get; set; }

    protected ViewManager viewManager
    {
        get { return session.viewManager; }
    }

    public override void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GoBack();
        }
    }

    public virtual void GoBack()
    {
    }

    public virtual IList<IDependency> GetDependencies()
    {
        return new List<IDependency>();
    }
}
