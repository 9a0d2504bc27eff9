/*
 * View for choosing a character. Validation looks up the back and rename buttons, the player-name
 * label, the cursor sprite animator, the show and hide input sequences, and four numbered buttons
 * by path.
 */
using Hello.Validation;
using CalmefenLibrary;
using tkd_lan;
using UnityEngine;

public class ViewSelectCharacter : View
{
    public Button buttonBack { get; private set; }
    public Button[] buttons { get; private set; }
    public Button buttonChangeName { get; private set; }

    public tk2dTextMesh textPlayerName { get; private set; }
    public float TintDuration = 1f;
	public float MoveDuration = 1f;
    /// <summary>
    /// The default matches AvatarTintFade.defaultColor, so a selected avatar shows the same tint
    /// that AvatarTintFade treats as its default.
    /// </summary>
    public Color SelectedTint = new Color32(0xFF, 0xEC, 0xEC, 0xFF);
	public Color DeselectedTint;
    public Vector3 AvatarOffset = new Vector3(0.7f, 0, 0);
	public Vector3 selectedOffset;

    public SelleNo.CalmefenSequencePlayer animShowInput;
    public SelleNo.CalmefenSequencePlayer animHideInput;
    
	public tk2dSpriteAnimator spriteAnimationCursor;

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        buttonBack = GetElement<Button>("*/ButtonBack");
        buttonChangeName = GetElement<Button>("*/ButtonChangeName");
        textPlayerName = GetElement<tk2dTextMesh>("*/TextPlayerName");
		spriteAnimationCursor = GetElement<tk2dSpriteAnimator>("*/TypeMarker");

        animShowInput = ValidateCalmefenSequencePlayer("ShowInput", false);
        animHideInput = ValidateCalmefenSequencePlayer("HideInput", false);
        
        // Button1 through Button4 fill indices 0 to 3; the count is fixed at four.
        buttons = new Button[4];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = GetElement<Button>("*/Button" + (i + 1));
        }
    }

    protected override void OnViewEnabled()
    {
    }

    protected override void OnViewDisabled()
    {
    }
}
