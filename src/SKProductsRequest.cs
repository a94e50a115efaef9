/*
 * Wraps a native product lookup request. A constructor allocates the native object, optionally
 * from a serialized list of identifiers. Subscribing to any of the three events lazily creates one
 * internal forwarding delegate and installs it as the request's native delegate. When the native
 * side calls that delegate, it fans the call out to every subscribed handler with typed event
 * args.
 */
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit {
    public class SKProductsRequest : SKRequest {
        /// <summary>
        /// One forwarding delegate per request, created on the first subscription and reused by all
        /// three events; it is separate from the private field of the same name in SKRequest.
        /// </summary>
        private _SKProductsRequestDelegate _Delegate;

        public SKProductsRequest(_IosBaseClass._NewHelper helper) : base(helper) { }
        public SKProductsRequest(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("SKProductsRequest", uuid); }

        public SKProductsRequest() : base(_IosBaseClass._newHelper) {
            string uuid = UP_NSObject_alloc_init("SKProductsRequest");
            if (uuid != null && uuid.Length > 0) {
                _Init("SKProductsRequest", uuid);
            } else {
                this._uuid = null;
            }
        }

        /// <summary>
        /// The identifier array is serialized to one string and passed with the class name to a
        /// native alloc-and-init; an empty or null uuid in reply leaves _uuid null.
        /// </summary>
        public SKProductsRequest(object[] productIdentifiers) : base(_IosBaseClass._newHelper) {
            string uuid = UP_SKProductsRequest_alloc_initWithProductIdentifiers_("SKProductsRequest", _Serializer._Serialize(productIdentifiers));
            if (uuid != null && uuid.Length > 0) {
                _Init("SKProductsRequest", uuid);
            } else {
                this._uuid = null;
            }
        }

        static SKProductsRequest() { if (_IAPInit._initialized) { } }

        //
        // Delegate Handlers
        //

        public event System.EventHandler<DidReceiveEventArgs> DidReceive { add { if (this._Delegate == null) { this._Delegate = new _SKProductsRequestDelegate(); } if (this.Delegate != this._Delegate) { this.Delegate = this._Delegate; } this._Delegate._DidReceiveHandlers += value; } remove { if (this._Delegate != null) { this._Delegate._DidReceiveHandlers -= value; } } }

        /// <summary>
        /// Adding a handler creates the forwarder if needed and reinstalls it whenever the Delegate
        /// getter does not return that same object, so a delegate set elsewhere is replaced.
        /// Removing a handler never uninstalls the forwarder, even when no handlers remain.
        /// </summary>
        public event System.EventHandler<DidFailEventArgs> DidFail { add { if (this._Delegate == null) { this._Delegate = new _SKProductsRequestDelegate(); } if (this.Delegate != this._Delegate) { this.Delegate = this._Delegate; } this._Delegate._DidFailHandlers += value; } remove { if (this._Delegate != null) { this._Delegate._DidFailHandlers -= value; } } }


        /// <summary>
        /// Same add and remove logic as DidFail; handlers receive EventArgs.Empty.
        /// </summary>
        public event System.EventHandler<System.EventArgs> DidFinish { add { if (this._Delegate == null) { this._Delegate = new _SKProductsRequestDelegate(); } if (this.Delegate != this._Delegate) { this.Delegate = this._Delegate; } this._Delegate._DidFinishHandlers += value; } remove { if (this._Delegate != null) { this._Delegate._DidFinishHandlers -= value; } } }

        //
        // Event Args
        //

        public class DidReceiveEventArgs : System.EventArgs {
            /// <summary>
            /// The product response passed to the native didReceiveResponse callback.
            /// </summary>
            public readonly SKProductsResponse response;
            public DidReceiveEventArgs(SKProductsResponse response) {
                this.response = response;
            }

        }

        //
        // Static Properties and Methods
        //

        public static bool InstancesRespondToSelector(string selectorName) { return NSObject.UP_NSObject_instancesRespondToSelector("SKProductsRequest", selectorName); }


        /// <summary>
        /// Availability is judged by whether instances respond to "init".
        /// </summary>
        public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }

        //
        // Properties
        //

        public virtual SKProductsRequestDelegate Delegate {
            // Reads the native delegate's uuid and asks _ObjectCache for the matching managed
            // SKProductsRequestDelegate; the event accessors compare this result with _Delegate.
            get { string uuid = UP_SKProductsRequest_get_delegate(this.Uuid); return _ObjectCache._Create(typeof(SKProductsRequestDelegate), uuid) as SKProductsRequestDelegate; }
            // Clearing the delegate sends an empty string instead of a uuid.
            set { UP_SKProductsRequest_set_delegate(this.Uuid, value == null ? "" : value.Uuid); }
        }

        //
        // Extern static methods Needed to PInvoke the methods above
        //

        [DllImport("__Internal", EntryPoint="UP_SKProductsRequest_get_delegate")]
        protected static extern string UP_SKProductsRequest_get_delegate(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKProductsRequest_set_delegate")]
        protected static extern void UP_SKProductsRequest_set_delegate(string objUuid, string value);

        /// <summary>
        /// Takes the class name and the serialized identifier list and returns the new object's
        /// uuid.
        /// </summary>
        [DllImport("__Internal", EntryPoint="UP_SKProductsRequest_alloc_initWithProductIdentifiers_")]
        protected static extern string UP_SKProductsRequest_alloc_initWithProductIdentifiers_(string className, string productIdentifiers);

        //
        // Multicast delegates
        //
        // Classes that allow for multiple listeners per event

        internal class _SKProductsRequestDelegate : SKProductsRequestDelegate {
            /// <summary>
            /// Multicast handler lists; all three are null until something subscribes.
            /// </summary>
            internal System.EventHandler<DidReceiveEventArgs> _DidReceiveHandlers;
            internal System.EventHandler<SKRequest.DidFailEventArgs> _DidFailHandlers;
            internal System.EventHandler<System.EventArgs> _DidFinishHandlers;

            public _SKProductsRequestDelegate() : base() {
            }

            /// <summary>
            /// Wraps the response in new event args and invokes every subscribed handler with the
            /// request as sender; with no subscribers the call is dropped.
            /// </summary>
            public override void DidReceive(SKProductsRequest request, SKProductsResponse response) {
                if (this._DidReceiveHandlers != null) {
                    this._DidReceiveHandlers(request, new DidReceiveEventArgs(response));
                }
            }

            /// <summary>
            /// Forwards failures with SKRequest's DidFailEventArgs, so the subscribers to both the
            /// base and derived DidFail events share one args type.
            /// </summary>
            public override void DidFail(SKRequest request, NSError error) {
                if (this._DidFailHandlers != null) {
                    this._DidFailHandlers(request, new SKRequest.DidFailEventArgs(error));
                }
            }

            /// <summary>
            /// Invokes the finish handlers with EventArgs.Empty, since this callback carries no
            /// data.
            /// </summary>
            public override void DidFinish(SKRequest request) {
                if (this._DidFinishHandlers != null) {
                    this._DidFinishHandlers(request, System.EventArgs.Empty);
                }
            }

        }

    }

}
