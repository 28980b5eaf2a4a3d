using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class IAPTests : EngineTest
{
    private readonly List<(IAPData data, bool success)> _completed = new List<(IAPData, bool)>();
    private readonly IAPData _removeAds = Data("com.studio.game.removeads", true);
    private readonly IAPData _unlockEndless = Data("com.studio.game.unlockendless", false);
    private readonly IAPManager _iap;

    public IAPTests()
    {
        SystemEvents.OnPurchaseComplete += OnPurchaseComplete;
        _iap = SceneObjects.Make<IAPManager>("_iapDataArray", new[] { _removeAds, _unlockEndless });
        Frames(1);
    }

    public override void Dispose()
    {
        SystemEvents.OnPurchaseComplete -= OnPurchaseComplete;
        base.Dispose();
    }

    private void OnPurchaseComplete(IAPData data, bool success) { _completed.Add((data, success)); }

    private static IAPData Data(string id, bool removesAds)
    {
        IAPData data = ScriptableObject.CreateInstance<IAPData>();
        data.ProductID = id;
        data.ProductType = ProductType.NonConsumable;
        data.RemovesAds = removesAds;
        return data;
    }

    [Fact]
    public void ProductsAreInitialisedWithPrices()
    {
        Assert.True(_iap.IsInitialized);
        Product product = _iap.GetProduct(_unlockEndless.ProductID);
        Assert.True(product.availableToPurchase);
        Assert.Equal("$0.99", product.metadata.localizedPriceString);
    }

    [Fact]
    public void APurchaseAnswersUnpaid()
    {
        _iap.Purchase(_removeAds.ProductID);
        Frames(1);

        Assert.Equal(new[] { (_removeAds, false) }, _completed);
    }

    [Fact]
    public void APaidPurchaseWithTheStoresReceiptCompletes()
    {
        StandInStore.SucceedNextPurchase();
        _iap.Purchase(_unlockEndless.ProductID);
        Frames(1);

        Assert.Equal(new[] { (_unlockEndless, true) }, _completed);
    }

    [Fact]
    public void AReceiptTheStoreDidNotIssueFailsValidation()
    {
        StandInStore.DeliverForgedPurchase(_removeAds.ProductID, "{\"Store\":\"GooglePlay\",\"TransactionID\":\"GPA.1234\",\"Payload\":\"{}\"}");
        Frames(1);

        Assert.Equal(new[] { (_removeAds, false) }, _completed);
        Assert.Contains("Error: Invalid receipt, not unlocking content", EngineHost.Log);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, false)]
    [InlineData(RuntimePlatform.IPhonePlayer, true)]
    public void RestorePurchasesRunsOnIPhoneOnly(RuntimePlatform platform, bool restores)
    {
        Application.platform = platform;

        _iap.RestorePurchases();
        Frames(1);

        Assert.Equal(restores, EngineHost.Log.Exists(l => l.StartsWith("RestorePurchases continuing: True")));
    }
}
