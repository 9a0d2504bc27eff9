/*
 * A story popup that finds a chest transform during GUI validation. ChestActive shows or hides
 * that transform and needs validation to have run first.
 */
using UnityEngine;

public class ViewBoughtTheGame : ViewStoryPopup
{
    private Transform transformChest;
    protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        base.OnValidateGUIElement(pResultHandler);
        transformChest = GetElement<Transform>("*/ChestMoveOut");
    }

    public void ChestActive(bool active)
    {
        transformChest.gameObject.SetActive(active);
    }
}
