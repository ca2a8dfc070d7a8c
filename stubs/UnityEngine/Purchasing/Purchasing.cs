// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initialises on a later frame and
// answers every purchase unpaid (OnPurchaseFailed). Only a test's own call to
// UnityPurchasing.PayNextPurchaseInTest makes it pay once, through ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		/// <summary>
		/// Always true in this stub; in Unity IAP it reflects whether the store offered the
		/// product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class IDs : IEnumerable
	{
		internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
		public IEnumerator GetEnumerator() { return byStore.GetEnumerator(); }
	}

	public class GooglePlay { public const string Name = "GooglePlay"; }

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule first) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Only the GooglePlay entry is read, whatever store runs, and the plain id is used
			// when that entry is missing; Unity IAP uses the id listed for the active store.
			storeIDs.byStore.TryGetValue(GooglePlay.Name, out string storeId);
			products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId ?? id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		static bool paysNext;

		/// <summary>For tests only: the next purchase is paid.</summary>
		public static void PayNextPurchaseInTest() { paysNext = true; }

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener };
			store.products.all.AddRange(builder.products);
			Engine.Later(() => { Console.WriteLine("[store] initialised"); listener.OnInitialized(store, store); });
		}

		internal static void Reset() { paysNext = false; }

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener listener;
			public ProductCollection products { get; } = new ProductCollection();
			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
			/// <summary>
			/// Always reports false on a later frame and restores nothing; Unity IAP reports
			/// whether the restore succeeded.
			/// </summary>
			public void RestoreTransactions(Action<bool> callback) { Engine.Later(() => callback(false)); }

			public void InitiatePurchase(Product product)
			{
				bool paid = paysNext;
				paysNext = false;
				Console.WriteLine("[store] purchase " + product.definition.storeSpecificId + (paid ? ": paid" : ": not paid"));
				Engine.Later(() =>
				{
					if (paid)
					{
						product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + Guid.NewGuid() + "\"}";
						listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
					}
					else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				});
			}
		}
	}
}

// Namespaces the game names in a using and takes nothing from.
namespace UnityEngine.Purchasing.Security { static class Empty { } }
namespace UnityEngine.Purchasing.Extension { static class Empty { } }
namespace UnityEngine.Analytics { static class Empty { } }
