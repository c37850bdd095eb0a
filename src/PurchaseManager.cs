using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine;

public class PurchaseManager : MonoBehaviour, IStoreListener {
	// These products match Unity IAP Catalog and are associated with the appID
	public static string PRODUCT_ID_REMOVE_ADS = "REMOVE_ADS";

	// Variables
	private System.Action purchaseSuccessfulCallback;
	private System.Action purchaseFailedCallback;
	private System.Action InitSuccessfulCallback;
	private System.Action InitFailedCallback;
	private static IStoreController _storeController;
	private static IExtensionProvider _storeExtensionProvider;

	[HideInInspector]
	public List<string> availableProductIDs;	// only include found product ideas in this list
	[HideInInspector]
	public bool isInitialized = false;
	public bool hasInitializedFailed = false;

	private GameModel _gameModel;
	private bool _purchasesHasNotBeenFound = false;
	public bool RestorePurchaseCancelled = false;
	public bool RestorePurchaseNotFound = false;
	private const float CHECK_PURCHASE_AVAILABLE_TIME = 4.0f; // time to check if restore purchases were found

	// Public functions (callable from within and outside of this class)
	// Call this to initialize the product list.
	public void Setup(System.Action successfulCallback, System.Action failedCallback) {
		InitSuccessfulCallback = successfulCallback;
		InitFailedCallback = failedCallback;
		// The controller is static, so it is shared by every PurchaseManager; a later Setup skips
		// initialization and answers at once.
		if(_storeController == null) {
			_gameModel = Singleton<GameModel>.Instance;
			initialize();
		} else if(InitSuccessfulCallback != null) {
			// Already initialized: no OnInitialized will come to answer this call.
			InitSuccessfulCallback();
		}
	}

	// Registers every product of the game model with the store and starts Unity IAP.
	private void initialize() {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach(string productID in _gameModel.ProductIDs) {
			IDs storeIDs = new IDs();
			// For example, REMOVE_ADS is registered as remove_ads on Google Play and as REMOVE_ADS
			// with the suffix appended on the App Store.
			storeIDs.Add(productID.ToLower(), new string[] { "GooglePlay" });
			storeIDs.Add(productID + "_daltevex", new string[] { "AppleAppStore" });
			builder.AddProduct(productID, ProductType.NonConsumable, storeIDs);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	// Call this to purchase a product corresponding to the given identifier.
	// It gets called from various buttons. The code that particular prodcut is
	// sent from the product that was clicked on.
	public void purchaseProductIDWithCallbacks(string productID, System.Action successfulCallback, System.Action unsuccessfulCallback, System.Action errorCallback) {
		if(!isInitialized) {
			// The purchase is replayed only when OnInitialized next fires; retryInitialization
			// itself does not start initialization.
			System.Action retryCallback = () => { this.purchaseProductIDWithCallbacks(productID, successfulCallback, unsuccessfulCallback, errorCallback); };
			retryInitialization(retryCallback, errorCallback);
		} else if(availableProductIDs.Contains(productID)) {
			Product prod = _storeController.products.WithID(productID);
			// Non-consumables keep their receipt, so an owned product reports success without
			// opening the store.
			if(prod.hasReceipt) {
				// a receipt was already found
				AnalyticsServices.TrackEvent("IAP_PURCHASE_ALREADY_HAS_RECEIPT");
				successfulCallback();
			} else {
				purchaseSuccessfulCallback = successfulCallback;
				purchaseFailedCallback = unsuccessfulCallback;
				_storeController.InitiatePurchase(prod);
			}
		} else {
			// Product not available to purchase.
			if(UtilityHelper.DEBUG) { Debug.Log(productID + " is not available to purchase."); }
			if(errorCallback != null) { errorCallback(); }
		}
	}

	/////////////////////////////
	// DELEGATES IStoreListener
	/////////////////////////////

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		_storeController = controller;
		_storeExtensionProvider = extensions;
		// Only products the store reports as purchasable are listed; purchases of any other ID go
		// to errorCallback.
		availableProductIDs.Clear();

		foreach(Product product in controller.products.all) {
			if(product.availableToPurchase) {
				if(UtilityHelper.DEBUG) { Debug.Log("OnInitialized() product available: " + product.definition.id); }
				availableProductIDs.Add(product.definition.id);
			} else {
				if(UtilityHelper.DEBUG) { Debug.Log("OnInitialized() product not available: " + product.definition.id); }
			}
		}
		isInitialized = true;
		hasInitializedFailed = false;

		if(UtilityHelper.DEBUG) { Debug.Log("UnityPurchasing initialized."); }

		if(InitSuccessfulCallback != null) InitSuccessfulCallback();

		// Callbacks are cleared so a later initialization result cannot fire a stale one.
		InitSuccessfulCallback = null;
		InitFailedCallback = null;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		if(UtilityHelper.DEBUG) { Debug.Log("UnityPurchasing initialization failed. " + error); }
		hasInitializedFailed = true;
		isInitialized = false;
		if(InitFailedCallback != null) InitFailedCallback();

		InitSuccessfulCallback = null;
		InitFailedCallback = null;
	}

	// Call this when we retry initializing after we have previously failed the first attempt.
	public void retryInitialization(System.Action successCallback, System.Action failureCallback) {
		InitSuccessfulCallback = successCallback;
		InitFailedCallback = failureCallback;
	}

	// calls back when the purchase completes successfully
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
		if(UtilityHelper.DEBUG) { Debug.Log("Purchased: " + e.purchasedProduct.definition.id); }
		AnalyticsServices.TrackEvent("IAP_PURCHASE_SUCCESSFUL");
		Product prod = _storeController.products.WithID(e.purchasedProduct.definition.id);
		AnalyticsServices.TrackPurchase(prod);
		// Clearing this flag stops a pending CheckForPurchases from reporting restore failure.
		_purchasesHasNotBeenFound = false;
		// send sucess message to listeners
		if(purchaseSuccessfulCallback != null) purchaseSuccessfulCallback();
		purchaseSuccessfulCallback = null;
		purchaseFailedCallback = null;

		// Complete tells Unity IAP the purchase is finished, so it is not delivered again as
		// pending.
		return PurchaseProcessingResult.Complete;
	}

