/*
 * Prints the screen as text: each of the ViewManager's active views in list order under a header,
 * or every root when there is no ViewManager. PrintTree lists, among active children only,
 * non-empty texts, seen sprites, hover buttons with their held state, buttons with their toggle
 * state, avatars and fighters. Each entry is named by PathOf, the same full path that Program.Find
 * matches against.
 */
using System;
using UnityEngine;

/// <summary>What the player sees: the active views in order, with their visible texts, sprites, buttons and HUD buttons.</summary>
public static class ScreenView
{
    public static void Print()
    {
        ViewManager manager = UnityEngine.Object.FindObjectOfType(typeof(ViewManager)) as ViewManager;
        if (manager == null)
        {
            // With no ViewManager, every root is printed without view headers.
            foreach (GameObject root in Engine.Roots()) PrintTree(root);
            return;
        }
        foreach (View view in manager.activeViews)
        {
            Console.WriteLine("[" + view.GetType().Name + "]");
            PrintTree(view.gameObject);
        }
    }

    static void PrintTree(GameObject go)
    {
        foreach (tk2dTextMesh text in go.GetComponentsInChildren<tk2dTextMesh>(false))
        {
            // Empty texts are skipped, and line breaks become " / " so that each text stays on one
            // output line.
            if (!string.IsNullOrEmpty(text.text)) Console.WriteLine("  text   " + PathOf(text.gameObject) + ": " + text.text.Replace("\n", " / "));
        }
        var sprites = new System.Collections.Generic.List<string>();
        foreach (tk2dBaseSprite sprite in go.GetComponentsInChildren<tk2dBaseSprite>(false))
        {
            // A sprite counts as seen only if its alpha is above zero and ScaledAway finds no zero
            // scale from it up to the root.
            if (sprite.color.a > 0 && !ScaledAway(sprite.transform)) sprites.Add(sprite.name);
        }
        if (sprites.Count > 0) Console.WriteLine("  sprites " + string.Join(", ", sprites));
        foreach (HoverButton hover in go.GetComponentsInChildren<HoverButton>(false))
        {
            Console.WriteLine("  hold   " + PathOf(hover.gameObject) + (hover.IsTouchDown ? " (held)" : ""));
        }
        foreach (tk2dUIItem item in go.GetComponentsInChildren<tk2dUIItem>(false))
        {
            // A toggle shows its off look through an active "Disabled" child.
            bool off = false;
            // The |= keeps off true once any matching child is found. A "Disabled" child whose own
            // active flag is off leaves the button on.
            foreach (Transform child in item.transform) off |= child.name == "Disabled" && child.gameObject.activeSelf;
            Console.WriteLine("  button " + PathOf(item.gameObject) + (off ? " (off)" : ""));
        }
        foreach (AvatarController avatar in go.GetComponentsInChildren<AvatarController>(false))
        {
            // The avatar's shown body mesh and the animation it plays.
            string body = "";
            foreach (SkinnedMeshRenderer mesh in avatar.GetComponentsInChildren<SkinnedMeshRenderer>(false)) body += mesh.gameObject.name + " ";
            Console.WriteLine("  avatar " + PathOf(avatar.gameObject) + ": " + body + avatar.AnimationName);
        }
        foreach (TkdAvatarNew fighter in go.GetComponentsInChildren<TkdAvatarNew>(false))
        {
            // Printed with two decimals in the current culture. Example: 0.8 prints as "0.80".
            Console.WriteLine("  fighter " + PathOf(fighter.gameObject) + " at x " + fighter.transform.position.x.ToString("0.00"));
        }
    }

    /// <summary>A sprite scaled to nothing (a lock opened by its animation) is not seen.</summary>
    static bool ScaledAway(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            // Every ancestor is checked, so a parent scaled to zero on x or y hides all sprites
            // below it; the sprite's own scale counts too.
            if (t.localScale.x == 0 || t.localScale.y == 0) return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the path by prepending each parent's name. Example: Ok under Panel under Menu gives
    /// "Menu/Panel/Ok".
    /// </summary>
    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }
}
