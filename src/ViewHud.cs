/*
 * HUD view for a two-player match. Validation finds the player panels, texts, animations and six
 * hover buttons by path and keeps the buttons in an array. While input is enabled, UpdateView
 * hit-tests every touch each frame and stamps the hit button with the frame number. It then
 * presses the buttons stamped this frame and releases the rest, so several touches can hold
 * several buttons down at once. Lookup helpers map enum values to buttons, stamina-bar transforms
 * and indicator group numbers.
 */
using System;
using UnityEngine;
using Hello.ExtensionMethods;
using SelleNo;

public class ViewHud : View
{
    public enum Element
    {
        StatusBarPlayer0,
        StatusBarPlayer1
    }

    public enum HoverButtonItem
    {
        ButtonRight,
        ButtonLeft,
        ButtonBlock,
        ButtonAttackLow,
        ButtonAttackHigh,
        ButtonFocus
    }

    /// <summary>
    /// GetIndicatorGroup returns values from 0 to 4, which is five distinct groups.
    /// </summary>
    public const int IndicatorCount = 5;
    public PlayerHud[] players { get; private set; }
    public tk2dTextMesh textTime { get; private set; }
    public tk2dTextMesh textRound { get; private set; }
    public tk2dTextMesh textRoundTitle { get; private set; }
    public tk2dTextMesh textDebug { get; private set; }
    public HoverButton buttonBlock { get; private set; }
    public HoverButton buttonRight { get; private set; }
    public HoverButton buttonLeft { get; private set; }
    public HoverButton buttonAttackHigh { get; private set; }
    public HoverButton buttonAttackLow { get; private set; }
    public HoverButton buttonFocus { get; private set; }
    public Button buttonPause {get; private set;}
    public tk2dTextMesh textGoldenPoint { get; private set; }
    /// <summary>
    /// The same six buttons as the named properties, in validation order. UpdateView iterates over
    /// this array.
    /// </summary>
    private HoverButton[] buttons;
    public tk2dBaseSprite spriteRound1;
    public CalmefenSequencePlayer animationCountDown { get; private set; }
    public CalmefenSequencePlayer animationFiveSecondsLeft { get; private set; }
    public CalmefenSequencePlayer animationChong { get; private set; }
    public CalmefenSequencePlayer animationHong { get; private set; }
    public CalmefenSequencePlayer animationSijak { get; private set; }
    public CalmefenSequencePlayer animationJunbi { get; private set; }
    public CalmefenSequencePlayer animationKooman { get; private set; }
    public CalmefenSequencePlayer animationGoldenPoint { get; private set; }
    public GameObject goConnectionUnstable { get; private set; }
    public AudioSetting SoundJunbi;
    public AudioSetting SoundSijak;
    public AudioSetting SoundHong;
    public AudioSetting SoundChong;
    public AudioSetting SoundKooman;
    protected override void OnValidateGUIElement(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        // Fixed at two panels, found at paths ending in Player0 and Player1. GetElement(Element)
        // indexes 0 and 1.
        players = new PlayerHud[2];
        for (int i = 0; i < players.Length; i++)
        {
            players[i] = GetElement<PlayerHud>("*/Player" + i);
        }

        textTime = this.GetElement<tk2dTextMesh>("*/Time");
        textDebug = this.GetElement<tk2dTextMesh>("*/TextDebug");
        textRound = this.GetElement<tk2dTextMesh>("*/Round");
        textRoundTitle = this.GetElement<tk2dTextMesh>("*/RoundTitle");
        spriteRound1 = this.GetElement<tk2dBaseSprite>("*/round1");
        tk2dTextMesh textCountDown = this.GetElement<tk2dTextMesh>("*/TextCountDown");
        // The countdown text is hidden during validation and no reference to it is kept.
        textCountDown.gameObject.SetActive(false);
        textGoldenPoint = this.GetElement<tk2dTextMesh>("*/TextGoldenPoint");

        animationFiveSecondsLeft = ValidateCalmefenSequencePlayer("FiveSecondsLeft",false);
        animationGoldenPoint = ValidateCalmefenSequencePlayer("GoldenPoint", false);
        
        buttonPause = this.GetElement<Button>("*/ButtonPause");
        goConnectionUnstable = this.GetElement<Transform>("*/ConnectionUnstable").gameObject;

        buttons = new HoverButton[6];
        buttons[0] = buttonBlock = this.GetElement<HoverButton>("*/ButtonBlock");
        buttons[1] = buttonRight = this.GetElement<HoverButton>("*/ButtonRight");
        buttons[2] = buttonLeft = this.GetElement<HoverButton>("*/ButtonLeft");
        buttons[3] = buttonAttackHigh = this.GetElement<HoverButton>("*/ButtonAttackHigh");
        buttons[4] = buttonAttackLow = this.GetElement<HoverButton>("*/ButtonAttackLow");
        buttons[5] = buttonFocus = this.GetElement<HoverButton>("*/ButtonFocus");
      
        animationCountDown = ValidateCalmefenSequencePlayer("CountDown", false);

        animationChong = ValidateCalmefenSequencePlayer("Chong", false);
        animationHong = ValidateCalmefenSequencePlayer("Hong", false);
        animationSijak = ValidateCalmefenSequencePlayer("Sijak", false);
        animationJunbi = ValidateCalmefenSequencePlayer("Junbi", false);
        animationKooman = ValidateCalmefenSequencePlayer("Kooman", false);

        // Multi-touch is switched on only when a UI manager instance is returned.
        if (tk2dUIManager.Instance__NoCreate != null)
        {
            tk2dUIManager.Instance__NoCreate.UseMultiTouch = true;
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].gameObject.SetActive(true);
        }
    }

    public void StartNewGame(bool isTutorial)
    {
        // Re-enables input, which ConnectionHandling turns off while the disconnected view is up.
        inputEnabled = true;
        foreach (var playerHud in players)
        {
            playerHud.StartNewGame();
        }
        // The timer is hidden in tutorials.
        textTime.gameObject.SetActive(!isTutorial);
    }

    protected override void UpdateView()
    {
        // With input off, no touches are tested and button states are left as they are, so a held
        // button stays down until input returns.
        if (!inputEnabled)
            return;

        for (int i = 0; i < Input.touchCount; i++)
        {
            var pos = Input.GetTouch(i).position;
            Raycast(pos);
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            // A button hit by any touch this frame has lastTouchFrame equal to the current frame.
            // For example, a touch lifted before frame 100 leaves a stamp of 99, so the button is
            // released at frame 100. ChangeTouchState is called only when the state changes.
            if(buttons[i].lastTouchFrame == Time.frameCount)
            {
                if(!buttons[i].IsTouchDown)
                    buttons[i].ChangeTouchState(true);
            }
            else
            {
                if(buttons[i].IsTouchDown)
                    buttons[i].ChangeTouchState(false);
            }
        }
    }

    void Raycast(Vector3 pos)
    {
        // Touch positions are in screen space. Converting them through this view's camera and
        // using its culling mask as the layer mask limits hits to colliders on layers this camera
        // draws.
        var worldpos = camera.ScreenToWorldPoint(pos);
        Collider2D c = Physics2D.OverlapPoint(worldpos, camera.cullingMask);
        if (c != null)
        {
            // OverlapPoint returns a single collider. If that collider carries no HoverButton, the
            // touch presses nothing.
            var button = c.gameObject.GetComponent<HoverButton>();
            if (button != null)
            {
                button.lastTouchFrame = Time.frameCount;
            }
        }
    }

    protected override void OnViewEnabled()
    {
        SetButtonsActive(true);
    }

    protected override void OnViewDisabled()
    {
    }

    public void SetButtonsActive(bool show)
    {
        // Iterates every enum value. A HoverButtonItem without a case in GetButton yields null
        // there, and the gameObject access then throws.
        foreach (HoverButtonItem hoverButton in System.Enum.GetValues(typeof(HoverButtonItem)))
        {
            GetButton(hoverButton).gameObject.SetActive(show);
        }
    }

    public HoverButton GetButton(HoverButtonItem item)
    {
        HoverButton button = null;
        switch (item)
        {
            case HoverButtonItem.ButtonRight:
                button = buttonRight;
                break;
            case HoverButtonItem.ButtonLeft:
                button = buttonLeft;
                break;
            case HoverButtonItem.ButtonBlock:
                button = buttonBlock;
                break;
            case HoverButtonItem.ButtonAttackLow:
                button = buttonAttackLow;
                break;
            case HoverButtonItem.ButtonAttackHigh:
                button = buttonAttackHigh;
                break;
            case HoverButtonItem.ButtonFocus:
                button = buttonFocus;
                break;
        }
        return button;
    }

    /// <summary>
    /// Any value outside the two cases falls back to player 0's bar.
    /// </summary>
    public Transform GetElement(Element item)
    {
        switch (item)
        {
            case Element.StatusBarPlayer0:
                return players[0].spriteStaminaBarCurrentAmount.transform;
            case Element.StatusBarPlayer1:
                return players[1].spriteStaminaBarCurrentAmount.transform;
        }
        return players[0].spriteStaminaBarCurrentAmount.transform;
    }

    /// <summary>
    /// Both attack buttons share group 1 and both move buttons share group 4. Unknown values return
    /// 0, the same group as the stamina bars.
    /// </summary>
    public int GetIndicatorGroup(HoverButtonItem item)
    {
        switch (item)
        {
            case HoverButtonItem.ButtonAttackLow:
            case HoverButtonItem.ButtonAttackHigh:
                return 1;
            case HoverButtonItem.ButtonBlock:
                return 2;
            case HoverButtonItem.ButtonFocus:
                return 3;
            case HoverButtonItem.ButtonRight:
            case HoverButtonItem.ButtonLeft:
                return 4;
        }
        return 0;
    }

    public int GetIndicatorGroup(Element item)
    {
        switch (item)
        {
            case Element.StatusBarPlayer0:
            case Element.StatusBarPlayer1:
                return 0;
        }
        return 0;
    }
}
