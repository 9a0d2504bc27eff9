/*
 * Lets the player pick one of several 3D avatars and edit a player name on the character select
 * screen. Begin builds the views, places each avatar and wires its button to SelectAvatar, which
 * animates the old and new choice and stores the pick in session.playerInfo. While the on-screen
 * keyboard is open, Update polls it every frame through handleTouchKeyboardInput, which filters
 * the name live and commits it when input finishes. GoBack saves the player info and returns home,
 * but without premium it first falls back to avatar 0 and offers a purchase.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Hello;
using Hello.Dependency;
using UnityEngine;

public class StateSelectCharacter : BaseState
{
   TouchScreenKeyboard touchKeyboard;
   ViewSelectCharacter view;
   ViewSelectCharacter3d view3d;

   /// <summary>
   /// Animation clip names. Idle and selected-idle loop, while the two transition clips play once
   /// and then hand over to a loop.
   /// </summary>
   const string IdleLoop = "AvatarMale01@CharacterSelect01";
   const string ToSelectedOnce = "AvatarMale01@CharacterSelect02Kick";
   const string SelectedIdleLoop = "AvatarMale01@CharacterSelect03";
   const string ToIdleOnce = "AvatarMale01@CharacterSelect04";

   public override void Begin ()
   {
      AudioInterface.GenericAction("SetAudioEffects", "None");

      // Clears whatever the previous state left on screen before this state's 3D and 2D views are
      // added.
      viewManager.RemoveAllActiveViews ();
      view3d = viewManager.AddToActiveViews<ViewSelectCharacter3d> ();

      view = viewManager.AddToActiveViews<ViewSelectCharacter> ();
      view.buttonBack.Click = GoBack;
      view.buttonChangeName.Click = ClickedChangeName;

      SetName (session.playerInfo.name);

      for (int i = 0; i < view3d.avatars.Length; i++)
      {
         // A per-iteration copy for the button lambda below, because a C# for-loop variable is
         // shared across iterations and every lambda would otherwise see the final value of i.
         int avatarId = i;
         view3d.avatars [i].Setup (avatarId);
         // Rates vary between 57 and 63 fps, and start offsets are random, so the avatars do not
         // animate in lockstep.
         view3d.avatars [i].FramesPerSecond = 60f + UnityEngine.Random.Range (-3f,3f);
         AvatarTintFade tintFade = view3d.avatars[i].GetOrAddComponent<AvatarTintFade> ();
         // Avatars sit in a row, AvatarOffset apart. For example, avatar 2 rests at 2 ×
         // AvatarOffset, and SelectAvatar later returns deselected avatars to this resting spot.
         tintFade.defaultLocalPosition = view.AvatarOffset * i;
         tintFade.defaultColor = view.SelectedTint;

         // The saved avatar starts out already selected: default tint, pushed forward by
         // selectedOffset and playing the selected loop. The others are tinted and left at rest.
         if (session.playerInfo.avatar == i)
         {
            view3d.avatars[i].Play (SelectedIdleLoop, UnityEngine.Random.Range(0f, 200f));
            tintFade.SetToDefaultTint ();
            tintFade.transform.localPosition = tintFade.defaultLocalPosition + view.selectedOffset;
         }
         else 
         {
            view3d.avatars [i].Play (IdleLoop, UnityEngine.Random.Range (0f, 200f));
            tintFade.SetTint (view.DeselectedTint);
            tintFade.transform.localPosition = tintFade.defaultLocalPosition;
         }

         view.buttons [i].Click = () => SelectAvatar (avatarId);
      }

      // Rewinds the name-input show animation to its first frame so the input starts hidden. The
      // cursor also stays off until ClickedChangeName's animation finishes.
      if (view.animShowInput != null)
      {
         view.animShowInput.Stop ();
         view.animShowInput.SampleStart ();
      }
      view.spriteAnimationCursor.gameObject.SetActive (false);
   }

   /// <summary>
   /// Linear search by AvatarId that returns null when nothing matches. Because Begin calls
   /// Setup(i), each id equals the avatar's array index.
   /// </summary>
   AvatarController GetAvatarController(int avatarId)
   {
      foreach (var avatar in view3d.avatars)
      {
         if (avatar.AvatarId == avatarId)
         {
            return avatar;
         }
      }
      return null;
   }

   /// <summary>
   /// Moves the selection from the current avatar to avatarId. Tint, animation and position changes
   /// on both avatars run over TintDuration and MoveDuration, so the swap is animated and not
   /// instant.
   /// </summary>
   void SelectAvatar (int avatarId)
   {
      // Re-clicking the current avatar does nothing, so it neither replays the kick nor fades
      // itself out.
      if (session.playerInfo.avatar == avatarId)
      {
         return;
      }

      AvatarController prevAvatar = GetAvatarController (session.playerInfo.avatar);
      // The old avatar is only sent back when it is not already looping idle. It fades to the
      // deselected tint, plays the return transition, then loops idle at frame 0.
      if (prevAvatar.AnimationName != IdleLoop)
      {
         AvatarTintFade tintFade = prevAvatar.GetComponent<AvatarTintFade> ();
         tintFade.FadeTo (view.DeselectedTint, view.TintDuration);
         prevAvatar.PlaySequenceOnce (ToIdleOnce)
            .SequenceCompleted = () => prevAvatar.Play (IdleLoop, 0);
         tintFade.ToLocalPosition (tintFade.defaultLocalPosition, view.MoveDuration);
      }

      // The session is updated before the new avatar is looked up. It is what GoBack saves and
      // checks against premium.
      session.playerInfo.avatar = avatarId;
      AvatarController avatar = GetAvatarController (avatarId);
      AvatarTintFade fade = avatar.GetComponent<AvatarTintFade> ();
      fade.FadeToDefault (view.TintDuration);
      // Random.Range with ints excludes the upper bound, so the clip name gets a suffix of 1 to 4,
      // picking one of four kick variants at random.
      avatar.PlaySequenceOnce (ToSelectedOnce + UnityEngine.Random.Range (1, 5))
         .SequenceCompleted = () => avatar.Play (SelectedIdleLoop, 0);
      // The voice is switched to the new avatar's voice before the kick voice line plays.
      AudioInterface.GenericAction("SetVoice", 0, OpponentDefinition.GetPlayerVoiceFromID (avatarId));
      AudioInterface.PlaySound("FX", "fx_Swing");
      AudioInterface.PlayDefinedSound("VO", "PlayVoice", 0, "vo_{0}Kick");
      fade.ToLocalPosition (fade.defaultLocalPosition + view.selectedOffset, view.MoveDuration);
   }

   /// <summary>
   /// Detaches every click handler wired in Begin, so the views no longer call into this state
   /// after it ends.
   /// </summary>
   public override void End ()
   {
      ViewSelectCharacter view = viewManager.GetView<ViewSelectCharacter> ();
      view.buttonBack.Click = null;
      view.buttonChangeName.Click = null;

      for (int i = 0; i < view.buttons.Length; i++)
      {
         view.buttons [i].Click = null;
      }
   }

   /// <summary>
   /// Opens the native keyboard only when none is open, so repeated taps do nothing. From then on
   /// Update routes input through handleTouchKeyboardInput.
   /// </summary>
   void ClickedChangeName ()
   {
      if (touchKeyboard == null)
      {
         AudioInterface.PlaySound("gui_Button");

         // Hides the platform's own text field, so the typed name shows only through
         // textPlayerName via SetName.
         TouchScreenKeyboard.hideInput = true;
         touchKeyboard = TouchScreenKeyboard.Open
            (session.playerInfo.name
            , TouchScreenKeyboardType.ASCIICapable
            , false
            , false, false, false
            , Globalizer.GetLocalizedPhrase ("playername.default"));

         if (view.animShowInput != null)
         {
            // The blinking cursor appears only once the show animation completes.
            view.animShowInput.Play (() => view.spriteAnimationCursor.gameObject.SetActive (true));
         }
      }
   }

   /// <summary>
   /// Produces the final stored name. Null or empty input, and input with no letters at all (for
   /// example "42!"), fall back to the localized default name.
   /// </summary>
   string CleanInputName(string name)
   {
      if (string.IsNullOrEmpty (name))
      {
         return Globalizer.GetLocalizedPhrase ("playername.default");
      }

      string newName = TrimInputLengthAndChars (name);

      if (string.IsNullOrEmpty (newName))
      {
         return Globalizer.GetLocalizedPhrase ("playername.default");
      }

      return newName;
   }

   /// <summary>
   /// Keeps only ASCII letters and caps the result at 8. For example, "Ann-Marie99" becomes
   /// "AnnMarie", and "Christopher" becomes "Christop".
   /// </summary>
   static string TrimInputLengthAndChars (string name)
   {
      string newName = Regex.Replace (name, "[^a-zA-Z]", string.Empty);

      if (newName.Length > 8)
      {
         newName = newName.Substring (0, 8);
      }
      return newName;
   }

   public override void Update ()
   {
      // While the keyboard is open, Escape is handled inside handleTouchKeyboardInput as "done".
      // Otherwise it goes back, but not while the hide animation is still playing.
      if (touchKeyboard != null)
      {
         handleTouchKeyboardInput ();
      }
      else
      {
         if (Input.GetKeyUp (KeyCode.Escape)
            && !view.animHideInput.isPlaying)
         {
            GoBack ();
         }
      }

      // Space assigns a random name from a fixed list and shows it.
      if (Input.GetKeyUp (KeyCode.Space))
      {
         // DEMO-TEST
         string[] players = new string[] { 
            "Tova"
            , "Ines"
            , "Maja"
            , "Otto"
            , "Ivan"
            , "Nils"
            , "Ruth"
            , "Egon"
            , "Gert"
            , "Alma"
         };

         string randomName = players.Random ();
         session.playerInfo.name = randomName;
         SetName (session.playerInfo.name);
      }
   }

   /// <summary>
   /// Polled every frame while the keyboard is open. A cancel wins over done and restores the saved
   /// name, done commits a cleaned name, and anything else just previews the filtered text.
   /// </summary>
   void handleTouchKeyboardInput()
   {
      bool done;

      if (Input.GetKeyUp (KeyCode.Escape))
      {      
         // Escape is treated like pressing the keyboard's done key.
         done = true;
      }
      else
      {
         done = touchKeyboard.done;
      }

      if (touchKeyboard.wasCanceled)
      {
         SetName (session.playerInfo.name);
         touchKeyboard = null;
      }
      else if (done)
      {
         if (view.animHideInput != null)
         {
            view.animHideInput.Play ();
            view.spriteAnimationCursor.gameObject.SetActive (false);
         }

         // The committed name goes through CleanInputName, so it is never empty. Clearing
         // touchKeyboard lets Update handle Escape again and lets ClickedChangeName reopen the
         // keyboard.
         session.playerInfo.name = CleanInputName (touchKeyboard.text);
         SetName (session.playerInfo.name);
         touchKeyboard = null;
         ImmersiveModeEnabler.HideNavigationBar ();
      }
      else
      {
         string newWord = touchKeyboard.text ?? string.Empty;
         // A live preview shows the letters-only, 8-character version of what has been typed.
         SetName (TrimInputLengthAndChars (newWord));

         // When filtering changed the text, the filtered text is written back into the keyboard.
         // For example, typing "Bo1" leaves the keyboard holding "Bo".
         if (view.textPlayerName.text != newWord)
         {
            touchKeyboard.text = view.textPlayerName.text;
         }
      }
   }

   /// <summary>
   /// Shows the text and parks the cursor sprite 30 units right of the rendered text's right edge.
   /// Commit runs first so the bounds that are read match the new text.
   /// </summary>
   void SetName(string text)
   {
      view.textPlayerName.text = text;
      view.textPlayerName.Commit ();

      float xMax = view.textPlayerName.GetComponent<Renderer> ().bounds.max.x;
      Vector3 cursorPos = view.spriteAnimationCursor.transform.position;
      cursorPos.x = xMax + 30f;
      view.spriteAnimationCursor.transform.position = cursorPos;
   }

   public override void GoBack ()
   {
      Debug.Log ("SelectCharacter GoBack");
      if (touchKeyboard != null)
      {
         // With the keyboard open, back only closes the keyboard. The next Update poll then
         // reports the outcome through handleTouchKeyboardInput.
         touchKeyboard.active = false;
      }
      else
      {
         // Without premium, an avatar other than 0 is reset to 0 and saved before the buy
         // popup opens; the wanted avatar is restored only if the purchase succeeds.
         if (session.playerInfo.avatar != 0
            && !session.hasPremium)
         {
            int wantedAvatar = session.playerInfo.avatar;
            SelectAvatar (0);
            session.playerInfo.Save ();

            ViewBuyGamePopup.ShowPopup (viewManager, view
               , "select.charselect.buygame.title", "select.charselect.buygame.bread"
               , "characterselect", session, (result,item) =>
            {
               if (result == Store.Result.Success)
               {
                  SelectAvatar (wantedAvatar);
                  session.playerInfo.Save ();
               }
            });
         }
         else
         {
            session.playerInfo.Save ();
            AudioInterface.PlaySound("gui_Button");
            // The save happens before leaving, so the chosen name and avatar persist.
            session.GotoState (new StateHome (StateHome.State.Default), true);
         }
      }
   }

   public override IList<IDependency> GetDependencies()
   {
      List<IDependency> dependencies = new List<IDependency>();
      dependencies.Add (new DependencyGUI (session));
      return dependencies;
   }
}
