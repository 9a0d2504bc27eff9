/*
 * Drives the game from a console. Main reads options, starts the engine on a scene and runs one
 * frame, then reads one command per input line until the game quits, input ends or "quit" is
 * typed. Run turns each command word into simulated taps, held touches, keys or on-screen keyboard
 * input, each followed by frames, or into a printout of the screen or state. PacedFrame advances
 * one frame and sleeps only under --lan. After each command PrintHeard shows new sounds;
 * PrintStatus prints outside texts as they change. Prefs are saved on the way out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the host's part that Unity does for the game. It starts the stand-in engine on
/// the Boot scene (or --scene NAME), runs frames, and takes typed commands on standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Paths held as touches, in the order they were pressed. Every hold or release rebuilds the
    /// whole touch list from this, so earlier holds stay down.
    /// </summary>
    static readonly List<string> held = new List<string>();
    /// <summary>Set by --lan: frames keep to the wall clock (60 a second) so two programs can talk.</summary>
    static System.Diagnostics.Stopwatch wallClock;
    /// <summary>
    /// The wall-clock second at which the next paced frame may start. It is only read when
    /// wallClock is set.
    /// </summary>
    static double nextFrameAt;

    public static int Main(string[] args)
    {
        string scene = "Boot";
        // Every option takes a value, so the loop stops one short of the end, and a trailing flag
        // with no value is ignored. Example: args "--scene Menu" set scene to "Menu" at i=0, and
        // ++i skips the value.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--scene") scene = args[++i];
            else if (args[i] == "--prefs") PlayerPrefs.path = args[++i];
            else if (args[i] == "--lan")
            {
                // IPAddress.Parse throws on malformed text, which ends the program before the
                // engine starts.
                NetUtils.broadcastAddress = System.Net.IPAddress.Parse(args[++i]);
                wallClock = System.Diagnostics.Stopwatch.StartNew();
            }
        }
        // Subscribed before Engine.Start so that status text set during startup is printed too.
        tk2dTextMesh.textChanged += PrintStatus;
        Engine.Start(scene);
        // One frame runs before any command is read, so the first scene's objects exist when the
        // first command looks them up.
        Engine.Frames(1);

        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are script comments; they are neither echoed
            // nor run.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // The "> " echo lets the output be read next to the script that produced it.
            Console.WriteLine("> " + line);
            try
            {
                if (!Run(line)) break;
            }
            catch (Exception e)
            {
                // A failing command (a bad number, a missing object, no open keyboard) prints its
                // message after "!" and the next line is still read.
                Console.WriteLine("! " + e.Message);
            }
            PrintHeard();
        }
        // Reached on every way out of the loop, so prefs are saved whether input ended, the game
        // quit or "quit" was typed.
        PlayerPrefs.Save();
        Console.WriteLine("Quit");
        return 0;
    }

    static bool Run(string line)
    {
        // The line is split only at the first space, so an argument may contain spaces, as in
        // "type hello world".
        string[] words = line.Split(new[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "frames":
                // int.Parse throws on a missing or non-numeric count, and a zero or negative count
                // runs no frames. Example: "frames 120" paces 120 frames but stops early if the
                // game asks to quit.
                for (int n = int.Parse(argument); n > 0 && !Engine.quitRequested; n--) PacedFrame();
                break;
            case "click":
                // Down, up and click are all sent before a single frame runs, so the button sees
                // one complete press.
                tk2dUIItem item = Item(argument);
                item.SimulateDown();
                item.SimulateUp();
                item.SimulateClick();
                Engine.Frames(1);
                break;
            case "hold":
            case "release":
                KeyCode key;
                // A word naming a KeyCode (in any case) sets that key. Numbers are excluded
                // because Enum.TryParse accepts digits as values of any enum. Anything else is
                // taken as the path of an object to touch.
                if (Enum.TryParse(argument, true, out key) && !int.TryParse(argument, out _))
                {
                    Input.SetKey(key, words[0] == "hold");
                    Engine.Frames(1);
                    break;
                }
                // Called first so that a path with nothing active throws before the held list
                // changes.
                Find(argument);
                // Removing before adding keeps one entry per path, and a repeated hold moves that
                // path to the end.
                held.Remove(argument);
                if (words[0] == "hold") held.Add(argument);
                // Each held path is looked up again, so a moved object gives its current position,
                // and a held object that is no longer active makes the command throw.
                Input.SetTouches(held.Select(path => (Vector2)Find(path).transform.position).ToArray());
                Engine.Frames(1);
                break;
            case "key":
                // The press lasts exactly one frame: the key is down for one frame and up for the
                // next.
                key = (KeyCode)Enum.Parse(typeof(KeyCode), argument, true);
                Input.SetKey(key, true);
                Engine.Frames(1);
                Input.SetKey(key, false);
                Engine.Frames(1);
                break;
            case "type":
                // Only sets the open keyboard's text; no frame runs until "enter" or "cancel"
                // closes it.
                Keyboard().text = argument;
                break;
            case "enter":
            case "cancel":
                Keyboard().Close(words[0] == "cancel");
                Engine.Frames(1);
                break;
            case "screen":
                ScreenView.Print();
                break;
            case "state":
                Console.WriteLine("state " + StateName());
                break;
            case "until":
                string[] parts = argument.Split(' ');
                // The default limit of 3600 is one minute at 60 frames a second. Example: the
                // argument "X 600" waits at most 600 frames for a state whose type name is X.
                int limit = parts.Length > 1 ? int.Parse(parts[1]) : 3600;
                int frames = 0;
                // The state is checked before each frame, so a state that is already current
                // reports 0 frames.
                while (StateName() != parts[0] && frames < limit && !Engine.quitRequested)
                {
                    PacedFrame();
                    frames++;
                }
                // The name is compared again because the loop can also stop on the limit or on
                // quit.
                Console.WriteLine((StateName() == parts[0] ? "reached " : "not reached ") + parts[0] + " after " + frames + " frames");
                break;
            case "quit":
                // False makes Main leave its loop and save prefs.
                return false;
            default:
                Console.WriteLine("! unknown command " + words[0]);
                break;
        }
        return true;
    }

    static void PacedFrame()
    {
        Engine.Frame();
        if (wallClock == null) return;
        // After a pause for a command the count starts over from now.
        double now = wallClock.Elapsed.TotalSeconds;
        // Example: with a target of 2.000 and now at 2.010, the next target is 2.0167 and the
        // sleep is about 6.7 ms. With now at 2.100, the target becomes 2.100 and there is no
        // sleep, so missed frames are never rushed.
        nextFrameAt = Math.Max(nextFrameAt + 1.0 / 60, now);
        if (nextFrameAt > now) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(nextFrameAt - now));
    }

    /// <summary>
    /// How many entries of AudioSource.heard have already been printed; only entries past this
    /// count are shown.
    /// </summary>
    static int heardCount;

    /// <summary>The sounds a listener heard since the last command (muted ones are not heard).</summary>
    static void PrintHeard()
    {
        List<string> heard = AudioSource.heard;
        // Example: with 3 entries printed and 5 in the list, entries 4 and 5 are printed.
        if (heard.Count > heardCount) Console.WriteLine("(heard " + string.Join(", ", heard.Skip(heardCount)) + ")");
        heardCount = heard.Count;
    }

    /// <summary>A text outside the views (the boot's status line) is shown as it changes.</summary>
    static void PrintStatus(tk2dTextMesh text)
    {
        // Walks from the text up to its root. Any ancestor with a View means the text is shown by
        // "screen" instead, so it is skipped here.
        for (Transform t = text.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<View>() != null) return;
        }
        Console.WriteLine("[" + text.name + "] " + text.text);
    }

    static string StateName()
    {
        // The runner is looked up on every call, so the result follows scene changes. "none"
        // covers both no runner and no current state.
        ApplicationRunner runner = UnityEngine.Object.FindObjectOfType(typeof(ApplicationRunner)) as ApplicationRunner;
        return runner == null || runner.currentState == null ? "none" : runner.currentState.GetType().Name;
    }

    static TouchScreenKeyboard Keyboard()
    {
        TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
        // Throwing here makes "type", "enter" or "cancel" with no open keyboard print an error
        // through Main instead of acting.
        if (keyboard == null || !keyboard.active) throw new InvalidOperationException("no keyboard is open");
        return keyboard;
    }

    /// <summary>The active object at a path of names; the path may start below a root.</summary>
    public static GameObject Find(string path)
    {
        // Roots are searched in Engine.Roots order and children in hierarchy order. The first
        // match wins, so with duplicate names the earliest object is returned.
        foreach (GameObject root in Engine.Roots())
        {
            // The false argument skips inactive objects, so only active ones can be found.
            foreach (Transform t in root.GetComponentsInChildren<Transform>(false))
            {
                string full = ScreenView.PathOf(t.gameObject);
                // Matching only at a "/" boundary means "Ok" matches "Menu/Ok" but not
                // "Menu/BigOk".
                if (full == path || full.EndsWith("/" + path))
                {
                    return t.gameObject;
                }
            }
        }
        throw new InvalidOperationException("nothing active at " + path);
    }

    static tk2dUIItem Item(string path)
    {
        tk2dUIItem item = Find(path).GetComponent<tk2dUIItem>();
        // An active object without a tk2dUIItem cannot be clicked, so it gives an error.
        if (item == null) throw new InvalidOperationException(path + " is not a button");
        return item;
    }
}
