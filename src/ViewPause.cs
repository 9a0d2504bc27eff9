/*
 * Binds the pause screen's resume and home buttons and its two labels. Each time the view is
 * enabled, the labels are localized, skipping any label that was not found.
 */
using UnityEngine;

public class ViewPause : View {

	public Button buttonResume;
	public Button buttonHome;

	public tk2dTextMesh TextPause { get; private set; }
	public tk2dTextMesh TextResume { get; private set; }

	protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler) {
		buttonResume = GetElement<Button>("*/ButtonResume");
		buttonHome = GetElement<Button>("*/ButtonHome");

		TextPause = GetElement<tk2dTextMesh>("*/Text");
		TextResume = GetElement<tk2dTextMesh>("*/ButtonResume/Text");
	}

	protected override void OnViewEnabled() {

		if(TextPause != null) {
			TextPause.text = Globalizer.GetLocalizedPhrase("viewpause.pause");
		}
		if(TextResume != null) {
			TextResume.text = Globalizer.GetLocalizedPhrase("viewpause.resume");
		}
	}

	protected override void OnViewDisabled() {

	}

}
