/*
 * Runs the home menu. Begin removes any arena left loaded, shows the 3D avatar and home views,
 * wires the menu buttons to other states, starts the menu music, and shows either a guide popup or
 * a purchase popup. The player's saved tutorial flags decide which hint highlights appear. In
 * debug builds, Update cycles a fake premium setting and reloads home. Going back quits the
 * application.
 */
using UnityEngine;
using System.Collections;

public class StateHome : BaseState
{
	private TkdUnityRepository repo;
	private tkd.Anim anim;
	private ViewHome home;
	private ViewHome3d view3d;
	/// <summary>
	/// Default shows guide popups; ShowBuyPopupFromGame replaces them with the premium or purchase
	/// popup.
	/// </summary>
	public enum State
	{
		Default,
		ShowBuyPopupFromGame,
	}
	State state;
	/// <summary>
	/// Touch count from the previous frame, used to spot the moment a touch of three or more
	/// fingers is released.
	/// </summary>
	int lastTouchCount = 0;
	public StateHome(State state=State.Default)
	{
		this.state = state;
	}
	/// <summary>
	/// Static, so the story popup appears at most once per application run, however often home is
	/// entered.
	/// </summary>
	static bool seenStoryPopupThisSession = false;
	public override void Begin()
	{
		// The arena left from a fight is destroyed so it does not stay in the scene behind the
		// menu.
		if (session.loadedArena != null)
		{
			if (session.loadedArena.gameObject!=null)
				Object.Destroy(session.loadedArena.gameObject);
		}

		viewManager.RemoveAllActiveViews();
		
		view3d = viewManager.AddToActiveViews<ViewHome3d>();
		home = viewManager.AddToActiveViews<ViewHome>();
		
		home.buttonSolo.Click = OnClickedSolo;
		home.buttonMulti.Click = OnClickedMulti;
		home.buttonSelectCharacter.Click = OnClickedSelectCharacter;
		home.buttonWWW.Click = OnClickedWWW;
		home.ButtonSettings.Click = OnClickedSettings;
		
		home.textPlayerName.text = session.playerInfo.name;
		
		if (view3d.avatar != null)
		{
			view3d.avatar.Setup(session.playerInfo.avatar);
			// restore framerate everytime since this is the character selector framerate
			view3d.avatar.FramesPerSecond = 45;
			view3d.avatar.Play("AvatarMale01@CharacterSelect01");
		}

		home.textVersion.text = session.versionString;
		// maxChars only grows to fit the version string, so the text is never cut short.
		if (home.textVersion.maxChars < home.textVersion.text.Length)
			home.textVersion.maxChars = home.textVersion.text.Length;

		// Clearing gameSession leaves no fight session attached while the player is in the menu.
		session.gameSession = null;
		
		PlayMusic();

		if (state == State.Default)
		{
			SetupGuide();
		}
		else if (state == State.ShowBuyPopupFromGame)
		{
			// Entry from a fight offers the game purchase to players without it; players who have it
			// are told that their opponent needs it.
			if (session.hasPremium)
				ViewStoryPopup.ShowPopup<ViewStoryPopup>(viewManager, home, "select.opponent.needpremium.title", "select.opponent.needpremium.body", null, null);
			else
				ViewBuyGamePopup.ShowPopup(viewManager, home, "select.lobby.buygame.title", "select.lobby.buygame.bread", "lobby", session, null);
		}
			
		// Before the tutorial, the solo button is highlighted; after it, until the lobby guide is
		// seen, the multiplayer button is; after that, none. If any of the four highlight objects
		// is missing, none of them is toggled, but the story assets are still switched.
		if (!session.playerInfo.hasPlayedTutorial)
		{
			home.transformStoryAssets.gameObject.SetActive(true);
			
			// Enable first bling
			if(home.BlingSoloButton!=null && home.BlingMultiButton!=null && home.ExclamationSolo!=null && home.ExclamationMulti!=null){
				home.BlingSoloButton.gameObject.SetActive(true);
				home.ExclamationSolo.gameObject.SetActive(true);
				home.BlingMultiButton.gameObject.SetActive(false);
				home.ExclamationMulti.gameObject.SetActive(false);
			}
		}
		else if (!session.playerInfo.hasSeenLobbyGuide)
		{
			home.transformStoryAssets.gameObject.SetActive(true);
			
			// Enable second bling
			if(home.BlingSoloButton!=null && home.BlingMultiButton!=null && home.ExclamationSolo!=null && home.ExclamationMulti!=null){
				home.BlingSoloButton.gameObject.SetActive(false);
				home.ExclamationSolo.gameObject.SetActive(false);
				home.BlingMultiButton.gameObject.SetActive(true);
				home.ExclamationMulti.gameObject.SetActive(true);
			}
		}
		else
		{
			home.transformStoryAssets.gameObject.SetActive(false);
			
			// Disable blings
			if(home.BlingSoloButton!=null && home.BlingMultiButton!=null && home.ExclamationSolo!=null && home.ExclamationMulti!=null){
				home.BlingSoloButton.gameObject.SetActive(false);
				home.ExclamationSolo.gameObject.SetActive(false);
				home.BlingMultiButton.gameObject.SetActive(false);
				home.ExclamationMulti.gameObject.SetActive(false);
			}
		}
	}

