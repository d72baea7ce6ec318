/*
 * Wraps Unity IAP for buying currency and two fixed offers. Awake builds the purchasing
 * configuration. AddProduct registers the coin and diamond product ids from GamePlayData plus two
 * fixed ids, then starts initialization. OnInitialized stores the controller, which BuyProduct
 * needs before it can start any purchase. Results are reported as EventDispatcher events, and the
 * _purchaseInProgress flag blocks overlapping purchases until a success or failure callback clears
 * it.
 */
using UnityEngine.Purchasing;
using UnityEngine;
using System.Collections.Generic;
using System;

public class PurchaseManage : MonoBehaviour, IStoreListener
{
	public static PurchaseManage instance;

	private ConfigurationBuilder _purchaseBuild;

	private StandardPurchasingModule _purchaseModule;

	private IStoreController _iStoreController;

	/// <summary>
	/// Set by BuyProduct just before a purchase starts, and cleared only by OnPurchaseFailed or
	/// ProcessPurchase.
	/// </summary>
	private bool _purchaseInProgress;

	public Action<string> OnPurchaseItemSuccess;

	public Action<string> OnPurchaseItemFailed;

	/// <summary>
	/// One serialized type that is applied to every registered product.
	/// </summary>
	[SerializeField]
	private ProductType _productType;

	private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

	/// <summary>
	/// Makes sure products are added to the builder only once, even when AddProduct is called
	/// again.
	/// </summary>
	private bool _isAddProduct;

	private string _littleSpentLuckDraw = "luck_draw";

	private string _specialGiftBox = "special_gift_box";

	public string LittleSpentLuckDrawProductID {
		get { return _littleSpentLuckDraw; }
	}

	public string SpecialGiftBoxProductId
	{
		get { return _specialGiftBox; }
	}

	void Awake()
	{
		Debug.Log("PurchaseManage");
		instance = this;
		_purchaseModule = StandardPurchasingModule.Instance();
		_purchaseBuild = ConfigurationBuilder.Instance(_purchaseModule);
		_purchaseBuild.Configure<IMicrosoftConfiguration>().useMockBillingSystem = false;
		_purchaseBuild.Configure<IMoolahConfiguration>().SetMode(CloudMoolahMode.Production);
		Debug.Log("PurchaseManage");
	}

	void Start()
	{

	}


	/// <summary>
	/// The callback runs right after Initialize is requested. Initialization reports back later
	/// through OnInitialized, so code in the callback may still find BuyProduct refusing because no
	/// controller is stored yet.
	/// </summary>
	public void AddProduct(Action callBback)
	{
		if (!_isAddProduct)
		{
			_isAddProduct = true;

			// The dictionary indexer throws if GamePlayData has no Coin or Diamond entry.
			List<ShopItemInfo> coins = GamePlayData.Instance.shopBeSoldType2ShopItemInfoDic[ShopBeSoldType.Coin];
			List<ShopItemInfo> diamonds = GamePlayData.Instance.shopBeSoldType2ShopItemInfoDic[ShopBeSoldType.Diamond];

			foreach (ShopItemInfo info in coins) {
				_purchaseBuild.AddProduct (info.productId, _productType);
			}

			foreach (ShopItemInfo info in diamonds) {
				_purchaseBuild.AddProduct (info.productId, _productType);
			}

			_purchaseBuild.AddProduct (LittleSpentLuckDrawProductID, _productType);
            _purchaseBuild.AddProduct(SpecialGiftBoxProductId, _productType);
        }

		Debug.Log (" Initialize " + _purchaseBuild.products.Count);

		UnityPurchasing.Initialize(this, _purchaseBuild);
		callBback.Invoke();
	}




	/// <summary>
	/// The checks run in order: null id, a purchase already running, no controller yet, and an
	/// unknown id. Each one logs a message and returns without changing state.
	/// </summary>
	public void BuyProduct(string productID)
	{

		if (productID == null)
		{
			Debug.Log("productID Is Null");
			return;
		}

		if (_purchaseInProgress)
		{
			Debug.Log("Please wait, purchase in progress");
			return;
		}

		if (_iStoreController == null)
		{
			Debug.LogError("Purchasing is not initialized");
			return;
		}

		if (_iStoreController.products.WithID(productID) == null)
		{
			Debug.LogError("No product has id " + productID);
			return;
		}
		Debug.LogError("_purchaseInProgress " + productID);
		// The flag is set before InitiatePurchase, so a second tap cannot start another purchase
		// while the store dialog is open.
		_purchaseInProgress = true;
		_iStoreController.InitiatePurchase(_iStoreController.products.WithID(productID));


	}







	#region IStoreListener
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Until this runs, BuyProduct refuses every purchase.
		_iStoreController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Billing failed to initialize!");
		switch (error)
		{
			case InitializationFailureReason.AppNotKnown:
				Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
				break;
			case InitializationFailureReason.PurchasingUnavailable:
				// Ask the user if billing is disabled in device settings.
				Debug.LogError("Billing disabled!");
				break;
			case InitializationFailureReason.NoProductsAvailable:
				// Developer configuration error; check product metadata.
				Debug.LogError("No products available for purchase!");
				break;
		}
	}

	public void OnPurchaseFailed(Product productid, PurchaseFailureReason p)
	{
		Debug.LogError(productid + "     " + p);


		// Clearing the flag lets the player try again.
		_purchaseInProgress = false;

		EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_GooglePlay_Purchase_Failed", productid.definition.id);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.LogError("PurchaseProcessingResult      " + e.purchasedProduct.definition.id);


		_purchaseInProgress = false;

		EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_GooglePlay_Purchase_Successed", e.purchasedProduct.definition.id);

		// Returning Complete tells Unity IAP the purchase is finished, so it is not delivered
		// again on a later launch.
		return PurchaseProcessingResult.Complete;
	}

	#endregion

	public bool IsValiabionde()
	{
		// Always returns false.
		return false;
	}


}
