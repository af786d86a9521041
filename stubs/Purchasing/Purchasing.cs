// Stand-in for Unity IAP (UnityEngine.Purchasing): prices from store_prices.json in the data folder; purchases fail unless TestStore.Paying.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine.Purchasing
{
    public static class TestStore
    {
        public static bool Paying;
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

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

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly string storeSpecificId;
        public readonly ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString = "";
        public string localizedTitle = "";
        public decimal localizedPrice;
        public string isoCurrencyCode = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public static class UnityPurchasing
    {
        public const string PricesFileName = "store_prices.json";

        /// <summary>
        /// Unlike Unity IAP, which gets product data from the store and answers later, this stub
        /// reads the prices file and calls OnInitialized before returning. OnInitializeFailed is
        /// never called. A product missing from the file gets empty metadata and a price of zero.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            string path = Path.Combine(Application.persistentDataPath, PricesFileName);
            JsonObject prices = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
            var store = new Store(listener);
            store.products.all = builder.products.Select(d =>
            {
                JsonNode entry = prices[d.id];
                var metadata = new ProductMetadata();
                if (entry != null)
                {
                    metadata.localizedPrice = decimal.Parse(entry["price"]?.ToString() ?? "0", CultureInfo.InvariantCulture);
                    metadata.localizedPriceString = entry["text"]?.ToString() ?? "";
                    metadata.localizedTitle = entry["title"]?.ToString() ?? "";
                    metadata.isoCurrencyCode = entry["currency"]?.ToString() ?? "";
                }
                return new Product { definition = d, metadata = metadata, availableToPurchase = true };
            }).ToArray();
            listener.OnInitialized(store, store);
        }
    }

    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;

        public Store(IStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products { get; } = new ProductCollection();

        /// <summary>
        /// Unlike Unity IAP, no store dialog is shown and the listener is called before this
        /// returns. Without TestStore.Paying it gets OnPurchaseFailed with PaymentDeclined.
        /// Otherwise it gets ProcessPurchase, and the result of that call is ignored.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (!TestStore.Paying)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.hasReceipt = true;
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : throw new NotSupportedException(typeof(T).Name);
        }

        /// <summary>
        /// Replays only the non-consumables bought through this Store object, rather than asking
        /// the App Store, and always reports success.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in products.all.Where(p => p.hasReceipt && p.definition.type != ProductType.Consumable))
            {
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            callback(true);
        }
    }
}
