/*
 * Holds the avatar models behind the pre-game screen: two player meshes plus an AI opponent mesh.
 * Each can be set up with an avatar id and left playing a loading-screen idle loop, and all of
 * them are disabled when the view is disabled.
 */
using tkd;
using UnityEngine;

public class ViewPreGameBackground : View
{
   AvatarController[] avatars;
   int count = 2;

   protected override void OnValidateGUIElement (Hello.Validation.ValidationResultHandler pResultHandler)
   {
      // One slot more than count: indexes 0 and 1 are the player meshes, and index count (2) is
      // the AI opponent mesh.
      avatars = new AvatarController[count+1];
      for (int i = 0; i < count; i++)
      {
         avatars [i] = GetElement<TkdAvatarNew> ("*/AvatarMesh" + i).GetOrAddComponent<AvatarController> ();
      }
      avatars [count] = GetElement<TkdAvatarNew> ("*/AIMeshOpponent").GetOrAddComponent<AvatarController> ();
   }

   /// <summary>
   /// A null definition leaves the slot untouched.
   /// </summary>
   void SetOpponentAndIdle(int index, OpponentDefinition opponent)
   {
      if (opponent != null)
      {
         SetOpponentAndIdle (index, opponent.avatar);
      }
   }

   void SetOpponentAndIdle(int index, int avatarId)
   {
      avatars [index].Setup (avatarId);     
      // The randomized frame rate (55–65) and start frame (0–24) keep avatars from moving in sync.
      avatars [index].FramesPerSecond = Random.Range (55f, 65f);
      avatars [index].Play ("AvatarMale01@CharacterLoadingScreen01", Random.Range (0f, 24f));
   }
      
   protected override void OnViewEnabled ()
   {
   }

   protected override void OnViewDisabled ()
   {
      for (int i = 0; i < avatars.Length; i++)
      {
         avatars [i].Disable ();
      }
   }
}
