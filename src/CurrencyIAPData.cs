/// <summary>
/// Purchasable product that grants currency rewards and can be flagged as the best offer.
/// </summary>
public class CurrencyIAPData : IAPData {
    public bool IsBestOffer;
    public CurrencyAmount[] Reward;
}
