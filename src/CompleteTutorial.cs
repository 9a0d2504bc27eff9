/*
 * Ends the tutorial. Activate turns the next button into an OK button, hides the HUD pause button
 * and records completion on the player. Clicking OK disposes any running game runner and switches
 * to the home state. Deactivate shows the pause button again.
 */
using UnityEngine;

public class CompleteTutorial : TutorialAction
{
    void OnClickedOk ()
    {
        Debug.Log("Goto home");

        if(session.stateGame.GameRunner != null)
        {
            session.stateGame.GameRunner.Dispose();
        }
        session.GotoState(new StateHome(StateHome.State.Default), true);
    }
	public override void Activate(ViewManager vm)
    {
		vm.GetView<ViewTutorial>().ShowNextButton(true);
		vm.GetView<ViewTutorial>().ShowOkButtonInsteadOfNext(OnClickedOk);
        vm.GetView<ViewHud>().buttonPause.gameObject.SetActive(false);

        // The flag guard means the save and the analytics event happen only the first time the
        // tutorial is completed.
        if(!session.playerInfo.hasCompletedTutorial)
        {
            session.playerInfo.hasCompletedTutorial = true;
            session.playerInfo.Save();

            GoogleAnalyticsTkd.TutorialComplete();
        }

	}
	public override void Deactivate(ViewManager vm)
	{
		vm.GetView<ViewHud>().buttonPause.gameObject.SetActive(true);
	}
}
