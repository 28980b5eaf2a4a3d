// Stand-in for Unity IAP's ProductType (no Unity code; written for this project's callers).
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
