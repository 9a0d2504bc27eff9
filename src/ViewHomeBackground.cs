/*
 * A background view with no GUI elements and no work on enable or disable.
 */
using UnityEngine;

public class ViewHomeBackground : View {

    protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler)
    {
    }

    protected override void OnViewEnabled()
    {
    }

    protected override void OnViewDisabled()
    {
    }
}
