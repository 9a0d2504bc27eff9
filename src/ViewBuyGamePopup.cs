/*
 * Shows a buy-the-game popup priced from the store's unlock item and routes its outcome. ShowPopup
 * disables input on the calling view, fills the texts and installs a close callback. Close removes
 * the popup and restores input. Buy starts a store purchase behind a loading view when the store
 * is ready; otherwise it reports failure and shows a not-ready popup.
 */
using UnityEngine;

public class ViewBuyGamePopup : View {

		tk2dTextMesh textTitle;
		tk2dTextMesh textPrice;
		tk2dTextMesh textBread;
		Button buttonBuy;
		Button buttonClose;		
	
		public System.Action<bool> CloseCallback;
	
		protected override void OnValidateGUIElement( Hello.Validation.ValidationResultHandler pResultHandler )
		{
			textTitle = GetElement<tk2dTextMesh>("*/TextTitle");
			textPrice = GetElement<tk2dTextMesh>("*/TextPrice");
			// The price stays blank until SetTexts fills it.
			textPrice.text = string.Empty;
			textBread = GetElement<tk2dTextMesh>("*/TextBread");

			buttonClose = GetElement<Button>("*/ButtonClose");
			buttonBuy = GetElement<Button>("*/ButtonBuy");

			buttonClose.Click = OnClickedClose;
			buttonBuy.Click = OnClickedBuy;
		}
		
		protected override void OnViewEnabled ()
		{

		}
		
		protected override void OnViewDisabled ()
		{
		}

	public void SetTexts(string title, string bread, string price) {
		textTitle.text = Globalizer.GetLocalizedPhrase(title);
		textBread.text = Globalizer.GetLocalizedPhrase(bread);
		textPrice.text = price;
	}

	private void OnClickedClose() {
		// Both buttons only report to CloseCallback, true for buy and false for close; removing
		// the popup is left to the code that set the callback.
		if(CloseCallback != null) {
			CloseCallback(false);
		}
		AudioInterface.PlaySound ("gui_Button");
	}

	private void OnClickedBuy() {
		if(CloseCallback != null) {
			CloseCallback(true);
		}
		AudioInterface.PlaySound ("gui_Button");
	}

	public static void ShowPopup(ViewManager viewManager, View viewToDisableInput, string title, string bread, string source, ApplicationSession session, System.Action<Store.Result, PurchasableItem> callback) {

		PurchasableItem itemBought = session.store.GetItem(Store.UnlockId);
		
		viewToDisableInput.inputEnabled = false;
		ViewBuyGamePopup popupToBuy = viewManager.AddToActiveViews<ViewBuyGamePopup>();
		// The price line is the local price in general format followed by the ISO symbol; in a
		// dot-decimal culture, 4.99 and USD give "4.99 USD".
		popupToBuy.SetTexts(title, bread, itemBought.priceInLocalCurrency.ToString("G") + " " + itemBought.isoCurrencySymbol);
		popupToBuy.CloseCallback = (bool clickedBuyButton) => {
			if(clickedBuyButton) {
				if(session.store.isReady) {
					ViewLoad viewLoading = viewManager.AddToActiveViews<ViewLoad>();
					viewLoading.SetState(ViewLoad.LoadState.Purchasing);
					session.store.Purchase(Store.UnlockId, (result, item) => {
						viewManager.RemoveFromActiveViews<ViewLoad>();
						viewManager.RemoveFromActiveViews<ViewBuyGamePopup>();
						
						// A cancelled purchase returns straight to the calling view with input
						// back on. Failure and success both show a ViewBoughtTheGame popup,
						// differing only in text keys and whether the chest is active. In both
						// cases the callback is handed to that popup instead of being called here.
						if(result == Store.Result.Cancelled) {
							viewToDisableInput.inputEnabled = true;
							if(callback != null) {
								callback(result, item);
							}
						} else {
							string titleString = "buygame.success.title";
							string breadString = "buygame.success.bread";
							string okString = "buygame.success.ok";

							if (result == Store.Result.Failed)
							{
								titleString = "buygame.failed.title";
								breadString = "buygame.failed.bread";
								okString = "buygame.failed.ok";

								var popup = ViewStoryPopup.ShowPopup<ViewBoughtTheGame>(viewManager, viewToDisableInput, titleString, breadString, okString,
								     () => { if(callback != null) callback(result, item); });
								popup.ChestActive(false);
							}
							else
							{
								var popup = ViewStoryPopup.ShowPopup<ViewBoughtTheGame>(viewManager, viewToDisableInput, titleString, breadString, okString,
								     () => { if(callback != null) callback(result, item); });
								popup.ChestActive(true);
							}
						}
					}, source);
				} else {
					// Here we can not allow the purchase to go through.
					Debug.Log ("Store not available at this moment, please enable internet if disabled and try again!");
					// The callback hears Failed before the not-ready popup appears.
					if(callback != null) {
						callback(Store.Result.Failed, session.store.GetItem(Store.UnlockId));
					}
					viewManager.RemoveFromActiveViews<ViewBuyGamePopup>();
					ViewStoryPopup.ShowPopup<ViewStoryPopup> (viewManager, viewToDisableInput, "store.notready.title", "store.notready.body", null, null);
				}
			} else {
				viewManager.RemoveFromActiveViews<ViewBuyGamePopup>();
				viewToDisableInput.inputEnabled = true;
			}
		};
	}
}
