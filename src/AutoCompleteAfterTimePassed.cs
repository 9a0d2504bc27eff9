/*
 * Lets a tutorial step move on once TimePassed seconds have elapsed since Activate, and shows the
 * tutorial's next button from then on. The action marks itself non-vital and does not have to
 * complete.
 */
using UnityEngine;

public class AutoCompleteAfterTimePassed : TutorialAction
{
    public float TimePassed;
    public override bool MustCompleteToBeDone { get { return false; } }

    float startTime;
    ViewTutorial viewTutorial;
    public override void Activate ( ViewManager vm )
    {
        IsVitalToCompleteStep = false;
        viewTutorial = vm.GetView<ViewTutorial>();
        startTime = Time.time;
    }

    public override void Deactivate ( ViewManager vm )
    { 
    }

    public override bool GetIsComplete ()
    {
        // The check is strictly later than the limit. With TimePassed 3 and a start at 10, it
        // first holds once Time.time passes 13, and each true poll shows the next button again.
        bool timePassed = startTime + TimePassed < Time.time;
        if(timePassed)
        {
            viewTutorial.ShowNextButton(true);
        }
        return timePassed;
    }
}
