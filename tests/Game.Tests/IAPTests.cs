/*
 * Checks the in-app purchase flow after a full game boot. Products come up with prices, a purchase
 * reports its outcome through SystemEvents.OnPurchaseComplete, and a paid purchase changes and
 * saves the profile. A receipt the store did not issue is rejected, and restoring runs on iPhone
 * only. Each test collects the outcomes in _completed through a handler added in the constructor
 * and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class IAPTests : EngineTest
{
    /// <summary>
    /// Outcomes are kept in order, one pair of product id and success flag per completed purchase.
    /// </summary>
    private readonly List<(string product, bool success)> _completed = new List<(string, bool)>();

    public IAPTests()
    {
        SystemEvents.OnPurchaseComplete += OnPurchaseComplete;
    }

    public override void Dispose()
    {
        // The event is reached through the type, so it outlives this test object. Without this
        // line, a finished test's handler would keep adding to its list during later tests.
        SystemEvents.OnPurchaseComplete -= OnPurchaseComplete;
        base.Dispose();
    }

    private void OnPurchaseComplete(IAPData data, bool success) { _completed.Add((data.ProductID, success)); }

    [Fact]
    public void ProductsAreInitialisedWithPricesAndAPurchaseAnswersUnpaid()
    {
        BootGame();
        Product product = IAPManager.Instance.GetProduct(Scenes.UnlockEndlessProduct);
        Assert.True(product.availableToPurchase);
        Assert.Equal("$0.99", product.metadata.localizedPriceString);

        // No success is queued with the store here, so the purchase completes unpaid and the
        // profile is left unchanged.
        IAPManager.Instance.Purchase(Scenes.RemoveAdsProduct);
        Frames(1);
        Assert.Equal(new[] { (Scenes.RemoveAdsProduct, false) }, _completed);
        Assert.False(Profile.Instance.Data.RemovedAds);
    }

    [Fact]
    public void APaidPurchaseIsCountedAppliedAndSaved()
    {
        BootGame();
        int saves = 0;
        Action saved = () => saves++;
        SystemEvents.OnSaveProfile += saved;
        // Each paid purchase needs its own SucceedNextPurchase call before it.
        StandInStore.SucceedNextPurchase();
        IAPManager.Instance.Purchase(Scenes.RemoveAdsProduct);
        EngineHost.Run(0.2f);
        Assert.True(Profile.Instance.Data.RemovedAds);
        Assert.False(Profile.Instance.Data.UnlockedEndless);
        StandInStore.SucceedNextPurchase();
        IAPManager.Instance.Purchase(Scenes.UnlockEndlessProduct);
        EngineHost.Run(0.2f);
        SystemEvents.OnSaveProfile -= saved;
        ProfileData data = Profile.Instance.Data;
        Assert.Equal(new[] { (Scenes.RemoveAdsProduct, true), (Scenes.UnlockEndlessProduct, true) }, _completed);
        // Two paid purchases give an IAP count of 2, both unlocks, and one profile save each.
        Assert.Equal(2, data.IAPCount);
        Assert.True(data.UnlockedEndless);
        Assert.Equal(2, saves);
    }

    [Fact]
    public void AReceiptTheStoreDidNotIssueFailsValidation()
    {
        BootGame();
        // A purchase delivered with a receipt the store never issued is reported as failed and
        // logged, and the count stays at 0.
        StandInStore.DeliverForgedPurchase(Scenes.RemoveAdsProduct, "{\"Store\":\"GooglePlay\",\"TransactionID\":\"GPA.1234\",\"Payload\":\"{}\"}");
        Frames(1);

        Assert.Equal(new[] { (Scenes.RemoveAdsProduct, false) }, _completed);
        Assert.Contains("Error: Invalid receipt, not unlocking content", EngineHost.Log);
        Assert.Equal(0, Profile.Instance.Data.IAPCount);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, false)]
    [InlineData(RuntimePlatform.IPhonePlayer, true)]
    public void RestorePurchasesRunsOnIPhoneOnly(RuntimePlatform platform, bool restores)
    {
        // The platform is set before booting so that the manager boots as that platform.
        Application.platform = platform;
        BootGame();

        IAPManager.Instance.RestorePurchases();
        Frames(1);

        Assert.Equal(restores, EngineHost.Log.Exists(l => l.StartsWith("RestorePurchases continuing: True")));
    }
}
