/*
 * Shows the versus cards, then reveals both avatars, removes the cards and steps the game runner
 * through the pre-game phase. When the runner confirms the Improvise phase, it hands the runner to
 * StateGame. Connection problems are checked every frame. Confirming the disconnect view disposes
 * of the runner and returns to home.
 */
using UnityEngine;
using tkd;
using System;

public class StatePreGame : BaseState
{
	private TkdGameRunner runner;
	private float startTime;
	private bool startedIntroAnimation;
	private bool gotoIntro;
	
	private ConnectionHandling connectionHandling;
	private float cameraReadyAtTime;
	private bool isPlayingCameraIntro = false;
	
	public StatePreGame (TkdGameRunner r)
	{
		runner = r;
	}

	/// <summary>
	/// The VS cards come up over the pre-game background; Update takes them down as the intro begins.
	/// </summary>
	public override void Begin()
	{
		connectionHandling = new ConnectionHandling(viewManager, ClickedOkInDisconnectView);
		viewManager.RemoveAllActiveViews();
		viewManager.AddToActiveViews<ViewPreGameBackground>();
		viewManager.AddToActiveViews<ViewPreGame>().UpdateView(session, runner);
	}

	/// <summary>
	/// A LAN match loads the arena the host chose (a local match's arena came with the state before).
	/// </summary>
	public override System.Collections.Generic.IList<Hello.Dependency.IDependency> GetDependencies()
	{
		var dependencies = new System.Collections.Generic.List<Hello.Dependency.IDependency>();
		if (runner.isNetworked)
			dependencies.Add(new DependencyArena(session, runner.confirmedState.ArenaIndex));
		return dependencies;
	}

	void ClickedOkInDisconnectView()
	{
		// The runner is disposed of before the state change, so the match does not keep running
		// behind the home screen.
		GoogleAnalyticsTkd.Disconnected("Lobby");
		
		runner.Dispose();
		session.GotoState(new StateHome(), true);
	}
	
	public override void Update()
	{
		base.Update();

		connectionHandling.HandleConnectionIssues(runner);

		if (Time.realtimeSinceStartup > startTime && !startedIntroAnimation)
		{
			// Roles 0 and 1 are the two fighters; their avatars are switched on only here, once
			// the cards go away.
			for (int roleid = 0; roleid < 2; ++roleid)
			{
				TkdAvatarNew avatar = runner.gameConfig.arenaConfig.GetAvatarNew(roleid).userToken as TkdAvatarNew;
				avatar.gameObject.SetActive(true);
			}
			// This flag makes the reveal run only once.
			startedIntroAnimation = true;

			viewManager.RemoveFromActiveViews<ViewPreGameBackground>();
			viewManager.RemoveFromActiveViews<ViewPreGame>();
			
			isPlayingCameraIntro = true;
			// Setting the ready time to now lets the check below set gotoIntro on a later frame;
			// once set, gotoIntro stays true.
			cameraReadyAtTime = Time.realtimeSinceStartup;
		}

		if (isPlayingCameraIntro && cameraReadyAtTime < Time.realtimeSinceStartup)
		{
			gotoIntro = true;
		}

		if (gotoIntro)
		{
			// A networked runner takes only the local input; a local runner is given the same step
			// action for both sides.
			if (runner.isNetworked)
				runner.Update(new Input2 { Action = (byte)TkdActions.PreGameStep });
			else
				runner.Update(new Input2 { Action = (byte)TkdActions.PreGameStep }, new Input2 { Action = (byte)TkdActions.PreGameStep });
		}
		else
		{
			// Before the intro starts, the runner is updated with no input, which keeps the
			// simulation and connection moving.
			runner.Update();
		}

		// Only the Improvise phase leaves this state; every other phase keeps the pre-game
		// running.
		switch (runner.confirmedPhase)
		{
			case SimulationPhase.Improvise:
				session.GotoState(new StateGame(runner), true);
				break;
		}
	}
	
	/// <summary>
	/// Moves the ready time to one second after this call, which delays the switch to step input.
	/// </summary>
	void CameraReady()
	{
		cameraReadyAtTime = Time.realtimeSinceStartup + 1.0f;
	}
}