	// Failure messages
	// OnPurchaseFailed(Product item, PurchaseFailureReason reason) - a Purchase has failed. Use the reason provided to properly handle communication to your player.
	public void OnPurchaseFailed(Product item, PurchaseFailureReason reason) {
		if(UtilityHelper.DEBUG) { Debug.Log("Purchase of " + item.definition.id + " failed."); }
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("Message", reason);
		dict.Add("Product_ID", item.definition.id);
		AnalyticsServices.TrackEvent("IAP_PURCHASE_FAILED", dict);
		// A user cancellation clears the callbacks without calling the failure callback.
		if(purchaseFailedCallback != null && reason != PurchaseFailureReason.UserCancelled )
			purchaseFailedCallback();
		purchaseSuccessfulCallback = null;
		purchaseFailedCallback = null;
	}

	public void RestorePurchases(System.Action successfulCallback, System.Action unsuccessfulCallback) {
		// Restored products arrive through ProcessPurchase, which calls this success callback;
		// after the first restored product both callbacks are cleared.
		purchaseSuccessfulCallback = successfulCallback;
		purchaseFailedCallback = unsuccessfulCallback;
		if(!isInitialized) {
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			if(purchaseFailedCallback != null) {
				purchaseFailedCallback();
				purchaseFailedCallback = null;
				_purchasesHasNotBeenFound = false;
			}
		} else if(Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log("RestorePurchases started ...");
			// An existing iOS user that updates to purchase it with IAP needs to restore their purchase.
			var apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => {
					// The first phase of restoration. If no more responses are received on ProcessPurchase then 
					// no purchases are available to be restored.
					RestorePurchaseCancelled = !result;
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
					if(RestorePurchaseCancelled) {
						purchaseFailedCallback();
						purchaseFailedCallback = null;
						_purchasesHasNotBeenFound = false;
					} else {
						// If no further responses are received by ProcessPurchase() then no purchases are available to be restored.
						_purchasesHasNotBeenFound = true;
						// Restore is judged empty if ProcessPurchase has not cleared the flag
						// within the wait.
						StartCoroutine("CheckForPurchases");
					}
				});
		} else {
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			if(purchaseFailedCallback != null) {
				purchaseFailedCallback();
				purchaseFailedCallback = null;
				_purchasesHasNotBeenFound = false;
			}
		}
	}

	IEnumerator CheckForPurchases() {
		// With a 4.0 second wait, a restored product must reach ProcessPurchase within 4 seconds
		// of the first restore response, or failure is reported.
		yield return new WaitForSeconds(CHECK_PURCHASE_AVAILABLE_TIME);
		if(_purchasesHasNotBeenFound) {
			RestorePurchaseNotFound = true;
			purchaseFailedCallback();
			purchaseFailedCallback = null;
		}
	}
}
