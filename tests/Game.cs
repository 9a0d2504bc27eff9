using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the game as examples/Play does: the engine on the Boot scene with a prefs file, frames,
/// and taps on buttons by object path.
/// </summary>
static class Game
{
    public static ApplicationRunner Boot(string playerInfoJson = null)
    {
        Engine.Reset();
        string prefs = Path.GetTempFileName();
        File.WriteAllText(prefs, playerInfoJson == null ? "{}" : System.Text.Json.JsonSerializer.Serialize(new { PlayerInfo = playerInfoJson }));
        return Restart(prefs);
    }

    /// <summary>A new run on the prefs file of the last one.</summary>
    public static ApplicationRunner Restart(string prefs = null)
    {
        prefs = prefs ?? PlayerPrefs.path;
        Engine.Reset();
        PlayerPrefs.path = prefs;
        Engine.Start("Boot");
        Engine.Frame();
        return (ApplicationRunner)UnityEngine.Object.FindObjectOfType(typeof(ApplicationRunner));
    }

    public static T Until<T>(ApplicationRunner runner, int frames = 3000) where T : BaseState
    {
        for (int n = 0; !(runner.currentState is T) && n < frames; n++)
        {
            Engine.Frame();
        }
        Assert.IsType<T>(runner.currentState);
        return (T)runner.currentState;
    }

    /// <summary>The run on home, its welcome popup (shown once a process: StateHome's static flag) closed.</summary>
    public static void Home(ApplicationRunner runner)
    {
        Until<StateHome>(runner, 30);
        Engine.Frames(30);
        if (runner.session.viewManager.GetView<ViewStoryPopup>().state == View.State.SHOWING)
        {
            Click("ViewStoryPopup/Board/ButtonOk");
            Engine.Frames(30);
        }
    }

    /// <summary>Fingers on these HUD buttons, none on any other.</summary>
    public static void Hold(params string[] buttons)
    {
        var touches = new Vector2[buttons.Length];
        for (int i = 0; i < buttons.Length; i++) touches[i] = Find("ViewHud/" + buttons[i]).transform.position;
        Input.SetTouches(touches);
    }

    /// <summary>A tap on the active object whose path ends with the given path.</summary>
    public static void Click(string path)
    {
        tk2dUIItem item = Find(path).GetComponent<tk2dUIItem>();
        item.SimulateDown();
        item.SimulateUp();
        item.SimulateClick();
        Engine.Frame();
    }

    public static GameObject Find(string path)
    {
        foreach (GameObject root in Engine.Roots())
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(false))
            {
                string full = t.name;
                for (Transform p = t.parent; p != null; p = p.parent) full = p.name + "/" + full;
                if (full == path || full.EndsWith("/" + path)) return t.gameObject;
            }
        }
        throw new InvalidOperationException("nothing active at " + path);
    }
}
