/*
 * Shows the LAN sessions the game runner has found as a scrolling list of opponent buttons cloned
 * from a hidden template. UpdateFoundSessions is meant to be called repeatedly: it adds buttons
 * for new sessions, removes networked entries that have vanished, re-sorts and re-lays out the
 * list when it changed, and updates the status line. Clicking a button looks up the matching
 * session in the runner's current list and passes it to the JoinSession callback.
 */
using System;
using System.Collections.Generic;
using tkd;
using UdpKit;
using UnityEngine;

public class ViewLobby : View
{
   public Button buttonBack { get; private set; }
   public Button buttonRefresh { get; private set; }
   public Button buttonWifiInfo { get; private set; }

   /// <summary>
   /// Call counter for UpdateFoundSessions. Each entry records the call it was last seen in, which
   /// tells whether it is still present.
   /// </summary>
   int frame;
   TkdGameRunner runner;
   tk2dTextMesh textStatus;
   List<OpponentButton> buttons;
   public tk2dTextMesh textDebug;
   public tk2dTextMesh textVersion;
   tk2dUIScrollableArea scrollableArea;
   /// <summary>
   /// The layout step between buttons: x shifts odd-indexed buttons sideways, and y moves every
   /// button down one step per index.
   /// </summary>
   public Vector2 offset = new Vector2 (100f, -200f);

   Dictionary<Guid,Opponent> opponents = new Dictionary<Guid, Opponent>();
   OpponentButton buttonOpponentTemplate;
   public Action<UdpSession> JoinSession;

   protected override void OnValidateGUIElement (Hello.Validation.ValidationResultHandler pResultHandler)
   {
      buttonBack = GetElement<Button> ("*/ButtonBack");
      buttonRefresh = GetElement<Button> ("*/ButtonRefresh");
      buttonWifiInfo = GetElement<Button> ("*/ButtonInfoWifi");
      buttonOpponentTemplate = GetElement<OpponentButton> ("*/ButtonOpponent");
      scrollableArea = GetElement<tk2dUIScrollableArea> ("*/ScrollableArea");
      textStatus = GetElement<tk2dTextMesh> ("*/TextStatus");
      textDebug = GetElement<tk2dTextMesh> ("*/TextDebug");
      textVersion = GetElement<tk2dTextMesh> ("*/AnchorUpperCenter/TextVersion");

      textDebug.maxChars = 512;
      textDebug.text = string.Empty;
   }

   void Start()
   {
      buttonOpponentTemplate.gameObject.SetActive (false);
   }

   public void SetStatus(string status)
   {
      textStatus.text = status;
   }

   public void UpdateFoundSessions(TkdGameRunner runner)
   {
      this.runner = runner;

      // Mark and sweep. Each call advances frame, stamps every session still found, and then
      // removes networked entries whose stamp is older, meaning they were absent from this call.
      frame++;
      bool needSorting = false;
      foreach (var serverInfo in runner.foundSessions)
      {
         if (!opponents.ContainsKey (serverInfo.ServerId))
         {
            opponents.Add (serverInfo.ServerId, CreateOpponentButton (serverInfo));
            needSorting = true;
         }
         opponents [serverInfo.ServerId].existedFrame = frame;
      }

      List<Guid> removeOpponents = new List<Guid>();
      foreach (var entry in opponents)
      {
         if (entry.Value.existedFrame < frame
            && entry.Value.button.isNetworkUser)
         {
            removeOpponents.Add (entry.Key);
         }
      }

      foreach (var id in removeOpponents)
      {
         RemoveServerAndButtonById (id);
         needSorting = true;
      }

      if (needSorting)
      {
         SortButtons ();
      }

      // The no-wifi message shows only when the list is empty and the device is not on a local
      // network. A non-empty list always shows the normal title.
      if (opponents.Count == 0)
      {
         bool hasWifi = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
         if (hasWifi)
         {
            SetStatus (Globalizer.GetLocalizedPhrase ("lobby.title"));
         }
         else
         {
            SetStatus (Globalizer.GetLocalizedPhrase ("lobby.nowifi"));
         }
      }
      else
      {
         SetStatus (Globalizer.GetLocalizedPhrase ("lobby.title"));
      }
   }

