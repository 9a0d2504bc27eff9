/*
 * Runs the settings screen. It wires each button and shows the saved sound, music and recording
 * choices as disabled states, plus a low-quality note naming the device model. Each toggle saves
 * the player's info at once, and the sound and music toggles also set the mute value of their
 * audio bus. Other buttons restore store purchases behind a loading view, open a feedback mail
 * with device details, or go to credits or back to home.
 */
using UnityEngine;

public class StateSettings : BaseState
{
	private ViewSettings view;

	public StateSettings()
	{
	}

	public override void Begin()
	{
		viewManager.RemoveAllActiveViews();

		view = viewManager.AddToActiveViews<ViewSettings>();
		view.ButtonGoBack.Click = GoBack;
		view.ButtonCredits.Click = OnClickedCredits;
		view.ButtonSound.Click = OnClickedSound;
		view.ButtonMusic.Click = OnClickedMusic;
		view.ButtonRecord.Click = OnClickedRecord;
		view.ButtonFeedback.Click = OnClickedFeedback;
		view.ButtonRestorePurchase.Click = OnClickedRestorePurchase;

		// A disabled look means the option is turned off.
		view.ButtonSound.SetDisabled(session.playerInfo.hasTurnedOffSoundEffects);
		view.ButtonMusic.SetDisabled(session.playerInfo.hasTurnedOffMusic);
		// Recording shows as off when the device cannot record, even if the player never turned it
		// off.
		view.ButtonRecord.SetDisabled(!HelloEveryplay.Instance.isRecordingSupported || session.playerInfo.hasTurnedOffRecording);

		view.textLowQuality.gameObject.SetActive(TkdPerformanceSettings.GetIsLowEndDevice());

		string deviceModel = SystemInfo.deviceModel;
		// The model is cut at its first comma, so "Phone7,2" becomes "Phone7".
		if (deviceModel.IndexOf(",") != -1)
			deviceModel = deviceModel.Substring(0, deviceModel.IndexOf(","));

		string lowQualityText = string.Format(Globalizer.GetLocalizedPhrase("settings.lowquality"), deviceModel);
		// maxChars is sized to the formatted text so it is never cut; the text is filled in even
		// when the note is hidden.
		view.textLowQuality.maxChars = lowQualityText.Length;
		view.textLowQuality.text = lowQualityText;
	}

	string GetDeviceStats()
	{
		return "Model: " + SystemInfo.deviceModel
			+ " os: " + SystemInfo.operatingSystem
			+ "\nAssemblyVersion: " + tkd.Version.AssemblyVersion
			+ " BundleVersion: " + BuildData.Instance.bundleVersion;
	}

	void OnClickedRestorePurchase()
	{
		// Input stays off while the restore runs. The callback removes the loading view and shows
		// a success or failure popup based on the result.
		view.inputEnabled = false;
		viewManager.AddToActiveViews<ViewLoad>().SetState(ViewLoad.LoadState.Purchasing);

		session.store.RestoreTransactions((bool result) =>
		{
			Debug.Log("Done RestoreTransactions result " + result);
			viewManager.RemoveFromActiveViews<ViewLoad>();

			if (result)
				ViewStoryPopup.ShowPopup<ViewStoryPopup>(viewManager, view, "restorepurchases.success.title", "restorepurchases.success.bread", null, null);
			else
				ViewStoryPopup.ShowPopup<ViewStoryPopup>(viewManager, view, "restorepurchases.failed.title", "restorepurchases.failed.bread", null, null);
		});
	}

	void OnClickedCredits()
	{
		AudioInterface.PlaySound("gui_Button");
		session.GotoState(new StateCredits(), true);
	}

	void OnClickedFeedback()
	{
		string email = Globalizer.GetLocalizedPhrase("home.feedback.email");
		string subject = Globalizer.GetLocalizedPhrase("home.feedback.subject");
		string body = Globalizer.GetLocalizedPhrase("home.feedback.body") + "\n\n" + GetDeviceStats();

		// The whole mailto string, recipient included, goes through UrlEncode after formatting.
		string url = UrlEncode(string.Format("mailto:{0}?subject={1}&body={2}", email, subject, body));
		Debug.Log(url);
		Application.OpenURL(url);
	}

	/// <summary>
	/// Only tabs and spaces become %20 and newlines become %0a; all other characters pass through
	/// unchanged. For example, "a b\nc" becomes "a%20b%0ac".
	/// </summary>
	string UrlEncode(string s)
	{
		s = s.Replace("\t", "%20");
		s = s.Replace(" ", "%20");
		s = s.Replace("\n", "%0a");
		return s;
	}

	void OnClickedSound()
	{
		// Turning sound on plays the click; turning it off plays nothing.
		if (session.playerInfo.hasTurnedOffSoundEffects)
		{
			session.playerInfo.hasTurnedOffSoundEffects = false;
			AudioInterface.PlaySound("gui_Button");
		}
		else
		{
			session.playerInfo.hasTurnedOffSoundEffects = true;
		}
		session.playerInfo.Save();

		AudioInterface.GenericAction("SetBusMuteValue", "SFX", session.playerInfo.hasTurnedOffSoundEffects);
		view.ButtonSound.SetDisabled(session.playerInfo.hasTurnedOffSoundEffects);
	}

	void OnClickedMusic()
	{
		// Music flips on each click, and the click sound plays either way because it goes to the
		// SFX bus.
		session.playerInfo.hasTurnedOffMusic = !session.playerInfo.hasTurnedOffMusic;
		session.playerInfo.Save();

		AudioInterface.PlaySound("gui_Button");
		AudioInterface.GenericAction("SetBusMuteValue", "Music", session.playerInfo.hasTurnedOffMusic);
		view.ButtonMusic.SetDisabled(session.playerInfo.hasTurnedOffMusic);
	}

	void OnClickedRecord()
	{
		AudioInterface.PlaySound("gui_Button");

		// On a device that cannot record, a popup explains this and the saved choice is left
		// unchanged.
		if (!HelloEveryplay.Instance.isRecordingSupported)
		{
			ViewWifiInfo.ShowPopup(viewManager, view, "everyplay.notsupported.title", "everyplay.notsupported.bread");
			return;
		}

		session.playerInfo.hasTurnedOffRecording = !session.playerInfo.hasTurnedOffRecording;
		session.playerInfo.Save();
		view.ButtonRecord.SetDisabled(session.playerInfo.hasTurnedOffRecording);
	}

	public override void GoBack()
	{
		AudioInterface.PlaySound("gui_Button");
		// Default is passed so home may show its guide popups again.
		session.GotoState(new StateHome(StateHome.State.Default), true);
	}
}
