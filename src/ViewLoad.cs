/*
 * A loading screen view with one text line that shows a localized message for the current load
 * phase. Callers switch the message by passing a LoadState to SetState.
 */
using Hello.Dependency;
using Hello.TimeStep;
using UnityEngine;

public class ViewLoad : View
{
   tk2dTextMesh textLoading;

   public enum LoadState
   {
      Purchasing,
      Loading,
      Connecting,
      Starting,
   }

   protected override void OnValidateGUIElement (Hello.Validation.ValidationResultHandler pResultHandler)
   {
      textLoading = GetElement<tk2dTextMesh> ("*/Loadingtxt");
   }

   protected override void OnViewEnabled ()
   {
   }

   protected override void OnViewDisabled ()
   {
   }

   public void SetState(LoadState state)
   {
      switch (state)
      {
      case LoadState.Loading:
         textLoading.text = Globalizer.GetLocalizedPhrase ("viewload.loading");
         break;

      case LoadState.Connecting:
         textLoading.text = Globalizer.GetLocalizedPhrase ("viewload.connecting");
         break;

      case LoadState.Starting:
         textLoading.text = Globalizer.GetLocalizedPhrase ("viewload.starting");
         break;

      case LoadState.Purchasing:
         textLoading.text = Globalizer.GetLocalizedPhrase ("viewload.purchasing");
         break;

      // Any LoadState value without its own case shows its enum name instead of a localized
      // phrase.
      default:
         textLoading.text = state.ToString ();
         break;
      }
   }
}
