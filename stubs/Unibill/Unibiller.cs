// Stand-in for Unibill, the in-app purchase plug-in: a billing service, not rebuilt; it answers unpaid.
// It starts without error, knows the game's one product, reports no purchase, ends every purchase
// as failed and restores nothing. Only a test's own call to RecordPurchaseForTest records one.
using System;
using System.Collections.Generic;

public static class Unibiller {
    static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

    /// <summary>The inventory: the full-game unlock (Store.UnlockId).</summary>
    public static PurchasableItem[] AllPurchasableItems { get; } = {
        new PurchasableItem("se.renvatra.tkd.unlockfull", 2.99m, "USD")
    };

    public static bool Initialised { get; private set; }

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<bool> onTransactionsRestored;

    public static void Initialise() {
        Initialised = true;
        if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
    }

    public static int GetPurchaseCount(PurchasableItem item) {
        int count;
        lock (purchaseCounts) {
            return item != null && purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
        }
    }

    /// <summary>No payment can be made here: the purchase fails at once.</summary>
    public static void initiatePurchase(string purchasableId) {
        PurchasableItem item = Array.Find(AllPurchasableItems, x => x.Id == purchasableId);
        if (onPurchaseFailed != null) onPurchaseFailed(item);
    }

    /// <summary>The restore finishes without error and finds nothing to restore.</summary>
    public static void restoreTransactions() {
        if (onTransactionsRestored != null) onTransactionsRestored(true);
    }

    /// <summary>
    /// For tests only (nothing in the game calls it): sets how many times the product was bought,
    /// as the billing service would report it; 0 takes it back.
    /// </summary>
    public static void RecordPurchaseForTest(string id, int count = 1) {
        lock (purchaseCounts) purchaseCounts[id] = count;
    }
}
