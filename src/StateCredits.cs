/*
 * Shows the credits screen and returns to settings either when the credits animation finishes or
 * when the back button is pressed. The view looks up its back button, body text and animation
 * during validation. The state attaches the handlers in Begin and detaches them in End.
 */
using UnityEngine;
using tkd;
using SelleNo;

public class ViewCredits : View
{
	public Button buttonBack;
	private tk2dTextMesh textBody;
	public CalmefenSequencePlayer creditAnimation;

	protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		buttonBack = GetElement<Button>("*/ButtonBack");
		textBody = GetElement<tk2dTextMesh>("*/TextBody");
		creditAnimation = ValidateCalmefenSequencePlayer("CreditAnimation");
	}
	
	protected override void OnViewEnabled()
	{
		// The body text is looked up again on each enable, so it follows the current language.
		if (textBody != null)
			textBody.text = Globalizer.GetLocalizedPhrase("credits");
	}
	
	protected override void OnViewDisabled()
	{
	}
}

public class StateCredits : BaseState
{

	public StateCredits ()
	{
	}
	
	public override void Begin()
	{
		viewManager.RemoveAllActiveViews();
		
		ViewCredits view = viewManager.AddToActiveViews<ViewCredits>();
		if (view.creditAnimation != null)
		{
			view.creditAnimation.SampleStart();
			// GoBack is given as the finishing callback, so the credits leave on their own once
			// the animation ends.
			view.creditAnimation.Play(GoBack);
		}

		if (view.buttonBack != null)
			view.buttonBack.Click = OnBackClick;
	}
	
	public override void End()
	{
		ViewCredits view = viewManager.GetView<ViewCredits>();

		if (view.buttonBack != null)
			view.buttonBack.Click = null;
		if (view.creditAnimation != null)
		{
			view.creditAnimation.Stop();
		}
	}

	public void OnBackClick()
	{
		AudioInterface.PlaySound("gui_Button");

		GoBack();
	}
	
	public override void GoBack()
	{
		
		session.GotoState(new StateSettings(), true);
	}
	
}
