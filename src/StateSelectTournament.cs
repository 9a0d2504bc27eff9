/*
 * Runs the tournament arena selection screen. Lock state for each arena lives in static fields, so
 * it persists between visits. On each Begin the stored locks are compared with the player's
 * current unlocks, and any difference plays as an unlock or re-lock animation, alongside a
 * one-time win animation. While any of these animations plays, presses, clicks and back are
 * ignored, and view input stays off until Update sees them finish. A playable, allowed stage
 * becomes a tournament and moves to the opponent or progression state.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hello.Dependency;

public class StateSelectTournament : BaseState
{
	static bool isInitialized = false;
	static bool[] isLocked;
	bool enableInputWhenNotPlayingAnimation;
	
	void Initialize()
	{
		// Runs once for the lifetime of the static fields. Lock slot i tracks arena value i + 1
		// and is seeded from the current unlocks, so the first Begin has no difference to animate.
		if (isInitialized) return;
		isInitialized = true;
		isLocked = new bool[ViewSelectTournament.lockCount];

		for(int i = 0; i < ViewSelectTournament.lockCount; i++) {
			isLocked[i] = !isArenaPlayable((Arena)(i + 1));
		}
	}
	
		ViewSelectTournament view;

		public override void Begin ()
		{
			AudioInterface.PlayDefinedSound ("MenuMusic", "PlayMenuMusic");
			Initialize();
			base.Begin();

			// Make sure no battle arena is loaded
			if(session.loadedArena != null && session.loadedArena.gameObject != null) {
				GameObject.Destroy(session.loadedArena.gameObject);
			}

			viewManager.RemoveAllActiveViews();

			view = viewManager.AddToActiveViews<ViewSelectTournament>();
			view.buttonBack.Click = GoBack;
			view.transformStoryAssets.gameObject.SetActive( !session.playerInfo.hasPlayedTutorial);
			
			foreach(Button b in view.buttonsSelect) {
			b.ClickElement = OnClickedStage;
			b.PressedElement = OnPressedStage;
		}

		PlayAnimations ();
	}

	private void PlayAnimations() {

		for(int i = 0; i < ViewSelectTournament.lockCount; i++) {
			var arena = (Arena)(i + 1);
			// Each slot falls into one of four cases. A newly unlocked slot plays forward at speed
			// 1 and a newly locked one plays backward at speed -1. An unchanged slot snaps to its
			// start frame if locked or its end frame if unlocked.
			if(isLocked[i] && isArenaPlayable(arena)) {
				isLocked[i] = false;
				view.unlock[i].speed = 1f;
				view.unlock[i].Play();
			}
			else if(!isLocked[i] && !isArenaPlayable(arena)) {
				isLocked[i] = true;
				view.unlock[i].speed = -1f;
				view.unlock[i].Play();
			} else if(isLocked[i]) {
				view.unlock[i].SampleStart();
			} else if(!isLocked[i]) {
				view.unlock[i].SampleEnd();				
			}
		}

		if(session.playerInfo.wonKorea) {
			// The win animation and its popup play once; the saved flag makes later visits show
			// the end frame instead.
			if(!session.playerInfo.hasPlayedWonKorea) {
				session.playerInfo.hasPlayedWonKorea = true;
				session.playerInfo.Save();
				view.winGame.Stop();
				view.winGame.SampleStart();
				view.winGame.Play(ShowWonGamePopup);
			} else {
				view.winGame.Stop();
				view.winGame.SampleEnd();
			}
		} else {
			view.winGame.Stop();
			view.winGame.SampleStart();
		}


		// Update turns input back on once no animation is playing.
		if(isPlayingAnimation) {
			view.inputEnabled = false;
			enableInputWhenNotPlayingAnimation = true;
		}
	}

	void ShowWonGamePopup() {
		ViewStoryPopup.ShowPopup<ViewStoryPopup> (viewManager, view, "winscreen.title", "winscreen.bread", "winscreen.button", null);
	}

	private bool isArenaPlayable(Arena arena) {
		return session.playerInfo.GetIsArenaUnlocked(arena);
	}

	public override void End ()
	{
		view.buttonBack.Click = null;
		foreach (Button b in view.buttonsSelect)
		{
			b.ClickElement = null;
		}
	}

	private void OnPressedStage(Button button) {
		if(isPlayingAnimation) {
			return;
		}

		var viewSelect = viewManager.GetView<ViewSelectTournament>();
		var index = Array.IndexOf(viewSelect.buttonsSelect, button);

		// The button's index in buttonsSelect is cast directly to Arena.
		Arena arena = (Arena)index;

		if(!isArenaPlayable(arena)) {
			// Only Korea and Mexico have lock-click feedback, using clickedLocks slots 1 and 0.
			if(arena == Arena.Korea && view.clickedLocks[1] != null) {
				view.clickedLocks[1].Play();
			}
			if(arena == Arena.Mexico && view.clickedLocks[0] != null) {
				view.clickedLocks[0].Play();
			}
		}
	}


	private void OnClickedStage(Button button)
	{
		if(isPlayingAnimation) {
			return;
		}

		var viewSelect = viewManager.GetView<ViewSelectTournament>();
		var index = Array.IndexOf(viewSelect.buttonsSelect, button);

		Arena arena = (Arena)index;

		if(!isArenaPlayable(arena)) {
			AudioInterface.PlaySound("gui_TournamentLocked");
		}else 
		if(arena != Arena.Dojang && !session.hasPremium) {
			ViewBuyGamePopup.ShowPopup(viewManager, view, "select.tournament.buygame.title",
                          "select.tournament.buygame.bread",
                          "tournament",
                          session,
                          null);
		} else {
			StartArena(arena);
		}
	}

	private void StartArena(Arena arena) {
		AudioInterface.PlaySound("gui_Button");
		// A coin flip from GetIsNight swaps Iran, Mexico or Korea for its night variant about half
		// the time; Dojang is never changed.
		if (GetIsNight())
		{
			switch (arena)
			{
			case Arena.Iran:
				arena = Arena.Iran_Night;
				break;
			case Arena.Mexico:
				arena = Arena.Mexico_Night;
				break;
			case Arena.Korea:
				arena = Arena.Korea_Night;
				break;
			}                
		}
		
		// Create a tournament out of selected arena.
		
		session.tournament = Tournament.Load(arena);
		
		AudioInterface.GenericAction("SetAudioEffects", arena);

		if (arena == Arena.Dojang)
		{
			session.GotoState(new StateSelectDojanOpponent(), true);
		}
		else
		{				
			session.GotoState(
				new StateTournamentProgression(arena, StateTournamentProgression.ProgressResult.Nothing), true);
		}
	}
	
	bool GetIsNight()
	{
		return UnityEngine.Random.value < 0.5f;
	}


	bool isPlayingAnimation {
		get {
			// Any unlock animation or the win animation counts as playing.
			for(int i = 0; i < view.unlock.Length; i++) {
				if(view.unlock[i].isPlaying) {
					return true;
				}
			}
			return view.winGame.isPlaying;
		}
	}

	public override void Update ()
	{
		base.Update();

		if(enableInputWhenNotPlayingAnimation && !isPlayingAnimation) {
			enableInputWhenNotPlayingAnimation = false;
			view.inputEnabled = true;
		}
	}
	
	public override void GoBack()
	{
		if(isPlayingAnimation || !view.inputEnabled) {
			return;
		}
		AudioInterface.PlaySound("gui_Button");
		session.GotoState(new StateHome(StateHome.State.Default), true);
	}

	public override System.Collections.Generic.IList<Hello.Dependency.IDependency> GetDependencies()
	{
		var deps = new List<IDependency>();
		
		deps.Add(new DependencyGUI(session));
		
		return deps;
	}
}
