/*
 * Tutorial overlay that shows instruction text, back, next and OK buttons, try-it and good
 * animations, and highlight frames around groups of on-screen targets. StartStep sets up the
 * controls from the current step and its neighbours. It also hides any indicator, good or try-it
 * display left over from the previous step. Clicks go out through clickedPrev and clickedNext, and
 * OK first runs a one-shot callback, then acts like Next. Callers add targets to numbered focus
 * groups, and UpdateFocus moves and resizes one indicator per group to cover that group's targets.
 */
using System;
using System.Collections.Generic;
using Hello;
using Hello.Validation;
using CalmefenLib;
using CalmefenLib.Collections;
using CalmefenMath;
using SelleNo;
using UnityEngine;

public class ViewTutorial : View
{
    public Action clickedPrev;
    public Action clickedNext;

    private tk2dSlicedSprite _buttonIndicator;
    /// <summary>
    /// One indicator per focus group: entry i frames focusElementGroups[i], and entry 0 is the
    /// indicator found in the hierarchy.
    /// </summary>
    tk2dSlicedSprite[] buttonIndicators;

    private Transform textBackground;
    private Transform textBackgroundGroupUpperRight;

    private tk2dTextMesh textTutorial;
    private Button buttonBack;
    private Button buttonNext;
    private Button buttonOk;

    private CalmefenSequencePlayer animTryIt;
    private CalmefenSequencePlayer animGood;

    private Transform groupNext;

    /// <summary>
    /// Run by the next OK click only, and dropped on Back so it cannot fire on a later step.
    /// </summary>
    private Action dispatchOkClick;

    public bool IsShowingGood;

    /// <summary>
    /// Target sets per group; a target is held at most once per group but may sit in several
    /// groups.
    /// </summary>
    HashSet<Transform>[] focusElementGroups;



    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        _buttonIndicator = GetElement<tk2dSlicedSprite>("*/ButtonIndicator");
        textTutorial = GetElement<tk2dTextMesh>("*/TextTutorial");
        textBackground = GetElement<Transform>("*/TextBackgroundGroup");
        textBackgroundGroupUpperRight = GetElement<Transform>("*/TextBackgroundGroupUpperRight");

        buttonBack = GetElement<Button>("*/ButtonBack");
        buttonNext = GetElement<Button>("*/ButtonNext");
        groupNext = GetElement<Transform>("*/NextGroup");
        buttonOk = GetElement<Button>("*/ButtonOk");

        animTryIt = ValidateCalmefenSequencePlayer("TryIt", false);
        animGood = ValidateCalmefenSequencePlayer("Good", false);

        // Runs only in play mode and only once, so repeated validation does not clone more
        // indicators.
        if (Application.isPlaying && buttonIndicators == null)
        {
            buttonIndicators = new tk2dSlicedSprite[ViewHud.IndicatorCount];
            buttonIndicators[0] = _buttonIndicator;
            for (int i = 1; i < buttonIndicators.Length; i++)
            {
                // Clones share the template's parent and local position until UpdateFocus moves
                // them.
                buttonIndicators[i] = Instantiate(_buttonIndicator) as tk2dSlicedSprite;
                buttonIndicators[i].transform.parent = _buttonIndicator.transform.parent;
                buttonIndicators[i].transform.localPosition = _buttonIndicator.transform.localPosition;
            }

            focusElementGroups = new HashSet<Transform>[ViewHud.IndicatorCount];
            for (int i = 0; i < focusElementGroups.Length; i++)
            {
                focusElementGroups[i] = new HashSet<Transform>();
            }
        }

        HideTryIt();
        HideGood();

