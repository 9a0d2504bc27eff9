/*
 * Stage-selection view with a waiting-for-opponent panel. Validation looks up the status and
 * versus labels, four stage buttons, the back button, and the two panels with their labels. Each
 * time the view is enabled, localized text is written into the two panel labels when they were
 * found.
 */
using Hello.Validation;
using CalmefenLibrary;
using UnityEngine;
using Timer = Hello.Timer;

public class ViewSelectTournamentLan : View
{
    public tk2dTextMesh textStatus { get; private set; }
    public tk2dTextMesh textVs { get; private set; }
    public Button[] buttonsSelect { get; private set; }
    public Button buttonBack { get; private set; }
    public Transform transformStageSelect { get; private set; }
    public Transform transformWaitingForOpponent { get; private set; }
    public tk2dTextMesh TextSelectStage { get; private set; }
    public tk2dTextMesh TextWaitingForOpponent { get; private set; }

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        buttonBack = GetElement<Button>("*/ButtonBack");
        transformStageSelect = GetElement<Transform>("*/SelectStage");
        // The path keeps the spelling WaitingForOponent used by the scene object.
        transformWaitingForOpponent = GetElement<Transform>("*/WaitingForOponent");

        textVs = GetElement<tk2dTextMesh>("*/TextVs");
        // textStatus reads the top-level ViewName element, while TextSelectStage reads the
        // ViewName nested inside SelectStage.
        textStatus = GetElement<tk2dTextMesh>("*/ViewName");

        buttonsSelect = new Button[4];
        for (int i = 0; i < buttonsSelect.Length; i++)
        {
            buttonsSelect[i] = GetElement<Button>("*/Button" + (i + 1));
        }

        TextSelectStage = GetElement<tk2dTextMesh>("*/SelectStage/ViewName");
        TextWaitingForOpponent = GetElement<tk2dTextMesh>("*/WaitingForOponent/TextMesh4");
    }

    /// <summary>
    /// The labels are localized each time the view is enabled.
    /// </summary>
    protected override void OnViewEnabled()
    {
        if (TextSelectStage != null)
            TextSelectStage.text = Globalizer.GetLocalizedPhrase("select.stage");
        if (TextWaitingForOpponent != null)
            TextWaitingForOpponent.text = Globalizer.GetLocalizedPhrase("select.waiting");
    }

    protected override void OnViewDisabled()
    {
    }
}
