/*
 * Abstract base for native product-request delegates. During init it runs the base registration
 * and then always registers DidReceive. The setter stores the delegate in _CallbackCache with a
 * static helper and passes the key to native code. When the callback fires, the helper rebuilds
 * the request and response from their uuid strings.
 */
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit {
    public abstract class SKProductsRequestDelegate : SKRequestDelegate {
        public SKProductsRequestDelegate() : base(_IosBaseClass._newHelper, "UP_SKProductsRequestDelegate") { }
        protected SKProductsRequestDelegate(_IosBaseClass._NewHelper helper, string className) : base(helper, className) { }

        static SKProductsRequestDelegate() { if (_IAPInit._initialized) { } }

        /// <summary>
        /// No override detection here: DidReceive is abstract, so every concrete subclass has it,
        /// and no optional selector list is sent.
        /// </summary>
        protected override void _InitImplementedMethods() {
            base._InitImplementedMethods();
            // The delegate is kept in the _ref field before the property setter registers it with
            // _CallbackCache and the native side.
            this._productsRequest_didReceiveResponse__handler_ref = this.DidReceive;
            this._productsRequest_didReceiveResponse__handler = this._productsRequest_didReceiveResponse__handler_ref;
        }

        public abstract void DidReceive(SKProductsRequest request, SKProductsResponse response);

        private System.Action<SKProductsRequest, SKProductsResponse> _productsRequest_didReceiveResponse__handler_ref;
		
        [DllImport("__Internal", EntryPoint="UP_SKProductsRequestDelegate_set__productsRequest_didReceiveResponse__handler")]
        protected static extern void UP_SKProductsRequestDelegate_set__productsRequest_didReceiveResponse__handler(string objUuid, string value);
        /// <summary>
        /// Write-only; a null value is sent as an empty string instead of a cache key.
        /// </summary>
        private System.Action<SKProductsRequest, SKProductsResponse> _productsRequest_didReceiveResponse__handler {
            set { UP_SKProductsRequestDelegate_set__productsRequest_didReceiveResponse__handler(this.Uuid, value == null ? "" : _CallbackCache._Add(new _CallbackCache.HelperDelegate(_set__productsRequest_didReceiveResponse__handler_value_callback), value, this)); }
        }
/// <summary>
/// Both arguments are uuid strings resolved through _ObjectCache._Create; the callback is then
/// invoked, and null is returned because it has no result.
/// </summary>
private static object _set__productsRequest_didReceiveResponse__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) { System.Action<SKProductsRequest,SKProductsResponse> _callback = _callbackGeneric as System.Action<SKProductsRequest,SKProductsResponse>; SKProductsRequest request = _ObjectCache._Create(typeof(SKProductsRequest), args["request"] as string) as SKProductsRequest; SKProductsResponse response = _ObjectCache._Create(typeof(SKProductsResponse), args["response"] as string) as SKProductsResponse; _callback(request,response); return null; }
    }
}