	void PlayMusic()
	{
		// Saved mute choices are applied to the Music and SFX buses before the menu music starts.
		AudioInterface.GenericAction("SetBusMuteValue", "Music", session.playerInfo.hasTurnedOffMusic);
		AudioInterface.GenericAction("SetBusMuteValue", "SFX", session.playerInfo.hasTurnedOffSoundEffects);
		AudioInterface.FadeOutChannel("Music");
		AudioInterface.PlayDefinedSound("MenuMusic", "PlayMenuMusic");
	}
	
	/// <summary>
	/// After the tutorial, the multiplayer guide appears once ever, with text that depends on
	/// whether the tutorial was completed. Before the tutorial, the story popup appears once per
	/// run.
	/// </summary>
	void SetupGuide()
	{
		if (session.playerInfo.hasPlayedTutorial)
		{
			if (!session.playerInfo.hasSeenMultiplayerGuide)
			{
				// The flag is saved before the popup opens, so the guide does not return even if
				// the app closes while it is showing.
				session.playerInfo.hasSeenMultiplayerGuide = true;
				session.playerInfo.Save();
				
				if (session.playerInfo.hasCompletedTutorial)
					ViewStoryPopup.ShowPopup<ViewStoryPopup>(viewManager, home, "home.story.multiplayer.title", "home.story.multiplayer.bread", null);
				else	
					ViewStoryPopup.ShowPopup<ViewStoryPopup>(viewManager, home, "home.story.multiplayer.notutorial.title", "home.story.multiplayer.notutorial.bread", null);
			}
		}
		else
		{
			if (!seenStoryPopupThisSession)
			{
				seenStoryPopupThisSession = true;
				home.transformStoryAssets.gameObject.SetActive(true);
				ViewStoryPopup.ShowPopup<ViewStoryPopup>(viewManager, home, "home.story.title", "home.story.bread", null);
			}
		}
	}
	
	/// <summary>
	/// Returns true only in debug builds: either on the frame the touch count falls below three
	/// after being three or more, or when Space is released. That frame returns before
	/// lastTouchCount is updated.
	/// </summary>
	bool ToggleFakePremium()
	{
		if (!UnityEngine.Debug.isDebugBuild)
			return false;
			
		if (Input.touchCount < 3 && lastTouchCount >= 3)
		{
			return true;
		}
		lastTouchCount = Input.touchCount;
		if (Input.GetKeyUp(KeyCode.Space))
		{
			return true;
		}
		return false;
	}
	
	public override void Update()
	{
 		base.Update();

		// Each trigger moves one step through a cycle: fake premium off, then on with premium,
		// then on without premium, then off again. Each step reloads home so every view picks up
		// the new value.
		if (home.inputEnabled && this.ToggleFakePremium())
		{
			if (session.useFakePremuim)
			{
				if (session.fakePremuim) 
				{
					session.fakePremuim = false;
					session.GotoState(new StateHome(), true);
				}
				else
				{
					session.useFakePremuim = false;
					session.GotoState(new StateHome(), true);
				}
			}
			else
			{
				session.useFakePremuim = true;
				session.fakePremuim = true;
				session.GotoState(new StateHome(), true);
			}
		}
	}
	
	public override void End()
	{
		ViewHome home = viewManager.GetView<ViewHome>();
		
		home.buttonSolo.Click = null;
		home.buttonMulti.Click = null;
		home.buttonSelectCharacter.Click = null;
		home.ButtonSettings.Click = null;
	}
	
	void OnClickedWWW()
	{
		AudioInterface.PlaySound("gui_Button");
		
		// The link is a localized phrase, so each language can point to its own page.
		Application.OpenURL(Globalizer.GetLocalizedPhrase("home.www"));
	}
	
	void OnClickedSettings()
	{
		AudioInterface.PlaySound("gui_Button");
		session.GotoState(new StateSettings(), true);
	}
	
	void OnClickedSolo()
	{
		AudioInterface.PlaySound("gui_Button");
		session.GotoState (new StateSelectTournament(), true);
	}
	
	void OnClickedMulti()
	{
		AudioInterface.PlaySound("gui_Button");
		session.GotoState(new StateLobby(), true);
	}

	void OnClickedSelectCharacter()
	{
		AudioInterface.PlaySound("gui_Button");
		session.GotoState(new StateSelectCharacter(), true);
	}

	public override void GoBack()
	{
		Application.Quit();
	}
	
	
	/// <summary>
	/// Home needs only the GUI scene; any arena still loaded is destroyed in Begin.
	/// </summary>
	public override System.Collections.Generic.IList<Hello.Dependency.IDependency> GetDependencies()
	{
		System.Collections.Generic.List<Hello.Dependency.IDependency> dependencies = new System.Collections.Generic.List<Hello.Dependency.IDependency>();
		dependencies.Add(new DependencyGUI(session));
		return dependencies;
	}
}
