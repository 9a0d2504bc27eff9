using System;
using System.Linq;
using SelleNo;
using SelleNo.Actions;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    static ViewManager LoadGui()
    {
        Engine.Reset();
        Engine.Start("Gui");
        return (ViewManager)UnityEngine.Object.FindObjectOfType(typeof(ViewManager));
    }

    static T Get<T>(ViewManager manager) where T : View
    {
        return manager.GetView<T>();
    }

    [Fact]
    public void TheGuiSceneHoldsEveryViewHiddenUntilItIsAdded()
    {
        ViewManager manager = LoadGui();

        var viewTypes = typeof(View).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(View)) && !t.IsAbstract).ToList();
        Assert.Equal(27, viewTypes.Count);
        foreach (Type type in viewTypes)
        {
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
        home.buttonSolo.Click = () => solo++;
        Engine.Frames(30);

        ViewStoryPopup popup = ViewStoryPopup.ShowPopup<ViewStoryPopup>(manager, home, "home.story.title", "home.story.bread");
        Engine.Frames(30);
        Tap(home.buttonSolo);
        Assert.Equal(0, solo);

        Tap(popup.GetComponentsInChildren<Button>()[0]);
        Assert.Equal(View.State.TRANSITIONING_OUT, popup.state);
        Tap(home.buttonSolo);
        Assert.Equal(1, solo);
        Assert.Equal(new View[] { home }, manager.activeViews);
    }

    static void Tap(Button button)
    {
        tk2dUIItem item = button.GetComponent<tk2dUIItem>();
        item.SimulateDown();
        item.SimulateUp();
        item.SimulateClick();
    }

    class Finder : ValidatableMonoBehaviour
    {
        public T Find<T>(string path) where T : Component { return GetElement<T>(path); }
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    [Fact]
    public void AStarPathFindsTheNearestMatchAtAnyDepth()
    {
        Engine.Reset();
        var root = new GameObject("Root");
        var deep = Child(Child(Child(root, "Panel"), "Button"), "Label").AddComponent<tk2dTextMesh>();
        var near = Child(root, "Label").AddComponent<tk2dTextMesh>();
        Child(Child(root, "Box"), "Plain");
        var finder = root.AddComponent<Finder>();

        Assert.Same(near, finder.Find<tk2dTextMesh>("*/Label"));
        Assert.Same(near, finder.Find<tk2dTextMesh>("Label"));
        Assert.Same(deep, finder.Find<tk2dTextMesh>("*/Button/Label"));
        Assert.Same(deep, finder.Find<tk2dTextMesh>("Panel/*/Label"));
        Assert.Null(finder.Find<tk2dTextMesh>("*/Plain"));
        Assert.Null(finder.Find<tk2dTextMesh>("Button/Label"));
    }

    [Fact]
    public void ASequencePlaysItsActionsFrameByFrameBothWaysAndStartsOverAtItsEnd()
    {
        Engine.Reset();
        var target = new GameObject("Target").transform;
        var go = new GameObject("Sequence");
        var scale = Child(go, "Scale").AddComponent<ScaleAction>();
        scale.targetTransform = target;
        scale.fromValue = Vector3.zero;
        scale.toValue = new Vector3(2, 2, 2);
        var sequence = go.AddComponent<CalmefenSequence>();
        sequence.length = 1f;
        sequence.actions.Add(new SelleNo.Core.CalmefenActionContainer { action = scale, begin = 0.5f, end = 1f });
        var player = go.AddComponent<CalmefenSequencePlayer>();

        int completed = 0;
        player.SampleStart();
        player.Play(() => completed++);
        Engine.Frames(30);
        Assert.Equal(0f, target.localScale.x, 3);
        Engine.Frames(15);
        Assert.Equal(1f, target.localScale.x, 1);
        Engine.Frames(15);
        Assert.Equal(2f, target.localScale.x, 3);
        Assert.Equal(1, completed);
        Assert.False(player.isPlaying);

        // Backward from the end: the action runs in reverse.
        player.speed = -1f;
        player.Play();
        Engine.Frames(15);
        Assert.Equal(1f, target.localScale.x, 1);
        Engine.Frames(45);
        Assert.Equal(0f, target.localScale.x, 3);

        // Forward again from where it stopped; a play at the end starts over, a stop drops the callback.
        player.speed = 1f;
        player.SampleEnd();
        player.Play(() => completed++);
        Engine.Frames(1);
        Assert.Equal(0f, target.localScale.x, 3);
        Assert.True(player.isPlaying);
        player.Stop();
        Engine.Frames(60);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void ARunnerMovesItsObjectAndRemovesItselfWhenItsChainIsDone()
    {
        Engine.Reset();
        var go = new GameObject("Avatar");
        var runner = go.AddComponent<ChainReactionRunner>();
        runner.ToLocalPosition(new Vector3(10, 0, 0), 0.5f);
        runner.chain.AddAction(() => go.name = "Moved");
        runner.RemoveWhenEmpty = true;

        Engine.Frames(15);
        Assert.Equal(5f, go.transform.localPosition.x, 0);
        Engine.Frames(20);
        Assert.Equal(10f, go.transform.localPosition.x, 3);
        Assert.Equal("Moved", go.name);
        Assert.Null(go.GetComponent<ChainReactionRunner>());
    }
}
