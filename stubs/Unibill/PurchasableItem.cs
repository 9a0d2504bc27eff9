// Stand-in for Unibill, the in-app purchase plug-in: a billing service, not rebuilt; it answers unpaid.
public class PurchasableItem {
    public PurchasableItem(string id, decimal price, string currency) {
        Id = id;
        priceInLocalCurrency = price;
        isoCurrencySymbol = currency;
    }

    public string Id { get; private set; }
    public string isoCurrencySymbol { get; private set; }
    public decimal priceInLocalCurrency { get; private set; }
}
