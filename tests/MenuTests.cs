/*
 * Menus keeps the current run in a static field and wraps taps, Back presses and keyboard typing,
 * each followed by frames for the views' transitions. Home must be called for every new run before
 * its other members are used. The tests check that a typed name is cleaned and that avatar and
 * sound choices are what a restarted run shows. They also check that the settings' feedback,
 * restore and credits buttons work, and that muted effects stay silent until sound is turned on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Taps through the menus of a run that Game (tests/Game.cs) started.</summary>
static class Menus
{
    /// <summary>
    /// The player JSON is left without its closing brace so a test can append more fields; every
    /// use adds the brace itself.
    /// </summary>
    public const string Kim = @"{""name"":""Kim"",""hasPlayerFirstBoot"":true";

    /// <summary>
    /// Set by Home and read by every other member of Menus.
    /// </summary>
    static ApplicationRunner runner;

    /// <summary>The run on home, its story popup (shown once a process) closed.</summary>
    public static void Home(ApplicationRunner run)
    {
        runner = run;
        Game.Home(run);
        // Clearing the sounds heard so far lets later assertions look only at sounds played after
        // home is reached.
        AudioSource.heard.Clear();
    }

    public static ApplicationSession Session { get { return runner.session; } }
    public static BaseState State { get { return runner.currentState; } }
    public static IList<View> Views { get { return runner.session.viewManager.activeViews; } }

    public static void Until<T>() where T : BaseState
    {
        Game.Until<T>(runner);
        // The 30 extra frames let the new state's views finish transitioning in.
        Engine.Frames(30);
    }

    /// <summary>A tap, then half a second for the views' transitions.</summary>
    public static void Tap(string path)
    {
        Game.Click(path);
        Engine.Frames(30);
    }

    public static string[] Texts<T>() where T : View
    {
        // Single throws unless exactly one view of type T is active; inactive text meshes are
        // skipped, so only visible texts come back, in hierarchy order.
        return Views.OfType<T>().Single().GetComponentsInChildren<tk2dTextMesh>(false).Select(t => t.text).ToArray();
    }

    public static bool IsOff(string button)
    {
        ToggleButton toggle = Views.SelectMany(v => v.GetComponentsInChildren<ToggleButton>(false)).Single(b => b.name == button);
        // A toggle counts as off when its child named Disabled is active; inactive children are
        // searched too, so a toggle that is on still finds its hidden Disabled child.
        return toggle.GetComponentsInChildren<Transform>(true).Single(t => t.name == "Disabled").gameObject.activeSelf;
    }

    public static void Back()
    {
        // Escape is held for one frame and then released, so it reads as a single press.
        UnityEngine.Input.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        UnityEngine.Input.SetKey(KeyCode.Escape, false);
        Engine.Frames(30);
    }

    public static void Type(string text)
    {
        // One frame passes with the text set before the keyboard is closed, so the view reads the
        // typed text.
        TouchScreenKeyboard.current.text = text;
        Engine.Frame();
        TouchScreenKeyboard.current.Close(false);
        Engine.Frames(30);
    }
}

public class MenuTests
{
    [Fact]
    public void TheNameAndSoundSettingsOfARunAreWhatTheNextRunShows()
    {
        Menus.Home(Game.Boot(Menus.Kim + "}"));
        Menus.Tap("ButtonSelectCharacter");
        Menus.Tap("ButtonChangeName");
        Menus.Type("Bob_12 3xyzAbcdef");
        // The underscore, digits and space are dropped and only the first eight letters remain.
        Assert.Equal("BobxyzAb", Menus.Texts<ViewSelectCharacter>()[0]);
        // Back while typing ends the typing and keeps the (cleaned) name; the next Back leaves.
        Menus.Tap("ButtonChangeName");
        TouchScreenKeyboard.current.text = "1234";
        Menus.Tap("ViewSelectCharacter/ButtonBack");
        // "1234" holds no letters, so nothing of it is left and the view shows the default name.
        Assert.Equal("Player", Menus.Texts<ViewSelectCharacter>()[0]);
        Assert.IsType<StateSelectCharacter>(Menus.State);

        // A tap on the third avatar picks it with its voice; an unpaid player leaving with it is offered the game.
        Menus.Tap("ViewSelectCharacter/Button3");
        Assert.Equal(2, Menus.Session.playerInfo.avatar);
        // Only the last two sounds are compared: the tap's swing effect and the chosen avatar's
        // kick voice.
        Assert.Equal(new[] { "fx_Swing", "vo_Female2Kick" }, AudioSource.heard.Skip(AudioSource.heard.Count - 2));
        Menus.Tap("ViewSelectCharacter/ButtonBack");
        // The first Back opens the buy popup instead of leaving; once it is closed, a second Back
        // reaches home.
        Assert.Contains(Menus.Views, v => v is ViewBuyGamePopup);
        Menus.Tap("ButtonClose");
        Menus.Tap("ViewSelectCharacter/ButtonBack");
        Menus.Until<StateHome>();

        Menus.Tap("ButtonOptions");
        Menus.Tap("ButtonSound");
        Menus.Tap("ButtonMusic");
        Assert.True(Menus.IsOff("ButtonSound") && Menus.IsOff("ButtonMusic"));
        Assert.Empty(Engine.exceptions);

        // In the restarted run the unpaid avatar choice is back at 0 and the default name shows,
        // while both sound toggles stay off.
        Menus.Home(Game.Restart());
        Assert.Contains("Player", Menus.Texts<ViewHome>());
        Assert.Equal(0, Menus.Session.playerInfo.avatar);
        Menus.Tap("ButtonOptions");
        Assert.True(Menus.IsOff("ButtonSound") && Menus.IsOff("ButtonMusic"));
        Menus.Tap("ButtonMusic");
        Assert.False(Menus.IsOff("ButtonMusic"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void SettingsMailFeedbackRestorePurchasesAndPlayTheCreditsBackToSettings()
    {
        Menus.Home(Game.Boot(Menus.Kim + "}"));
        Menus.Tap("ButtonOptions");
        Assert.Contains("(Stand-in device)", Menus.Views.OfType<ViewSettings>().Single().textLowQuality.text);

        // The feedback button's OpenURL call is printed to the console, so output is captured; the
        // old writer is restored in finally so other tests keep printing.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Menus.Tap("ButtonFeedback"); }
        finally { Console.SetOut(console); }
        // The mail body carries the device model and OS, then the assembly and bundle versions,
        // all percent-encoded.
        Assert.Contains("OpenURL: mailto:feedback@example.com?subject=Feedback&body=Tell%20us%20what%20you%20think%20of%20the%20game:%0a%0aModel:%20Stand-in%20device%20os:", output.ToString());
        Assert.Contains("AssemblyVersion:%20" + typeof(Store).Assembly.GetName().Version + "%20BundleVersion:%201.0.2", output.ToString());

        Menus.Tap("ButtonRestorePurchase");
        Assert.Equal("Purchases restored", Menus.Texts<ViewStoryPopup>()[0]);
        Menus.Tap("ViewStoryPopup/Board/ButtonOk");

        Menus.Tap("ButtonCredits");
        Assert.IsType<StateCredits>(Menus.State);
        // Left alone, the credits end by themselves and return to settings; the second visit
        // leaves early through its Back button.
        Menus.Until<StateSettings>();
        Menus.Tap("ButtonCredits");
        Menus.Tap("ViewCredits/ButtonBack");
        Assert.IsType<StateSettings>(Menus.State);
        Menus.Tap("ViewSettings/ButtonBack");
        Assert.IsType<StateHome>(Menus.State);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AfterARestartWithSoundOffButtonsAreSilentUntilSoundIsTurnedOn()
    {
        Menus.Home(Game.Boot(Menus.Kim + @",""hasTurnedOffSoundEffects"":true}"));
        Menus.Tap("ButtonOptions");
        // The effects are muted by the stored settings, so the options tap plays no button sound.
        Assert.DoesNotContain("gui_Button", AudioSource.heard);
        Engine.Frames(60);

        // Turning sound on unmutes the effects bus under the click it plays.
        Menus.Tap("ButtonSound");
        // Since the options tap was silent, the toggle's own click must be the only gui sound
        // heard.
        Assert.Equal(new[] { "gui_Button" }, AudioSource.heard.Where(s => s.StartsWith("gui")));
    }
}
