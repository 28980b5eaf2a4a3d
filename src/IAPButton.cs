/*
 * Store button that shows an in-app product's sprite and localized price, starts a purchase behind
 * a blocker on click, and plays a sound when a purchase of the same product succeeds.
 */
using Lorrorio.Core;
using Lorrorio.GMF;
using Lorrorio.RenmeFen;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[RequireComponent(typeof(Button))]
public class IAPButton : MonoBehaviour {

	[SerializeField]
	private Text _price;
	[SerializeField]
	private Image _image;
	[SerializeField]
	private GameObject _removesAdsTag;
	[SerializeField]
	private SFXData _purchaseSFX;

	private Button _button;
	private IAPData _data;

	private void Awake() {
		_button = GetComponent<Button>();
		_button.onClick.RemoveAllListeners();
		_button.onClick.AddListener(OnClick);
	}

	private void OnEnable() {
		// The handler is subscribed only while enabled, so a disabled button neither hides the
		// blocker nor plays the sound.
		SystemEvents.OnPurchaseComplete += OnPurchaseComplete;
	}

	private void OnDisable() {
		SystemEvents.OnPurchaseComplete -= OnPurchaseComplete;
	}

	private void OnPurchaseComplete(IAPData iap, bool success) {
		// The blocker is hidden for every completed purchase, successful or not, whatever the
		// product.
		SingletonBehaviour<FlowManager>.Instance.HideBlocker();
		if(success && iap != null && _data != null && iap.ProductID == _data.ProductID) {
			_purchaseSFX.Play(1f);
		}
	}

	public void Setup(IAPData data, bool interactable) {
		_data = data;
		_button.interactable = interactable;
		// This placeholder stays when the product is unknown or not available to purchase.
		_price.text = "X";
		_image.sprite = _data.Sprite;
		// The ads tag shows only if this product removes ads and the profile has not already
		// removed them.
		_removesAdsTag.SetActive(_data.RemovesAds && !SingletonBehaviour<Profile>.Instance.Data.RemovedAds);
		Product prod = SingletonBehaviour<IAPManager>.Instance.GetProduct(data.ProductID);
		if(prod != null && prod.availableToPurchase) {
			_price.text = prod.metadata.localizedPriceString;
		}
	}

	private void OnClick() {
		if(_data != null && SingletonBehaviour<IAPManager>.Instance.IsInitialized) {
			SingletonBehaviour<FlowManager>.Instance.ShowBlocker();
			SingletonBehaviour<IAPManager>.Instance.Purchase(_data.ProductID);
		}
	}
}
