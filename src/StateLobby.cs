/*
 * Drives the LAN lobby screen. Begin wires the lobby view, shows a one-time guide and builds a
 * game runner. Each Update checks connection issues, refreshes the list of found sessions and
 * advances the runner. A session can be joined only when versions match (or in a debug build) and
 * the player's info allows it. When the runner's confirmed phase reaches Connected, the state
 * moves to LAN arena selection with that runner.
 */
using System;
using Hello.Dependency;
using System.Collections.Generic;

public class StateLobby : BaseState
{
	ViewLobby viewLobby;
	TkdGameRunner runner;
	ConnectionHandling connectionHandling;
	
	public override void Begin ()
	{
		tkd.Log.logCallback = (msg)=>{ UnityEngine.Debug.Log(msg); };

		viewManager.RemoveAllActiveViews();
		viewLobby = viewManager.AddToActiveViews<ViewLobby>();
		viewLobby.buttonBack.Click = GoBack;
		viewLobby.buttonRefresh.Click = OnClickRefresh;
		viewLobby.buttonWifiInfo.Click = OnClickWifiInfo;
		viewLobby.JoinSession = JoinSession;
		viewLobby.inputEnabled = true;

		viewLobby.textVersion.text = session.versionString;
		// Widens the text mesh's character limit so a long version string is not cut off.
		if(viewLobby.textVersion.maxChars < viewLobby.textVersion.text.Length) {
			viewLobby.textVersion.maxChars = viewLobby.textVersion.text.Length;
		}

		// The flag is saved before the popup opens, so the guide appears once per saved player
		// profile.
		if(!session.playerInfo.hasSeenLobbyGuide) {
			session.playerInfo.hasSeenLobbyGuide = true;
			session.playerInfo.Save();
			ViewStoryPopup.ShowPopup<ViewStoryPopup> (viewManager, viewLobby, "story.lobby.guide.title", "story.lobby.guide.bread", null, null);
		}

		CreateRunner();
		connectionHandling = new ConnectionHandling(viewManager, OnClickedOkInDisconnectedView);
	}

	void JoinSession(UdpKit.UdpSession sessionInfo)
	{

		// A session whose ServerName is null is ignored, with no sound or popup.
		if(sessionInfo.ServerName == null) {
			return;
		}

		// Compare the opponent's version with ours
		var versionRelation = sessionInfo.CalculateVersionRelationToLocal();

		// A relation of 0 means equal versions, and debug builds skip this check. Otherwise the
		// sign picks the message: above 0 shows the opponent-newer text and below 0 the
		// opponent-older text.
		if(versionRelation == 0 || UnityEngine.Debug.isDebugBuild) {
			AudioInterface.PlaySound("gui_Button");
			var opponentId = new NameIdSerializer();
			opponentId.SetSessionInfo(sessionInfo);

			if(session.playerInfo.isAllowedToJoin (opponentId, session)) {
				session.opponentId = opponentId;
				runner.JoinSession(sessionInfo);
				// Input stays off and a Connecting load view covers the lobby until Update sees
				// the runner connect, or until the disconnect view's OK removes it and re-enables
				// input.
				viewLobby.inputEnabled = false;
				var viewLoad = viewManager.AddToActiveViews<ViewLoad>();
				viewLoad.SetState(ViewLoad.LoadState.Connecting);
			} else {
				// Players with premium are told their opponent needs it; without premium the buy popup
				// is shown, following the same flag as the tournament select.
				if(session.hasPremium) {
					ViewStoryPopup.ShowPopup<ViewStoryPopup> (viewManager, viewLobby, "select.opponent.needpremium.title", "select.opponent.needpremium.body", null, null);
				} else {
					ViewBuyGamePopup.ShowPopup (viewManager, viewLobby, "select.lobby.buygame.title",
					              "select.lobby.buygame.bread",
					              "lobby",
					              session,
					              null);
				}
			}
		} else {
			if(versionRelation > 0) {
				ViewWifiInfo.ShowPopup(viewManager, viewLobby, "wifi.versionmismatch.title", "wifi.opponent.newer.bread");
			} else {
				ViewWifiInfo.ShowPopup(viewManager, viewLobby, "wifi.versionmismatch.title", "wifi.opponent.older.bread");		
			}
			UnityEngine.Debug.Log("Cannot connect to player with other version");
		}
	}
	
