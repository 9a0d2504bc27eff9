/*
 * Highlights one HUD button, chosen by item, and completes two seconds after the player first
 * presses it. Activate looks up the button and its indicator group. GetIsComplete reapplies the
 * highlight on each poll until the press is seen, and Deactivate removes it. If the HUD has no
 * such button, the action reports complete at once.
 */
using UnityEngine;

public class FocusButtonAction : TutorialAction
{
	public ViewHud.HoverButtonItem item; 
	HoverButton target;
    int targetGroup;
	
	bool isDone;
    const float doneDelay = 2f;
    ViewManager vm;
    float doneTime;
    
    public override void Activate ( ViewManager vm )
    {
        this.vm = vm;
        isDone = false;

        var vhud = vm.GetView<ViewHud>();
        target = vhud.GetButton(item);
        targetGroup = vhud.GetIndicatorGroup(item);

        // With no button there is nothing to highlight; GetIsComplete and Deactivate check too.
        if (target != null)
        {
            vm.GetView<ViewTutorial>().FocusIndicatorOn(target.transform, targetGroup);
        }
    }

    public override bool MustCompleteToBeDone
    {
        get
        {
            return true;
        }
    }

    public override bool GetIsComplete ()
    {
        if (target == null)
        {
            return true;
        }

        // Only the first press sets doneTime, so later presses don't push the finish back.
        if(target.IsVisuallyDown && isDone == false )
        {
            isDone = true;
            doneTime = Time.time;
        }

        if(!isDone)
        {
            vm.GetView<ViewTutorial>().FocusIndicatorOn(target.transform, targetGroup);
        }

		// If the button was pressed at t=5, this becomes true once Time.time passes 7.
		return isDone && doneTime + doneDelay < Time.time;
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
