/*
 * Highlights a list of HUD buttons and completes two seconds after all of them are seen down on
 * the same poll. Activate stores the view manager and turns the highlights on. Deactivate turns
 * them off through the same FocusButtons loop. GetIsComplete polls the buttons. Buttons the HUD
 * cannot find are skipped in both places.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakeMoveAction : TutorialAction
{
	public List<ViewHud.HoverButtonItem> buttons;

    bool isComplete = false;
    const float doneDelay = 2f;
    ViewManager vm;
    float doneTime;

    public override void Activate ( ViewManager vm )
    {
        this.vm = vm;
        isComplete = false;
        FocusButtons(true);
    }

    public override void Deactivate ( ViewManager vm )
    {
        FocusButtons(false);
    }

    public override bool MustCompleteToBeDone
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Needs vm from Activate. Adding and removing use the same lookups, so the same buttons get
    /// the indicator and lose it.
    /// </summary>
    void FocusButtons ( bool on )
    {
        var vhud = vm.GetView<ViewHud>();
        var tuto = vm.GetView<ViewTutorial>();
        foreach (var name in buttons)
        {
            var button = vhud.GetButton(name);
            if (button != null)
            {
                if (on)
                {
                    tuto.FocusIndicatorOn(button.transform, vhud.GetIndicatorGroup(name));
                }
                else
                {
                    tuto.RemoveFocusIndicatorFrom(button.transform);
                }
            }
        }
    }

    public override bool GetIsComplete ()
    {
        if (isComplete == false)
        {
            var vhud = vm.GetView<ViewHud>();
            // Any found button that is not down ends this poll with false. Missing buttons never
            // block, so if none are found the action latches on its first poll.
            foreach (var name in buttons)
            {
                var button = vhud.GetButton(name);
                if (button != null)
                {
                    if (button.IsVisuallyDown == false)
                    {
                        return false;
                    }
                }
            }
            // Latches once, and later polls skip the button check, so releasing the buttons does
            // not undo completion. If all are down at t=4, the action is complete after t=6.
            doneTime = Time.time;
            isComplete = true;
        }
        return doneTime + doneDelay < Time.time;
    }
}
