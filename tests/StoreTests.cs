using Xunit;

public class StoreTests
{
    [Fact]
    public void TheBillingStandInLeavesThePlayerUnpaid()
    {
        var store = new Store();
        store.Init(new PlayerInfo());

        Store.Result? bought = null;
        store.Purchase(Store.UnlockId, (result, item) => bought = result, "test");
        bool? restored = null;
        store.RestoreTransactions(ok => restored = ok);

        Assert.Equal(Store.Result.Failed, bought);
        Assert.True(restored);
        Assert.Equal(0, store.GetPurchaseCount(Store.UnlockId));
    }
}
