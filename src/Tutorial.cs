/*
 * Runs a tutorial shaped as a tree. Each TutorialStep holds child steps and actions. Tutorial.Init
 * first links the tree, setting each step's Parent and SiblingIndex and giving every action the
 * session, which the navigation properties depend on. Next walks the tree depth-first: first
 * child, then next sibling, then an ancestor's next sibling. Previous goes to the previous sibling
 * or else the parent. Tutorial changes steps by deactivating the old step's actions, starting the
 * view and activating the new step. Each frame it checks whether the current step is done, then
 * offers the next button or advances on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialStep : ValidatableScriptableObject
{
    /// <summary>
    /// -1 marks the root or a step not yet linked. LinkSteps sets it.
    /// </summary>
    [HideInInspector] public int SiblingIndex = -1;

    public TutorialStep Parent { get; set; }

    public List<TutorialStep> ChildSteps;
    public string instructionId;
    public List<TutorialAction> actions;

    /// <summary>
    /// Cached copy of MustCompleteToBeDone, refreshed during validation.
    /// </summary>
    public bool R_MustCompleteToBeDone;

    public override void OnValidateObject(Hello.Validation.ValidationResultHandler pResultHandler)
    {
        R_MustCompleteToBeDone = MustCompleteToBeDone;
        // Dropping null entries lets IsDone, Activate and Deactivate call every action without
        // null checks.
        actions = actions.FindAll(x => x != null);
    }
    

    #region ContainsAction
    public bool ContainsActionOfType<T>()
    {
        // Find returns null when nothing matches, and a null entry is never a T. For example, with
        // T as TryItAction, the actions [X, TryItAction] give true.
        return actions.Find(x => x is T) != null;
    }
    #endregion
    #region ShowNextButton
    public bool ShowNextButton
    {
        get
        {
            if (MustCompleteToBeDone)
            {
                return false;
            }
            if (Next == null)
            {
                return false;
            }
            return true;
        }
    }
    #endregion

    #region Instruction
    public string Instruction
    {
        get
        {
            if (string.IsNullOrEmpty(instructionId))
            {
                return null;
            }
            return Globalizer.GetLocalizedPhrase(instructionId);
        }
    }
    #endregion

    #region Previous
    public TutorialStep PrevSibling
    {
        get
        {
            // Index 0 has no previous sibling. The count check guards against an index larger than
            // the parent's current list.
            if (SiblingIndex <= 0) return null;
            if (Parent == null) return null;
            if (SiblingIndex - 1 >= Parent.ChildSteps.Count) return null;

            return Parent.ChildSteps[SiblingIndex - 1];

        }
    }

    public TutorialStep NextSibling
    {
        get
        {
            if (SiblingIndex < 0) return null;
            if (Parent == null) return null;
            // The last child returns null here, which makes Next climb to ParentsNextSibling.
            if (SiblingIndex + 1 >= Parent.ChildSteps.Count) return null;

            return Parent.ChildSteps[SiblingIndex + 1];
        }
    }

    public TutorialStep Previous
    {
        get
        {
            // With a root A whose children are B (with child C) and D, D's Previous is B, not C,
            // because only siblings and parents are considered.
            if (PrevSibling != null) return PrevSibling;

            return Parent;
        }
    }

    public TutorialStep Next
    {
        get
        {
            // Pre-order walk: for that same tree, Next steps A to B to C to D, then returns null.
            if (ChildSteps.Count > 0) return ChildSteps[0];
            if (NextSibling != null) return NextSibling;

            return ParentsNextSibling;
        }
    }

    public TutorialStep ParentsNextSibling
    {
        get
        {
            if (Parent == null) return null;
            if (Parent.NextSibling != null) return Parent.NextSibling;

            // Recurses upward until some ancestor has a next sibling, and gives null once the root
            // is passed.
            return Parent.ParentsNextSibling;
        }
    }
    #endregion

    #region Activate Deactivate
    public void Activate(ViewManager vm)
    {
        foreach (TutorialAction action in actions)
        {
            action.Activate(vm);
        }
    }

    public void Deactivate(ViewManager vm)
    {
        foreach (TutorialAction action in actions)
        {
            action.Deactivate(vm);
        }
    }
    #endregion
    #region IsDone
    public bool MustCompleteToBeDone
    {
        get
        {
            foreach (var action in actions)
            {
                if (action == null)
                {
                    continue;
                }
                if (action.MustCompleteToBeDone)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool IsDone
    {
        get
        {
            var output = true;
            foreach (var action in actions)
            {
                // Every action is checked. The step is done when no must-complete action is
                // incomplete, so a step without such actions counts as done at once.
                bool isComplete = action.GetIsComplete();
                if (action.MustCompleteToBeDone && !isComplete)
                {
                    output = false;
                }
            }
            return output;
        }
    }

    public bool IsDoneByDoingAllVitalActions
    {
        get
        {
            // Gives true only when at least one vital action exists and every must-complete action
            // is vital. An empty action list gives false.
            bool vitalActionFound = false;

            foreach (var action in actions)
            {
                if (action.IsVitalToCompleteStep)
                {
                    vitalActionFound = true;
                }

                if (action.MustCompleteToBeDone && !action.IsVitalToCompleteStep)
                {
                    return false;
                }
            }
            return vitalActionFound;
        }
    }
    #endregion

    #region Debug
    /// <summary>
    /// Lists names forward from this step through Next, then backward from the last step through
    /// Previous.
    /// </summary>
    public string GetDeepNames()
    {
        string s = name;
        if (Next != null)
        {
            s += ", " + Next.GetDeepNames();
        }
        else
        {
            s += " PREV: ";
            s += GetPrevNames();
        }
        return s;
    }

    public string GetPrevNames()
    {
        string s = name ;
        if (Previous != null)
        {
            s += ", " + Previous.GetPrevNames();
        }
        return s;
    }
    #endregion
}
public class Tutorial : MonoBehaviour
{
    public TutorialStep masterTutorial;
    TutorialStep currentStep;
    ViewTutorial viewTutorial;
    ViewManager vm;

    public void Init(TutorialStep masterTutorial, ViewManager vm, ApplicationSession session)
    {
        this.vm = vm;
        this.masterTutorial = masterTutorial;
        // Linking has to come before GotoStep, because Next, Previous and the actions' session
        // depend on it.
        LinkSteps(masterTutorial, null, -1, session);
        
        viewTutorial = vm.GetView<ViewTutorial>();
        viewTutorial.clickedPrev = OnClickedPrev;
        viewTutorial.clickedNext = OnClickedNext;
        GotoStep(masterTutorial);
    }

    void GotoStep(TutorialStep step)
    {
        // Null only when the first step is entered.
        if(currentStep != null)
        {
            currentStep.Deactivate(vm);
        }
        currentStep = step;
        viewTutorial.StartStep(currentStep, vm);
        currentStep.Activate(vm);
    }

    void OnClickedPrev()
    {
        // Does nothing on the root, whose Previous is null.
        if (currentStep.Previous != null)
        {
            AudioInterface.PlaySound("gui_Button");
            GotoStep(GetFirstPreviousWithoutTryItAction(currentStep));
        }
    }

    /// <summary>
    /// Skips back over every step with a TryItAction. If there is no earlier step without one, it
    /// stops at the first step, which has no Previous.
    /// </summary>
    TutorialStep GetFirstPreviousWithoutTryItAction(TutorialStep step)
    {
        // Checking step.Previous.Previous stops the recursion at the root. The root is returned
        // even when it has a TryItAction.
        if (step.Previous.Previous != null && step.Previous.ContainsActionOfType<TryItAction>())
            return GetFirstPreviousWithoutTryItAction(step.Previous);
        return step.Previous;
    }


    void Update()
    {
        if(currentStep != null)
        {
            // Polled every frame. The last step, whose Next is null, never offers the next button.
            if (currentStep.IsDone)
            {
                if(currentStep.Next != null)
                {
                    ShowNextButton();
                }
            }    
        }
    }

    private void ShowNextButton()
    {
        if (currentStep.IsDoneByDoingAllVitalActions)
        {
            
            // This guard keeps ShowGood from being triggered again on each frame while it is
            // showing.
            if (!viewTutorial.IsShowingGood)
            {
                viewTutorial.ShowGood(OnAutoNext);
            }
        }
        else
        {
            viewTutorial.ShowNextButton(true);
        }
       
    }

    void OnAutoNext()
    {
        OnClickedNext();
    }

    void OnClickedNext()
    {
        if (currentStep.Next != null)
        {
            AudioInterface.PlaySound("gui_Button");
            GotoStep(currentStep.Next);
        }
    }

    /// <summary>
    /// Links the tree recursively in pre-order. The root gets no parent and index -1. Every step
    /// must have non-null actions and ChildSteps lists.
    /// </summary>
    public static void LinkSteps(TutorialStep step, TutorialStep parent, int siblingIndex, ApplicationSession session)
    {
        step.Parent = parent;
        step.SiblingIndex = siblingIndex;

        step.actions.ForEach(x => x.session = session);

        for (int i = 0; i < step.ChildSteps.Count; i++)
        {
            LinkSteps(step.ChildSteps[i], step, i, session);
        }   
    }
}
