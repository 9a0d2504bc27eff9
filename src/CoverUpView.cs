/*
 * A View whose validation, enable and disable overrides are empty; beyond its base it only
 * declares a sequence field.
 */
using CalmefenMath;
using SelleNo;
using UnityEngine;
using Hello;
using Hello.Validation;
using CalmefenLib;

public class CoverUpView : View
{
    CalmefenSequence _sequence;

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
    }
    
    protected override void OnViewEnabled()
    {
    }
    
    protected override void OnViewDisabled()
    {
    }
}