   /// <summary>
   /// Builds the list entry for a found session, with a click handler. The test-user overload below
   /// creates a button without one.
   /// </summary>
   Opponent CreateOpponentButton(UdpSession sessionInfo)
   {
      OpponentButton sessionButton = CreateOpponentButton ();
      sessionButton.SetOpponent (sessionInfo);
      sessionButton.ClickElement = OnClickedOpponent;
      return new Opponent() {sessionInfo = sessionInfo, button = sessionButton};
   }

   Opponent CreateOpponentButton(string testUser)
   {
      OpponentButton sessionButton = CreateOpponentButton ();
      sessionButton.SetOpponent (testUser);      
      return new Opponent() {testUser = testUser, button = sessionButton};
   }

   void OnClickedOpponent (Button obj)
   {
      OpponentButton button = obj as OpponentButton;
      if (button != null)
      {
         // The session is looked up by ServerId in the runner's current list rather than taken
         // from the button.
         var session = Array.Find (runner.foundSessions, x => x.ServerId == button.session.ServerId);
         JoinSession (session);
      }
   }

   OpponentButton CreateOpponentButton()
   {      
      if (buttons == null)
      {
         buttons = new List<OpponentButton> ();
      }

      // Clones the template under the same parent and activates it, since Start hides the
      // template. The add time is stored in whole seconds for sorting.
      var sessionButton = UnityEngine.MonoBehaviour.Instantiate (buttonOpponentTemplate) as OpponentButton;
      sessionButton.transform.parent = buttonOpponentTemplate.transform.parent;
      sessionButton.gameObject.SetActive (true);
      sessionButton.addedAtTime = (int)Time.realtimeSinceStartup;

      buttons.Add (sessionButton);
      SortButtons ();
      return sessionButton;
   }

   /// <summary>
   /// Removes the dictionary entry and destroys every button whose session has this ServerId.
   /// </summary>
   void RemoveServerAndButtonById (Guid serverId)
   {
      var opponent = opponents [serverId];
      opponents.Remove (serverId);

      var removingButtons = buttons.FindAll (x => x.session.ServerId == serverId);
      foreach (var button in removingButtons)
      {
         buttons.Remove (button);
         UnityEngine.Object.Destroy (button.gameObject);
      }
   }

   void SortButtons()
   {
      // Drops null entries and buttons whose GameObject has been destroyed, because Unity's ==
      // treats destroyed objects as null.
      buttons = buttons.FindAll (x => 
      {
         if (x == null)
         {
            return false;
         }

         if (x.gameObject == null)
         {
            return false;
         }

         return true;
      });

      buttons.Sort (SortOpponents);

      for (int i = 0; i < buttons.Count; i++)
      {
         // Zigzag layout: each button is offset.y further down, and odd indexes are also shifted
         // by offset.x. With the default offset, index 3 sits at (100, -600) from the template.
         buttons [i].transform.localPosition = buttonOpponentTemplate.transform.localPosition 
            + new Vector3 ((i % 2 == 0) ? 0f : offset.x, offset.y * i);
      }

      // The scroll length grows by |offset.y| per button. For example, 5 buttons give 1000.
      scrollableArea.ContentLength = Mathf.Abs (offset.y * buttons.Count);
   }

   /// <summary>
   /// Sorts by ManualSortValue first, then by add time in whole seconds. Buttons added in the same
   /// second fall back to name order.
   /// </summary>
   static int SortOpponents (OpponentButton a, OpponentButton b)
   {
      int manual = (a.ManualSortValue - b.ManualSortValue);
      if (manual != 0)
      {
         return manual;
      }

      int diff = a.addedAtTime - b.addedAtTime;
      if (diff == 0)
      {
         diff = a.CurrentName.CompareTo (b.CurrentName);
      }
      return diff;
   }

   protected override void OnViewEnabled ()
   {
   }

   protected override void OnViewDisabled ()
   {
   }
}
