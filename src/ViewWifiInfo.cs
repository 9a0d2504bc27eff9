/*
 * A popup with a title, body text and close button. ShowPopup disables input on the view
 * underneath, shows the popup with localized texts, and arranges for closing to remove the popup
 * and re-enable that view's input.
 */
using System;

public class ViewWifiInfo : View
{
   Button buttonClose;
   public tk2dTextMesh textTitle;
   public tk2dTextMesh textBread;
   ViewManager viewManager;
   Action CloseCallback;

   protected override void OnValidateGUIElement (Hello.Validation.ValidationResultHandler pResultHandler)
   {
      buttonClose = GetElement<Button> ("*/ButtonClose");
      textTitle = GetElement<tk2dTextMesh> ("*/Text");
      textBread = GetElement<tk2dTextMesh> ("*/BreadText");
   }

   /// <summary>
   /// The title and body are localization keys, not display text. The close handler is wired here,
   /// so it exists only for popups made through ShowPopup.
   /// </summary>
   private void SetTexts(string title, string bread)
   {
      textTitle.text = Globalizer.GetLocalizedPhrase (title);
      textBread.text = Globalizer.GetLocalizedPhrase (bread);
      buttonClose.Click = OnClose;
   }

   protected override void OnViewEnabled ()
   {
   }

   protected override void OnViewDisabled ()
   {      
   }

   public void Close()
   {
      OnClose ();
   }

   void OnClose()
   {
      AudioInterface.PlaySound ("gui_Button");
      viewManager.RemoveFromActiveViews<ViewWifiInfo> ();

      // The callback runs once and is then cleared, so a second close does not run it again.
      if (CloseCallback != null)
      {
         CloseCallback ();
         CloseCallback = null;
      }
   }

      /// <summary>
      /// The popup stores the ViewManager it was added to, so OnClose can remove it from the same
      /// manager.
      /// </summary>
      public static ViewWifiInfo ShowPopup(ViewManager viewManager, View viewToDisableInput
      , string title, string bread)
   {
      viewToDisableInput.inputEnabled = false;

      var popup = viewManager.AddToActiveViews<ViewWifiInfo> ();
      popup.viewManager = viewManager;
      popup.SetTexts (title, bread);
      popup.CloseCallback = () => viewToDisableInput.inputEnabled = true;
      return popup;
   }
}
