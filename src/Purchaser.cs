/*
 * Sells three coin packs as consumables and nine character unlocks as non-consumables through
 * Unity IAP, on the Apple and Google Play stores. The store controller and extension provider are
 * static, so every instance shares one store session, and a constructor only starts registration
 * while no controller is set. A purchase goes BuyConsumable or BuyNonConsumable, then a native
 * confirm dialog, OnDialogAds, BuyProductID, and finally ProcessPurchase or OnPurchaseFailed,
 * which report to the stored callback. Only one request is tracked at a time: callback,
 * productIdToBuy and isRestoringPurchases are single fields that each new request overwrites.
 */
using System;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class Purchaser : IStoreListener
{
	/// <summary>
	/// Set only in OnInitialized, which Unity IAP calls after UnityPurchasing.Initialize succeeds;
	/// it stays null while initialization is pending or has failed.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;

	/// <summary>
	/// Each product uses the same id on both stores, and the same string is the key in the Spec
	/// dictionaries below.
	/// </summary>
	private static string kProductNameAppleConsumable1200Coins = "1200coin";
	private static string kProductNameAppleConsumable2500Coins = "2500coin";
	private static string kProductNameAppleConsumable6000Coins = "6000coin";

	// non-consumable products
	private static string kProductNameAppleNonConsumableLocoCarrillo = "elloco";
	private static string kProductNameAppleNonConsumableBigBoy = "bigboy";
	private static string kProductNameAppleNonConsumableBillyBoy = "billyboy";
	private static string kProductNameAppleNonConsumableBlueEagle = "theblueeagle";
	private static string kProductNameAppleNonConsumableBones = "bones";
	private static string kProductNameAppleNonConsumableDorothyThunderPage = "dorothy";
	private static string kProductNameAppleNonConsumableGeneralMcCoy = "general";
	private static string kProductNameAppleNonConsumableJackHell = "jackhell";
	private static string kProductNameAppleNonConsumableLuckyMahoney = "lucky";

	// other
	private bool isRestoringPurchases;
	/// <summary>
	/// Result sink for the pending request: false for a declined dialog or any failure, true from
	/// ProcessPurchase. A second Buy call before the first finishes replaces it, so the first
	/// result reaches the newer callback.
	/// </summary>
	private Action<bool> callback;
	/// <summary>
	/// ProcessPurchase compares the delivered product id against this to tell the requested
	/// purchase apart from other deliveries.
	/// </summary>
	private string productIdToBuy;
	public string[] coinsInApp = new string[] { kProductNameAppleConsumable1200Coins, kProductNameAppleConsumable2500Coins, kProductNameAppleConsumable6000Coins };

	public string[] charactersInApp = new string[]
	{
		kProductNameAppleNonConsumableBigBoy,
		kProductNameAppleNonConsumableJackHell,
		kProductNameAppleNonConsumableBillyBoy,
		kProductNameAppleNonConsumableDorothyThunderPage,
		kProductNameAppleNonConsumableGeneralMcCoy,
		kProductNameAppleNonConsumableBlueEagle,
		kProductNameAppleNonConsumableBones,
		kProductNameAppleNonConsumableLocoCarrillo,
		kProductNameAppleNonConsumableLuckyMahoney
	};

	/// <summary>
	/// Names and prices for the confirm dialogs; these are local values, not prices fetched from
	/// the store. A product id missing here makes the Buy methods throw KeyNotFoundException before
	/// any dialog appears.
	/// </summary>
	private Dictionary<string, Spec> coinsInAppSpecs = new Dictionary<string, Spec> ();
	private Dictionary<string, Spec> charactersInAppSpecs = new Dictionary<string, Spec> ();

	public Purchaser()
	{
		// Initialization is asynchronous, so a second instance created before OnInitialized runs
		// will start initialization again.
		if (m_StoreController == null)
		{
			InitializePurchasing ();
		}

		// Filled after the store check, so the dialogs work even while the store is still
		// initializing or has failed.
		coinsInAppSpecs.Add (kProductNameAppleConsumable1200Coins, new Spec ("1200 coins", 1.99));
		coinsInAppSpecs.Add (kProductNameAppleConsumable2500Coins, new Spec ("2500 coins", 2.99));
		coinsInAppSpecs.Add (kProductNameAppleConsumable6000Coins, new Spec ("6000 coins", 5.99));

		charactersInAppSpecs.Add (kProductNameAppleNonConsumableBigBoy, new Spec ("Big Boy", 0.99));
		charactersInAppSpecs.Add (kProductNameAppleNonConsumableJackHell, new Spec ("Jack Hell", 0.99));
		charactersInAppSpecs.Add (kProductNameAppleNonConsumableBillyBoy, new Spec ("Billy Boy", 0.99));
		charactersInAppSpecs.Add (kProductNameAppleNonConsumableDorothyThunderPage, new Spec ("Dorothy \"Thunder\" Page", 1.99));
		charactersInAppSpecs.Add (kProductNameAppleNonConsumableGeneralMcCoy, new Spec ("General McCoy", 1.99));
		charactersInAppSpecs.Add (kProductNameAppleNonConsumableBlueEagle, new Spec ("Blue Eagle", 1.99));
		charactersInAppSpecs.Add (kProductNameAppleNonConsumableBones, new Spec ("Bones", 1.99));
		charactersInAppSpecs.Add (kProductNameAppleNonConsumableLocoCarrillo, new Spec ("\"El Loco\" Carrillo", 2.99));
		charactersInAppSpecs.Add (kProductNameAppleNonConsumableLuckyMahoney, new Spec ("\"Lucky\" Mahoney", 2.99));
	}

	public void InitializePurchasing()
	{
		if (IsInitialized ())
		{
			return;
		}

		// Each AddProduct registers one store id under both the Apple and Google Play store names,
		// and gives its type. Consumable purchases can be repeated; non-consumable ones are kept
		// by the store and can be restored.
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

		builder.AddProduct (kProductNameAppleConsumable1200Coins, ProductType.Consumable, new IDs
		{
			{kProductNameAppleConsumable1200Coins, "AppleAppStore"},
			{kProductNameAppleConsumable1200Coins, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleConsumable2500Coins, ProductType.Consumable, new IDs
		{
			{kProductNameAppleConsumable2500Coins, "AppleAppStore"},
			{kProductNameAppleConsumable2500Coins, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleConsumable6000Coins, ProductType.Consumable, new IDs
		{
			{kProductNameAppleConsumable6000Coins, "AppleAppStore"},
			{kProductNameAppleConsumable6000Coins, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleNonConsumableBigBoy, ProductType.NonConsumable, new IDs
		{
			{kProductNameAppleNonConsumableBigBoy, "AppleAppStore"},
			{kProductNameAppleNonConsumableBigBoy, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleNonConsumableJackHell, ProductType.NonConsumable, new IDs
		{
			{kProductNameAppleNonConsumableJackHell, "AppleAppStore"},
			{kProductNameAppleNonConsumableJackHell, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleNonConsumableBillyBoy, ProductType.NonConsumable, new IDs
		{
			{kProductNameAppleNonConsumableBillyBoy, "AppleAppStore"},
			{kProductNameAppleNonConsumableBillyBoy, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleNonConsumableDorothyThunderPage, ProductType.NonConsumable, new IDs
		{
			{kProductNameAppleNonConsumableDorothyThunderPage, "AppleAppStore"},
			{kProductNameAppleNonConsumableDorothyThunderPage, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleNonConsumableGeneralMcCoy, ProductType.NonConsumable, new IDs
		{
			{kProductNameAppleNonConsumableGeneralMcCoy, "AppleAppStore"},
			{kProductNameAppleNonConsumableGeneralMcCoy, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleNonConsumableBlueEagle, ProductType.NonConsumable, new IDs
		{
			{kProductNameAppleNonConsumableBlueEagle, "AppleAppStore"},
			{kProductNameAppleNonConsumableBlueEagle, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleNonConsumableBones, ProductType.NonConsumable, new IDs
		{
			{kProductNameAppleNonConsumableBones, "AppleAppStore"},
			{kProductNameAppleNonConsumableBones, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleNonConsumableLocoCarrillo, ProductType.NonConsumable, new IDs
		{
			{kProductNameAppleNonConsumableLocoCarrillo, "AppleAppStore"},
			{kProductNameAppleNonConsumableLocoCarrillo, GooglePlay.Name},
		});

		builder.AddProduct (kProductNameAppleNonConsumableLuckyMahoney, ProductType.NonConsumable, new IDs
		{
			{kProductNameAppleNonConsumableLuckyMahoney, "AppleAppStore"},
			{kProductNameAppleNonConsumableLuckyMahoney, GooglePlay.Name},
		});

		// Returns at once; Unity IAP then calls OnInitialized or OnInitializeFailed on this
		// object.
		UnityPurchasing.Initialize (this, builder);
	}


	private bool IsInitialized()
	{
		// Both must be set, because RestorePurchases needs the extension provider as well as the
		// controller.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Stores the request and only shows a confirm dialog; the store is contacted after the player
	/// answers, in OnDialogAds.
	/// </summary>
	public void BuyConsumable(string productId, Action<bool> cb)
	{
		callback = cb;
		productIdToBuy = productId;

		// Example: "1200coin" gives "Buy 1200 coins for $1.99?".
		var d = new MobileNativeDialog ("Buy " + coinsInAppSpecs [productIdToBuy].name + " for $" + coinsInAppSpecs [productIdToBuy].price + "?", "Coins are used to win prizes", "Buy coins", "No thanks");
		d.OnComplete += OnDialogAds;
	}

	public void BuyNonConsumable(string productId, Action<bool> cb)
	{
		callback = cb;
		productIdToBuy = productId;
		var d = new MobileNativeDialog ("Buy " + charactersInAppSpecs [productIdToBuy].name + " for $" + charactersInAppSpecs [productIdToBuy].price + "?", "This will unlock this hero permanently", "Buy", "No thanks");
		d.OnComplete += OnDialogAds;
	}

	/// <summary>
	/// Only YES and NO are handled; any other dialog result leaves the callback uncalled.
	/// </summary>
	private void OnDialogAds(MNDialogResult result)
	{
		switch (result)
		{
		case MNDialogResult.YES:
			BuyProductID (productIdToBuy);
			break;
		case MNDialogResult.NO:
			callback (false);
			break;
		}
	}

	void BuyProductID(string productId)
	{
		// Clears the restore flag so ProcessPurchase does not show the restore message for a
		// normal purchase.
		isRestoringPurchases = false;

		try
		{
			if (IsInitialized ())
			{
				Product product = m_StoreController.products.WithID (productId);

				// A product that is missing or marked unavailable is never sent to the store; the
				// callback gets false at once.
				if (product != null && product.availableToPurchase)
				{
					UnityEngine.Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
					// Asynchronous; the outcome arrives later through ProcessPurchase or
					// OnPurchaseFailed, which call the callback.
					m_StoreController.InitiatePurchase (product);
				} else
				{
					UnityEngine.Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					callback (false);
				}
			} else
			{
				UnityEngine.Debug.Log ("BuyProductID FAIL. Not initialized.");
				callback (false);
			}
		} catch (Exception e)
		{
			UnityEngine.Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
			callback (false);
		}
	}


	/// <summary>
	/// Only iOS and macOS players are handled; on other platforms, and before initialization, it
	/// just logs. It never calls the callback itself.
	/// </summary>
	public void RestorePurchases()
	{
		// Set before the checks, so the flag stays true even when the restore does not run, until
		// the next BuyProductID clears it.
		isRestoringPurchases = true;

		if (!IsInitialized ())
		{
			UnityEngine.Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}

		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ||
			UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
		{
			UnityEngine.Debug.Log ("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
			// The lambda only logs; each restored product is delivered separately through
			// ProcessPurchase.
			apple.RestoreTransactions ((bool result) =>
			{
				UnityEngine.Debug.Log (result);
				UnityEngine.Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else
		{
			UnityEngine.Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + UnityEngine.Application.platform);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		UnityEngine.Debug.Log ("OnInitialized: PASS");

		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		UnityEngine.Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Called by Unity IAP for completed purchases and for restored or pending transactions. Both
	/// branches report success to the callback.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (String.Equals (args.purchasedProduct.definition.id, productIdToBuy, StringComparison.Ordinal))
		{
			UnityEngine.Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			callback (true);
		} else
		{
			// When restoring, the restore message is shown once for each delivered product that
			// does not match productIdToBuy.
			if (isRestoringPurchases)
			{
				UnityEngine.Debug.Log (args.purchasedProduct.definition.id);
				new MobileNativeMessage ("Transaction Message", "All purchases have been restored.");
			}

			callback (true);
		}

		// Complete tells Unity IAP the transaction is finished, so it is not delivered again, and
		// a consumable can be bought again.
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Logs the store-specific id, shows the reason in a native message, then reports failure to
	/// the pending callback.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		if (failureReason.ToString () != null)
		{
			UnityEngine.Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
			new MobileNativeMessage ("Transaction Error", string.Format ("'{0}'", failureReason));
		}

		callback (false);
	}
}
