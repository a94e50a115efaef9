/*
 * Wraps the native result of a product request. Each of its two array properties calls a native
 * getter with Uuid and deserializes the returned string.
 */
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit {
    public class SKProductsResponse : NSObject {
        public SKProductsResponse(_IosBaseClass._NewHelper helper) : base(helper) { }
        public SKProductsResponse(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("SKProductsResponse", uuid); }

        /// <summary>
        /// Allocates a new native object; an empty or null uuid leaves _uuid null instead of
        /// calling _Init.
        /// </summary>
        public SKProductsResponse() : base(_IosBaseClass._newHelper) {
            string uuid = UP_NSObject_alloc_init("SKProductsResponse");
            if (uuid != null && uuid.Length > 0) {
                _Init("SKProductsResponse", uuid);
            } else {
                this._uuid = null;
            }
        }

        /// <summary>
        /// Reading _IAPInit._initialized forces that class's type initialization before this type
        /// is used.
        /// </summary>
        static SKProductsResponse() { if (_IAPInit._initialized) { } }

        //
        // Static Properties and Methods
        //

        public static bool InstancesRespondToSelector(string selectorName) { return NSObject.UP_NSObject_instancesRespondToSelector("SKProductsResponse", selectorName); }


        /// <summary>
        /// Reports the class as available when its instances respond to "init".
        /// </summary>
        public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }

        //
        // Properties
        //
        public virtual object[] invalidProductIdentifiers { get { return _Serializer._Deserialize(UP_SKProductsResponse_get_invalidProductIdentifiers(this.Uuid)) as object[]; } }

        /// <summary>
        /// Each read makes a fresh native call and deserialization; a payload that is not an
        /// object[] yields null through the as cast.
        /// </summary>
        public virtual object[] products { get { return _Serializer._Deserialize(UP_SKProductsResponse_get_products(this.Uuid)) as object[]; } }

        //
        // Extern static methods Needed to PInvoke the methods above
        //

        [DllImport("__Internal", EntryPoint="UP_SKProductsResponse_get_invalidProductIdentifiers")]
        protected static extern string UP_SKProductsResponse_get_invalidProductIdentifiers(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKProductsResponse_get_products")]
        protected static extern string UP_SKProductsResponse_get_products(string objUuid);

    }
}
