using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hello.Dependency;

public class BaseState : Hello.ApplicationStateMachine.ApplicationState {
    public virtual IList<IDependency> GetDependencies() { throw new System.NotImplementedException(); }
    public virtual void GoBack() { }
    public ApplicationSession session { get; set; }
    protected ViewManager viewManager { get; }
}
