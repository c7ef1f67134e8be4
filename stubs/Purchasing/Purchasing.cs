// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that initialises with the built products on a later frame and declines every purchase, unless a test approves the next one.
using System;
using System.Collections;
using System.Collections.Generic;
using ServiceStandIns;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	/// <summary>
	/// Empty here, while Unity IAP's module interface declares Configure, through which a module
	/// registers its stores.
	/// </summary>
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	// A product's id in each store, by store name.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (var store in stores)
				byStore[store] = id;
		}

		internal string For(string store)
		{
			string id;
			return byStore.TryGetValue(store, out id) ? id : null;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		static bool approveNext;

		static StandardPurchasingModule()
		{
			EngineLoop.Resetting += () => approveNext = false;
		}

		public static StandardPurchasingModule Instance() { return instance; }

		// Test only: the store takes payment for the next purchase instead of declining it.
		public static void ApproveNextPurchaseForTest() { approveNext = true; }

		internal static bool TakeApproval()
		{
			bool approved = approveNext;
			approveNext = false;
			return approved;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		internal ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
		public string localizedTitle { get; internal set; }
		public string localizedDescription { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			// The local store has no catalogue text or prices of its own; it lists the product by its id.
			metadata = new ProductMetadata { localizedTitle = definition.id, localizedDescription = "", localizedPriceString = "" };
			// Always true here; Unity IAP sets it false for a product the store could not
			// retrieve.
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();
		public Product[] all { get; private set; }

		internal ProductCollection(List<ProductDefinition> definitions)
		{
			all = definitions.ConvertAll(d => new Product(d)).ToArray();
			foreach (var p in all)
				byId[p.definition.id] = p;
		}

		public Product WithID(string id)
		{
			Product p;
			return byId.TryGetValue(id, out p) ? p : null;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		/// <summary>
		/// The module is ignored here; in Unity IAP it supplies the stores the builder is
		/// configured for.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProduct(id, type, null);
		}

		// The Android build sells a product under its Google Play id when one is given.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.RemoveAll(p => p.id == id);
			// That holds on every platform here; Unity IAP takes the id of whichever store is in
			// use.
			products.Add(new ProductDefinition(id, (storeIDs != null ? storeIDs.For(GooglePlay.Name) : null) ?? id, type));
			return this;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	/// <summary>
	/// Unity IAP's controller has more members, such as ConfirmPendingPurchase; only these two
	/// exist here.
	/// </summary>
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var definitions = new List<ProductDefinition>(builder.products);
			ServiceRunner.Later(() =>
			{
				if (definitions.Count == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				var store = new LocalStore(listener, new ProductCollection(definitions));
				listener.OnInitialized(store, store);
			});
		}
	}

	// The store behind one initialisation; it answers its listener on later frames.
	internal class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		readonly List<Product> owned = new List<Product>();
		public ProductCollection products { get; private set; }

		internal LocalStore(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		// Unpaid unless a test approved this purchase: then the listener processes it, and a
		// non-consumable stays owned for RestoreTransactions.
		public void InitiatePurchase(Product product)
		{
			bool paid = StandardPurchasingModule.TakeApproval();
			ServiceRunner.Later(() =>
			{
				if (!paid)
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				else
				{
					if (product.definition.type != ProductType.Consumable && !owned.Contains(product))
						owned.Add(product);
					// The returned result is ignored here; in Unity IAP a Pending result keeps the
					// purchase waiting until it is confirmed.
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
			});
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			ServiceRunner.Later(() =>
			{
				foreach (var product in owned)
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				callback(true);
			});
		}
	}
}
