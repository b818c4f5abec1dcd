// Stand-in for Unity IAP (UnityEngine.Purchasing): no store here. Initialize hands the listener a
// store that holds the builder's products; a purchase answers unpaid (OnPurchaseFailed) unless a
// test's own call has set storeApproves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		internal List<Product> all = new List<Product>();

		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	//NOTE: a product's id in each store
	public class IDs : IEnumerable
	{
		internal Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, string store) { byStore[store] = id; }

		public IEnumerator GetEnumerator() { return byStore.GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		//NOTE: the game's platform is Google Play, so its id is the store's
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId;
			storeIDs.byStore.TryGetValue(GooglePlay.Name, out storeId);
			products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId ?? id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		//NOTE: set only by a test's own call: the store approves the purchases that follow
		public static bool storeApproves;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener, products = builder.products };
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }

			public void InitiatePurchase(Product product)
			{
				Debug.Log("[Store] purchase " + product.definition.storeSpecificId + (storeApproves ? ": approved" : ": unpaid"));
				if (storeApproves)
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				else
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() { return (T)(object)this; }

			//NOTE: nothing was paid for here, so there is nothing to hand back
			public void RestoreTransactions(Action<bool> callback) { callback(true); }
		}
	}
}
