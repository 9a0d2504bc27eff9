/*
 * Highlights a HUD element, chosen by item, while the action is active. It is marked non-vital and
 * GetIsComplete always returns false, so this action never finishes a step by itself.
 */
using UnityEngine;


public class FocusElementAction : TutorialAction
{
	public ViewHud.Element item; 
	Transform target;
    int targetGroup;

    ViewManager vm;

    public override void Activate(ViewManager vm)
    {
        this.vm = vm;
        IsVitalToCompleteStep = false;
        var vhud = vm.GetView<ViewHud>();
        // target may be null. Every later method checks it before using it.
        target = vhud.GetElement(item);
        targetGroup = vhud.GetIndicatorGroup(item);
        if (target == null)
        {
            return;
        }
        vm.GetView<ViewTutorial>().FocusIndicatorOn(target.transform, targetGroup);
    }

    public override bool MustCompleteToBeDone
    {
        get
        {
            return false;
        }
    }

    public override bool GetIsComplete ()
    {
        if (target == null)
        {
            return false;
        }
        // Polling only refreshes the indicator; the result stays false.
        vm.GetView<ViewTutorial>().FocusIndicatorOn(target.transform, targetGroup);
        return false;
    }

    public override void Deactivate ( ViewManager vm )
    {
        if(target == null)
        {
            return;
        }
        vm.GetView<ViewTutorial>().RemoveFocusIndicatorFrom(target.transform);
    }
}
