/*
 * Runs the LAN arena pick between two connected players before a networked match. Only the host
 * gets working arena buttons and sees the stage list, while the client sees a waiting message.
 * Every Update sends this player's options through runner.Update, shows both player names once
 * known, and moves to StatePreGame when the runner's confirmed phase reaches READYTOPLAY. Leaving
 * goes through a disconnect dialog whose confirmation disposes the runner and returns home.
 */
using System;
using System.Collections.Generic;
using Hello.Dependency;
using Hello.TimeStep;
using tkd;
using UnityEngine;
using Action = System.Action;

public class StateSelectLanArena : BaseState
{
   /// <summary>
   /// Once set, the arena is locked, because SelectArenaIndex ignores later clicks.
   /// </summary>
   bool arenaSelected = false;
   Arena arena;
   TkdGameRunner runner;
   ConnectionHandling connectionHandling;

   public StateSelectLanArena (TkdGameRunner runner)
   {
      this.runner = runner;
   }

   /// <summary>
   /// Builds the click handler in its own method so each lambda captures its own arena value.
   /// </summary>
   Action CreateClicker(Arena arena)
   {
      return () => SelectArenaIndex (arena);
   }

   /// <summary>
   /// Intentionally does nothing, so the generic back action does not leave this screen. Leaving is
   /// only possible through the back button's disconnect dialog.
   /// </summary>
   public override void GoBack ()
   {
   }

   ViewSelectTournamentLan view;
   public override void Begin ()
   {
      viewManager.RemoveAllActiveViews ();

      connectionHandling = new ConnectionHandling (viewManager, ClickedOkInDisconnectView);

      view = viewManager.AddToActiveViews<ViewSelectTournamentLan> ();
      // Button i selects the i-th declared Arena value.
      Arena[] arenas = (Arena[])Enum.GetValues (typeof(Arena));
      for (int i = 0; i < view.buttonsSelect.Length; i++)
      {
         // Client buttons get no handler, so only the host can choose.
         if (runner.isHost)
         {
            view.buttonsSelect [i].Click = CreateClicker (arenas[i]);
         }
      }
      view.buttonBack.Click = ShowDisconnectDialog;
      view.transformStageSelect.gameObject.SetActive (runner.isHost);
      view.transformWaitingForOpponent.gameObject.SetActive (!runner.isHost);

      if (runner.isHost)
      {
         view.textStatus.text = Globalizer.GetLocalizedPhrase ("arena.select");
      }
      else 
      {
         view.textStatus.text = Globalizer.GetLocalizedPhrase ("arena.select.waiting");
      }
   }

   void ShowDisconnectDialog()
   {
      connectionHandling.ShowDisconnectDialog (view, session, runner);
   }

   void ClickedOkInDisconnectView()
   {
      GoogleAnalyticsTkd.Disconnected("Lobby");
      runner.Dispose();
      session.GotoState (new StateHome (StateHome.State.Default), true);
   }

    /// <summary>
    /// The options sent to the runner every frame. The name and avatar come from the session, and
    /// the powers are a fixed set of three.
    /// </summary>
    TkdPlayerOptions LocalOptions()
    {
        var options = new TkdPlayerOptions();
        options.Name = session.playerInfo.name;
        options.Avatar = (byte)session.playerInfo.avatar;
        options.Powers = new byte[] { (byte)Power.jab, (byte)Power.roundhouse_kick, (byte)Power.turning_kick };

        if (runner.isHost)
        {
            if (arenaSelected)
            {
                options.Arena = (byte)arena;
                options.ArenaSet = true;
            }
            else
            {
                // 0xff with ArenaSet false means the host has not chosen yet. After a choice, the
                // arena's byte value is sent with ArenaSet true.
                options.Arena = 0xff;
                options.ArenaSet = false;
            }
        }
        else
        {
            options.Arena = 0xff;         // Client always sends 0xff and ArenaSet = true to confirm, because arenas don't get set in this state.
            options.ArenaSet = true;
        }

        return options;
    }

    public override void End ()
   {
      ViewSelectTournamentLan view = viewManager.GetView<ViewSelectTournamentLan> ();
      for (int i = 0; i < view.buttonsSelect.Length; i++)
      {
         view.buttonsSelect [i].Click = null;
      }
   }

   void SelectArenaIndex(Arena select)
   {
      if (runner.isHost && !arenaSelected)
      {
         // Without premium, any arena other than Dojang opens the buy popup and selects
         // nothing.
         if (!session.hasPremium && select != Arena.Dojang)
         {
            ViewBuyGamePopup.ShowPopup (viewManager, view, "select.lanarena.buygame.title", "select.lanarena.buygame.bread", "lanarena", session, null);
         }
         else
         {
            this.arena = select;
            arenaSelected = true;
         }
      }
   }

   public override void Update ()
   {
      connectionHandling.HandleConnectionIssues (runner);

      // The options are rebuilt and sent each frame, so a host's arena choice goes out on the
      // first Update after the click.
      runner.Update (LocalOptions ());

      var nameOne = runner.PlayerName (0);
      var nameTwo = runner.PlayerName (1);
      // The "vs" line stays blank until both player names are non-empty.
      if (string.IsNullOrEmpty (nameOne) || string.IsNullOrEmpty (nameTwo))
      {
         view.textVs.text = string.Empty;
      }
      else
      {
         view.textVs.text = nameOne + " vs " + nameTwo;
      }            

      if (runner.confirmedPhase == SimulationPhase.READYTOPLAY)
      {
         // A fresh networked GameSession is built with this player as "me" before handing the
         // runner to the pre-game state.
         session.gameSession = new GameSession ();
         session.gameSession.isNetworked = true;
         session.gameSession.SetMe (session.playerInfo);
         session.GotoState (new StatePreGame (runner), true);
      }
   }

   public override IList<IDependency> GetDependencies()
   {
      List<IDependency> dependencies = new List<IDependency>();
      dependencies.Add (new DependencyGUI (session));
      return dependencies;
   }
}
