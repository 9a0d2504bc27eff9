/*
 * Boot state that sets frame-rate settings, then loads every animation TextAsset under
 * Resources/Animations into a repository, a time-sliced batch per frame. When all are loaded it
 * moves to the home screen, or to the first-boot flow for a new player. Its only dependency is the
 * language, so the language is loaded before Begin runs.
 */
using System.Collections.Generic;
using Hello.Dependency;
using UnityEngine;

public class StateBoot : BaseState
{
    private Object[] animations;
    private int animIndex;
    private TkdUnityRepository repo;
    private tk2dTextMesh textStatus;
    public string languageOverride = string.Empty;
    private string language = string.Empty;

    public StateBoot()
    {
    }

    public override void Begin()
    {
        GoogleAnalyticsTkd.Boot(session.playerInfo.isPayingUser);
        // vSyncCount is set to 0 because Unity ignores targetFrameRate while vsync is on.
        Application.targetFrameRate = TkdPerformanceSettings.GetIsLowEndDevice() ? 30 : 60;
        QualitySettings.vSyncCount = 0;

        var textStatusGo = GameObject.Find("TextStatus");
        if (textStatusGo != null) {
            textStatus = textStatusGo.GetComponent<tk2dTextMesh>();
        }

        SetStatus("Startup");
        animIndex = 0;
    }

    private void SetStatus(string status)
    {
        if (textStatus != null) {
            textStatus.text = status;
        }
    }

    public override void Update()
    {
        base.Update();

        // The first Update only creates the repository and lists the assets, then returns. Loading
        // starts on the next frame.
        if (repo == null) {
            ImmersiveModeEnabler.HideNavigationBar();

            repo = new TkdUnityRepository();
            animations = Resources.LoadAll("Animations", typeof(TextAsset));
            return;
        }

        var startTime = Time.realtimeSinceStartup;

        var loading = true;
        while (loading) {
            // With no animations this is reached at once and reports 100%.
            if (animIndex >= animations.Length) {
                SetStatus("Loading 100%");

                // Forces a collection after loading so the garbage from it is cleared before
                // gameplay.
                System.GC.Collect();

                if (session.playerInfo.hasPlayerFirstBoot) {
                    // False skips the load view, since this state has already loaded its work.
                    session.GotoState(new StateHome(StateHome.State.Default), false);
                }
                else {
                    session.GotoState(new StateFirstBoot(), false);
                }

                loading = false;
            }
            else {
                // Integer percent, for example 3 of 12 loaded gives 25%.
                var percent = animIndex * 100 / animations.Length;
                SetStatus("Loading " + percent + "%");

                var textAsset = (TextAsset)animations[animIndex];
                repo.LoadAnim(textAsset.name);

                animIndex++;

                // since we're running repo.load in the loading loop to slow in the editor
                if (Time.realtimeSinceStartup - startTime > 0.03f) {
                    loading = false;
                }
            }
        }
    }

    public override System.Collections.Generic.IList<IDependency> GetDependencies()
    {
        var dependencies = new System.Collections.Generic.List<IDependency>();
        // ApplicationSession.GotoState checks this list and runs a StateLoad first while the
        // language is not loaded.
        dependencies.Add(new DependencyLanguage(session, languageOverride));
        return dependencies;
    }
}
