/*
 * View listing the dojang opponents. Validation takes the opponents flagged as in the dojang from
 * the opponent database and binds one numbered button per opponent to raise ClickedOpponent. It
 * also looks up the difficulty and training labels, which are filled with localized text each time
 * the view is enabled. StateSelectDojanOpponent sets ClickedOpponent in Begin and clears it in
 * End.
 */
using System;
using Hello.Validation;
using CalmefenLibrary;
using Hello;

public class ViewSelectDojanOpponent : View
{
    public OpponentDefinition[] dojanOpponents;

    public Action<OpponentDefinition> ClickedOpponent;

    public Button buttonBack { get; private set; }
    public Button[] buttonOpponents { get; private set; }

    public tk2dTextMesh TextTutorial { get; private set; }
    public tk2dTextMesh TextMedium { get; private set; }
    public tk2dTextMesh TextHard { get; private set; }
    public tk2dTextMesh TextExtreme { get; private set; }
    public tk2dTextMesh[] TrainingText { get; private set; }
    public tk2dSprite ExclamationSprite { get; private set; }

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        buttonBack = GetElement<Button>("*/ButtonBack");

        dojanOpponents = OpponentDatabase.Instance.Opponents.FindAll(x => x.isInDojan);
        // The button count follows the number of matching opponents, so the scene needs
        // ButtonOpponent1 up to that count.
        buttonOpponents = new Button[dojanOpponents.Length];

        for (int i = 0; i < dojanOpponents.Length; i++)
        {
            var button = GetElement<Button>("*/ButtonOpponent" + (i + 1));
            // The opponent is copied into a variable declared inside the loop, so each click
            // handler captures its own opponent rather than the shared loop index.
            var o = dojanOpponents[i];
            buttonOpponents[i] = button;
            buttonOpponents[i].Click = () =>
            {
                // Clicks are ignored while no handler is assigned, such as after the state's End
                // clears it.
                if (ClickedOpponent != null)
                    ClickedOpponent(o);
            };
        }

        TrainingText = new tk2dTextMesh[3];

        for (int i = 0; i < TrainingText.Length; i++)
        {
            // Training labels sit on ButtonOpponent2 to ButtonOpponent4, so index 0 maps to
            // ButtonOpponent2.
            TrainingText[i] = GetElement<tk2dTextMesh>(String.Format("*/ButtonOpponent{0}/AnimatedSprite1/trainingText", i + 2));
        }
        TextTutorial = GetElement<tk2dTextMesh>("*/ButtonOpponent1/AnimatedSprite1/TextMesh2");
        TextMedium = GetElement<tk2dTextMesh>("*/ButtonOpponent2/AnimatedSprite1/TextMesh2");
        TextHard = GetElement<tk2dTextMesh>("*/ButtonOpponent3/AnimatedSprite1/TextMesh2");
        TextExtreme = GetElement<tk2dTextMesh>("*/ButtonOpponent4/AnimatedSprite1/TextMesh2");
        ExclamationSprite = GetElement<tk2dSprite>("*/Utropstecken");
    }

    protected override void OnViewEnabled()
    {

        if( TextTutorial != null )      TextTutorial.text = Globalizer.GetLocalizedPhrase("select.dojan.tutorial");
        if( TextMedium != null )        TextMedium.text = Globalizer.GetLocalizedPhrase("select.dojan.medium");
        if( TextHard != null )          TextHard.text = Globalizer.GetLocalizedPhrase("select.dojan.hard");
        if( TextExtreme != null )       TextExtreme.text = Globalizer.GetLocalizedPhrase("select.dojan.extreme");
        
        // Every training label receives the same localized phrase.
        for (int i = 0; i < TrainingText.Length; i++)
        {
            TrainingText[i].text = Globalizer.GetLocalizedPhrase("select.dojan.training");
        }


    }

    protected override void OnViewDisabled()
    {
    }
}
