/*
 * Binds the home screen's buttons, texts and story decorations by path when the view is validated.
 * Each time the view is enabled, the three button captions are filled with localized text.
 */
using UnityEngine;
using AvatarCustomizer;

public class ViewHome : View {

	public ViewHome() : base() {
	}
	
	public Button buttonSolo { get; private set;}
	public Button buttonMulti { get; private set;}
	public Button buttonWWW { get; private set;}
	public Button buttonSelectCharacter { get; private set;}
	public Button ButtonSettings { get; private set; }

	public tk2dTextMesh textVersion { get; private set;}
	public tk2dTextMesh textPlayerName { get; private set; }	
	public Transform transformStoryAssets  { get; private set; }

	public tk2dTextMesh textSolo { get; private set; }
	public tk2dTextMesh textMulti { get; private set; }
	public tk2dTextMesh TextAbout { get; private set; }
	
	public tk2dSlicedSprite BlingSoloButton { get; private set; }
	public tk2dSlicedSprite BlingMultiButton { get; private set; }

	public tk2dSprite ExclamationSolo { get; private set; }
	public tk2dSprite ExclamationMulti { get; private set; }


	/// <summary>
	/// The bling and exclamation sprites sit under StoryAssets, so they are also reachable as a
	/// group through transformStoryAssets.
	/// </summary>
	protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler) {

		buttonSolo = GetElement<Button>("*/ButtonSolo");
		buttonMulti = GetElement<Button>("*/ButtonMulti");
		buttonWWW = GetElement<Button>("*/ButtonWWW");
		buttonSelectCharacter = GetElement<Button> ("*/ButtonSelectCharacter");
		
		textVersion = GetElement<tk2dTextMesh> ("*/TextVersion");
		textPlayerName = GetElement<tk2dTextMesh>("*/Container/TextMesh");
		
		transformStoryAssets = GetElement<Transform>("*/StoryAssets");
		
		textSolo = GetElement<tk2dTextMesh>("*/ButtonSolo/TextMesh");
		textMulti = GetElement<tk2dTextMesh>("*/ButtonMulti/TextMesh");
		TextAbout = GetElement<tk2dTextMesh>("*/ButtonWWW/About Taekwondo");
		
		ButtonSettings = GetElement<Button>("*/ButtonOptions");

		BlingSoloButton = GetElement<tk2dSlicedSprite>("*/StoryAssets/SoloBling");
		BlingMultiButton = GetElement<tk2dSlicedSprite>("*/StoryAssets/MultiBling");

		ExclamationSolo = GetElement<tk2dSprite>("*/StoryAssets/SoloUtropstecken");
		ExclamationMulti = GetElement<tk2dSprite>("*/StoryAssets/MultiUtropstecken");

		}


	protected override void OnViewEnabled ()
	{
		// The null checks let the view enable even if a caption was not found. Captions are
		// re-localized on each enable, so the current language is picked up whenever the view
		// opens.
		if(textSolo != null) {
			textSolo.text = Globalizer.GetLocalizedPhrase("home.solo");
		}
		if(textMulti != null) {
			textMulti.text = Globalizer.GetLocalizedPhrase("home.multi");
		}
		if(TextAbout != null) {
			TextAbout.text = Globalizer.GetLocalizedPhrase("home.about");
		}
	}
	
	protected override void OnViewDisabled ()
	{
	}
}
