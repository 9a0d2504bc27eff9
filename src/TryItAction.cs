/*
 * Shows the tutorial's try-it prompt while active and hides it on deactivation. It never reports
 * itself complete.
 */
using UnityEngine;

public class TryItAction : TutorialAction
{
    public override bool MustCompleteToBeDone { get { return false; } }

    public override void Activate(ViewManager vm)
	{
		vm.GetView<ViewTutorial>().ShowTryIt();
	}
	
	public override void Deactivate(ViewManager vm)
	{
		vm.GetView<ViewTutorial>().HideTryIt();	
	}
	
}
