/*
 * Settings view whose buttons and toggles are bound by path during validation. ToggleButton
 * extends Button with a child named Disabled, which SetDisabled shows or hides.
 */
using CalmefenLibrary;
using Hello;
using Hello.Validation;
using UnityEngine;


public class ViewSettings : View
{
    public Button ButtonGoBack { get; private set; }
    public Button ButtonCredits { get; private set; }
    public ToggleButton ButtonSound { get; private set; }
    public ToggleButton ButtonMusic { get; private set; }
    public ToggleButton ButtonRecord { get; private set; }
    public Button ButtonFeedback { get; private set; }
    public Button ButtonRestorePurchase { get; private set; }
    public tk2dTextMesh textLowQuality { get; private set; }

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        ButtonGoBack = GetElement<Button>("*/ButtonBack");
        ButtonCredits = GetElement<Button>("*/ButtonCredits");
        ButtonSound = GetElement<ToggleButton>("*/ButtonSound");
        ButtonMusic = GetElement<ToggleButton>("*/ButtonMusic");
        ButtonRecord = GetElement<ToggleButton>("*/ButtonRecord");
        ButtonFeedback = GetElement<Button>("*/ButtonFeedback");
        ButtonRestorePurchase = GetElement<Button>("*/ButtonRestorePurchase");
        textLowQuality = GetElement<tk2dTextMesh>("*/TextLowQuality");
    }

    protected override void OnViewEnabled()
    {
    }

    protected override void OnViewDisabled()
    {
    }
}

public class ToggleButton : Button
{
    Transform disabled;

    protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        base.OnValidateComponent(pResultHandler);

        // Found during validation, so SetDisabled only works after validation has run.
        disabled = GetElement<Transform>("*/Disabled");
    }

    public void SetDisabled(bool isDisabled)
    {
        // Passing true activates the Disabled child and false hides it.
        disabled.gameObject.SetActive(isDisabled);
    }
}
