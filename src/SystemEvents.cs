/*
 * Static event hub. Each Trigger method raises its event only when it has subscribers, so callers
 * can fire it without a null check. Subscriptions are static and stay until they are removed.
 */
using System;

public static class SystemEvents
{
    public static event Action<IAPData, bool> OnPurchaseComplete;
    public static event Action OnTimeScale;
    public static event Action OnProfileDataChange;
    public static event Action OnSaveProfile;

    public static void TriggerOnPurchaseComplete(IAPData data, bool success){ if(OnPurchaseComplete != null) OnPurchaseComplete(data, success); }
    public static void TriggerOnTimeScale() { if (OnTimeScale != null) OnTimeScale(); }
    public static void TriggerOnProfileDataChange() { if (OnProfileDataChange != null) OnProfileDataChange(); }
    public static void TriggerOnSaveProfile() { if (OnSaveProfile != null) OnSaveProfile(); }
}
