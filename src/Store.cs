/*
 * Wraps the Unibiller billing API. Init subscribes to readiness and then initialises. Once ready,
 * the purchase and restore handlers are attached and a restore runs. Any completed purchase marks
 * the PlayerInfo as paying and saves it. Only one purchase callback and one restore callback are
 * held at a time.
 */
using System;
using Hello;
using UnityEngine;

public class Store {
    public const string UnlockId = "se.renvatra.tkd.unlockfull";

    public enum Result {
        Success,
        Failed,
        Cancelled,
    }

    PlayerInfo playerInfo;
    bool isRestoring = false;
    Action<Result, PurchasableItem> callback;
    string purchaseSource;
    Action<bool> restoreTransationCallback;

    public void Init(PlayerInfo playerInfo) {
        this.playerInfo = playerInfo;
        // Subscribed before Initialise so the ready event already has a handler when it is raised.
        Unibiller.onBillerReady += OnBillerReady;
        Unibiller.Initialise();
    }

    public bool isReady {
        get {
            return Application.internetReachability != NetworkReachability.NotReachable && Unibiller.Initialised;
        }
    }

    private void OnBillerReady(UnibillState unibillState) {
        // The handler removes itself, so a later ready event does not attach the purchase handlers
        // a second time.
        Unibiller.onBillerReady -= OnBillerReady;
        Unibiller.onPurchaseCompleteEvent += HandleOnPurchaseCompleteEvent;
        Unibiller.onPurchaseCancelled += HandleOnPurchaseCancelledEvent;
        Unibiller.onPurchaseFailed += HandleOnPurchaseFailedEvent;
        Unibiller.onTransactionsRestored += OnTransactionsRestored;
        if (unibillState != UnibillState.CRITICAL_ERROR) {
            RestoreTransactions(null);
        }
    }

    public void RestoreTransactions(Action<bool> callback) {
        // While a restore is running, a second call returns without keeping its callback, so that
        // callback is never invoked.
        if (isRestoring) {
            return;
        }
        restoreTransationCallback = callback;
        isRestoring = true;
        Unibiller.restoreTransactions();
    }

    private void HandleOnPurchaseFailedEvent(PurchasableItem obj) {
        if (callback != null) {
            callback(Result.Failed, obj);
            // Cleared after the first result, so each Purchase call reports at most once.
            callback = null;
            purchaseSource = string.Empty;
        }
    }

    private void HandleOnPurchaseCancelledEvent(PurchasableItem obj) {
        if (callback != null) {
            callback(Result.Cancelled, obj);
            callback = null;
            purchaseSource = string.Empty;
        }
    }

    private void HandleOnPurchaseCompleteEvent(PurchaseEvent obj) {
        if (callback != null) {
            callback(Result.Success, obj.PurchasedItem);
            callback = null;
        }
        // Runs even when no callback is pending, so completions received during a restore still
        // set the paying flag.
        playerInfo.isPayingUser = true;
        playerInfo.Save();

        // Analytics are skipped while restoring, so restored purchases are not reported as new
        // buys.
        if (!isRestoring) {
            GoogleAnalyticsTkd.Buy(purchaseSource);
        }
    }

    private void OnTransactionsRestored(bool obj) {
        isRestoring = false;
        if (restoreTransationCallback != null) {
            restoreTransationCallback(obj);
            restoreTransationCallback = null;
        }
    }

    public PurchasableItem GetItem(string id) {
        return ArrayExtensions.Find(Unibiller.AllPurchasableItems, x => x.Id == id);
    }

    public int GetPurchaseCount(string id) {
        return Unibiller.GetPurchaseCount(GetItem(id));
    }

    public void Purchase(string id, Action<Result, PurchasableItem> Callback, string source) {
        // A new call replaces any pending callback and source, and the earlier caller is not
        // notified.
        callback = Callback;
        purchaseSource = source;
        Unibiller.initiatePurchase(id);
    }
}
