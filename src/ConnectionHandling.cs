/*
 * Turns changes in a game runner's network status and quality of service into HUD and dialog
 * views. HandleConnectionIssues is meant to be polled. It compares the runner's current values
 * with the last ones seen and calls the matching Change method only when a value differs. Each
 * Change method first tears down what it showed for the stored previous value, then stores the new
 * value and shows that value's view. Dispose moves both values back to their healthy states, which
 * removes any overlay, and then drops the view manager.
 */
using System;
using tkd;
using tkd.net2;
using UnityEngine;
using Action = System.Action;

public class ConnectionHandling
{
    public ConnectionHandling(ViewManager vm, Action clickOkInDisconnectedView)
    {
        viewManager = vm;
        this.clickOkInDisconnectedView = clickOkInDisconnectedView;
    }
    private ViewManager viewManager;
    public bool HasInGameConnectionIssues { get; private set; }
    /// <summary>
    /// Holds the last status passed to ChangeNetworkStatusView. The teardown switch there reads it,
    /// so it must match the view actually on screen.
    /// </summary>
    private NetGameStatus oldNetworkStatus;
    
    /// <summary>
    /// Starts at GOOD, so the first change runs no teardown, and a runner that reports GOOD from
    /// the start never triggers a change.
    /// </summary>
    private NetGameQoS oldQoState = NetGameQoS.GOOD;
    /// <summary>
    /// Invoked after the OK button of the disconnected view has removed that view. It may be null.
    /// </summary>
    public Action clickOkInDisconnectedView;

    
    
    public void HandleConnectionIssues(TkdGameRunner runner)
    {
        // Comparing against the stored state keeps the views from being re-added on every poll.
        if (oldQoState != runner.networkQoS)
        {
            ChangeNetworkQoSView(runner.networkQoS);
        }
        if (oldNetworkStatus != runner.networkStatus)
        {
            ChangeNetworkStatusView(runner.networkStatus);
        }
    }

    
    public void ShowDisconnectDialog(View disableThisViewDuringDialog, ApplicationSession session, TkdGameRunner runner)
    {
        // Input on the given view stays off until the dialog returns any result. Only Ok disposes
        // the runner, when there is one, and moves the session to the home state.
        disableThisViewDuringDialog.inputEnabled = false;
        ShowDisconnectDialog(delegate(ViewDialog.DialogResult result)
        {
            disableThisViewDuringDialog.inputEnabled = true;
            if (result == ViewDialog.DialogResult.Ok)
            {
                if (runner != null)
                {
                    runner.Dispose();
                }
                session.GotoState(new StateHome(StateHome.State.Default), true);
            }
        });
    }
    public void ShowDisconnectDialog(Action<ViewDialog.DialogResult> onDialogResultCallback)
    {
        viewManager.AddToActiveViews<ViewDialog>()
            .ShowLocalized(viewManager, "session.abort.title", "session.abort.body", "ok", "cancel",
                onDialogResultCallback);
    }

    public void Dispose()
    {
        // Passing the healthy values runs the teardown branches for whatever was last shown, which
        // restores HUD input and removes the overlays. This has to happen before viewManager is
        // cleared.
        ChangeNetworkQoSView(NetGameQoS.GOOD);
        ChangeNetworkStatusView(NetGameStatus.CONNECTED);
        viewManager = null;
       
    }

    void ChangeNetworkStatusView(NetGameStatus newStatus)
    {
        // Undoes the previous state first. For STARTING and CONNECTING it removes the loading
        // view. For the failure states it restores HUD input, removes the disconnected view and
        // detaches its OK handler.
        switch (oldNetworkStatus)
        {
            case NetGameStatus.STARTING:
            case NetGameStatus.CONNECTING:
                viewManager.RemoveFromActiveViews<ViewLoad>();
                break;
            case NetGameStatus.DISCONNECTED:
            case NetGameStatus.DISCONNECTED_TIMEOUT:
            case NetGameStatus.FAILED:
            case NetGameStatus.ConnectionFailed:
            case NetGameStatus.FAILED_VERSION_MISSMATCH:
                viewManager.GetView<ViewHud>().inputEnabled = true;
                var disconnected = viewManager.RemoveFromActiveViews<ViewDisconnected>();
                disconnected.buttonOK.Click = null;
                break;
            default:
                break;
        }

        // Stored before the new view is shown, so the next call tears down exactly this state.
        oldNetworkStatus = newStatus;
        switch (newStatus)
        {
            case NetGameStatus.CONNECTING:
                viewManager.AddToActiveViews<ViewLoad>().SetState(ViewLoad.LoadState.Connecting);
                break;
            case NetGameStatus.STARTING:
                viewManager.AddToActiveViews<ViewLoad>().SetState(ViewLoad.LoadState.Starting);
                break;

            case NetGameStatus.DISCONNECTED:
            case NetGameStatus.DISCONNECTED_TIMEOUT:
            case NetGameStatus.FAILED:
            case NetGameStatus.ConnectionFailed:
            case NetGameStatus.FAILED_VERSION_MISSMATCH:
                viewManager.GetView<ViewHud>().inputEnabled = false;
                // All five failure states share this view and pass their own status to SetState.
                var disconnected = viewManager.AddToActiveViews<ViewDisconnected>().SetState(newStatus);
                disconnected.buttonOK.Click = OnClickOkInDisconnectedView;
                // Only CONNECTED clears this flag. STARTING and CONNECTING leave it as it was.
                HasInGameConnectionIssues = true;
                Everyplay.PauseRecording();
                break;
            case NetGameStatus.CONNECTED:
                HasInGameConnectionIssues = false;
                Everyplay.ResumeRecording();
                break;
        }
    }

    public void ChangeNetworkQoSView(NetGameQoS newState)
    {
        // BAD shows the same disconnected view as a failed status, so its teardown mirrors the
        // status teardown. UNSTABLE only toggles an indicator on the HUD.
        switch (oldQoState)
        {
            case NetGameQoS.BAD:
                viewManager.GetView<ViewHud>().inputEnabled = true;
                var viewBad = viewManager.RemoveFromActiveViews<ViewDisconnected>();
                viewBad.buttonOK.Click = null;
                break;
            case NetGameQoS.UNSTABLE:
                viewManager.GetView<ViewHud>().goConnectionUnstable.SetActive(false);
                break;
            default:
                break;
        }

        oldQoState = newState;
        switch (newState)
        {
            case NetGameQoS.BAD:
                viewManager.GetView<ViewHud>().inputEnabled = false;
                var newView = viewManager.AddToActiveViews<ViewDisconnected>().SetState(ViewDisconnected.ConnectionState.ConnectionLost);
                newView.buttonOK.Click = OnClickOkInDisconnectedView;
                break;
            case NetGameQoS.UNSTABLE:
                viewManager.GetView<ViewHud>().goConnectionUnstable.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Removes the view before running the external callback, so the callback finds it already
    /// gone.
    /// </summary>
    void OnClickOkInDisconnectedView()
    {
        viewManager.RemoveFromActiveViews<ViewDisconnected>();
        if (clickOkInDisconnectedView != null)
        {
            clickOkInDisconnectedView();
        }
    }
}
