using System;
using UnityEngine;

/// <summary>
/// This class displays the ViewStory Popup dialog.
/// It will show a title, a text bread, and a ok-button.
/// It will be disabled if either the ok-button is clicked
/// </summary>
public class ViewStoryPopup : View
{
    /// <summary>
    /// The title attached to this class
    /// </summary>
    private tk2dTextMesh textTitle;
    /// <summary>
    /// The smaller text below the title and above the ok-button
    /// </summary>
    private tk2dTextMesh textBread;
    /// <summary>
    /// The ok-button is used to close the view.
    /// </summary>
    private Button buttonOk;
    /// <summary>
    /// This callback will be called when the close button is clicked
    /// </summary>
    private Action CloseCallback;

    /// <summary>
    /// Validates the dialog view elements.
    /// also adds a callback to the button click-event
    /// </summary>
    /// <param name="pResultHandler"></param>
    protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        textTitle = GetElement<tk2dTextMesh>("*/TextTitle");
        textBread = GetElement<tk2dTextMesh>("*/TextBread");
        buttonOk = GetElement<Button>("*/ButtonOk");
        buttonOk.Click = OnClickedOk;
    }

    /// <summary>
    /// overridden because not used 
    /// </summary>
    protected override void OnViewEnabled()
    {
    }

    /// <summary>
    /// Overridden because not used
    /// </summary>
    protected override void OnViewDisabled()
    {
    }

    

    /// <summary>
    /// This method sets or changes the title or text bread displayed in the view.
    /// </summary>
    /// <param name="title"></param>
    /// <param name="bread"></param>
    public void SetTexts(string title, string bread, string ok=null)
    {
        textTitle.text = Globalizer.GetLocalizedPhrase(title);
        textBread.text = Globalizer.GetLocalizedPhrase(bread);
        // A null or empty ok label falls back to the "ok" phrase key before it is localized.
        if (string.IsNullOrEmpty(ok))
        {
            ok = "ok";
        }
        // Takes the first text mesh under the OK button, inactive children included. Indexing [0]
        // throws if the button has no text mesh, so the null check below never handles a missing
        // label.
        var okLabel = buttonOk.GetComponentsInChildren<tk2dTextMesh>(true)[0];
        if (okLabel != null)
        {
            okLabel.text = Globalizer.GetLocalizedPhrase(ok);
        }
    }

    /// <summary>
    /// Callback for clicking ok-button
    /// This method will call the CloseCallback Action
    /// </summary>
    private void OnClickedOk()
    {
        // With no close callback set, OK does nothing and the popup stays open.
        if (CloseCallback != null)
        {
            CloseCallback();
        }
    }

    /// <summary>
    /// Disables input on the given view while the popup is open, and gives it back only when OK is
    /// clicked. If the popup is removed any other way, that view keeps input disabled.
    /// </summary>
    public static T ShowPopup<T>(ViewManager viewManager, View viewToDisableInput, string title, string bread, string ok=null, System.Action callback = null) where T : ViewStoryPopup
    {
        viewToDisableInput.inputEnabled = false;
        var view = viewManager.AddToActiveViews<T>();
        view.SetTexts(title, bread, ok);
        // The close callback removes the popup, restores input and plays the click sound before
        // calling the caller's callback, so the callback runs with the popup already gone.
        view.CloseCallback = delegate
            {
                viewManager.RemoveFromActiveViews<T>();
                viewToDisableInput.inputEnabled = true;
                AudioInterface.PlaySound("gui_Button");
                if (callback != null)
                {
                    callback();
                }
            };
        return view;
    }
}
