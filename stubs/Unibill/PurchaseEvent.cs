// Stand-in for Unibill, the in-app purchase plug-in: a billing service, not rebuilt; it answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseEvent {
    public PurchasableItem PurchasedItem { get; }
}
