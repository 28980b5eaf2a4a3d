/*
 * Reacts to purchase results broadcast through SystemEvents, subscribing only while enabled and
 * ignoring failures. On success it logs an analytics event, increments the profile's purchase
 * count and applies ad removal or the endless unlock. It then saves the profile locally and
 * refreshes the flow manager if one exists.
 */
using Lorrorio.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

[RequireComponent(typeof(IAPManager))]
public class IAPListener : MonoBehaviour {
    [SerializeField]
    private IAPData _unlockEndlessIAPData;

    private void OnEnable() {
        SystemEvents.OnPurchaseComplete += OnPurchaseComplete;
    }

    private void OnDisable() {
        SystemEvents.OnPurchaseComplete -= OnPurchaseComplete;
    }

    private void OnPurchaseComplete(IAPData iap, bool success) {
        if(success) {
            Analytics.CustomEvent("iap", new Dictionary<string, object>() { { "iap_id", iap.ProductID } });
            ProfileData p = Profile.Instance.Data;
            p.IAPCount++;
            if(iap.RemovesAds) {
                p.RemovedAds = true;
            }

            // Matched by product ID against the serialized endless-unlock asset, not by reference.
            if(iap.ProductID == _unlockEndlessIAPData.ProductID) {
                p.UnlockEndless(true);
            }

            Profile.Instance.SaveLocal();
            if(FlowManager.Exists) {
                FlowManager.Instance.Refresh();
            }
        }
    }
}
