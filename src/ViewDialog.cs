using UnityEngine;
using System;

/// <summary>
/// Modal two-button dialog; the caller gets the chosen result once through the callback passed to
/// Show.
/// </summary>
public class ViewDialog : View
{
	public enum DialogResult
	{
		Ok,
		Cancel,
	}


	tk2dTextMesh textTitle;
	tk2dTextMesh textBody;
	tk2dTextMesh textOk;
	tk2dTextMesh textCancel;

	public Button buttonOk;
	public Button buttonCancel;


	Action<DialogResult> ResultCallback;

	ViewManager vm;

	/// <summary>
	/// Looks up the child elements by path and wires the button clicks to this dialog's handlers.
	/// </summary>
	protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler)
	{
		buttonOk = GetElement<Button>("*/ButtonOk");
		buttonCancel = GetElement<Button>("*/ButtonCancel");
		textOk = GetElement<tk2dTextMesh>("*/TextOk");
		textBody = GetElement<tk2dTextMesh>("*/TextBody");
		textTitle = GetElement<tk2dTextMesh>("*/TextTitle");
		textCancel = GetElement<tk2dTextMesh>("*/TextCancel");

		buttonOk.Click = OnClickedOk;
		buttonCancel.Click = OnClickedCancel;
	}

	void OnClickedOk()
	{
		// The callback is cleared before its one call, so a second click cannot report a result
		// twice. The view manager is dropped after removal; Show must run again before another
		// click is handled. Both happen before the callback, so a dialog it shows stays.
		var callback = ResultCallback;
		ResultCallback = null;
		vm.RemoveFromActiveViews<ViewDialog>();
		vm = null;

		if (callback != null)
		{
			callback(DialogResult.Ok);
		}
	}

	void OnClickedCancel()
	{
		var callback = ResultCallback;
		ResultCallback = null;
		vm.RemoveFromActiveViews<ViewDialog>();
		vm = null;

		if (callback != null)
		{
			callback(DialogResult.Cancel);
		}
	}

	/// <summary>
	/// Each argument is a phrase key, translated before it is passed to Show.
	/// </summary>
	public void ShowLocalized(ViewManager vm, string title, string body, string ok, string cancel, Action<DialogResult> Callback)
	{
		Show(vm, Globalizer.GetLocalizedPhrase(title), Globalizer.GetLocalizedPhrase(body), Globalizer.GetLocalizedPhrase(ok), Globalizer.GetLocalizedPhrase(cancel), Callback);
	}

	/// <summary>
	/// Texts and callback are set before the view is added to the active views.
	/// </summary>
	public void Show(ViewManager vm, string title, string body, string ok, string cancel, Action<DialogResult> Callback)
	{
		this.vm = vm;
		textTitle.text = title;
		textBody.text = body;
		textOk.text = ok;
		textCancel.text = cancel;
		this.ResultCallback = Callback;
		
		vm.AddToActiveViews<ViewDialog>();
	}

    protected override void OnViewEnabled()
    {
    }

    protected override void OnViewDisabled()
    {
    }
}
