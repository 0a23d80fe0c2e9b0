// Stand-in for Unity IAP (UnityEngine.Purchasing): no store here. Initialising succeeds at once with the products asked for;
// every purchase fails as unpaid (OnPurchaseFailed, PaymentDeclined) unless a test sets StoreStandIn.PayForTests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
		public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
		public override bool Equals(object obj) => obj is ProductDefinition other && other.id == id;
		public override int GetHashCode() => id.GetHashCode();
	}

	public class Product
	{
		internal Product(ProductDefinition definition) { this.definition = definition; }
		public ProductDefinition definition { get; }
		/// <summary>
		/// Always true in this stub; in Unity IAP it depends on what the store reported for the
		/// product.
		/// </summary>
		public bool availableToPurchase => true;
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt => receipt != null;
	}

	public class ProductCollection
	{
		internal ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); set = new HashSet<Product>(all); }
		public Product[] all { get; }
		public HashSet<Product> set { get; }
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
		public Product WithStoreSpecificID(string id) => all.FirstOrDefault(p => p.definition.storeSpecificId == id);
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public interface IPurchasingModule { }
	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() => instance;
	}

	public class ConfigurationBuilder
	{
		internal readonly HashSet<ProductDefinition> products = new HashSet<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
		public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> definitions) { foreach (var d in definitions) products.Add(d); return this; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StoreStandIn(listener, builder.products);
			// Unity IAP answers through the listener later, after the store replies, and reports
			// OnInitializeFailed when no products are available; here OnInitialized runs inside
			// this call, even for an empty builder.
			listener.OnInitialized(store, store);
		}
	}

	// The store: answers at once. Only a test sets PayForTests; then purchases are paid and handed to ProcessPurchase.
	public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public static bool PayForTests;
		private readonly IStoreListener listener;

		internal StoreStandIn(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
		{
			this.listener = listener;
			products = new ProductCollection(definitions.Select(d => new Product(d)));
		}

		public ProductCollection products { get; }
		public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));
		public void InitiatePurchase(Product product)
		{
			if (product == null) return;
			if (!PayForTests) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
			product.transactionID = Guid.NewGuid().ToString("N");
			product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
		/// <summary>
		/// Does nothing here; in Unity IAP it completes a purchase that ProcessPurchase left
		/// Pending. The result of ProcessPurchase above is also ignored.
		/// </summary>
		public void ConfirmPendingPurchase(Product product) { }
		public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default(T);
		/// <summary>
		/// Reports success without replaying any past purchase to ProcessPurchase, as Apple's
		/// restore would.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) => callback(true);
	}
}