	void OnClickedOkInDisconnectedView()
	{
		GoogleAnalyticsTkd.Disconnected("Lobby");

		viewLobby.inputEnabled = true;
		viewManager.RemoveFromActiveViews<ViewLoad>();
		CreateRunner();
	}
	
	void CreateRunner()
	{
		// An earlier runner is disposed first, so only one is live. The device name is serialized
		// from the player's name and sent in the LAN config.
		if( runner != null )
			runner.Dispose();
		
		var nameIdSerializer = new NameIdSerializer();
		nameIdSerializer.GenerateForThisDevice(session.playerInfo.name);

		tkd.Version.BundleVersion = VersionUtil.CreateVersionFromString(BuildData.Instance.bundleVersion);
		
		
		runner = session.CreateTkdGameRunner(GameMode.Normal);
		runner.Setup(new tkd_game.GameConfig
		{
			mode = tkd_game.GameConfig.Mode.Lan,
			repository = new TkdUnityRepository(),
			deviceName = nameIdSerializer.data,
			hasPremium = session.hasPremium
		});
	}
	
	void OnClickRefresh()
	{
		AudioInterface.PlaySound("gui_Button");
		if( runner != null )
			runner.ForgetSessions();
	}

	void OnClickWifiInfo() {
		AudioInterface.PlaySound("gui_Button");
		ViewWifiInfo.ShowPopup (viewManager, viewLobby, "wifi.info.title", "wifi.info.bread");
	}

	public override void Update()
	{
		base.Update();
               
		if( runner == null)
  			return;

		connectionHandling.HandleConnectionIssues(runner);

		UpdateSessionList ();
  
		// Only the Connecting phase feeds player options to the runner. Connected hands the runner
		// to StateSelectLanArena, and other phases do nothing here.
		switch (runner.confirmedPhase)
		{
		case tkd.SimulationPhase.Connecting:
			runner.Update(new TkdPlayerOptions());
			break;
			
		case tkd.SimulationPhase.Connected:
  				session.GotoState(new StateSelectLanArena(runner), true);
			break;
		}
	}

	void UpdateSessionList ()
	{
		// lastUpdate starts at -10000, so the first Update refreshes the list at once. After that,
		// refreshes happen only once more than 0.1 s of real time has passed, about ten times per
		// second.
		if(lastUpdate + 0.1f < UnityEngine.Time.realtimeSinceStartup) {
			lastUpdate = UnityEngine.Time.realtimeSinceStartup;
			viewLobby.UpdateFoundSessions(runner);
		}
	}

	float lastUpdate = -10000f;

	public override void End ()
	{
		var view = viewManager.GetView<ViewLobby>();
		view.buttonBack.Click = null;
	}
	
	public override void GoBack()
	{
		AudioInterface.PlaySound("gui_Button");

		// A Wifi info popup that is not hiding takes the back press and is closed. Only when it is
		// hiding does back dispose the runner and return home.
		if(viewManager.GetView<ViewWifiInfo>().state != View.State.HIDING) {
			viewManager.GetView<ViewWifiInfo>().Close();
			return;
		} else {
			runner.Dispose();
			runner = null;
			session.GotoState(new StateHome(StateHome.State.Default), true);
		}
	}

	public override System.Collections.Generic.IList<Hello.Dependency.IDependency> GetDependencies()
	{
		var deps = new List<IDependency>();
		
		deps.Add(new DependencyGUI(session));
		
		return deps;
	}
}
