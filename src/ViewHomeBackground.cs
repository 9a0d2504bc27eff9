using UnityEngine;

/// <summary>
/// Background view with no lookups or enable logic of its own.
/// </summary>
public class ViewHomeBackground : View {

    protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        // Calls the base component check rather than the GUI element check.
        base.OnValidateComponent(pResultHandler);

    }

    protected override void OnViewEnabled()
    {
    }

    protected override void OnViewDisabled()
    {
    }
}
