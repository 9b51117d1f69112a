// Stand-in for Unity's billing API (UnityEngine.Purchasing): no store exists here; a test may hand in its own products.
using System;

namespace UnityEngine.Purchasing {
    public interface IStoreController {
        ProductCollection products { get; }
    }

    public class ProductCollection {
        readonly Product[] all;
        public ProductCollection(params Product[] products) { all = products; }
        public Product WithID(string id) => Array.Find(all, p => p.id == id);
    }

    public class Product {
        internal readonly string id;
        public ProductMetadata metadata { get; }
        public Product(string id, string localizedPriceString) { this.id = id; metadata = new ProductMetadata(localizedPriceString); }
    }

    public class ProductMetadata {
        public string localizedPriceString { get; }
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }
}
