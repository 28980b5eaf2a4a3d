/*
 * Asset describing one store product: its ID, product type, icon and whether it removes ads.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPData : ScriptableObject {
    public string ProductID;
    public Sprite Sprite;    
    public ProductType ProductType;
    public bool RemovesAds;
}
