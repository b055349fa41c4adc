/// <summary>
/// Purchase prices in three currencies: plain, threat and food.
/// </summary>
public interface IMerchantSellable {
    int PriceToPurchase { get; }

    int ThreatPriceToPurchase { get; }

    int FoodPriceToPurchase { get; }
}
