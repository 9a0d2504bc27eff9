/*
 * Controls an arena's cameras and its colour screen effect. OnValidateComponent finds the main, FX
 * and menu cameras, the camera-group Animator and the colour animator on the main camera. Awake
 * then switches all of these off. SetInGame flips between the in-game cameras and the menu camera.
 * PlayCameraIntroAnimation enables the in-game cameras and fires the intro trigger.
 */
using Hello;
using Hello.Validation;
using UnityEngine;

public class ArenaRoot : ValidatableGUIElement
{
    public Arena arena;

    Animator cameraAnimation;

    Camera cameraMain;
    Camera cameraMenu;
    Camera cameraFx;
    AnimateAmplifyColors animateAmplifyColors;

    /// <summary>
    /// This relies on OnValidateComponent having already filled the camera fields. A null camera
    /// here would throw.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        cameraMain.gameObject.SetActive(false);
        cameraMenu.gameObject.SetActive(false);
        cameraFx.gameObject.SetActive(false);
        cameraAnimation.enabled = false;
    }

    protected override void OnValidateComponent(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        cameraMain = this.GetElement<Camera>("*/Camera_MAIN");
        cameraFx = this.GetElement<Camera>("*/Camera_FX");
        cameraMenu = this.GetElement<Camera>("*/MenuCamera");
        // The effect component is read from the main camera, so the screen effect methods below do
        // nothing if that camera lacks it.
        animateAmplifyColors = cameraMain.GetComponent<AnimateAmplifyColors>();
        cameraAnimation = this.GetElement<Animator>("*/Camera_GROUP");

        if (cameraAnimation != null) {
            cameraAnimation.enabled = false;
        }
    }



    public void TriggerScreenEffect()
    {
        if (animateAmplifyColors != null) {
            animateAmplifyColors.InAndOut();
        }
        else {
            Debug.LogWarning("No animateAmplifyColors");
        }
    }

    public void RemoveScreenEffect()
    {
        if (animateAmplifyColors != null) {
            animateAmplifyColors.DisableEffect();
        }
    }

    /// <summary>
    /// Only the main and FX cameras are turned off. The menu camera keeps its state.
    /// </summary>
    public void DisableCameras()
    {
        GetCameras().ForEach((cam) => {
            if (cam != null && cam.gameObject != null) {
                cam.gameObject.SetActive(false);
            }
        });
    }

    Camera[] GetCameras()
    {
        return new Camera[] { cameraMain, cameraFx };
    }

    /// <summary>
    /// The main and FX cameras are always the opposite of the menu camera. True shows the match
    /// view, false shows the menu view.
    /// </summary>
    public void SetInGame(bool inGame)
    {
        cameraMain.gameObject.SetActive(inGame);
        cameraFx.gameObject.SetActive(inGame);
        cameraMenu.gameObject.SetActive(!inGame);
    }

    public void PlayCameraIntroAnimation()
    {
        SetInGame(true);
        // The Animator is kept disabled until here so the intro does not play early.
        cameraAnimation.enabled = true;
        cameraAnimation.SetTrigger("PlayIntro");
    }
}
