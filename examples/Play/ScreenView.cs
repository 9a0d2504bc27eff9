using System;
using UnityEngine;

/// <summary>What the player sees: the active views in order, with their visible texts and buttons.</summary>
public static class ScreenView
{
    public static void Print()
    {
        ViewManager manager = UnityEngine.Object.FindObjectOfType(typeof(ViewManager)) as ViewManager;
        if (manager == null)
        {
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
            if (!string.IsNullOrEmpty(text.text)) Console.WriteLine("  text   " + PathOf(text.gameObject) + ": " + text.text.Replace("\n", " / "));
        }
        foreach (tk2dUIItem item in go.GetComponentsInChildren<tk2dUIItem>(false))
        {
            // A toggle shows its off look through an active "Disabled" child.
            bool off = false;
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
    }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }
}