        // Handlers are assigned rather than added, so repeated validation does not stack them.
        buttonBack.Click = OnClickedBack;
        buttonNext.Click = OnClickedNext;
        buttonOk.Click = OnClickedOk;
        buttonOk.gameObject.SetActive(false);
    }

    public void StartStep(TutorialStep currentStep, ViewManager vm)
    {
        // OK replaces Next when the following step has a try-it action; Back is hidden when there
        // is no previous step or the current step has a try-it action.
        var nextStepContainsTryIt = DoesNextStepContainActionOfType<TryItAction>(currentStep);
        var currentStepContainsTryIt = currentStep.ContainsActionOfType<TryItAction>();
        buttonOk.gameObject.SetActive(nextStepContainsTryIt);
        buttonNext.gameObject.SetActive(!nextStepContainsTryIt);
        ShowPrevButton(currentStep.Previous != null && !currentStepContainsTryIt);
        // Toggles the whole next group, separately from the individual Next and OK buttons set
        // above.
        ShowNextButton(currentStep.ShowNextButton);
        ShowInstruction(currentStep.Instruction, vm);
        HideIndicators();
        HideGood();
        HideTryIt();
    }

    public void ShowOkButtonInsteadOfNext(Action DispatchOkClick)
    {
        // Unlike StartStep, this also stores a callback that the next OK click runs once.
        dispatchOkClick = DispatchOkClick;
        buttonOk.gameObject.SetActive(true);
        buttonNext.gameObject.SetActive(false);
    }

    void OnClickedOk()
    {
        if (dispatchOkClick != null)
        {
            dispatchOkClick();
            dispatchOkClick = null;
        }

        // The callback runs and is cleared before Next is forwarded, so a new step started by Next
        // sees no leftover callback.
        OnClickedNext();
    }

    bool DoesNextStepContainActionOfType<T>(TutorialStep step)
    {
        // With no following step, the OK button is not shown.
        if (step.Next == null) return false;

        return step.Next.ContainsActionOfType<T>();
    }

    public void HideIndicators()
    {
        foreach (var bi in buttonIndicators)
        {
            bi.gameObject.SetActive(false);
        }
    }

    void OnClickedNext()
    {
        if (clickedNext != null)
        {
            clickedNext();
        }
    }

    void OnClickedBack()
    {
        if (clickedPrev != null)
        {
            clickedPrev();
        }
        dispatchOkClick = null;
    }

    public void ShowPrevButton(bool show)
    {
        buttonBack.gameObject.SetActive(show);
    }

    public void ShowNextButton(bool show)
    {
        groupNext.gameObject.SetActive(show);
    }

    public void ShowInstruction(string instruction, ViewManager vm)
    {
        // Text turns the HUD buttons off while it is shown; null or empty text hides the panels
        // and turns them back on.
        bool show = !string.IsNullOrEmpty(instruction);
        if (show)
        {
            vm.GetView<ViewHud>().SetButtonsActive(false);
            textBackground.gameObject.SetActive(true);
            textBackgroundGroupUpperRight.gameObject.SetActive(true);
            textTutorial.gameObject.SetActive(true);
            textTutorial.text = instruction;
        }
        else
        {
            textBackground.gameObject.SetActive(false);
            textBackgroundGroupUpperRight.gameObject.SetActive(false);
            textTutorial.gameObject.SetActive(false);
            vm.GetView<ViewHud>().SetButtonsActive(true);
        }
    }

    public void ShowTryIt()
    {
        textBackground.gameObject.SetActive(false);
        textBackgroundGroupUpperRight.gameObject.SetActive(false);
        textTutorial.gameObject.SetActive(false);

        // Indicators visible when try-it starts are hidden during the animation and turned back on
        // in its completion callback; if none were visible it plays without a callback.
        List<int> indicatorsToRestore = new List<int>();
        for (int i = 0; i < buttonIndicators.Length; i++)
        {
            if (buttonIndicators[i].gameObject.activeSelf == true)
            {
                buttonIndicators[i].gameObject.SetActive(false);
                indicatorsToRestore.Add(i);
            }
        }

        animTryIt.Stop();
        // Stop followed by SampleStart rewinds, so the animation always plays from its first
        // frame.
        animTryIt.SampleStart();
    
        if (indicatorsToRestore.Count > 0)
        {
            animTryIt.Play(() =>
            {
                foreach (var i in indicatorsToRestore)
                {
                    buttonIndicators[i].gameObject.SetActive(true);
                }
            });
        }
        else
        {
            animTryIt.Play();
        }

    }

    public void HideTryIt()
    {
        animTryIt.Stop();
        // Hiding only rewinds to the first frame and does not play.
        animTryIt.SampleStart();
    }

    public void ShowGood(Action CompleteCallback)
    {
        Debug.Log("ShowGood");

        IsShowingGood = true;
        animGood.Stop();
        animGood.SampleStart();
        // The caller's callback runs when the animation finishes; IsShowingGood is cleared only by
        // HideGood, not there.
        animGood.Play(CompleteCallback);
        HideTryIt();
        HideIndicators();
    }

    public void HideGood()
    {
        IsShowingGood = false;
        animGood.Stop();
        animGood.SampleStart();
    }

    public void FocusIndicatorOn(Transform target, int focusGroup)
    {
        // Null targets are ignored; focusGroup must be below ViewHud.IndicatorCount.
        if (target == null) return;

        if (!focusElementGroups[focusGroup].Contains(target))
        {
            focusElementGroups[focusGroup].Add(target);
        }

        UpdateFocus();
    }

    void UpdateFocus()
    {
        // Every group is recomputed on each add or remove: an empty group's indicator is hidden,
        // and any other is placed over all its targets.
        for (int groupIndex = 0; groupIndex < focusElementGroups.Length; groupIndex++)
        {
            HashSet<Transform> group = focusElementGroups[groupIndex];

            if (group.Count == 0)
            {
                buttonIndicators[groupIndex].gameObject.SetActive(false);
            }
            else
            {
                buttonIndicators[groupIndex].gameObject.SetActive(true);

                // World bounds are reduced to 2D; min and max start from the first usable target,
                // so the zero start values never widen the box.
                Vector2 min = Vector2.zero;
                Vector2 max = Vector2.zero;
                bool first = true;
                Vector3 middle = Vector3.zero;
                int counted = 0;

                foreach (var target in group)
                {
                    var cam = target.FindComponentInParent<tk2dUICamera>();
                    if (cam != null)
                    {
                        var renderer = target.GetComponentInChildren<Renderer>();
                        // Targets without a camera or renderer add nothing to the middle and do
                        // not count in the divisor below.
                        if (renderer == null) continue;

                        var bounds = renderer.bounds;

                        // Centres are taken relative to the camera and averaged: targets centred
                        // at x 10 and 30 with the camera at 0 put the indicator at x 20.
                        middle += bounds.center - cam.transform.position;
                        counted++;

                        if (first)
                        {
                            min = bounds.min;
                            max = bounds.max;

                            first = false;
                        }
                        else
                        {
                            min = Vector2.Min(min, bounds.min);
                            max = Vector2.Max(max, bounds.max);
                        }
                    }
                }

                if (counted > 0) middle /= counted;

                buttonIndicators[groupIndex].transform.localPosition = middle;

                // The frame is the union of all bounds plus 100 units on each axis, so a 200 by 80
                // union gives 300 by 180; with no usable target it is 100 by 100 at the local
                // origin.
                buttonIndicators[groupIndex].dimensions = new Vector2(max.x - min.x + 100, max.y - min.y + 100);
            }
        }
    }

    public void RemoveFocusIndicatorFrom(Transform target)
    {
        // Removes the target from every group, since one target can be in several.
        foreach (var group in focusElementGroups)
        {
            group.Remove(target);
        }

        UpdateFocus();
    }

    protected override void OnViewEnabled()
    {
    }

    protected override void OnViewDisabled()
    {
    }
}
