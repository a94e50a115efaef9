/*
 * Wraps a native store product identified by a uuid string. Each property calls a native getter
 * with Uuid and converts the result: strings pass through, arrays are deserialized, the price
 * locale becomes a managed NSLocale through _ObjectCache, and the price becomes a decimal.
 * localizedPrice combines price and priceLocale into a currency string.
 */
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit {
    public class SKProduct : NSObject {
        public SKProduct(_IosBaseClass._NewHelper helper) : base(helper) { }
        /// <summary>
        /// Wraps an existing native object with the given uuid instead of allocating a new one.
        /// </summary>
        public SKProduct(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("SKProduct", uuid); }

        public SKProduct() : base(_IosBaseClass._newHelper) {
            // A null or empty uuid from the allocator means no native object exists, so _uuid is
            // left null rather than calling _Init.
            string uuid = UP_NSObject_alloc_init("SKProduct");
            if (uuid != null && uuid.Length > 0) {
                _Init("SKProduct", uuid);
            } else {
                this._uuid = null;
            }
        }

        static SKProduct() { if (_IAPInit._initialized) { } }

        //
        // Static Properties and Methods
        //

        public string localizedPrice {
            get {
                // Formats with the standard "C" currency specifier in the culture returned by
                // ToCultureInfo; for example, 0.99 in a culture mapped to en-US gives "$0.99".
                // Each access makes two native calls, one for the price and one for the locale.
                return price.ToString("C", priceLocale.ToCultureInfo());
            }
        }

        public static bool InstancesRespondToSelector(string selectorName) { return NSObject.UP_NSObject_instancesRespondToSelector("SKProduct", selectorName); }


        /// <summary>
        /// Treats the class as present when its instances respond to "init".
        /// </summary>
        public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }

        //
        // Properties
        //
        public virtual bool downloadable { get { return UP_SKProduct_get_downloadable(this.Uuid); } }

        /// <summary>
        /// Deserializes a serialized array; if the payload is not an object[], the as cast yields
        /// null rather than throwing.
        /// </summary>
        public virtual object[] downloadContentLengths { get { return _Serializer._Deserialize(UP_SKProduct_get_downloadContentLengths(this.Uuid)) as object[]; } }

        public virtual string downloadContentVersion { get { return UP_SKProduct_get_downloadContentVersion(this.Uuid); } }

        public virtual string localizedDescription { get { return UP_SKProduct_get_localizedDescription(this.Uuid); } }

        public virtual string localizedTitle { get { return UP_SKProduct_get_localizedTitle(this.Uuid); } }

        /// <summary>
        /// The native value is a double; the explicit conversion to decimal throws
        /// OverflowException for NaN, infinity or values outside decimal's range.
        /// </summary>
        public virtual decimal price { get { return (decimal)UP_SKProduct_get_price(this.Uuid); } }

        /// <summary>
        /// A new wrapper is obtained from _ObjectCache._Create for the returned locale uuid on
        /// every read.
        /// </summary>
        public virtual NSLocale priceLocale { get { string uuid = UP_SKProduct_get_priceLocale(this.Uuid); return _ObjectCache._Create(typeof(NSLocale), uuid) as NSLocale; } }

        public virtual string productIdentifier { get { return UP_SKProduct_get_productIdentifier(this.Uuid); } }

        //
        // Extern static methods Needed to PInvoke the methods above
        //

        [DllImport("__Internal", EntryPoint="UP_SKProduct_get_downloadable")]
        protected static extern bool UP_SKProduct_get_downloadable(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKProduct_get_downloadContentLengths")]
        protected static extern string UP_SKProduct_get_downloadContentLengths(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKProduct_get_downloadContentVersion")]
        protected static extern string UP_SKProduct_get_downloadContentVersion(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKProduct_get_localizedDescription")]
        protected static extern string UP_SKProduct_get_localizedDescription(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKProduct_get_localizedTitle")]
        protected static extern string UP_SKProduct_get_localizedTitle(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKProduct_get_price")]
        protected static extern double UP_SKProduct_get_price(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKProduct_get_priceLocale")]
        protected static extern string UP_SKProduct_get_priceLocale(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKProduct_get_productIdentifier")]
        protected static extern string UP_SKProduct_get_productIdentifier(string objUuid);

    }
}
