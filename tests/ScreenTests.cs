/*
 * Loads only the Gui scene and checks the view manager directly. Every concrete View subclass must
 * be present yet hidden and inactive. Views pass through transitioning-in, idle, transitioning-out
 * and hidden as they are added and removed. A story popup blocks taps on the view below until its
 * button is clicked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    static ViewManager LoadGui()
    {
        // The engine is reset before each load so every test starts from a fresh scene.
        Engine.Reset();
        Engine.Start("Gui");
        return (ViewManager)UnityEngine.Object.FindObjectOfType(typeof(ViewManager));
    }

    /// <summary>
    /// A generic wrapper, so the reflection loop can call GetView with a type known only at run
    /// time.
    /// </summary>
    static T Get<T>(ViewManager manager) where T : View
    {
        return manager.GetView<T>();
    }

    [Fact]
    public void TheGuiSceneHoldsEveryViewHiddenUntilItIsAdded()
    {
        ViewManager manager = LoadGui();

        var viewTypes = typeof(View).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(View)) && !t.IsAbstract).ToList();
        // The count pins the number of concrete views; adding or removing a View subclass means
        // updating it.
        Assert.Equal(27, viewTypes.Count);
        foreach (Type type in viewTypes)
        {
            // Get is private and static, hence NonPublic | Static in the lookup, and
            // MakeGenericMethod binds it to each view type.
            var view = (View)typeof(ScreenTests).GetMethod("Get", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(type).Invoke(null, new object[] { manager });
            Assert.Equal(type, view.GetType());
            Assert.Equal(View.State.HIDING, view.state);
            Assert.False(view.gameObject.activeSelf);
        }
        Assert.Empty(manager.activeViews);
        Assert.Empty(Engine.exceptions);

        // A hidden view's elements are found already: the dialog fills its texts before it is added.
        ViewDialog dialog = manager.GetView<ViewDialog>();
        dialog.ShowLocalized(manager, "session.abort.title", "session.abort.body", "ok", "cancel", null);
        Assert.Equal(View.State.TRANSITIONING_IN, dialog.state);
        Assert.Equal(new View[] { dialog }, manager.activeViews);
        Engine.Frames(30);
        // 30 frames are enough for the transition in to finish.
        Assert.Equal(ViewState.Idle, dialog.state);

        manager.RemoveFromActiveViews<ViewDialog>();
        Assert.Equal(View.State.TRANSITIONING_OUT, dialog.state);
        Engine.Frames(30);
        Assert.Equal(View.State.HIDING, dialog.state);
        Assert.False(dialog.gameObject.activeSelf);

        // Removing a view that was never added leaves it hidden, not stuck transitioning out.
        manager.RemoveFromActiveViews<ViewLoad>();
        Assert.Equal(View.State.HIDING, manager.GetView<ViewLoad>().state);
        Assert.Empty(manager.activeViews);
    }

    [Fact]
    public void AStoryPopupTakesTheInputOfTheViewBelowUntilItsOkIsClicked()
    {
        ViewManager manager = LoadGui();
        ViewHome home = manager.AddToActiveViews<ViewHome>();
        int solo = 0;
        // The counter replaces the Solo button's handler, so a tap that gets through is seen as an
        // increment.
        home.buttonSolo.Click = () => solo++;
        Engine.Frames(30);

        ViewStoryPopup popup = ViewStoryPopup.ShowPopup<ViewStoryPopup>(manager, home, "home.story.title", "home.story.bread");
        Engine.Frames(30);
        Tap(home.buttonSolo);
        Assert.Equal(0, solo);

        // The popup's first button is taken as its OK.
        Tap(popup.GetComponentsInChildren<Button>()[0]);
        // The popup is still transitioning out, yet the home button below already takes taps
        // again.
        Assert.Equal(View.State.TRANSITIONING_OUT, popup.state);
        Tap(home.buttonSolo);
        Assert.Equal(1, solo);
        Assert.Equal(new View[] { home }, manager.activeViews);
    }

    static void Tap(Button button)
    {
        // Simulates the down, up and click of a tap, in that order, on the button's UI item.
        tk2dUIItem item = button.GetComponent<tk2dUIItem>();
        item.SimulateDown();
        item.SimulateUp();
        item.SimulateClick();
    }
}
