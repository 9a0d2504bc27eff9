// Stand-in for Unibill, the in-app purchase plug-in: a billing service, not rebuilt; it answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Unibiller {
    public static PurchasableItem[] AllPurchasableItems { get; }
    public static int GetPurchaseCount(PurchasableItem item) { throw new System.NotImplementedException(); }
    public static void Initialise() { }
    public static bool Initialised { get; }
    public static void initiatePurchase(string purchasableId) { }
    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<bool> onTransactionsRestored;
    public static void restoreTransactions() { }
}
