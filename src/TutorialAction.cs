/*
 * Base asset for tutorial actions. Activate and Deactivate bracket an action's life and
 * GetIsComplete is polled. By default an action never completes and need not complete.
 */
using UnityEngine;

public abstract class TutorialAction : ScriptableObject  
{
    public ApplicationSession session;
	public abstract void Activate(ViewManager vm);
	public abstract void Deactivate(ViewManager vm);

    [HideInInspector]
    public bool IsVitalToCompleteStep = true;

	public virtual bool GetIsComplete() { return false; }

    public virtual bool MustCompleteToBeDone { get { return false; } }
}
