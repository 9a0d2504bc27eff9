/*
 * View for choosing a tournament. Validation looks up a back button, four select buttons, the lock
 * markers, a story-assets transform, and the unlock, clicked-lock and win sequences. The locks,
 * unlock and clickedLocks arrays all have lockCount entries and share indices: index 0 holds the
 * Mexico sequences and index 1 the Korea ones.
 */
using Hello.Validation;
using CalmefenLibrary;
using Hello;
using UnityEngine;

public class ViewSelectTournament : View
{
	public Button buttonBack { get; private set; }
	public Button[] buttonsSelect { get; private set; }
	public Transform[] locks { get; private set; }

	public AudioSetting SoundUnlockTournament;

	public const int lockCount = 2;

	public SelleNo.CalmefenSequencePlayer[] unlock;
	public SelleNo.CalmefenSequencePlayer[] clickedLocks;
	public SelleNo.CalmefenSequencePlayer winGame;
	public Transform transformStoryAssets;

	protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
		buttonBack = GetElement<Button>("*/ButtonBack");
		buttonsSelect = new Button[4];
		for (int i = 0; i < buttonsSelect.Length; i++) {
			buttonsSelect[i] = GetElement<Button>("*/Button" + (i + 1));
		}

		// Lock numbering in the scene starts at 2, so locks[0] is Lock2 and locks[1] is Lock3.
		locks = new Transform[lockCount];
		unlock = new SelleNo.CalmefenSequencePlayer[lockCount];
		clickedLocks = new SelleNo.CalmefenSequencePlayer[lockCount];

		for (int i = 0; i < lockCount; i++) {
			locks[i] = GetElement<Transform>("*/Lock" + (i + 2));
		}

		transformStoryAssets = GetElement<Transform>("*/Story Assets");

		unlock[0] = ValidateCalmefenSequencePlayer("UnlockMexico", false);
		unlock[1] = ValidateCalmefenSequencePlayer("UnlockKorea", false);

		clickedLocks[0] = ValidateCalmefenSequencePlayer("ClickedLockedMexico", false);
		clickedLocks[1] = ValidateCalmefenSequencePlayer("ClickedLockedKorea", false);
		winGame = ValidateCalmefenSequencePlayer("WinGame", false);
	}

	protected override void OnViewEnabled()
	{
	}

	protected override void OnViewDisabled()
	{
	}
}
