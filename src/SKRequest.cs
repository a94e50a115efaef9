/*
 * Wraps a generic native store request with Start and Cancel calls and a settable native delegate.
 * The DidFail and DidFinish events lazily create one internal forwarding delegate, install it as
 * the native delegate, and append handlers to it. Callbacks from the native side then reach every
 * subscriber.
 */
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit {
    public class SKRequest : NSObject {
        /// <summary>
        /// Shared by both events; created on the first subscription and never cleared by
        /// unsubscribing.
        /// </summary>
        private _SKRequestDelegate _Delegate;

        public SKRequest(_IosBaseClass._NewHelper helper) : base(helper) { }
        public SKRequest(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("SKRequest", uuid); }

        /// <summary>
        /// Allocates a native object by class name; a null or empty uuid means allocation failed
        /// and _uuid stays null.
        /// </summary>
        public SKRequest() : base(_IosBaseClass._newHelper) {
            string uuid = UP_NSObject_alloc_init("SKRequest");
            if (uuid != null && uuid.Length > 0) {
                _Init("SKRequest", uuid);
            } else {
                this._uuid = null;
            }
        }

        static SKRequest() { if (_IAPInit._initialized) { } }

        //
        // Delegate Handlers
        //

        public event System.EventHandler<DidFailEventArgs> DidFail { add { if (this._Delegate == null) { this._Delegate = new _SKRequestDelegate(); } if (this.Delegate != this._Delegate) { this.Delegate = this._Delegate; } this._Delegate._DidFailHandlers += value; } remove { if (this._Delegate != null) { this._Delegate._DidFailHandlers -= value; } } }

        /// <summary>
        /// Same pattern as DidFail: it creates the forwarder if needed and replaces any other
        /// installed delegate before adding the handler.
        /// </summary>
        public event System.EventHandler<System.EventArgs> DidFinish { add { if (this._Delegate == null) { this._Delegate = new _SKRequestDelegate(); } if (this.Delegate != this._Delegate) { this.Delegate = this._Delegate; } this._Delegate._DidFinishHandlers += value; } remove { if (this._Delegate != null) { this._Delegate._DidFinishHandlers -= value; } } }

        //
        // Event Args
        //

        public class DidFailEventArgs : System.EventArgs {
            /// <summary>
            /// The error object passed to the native failure callback.
            /// </summary>
            public readonly NSError error;
            public DidFailEventArgs(NSError error) {
                this.error = error;
            }

        }

        //
        // Static Properties and Methods
        //

        public static bool InstancesRespondToSelector(string selectorName) { return NSObject.UP_NSObject_instancesRespondToSelector("SKRequest", selectorName); }


        public static bool ClassExists { get { return InstancesRespondToSelector("init"); } }

        //
        // Properties
        //

        public virtual SKRequestDelegate Delegate {
            // The returned wrapper comes from _ObjectCache._Create for the delegate's uuid.
            get { string uuid = UP_SKRequest_get_delegate(this.Uuid); return _ObjectCache._Create(typeof(SKRequestDelegate), uuid) as SKRequestDelegate; }
            // A null value is sent as an empty string instead of a uuid.
            set { UP_SKRequest_set_delegate(this.Uuid, value == null ? "" : value.Uuid); }
        }

        // Public Instance Methods

        public virtual void Cancel() { UP_SKRequest_cancel(this.Uuid); }

        /// <summary>
        /// Subscribe to the events before calling Start so the forwarding delegate is installed
        /// before any callback can arrive.
        /// </summary>
        public virtual void Start() { UP_SKRequest_start(this.Uuid); }

        //
        // Extern static methods Needed to PInvoke the methods above
        //

        [DllImport("__Internal", EntryPoint="UP_SKRequest_get_delegate")]
        protected static extern string UP_SKRequest_get_delegate(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKRequest_set_delegate")]
        protected static extern void UP_SKRequest_set_delegate(string objUuid, string value);

        [DllImport("__Internal", EntryPoint="UP_SKRequest_cancel")]
        protected static extern void UP_SKRequest_cancel(string objUuid);

        [DllImport("__Internal", EntryPoint="UP_SKRequest_start")]
        protected static extern void UP_SKRequest_start(string objUuid);

        //
        // Multicast delegates
        //
        // Classes that allow for multiple listeners per event

        internal class _SKRequestDelegate : SKRequestDelegate {
            internal System.EventHandler<DidFailEventArgs> _DidFailHandlers;
            internal System.EventHandler<System.EventArgs> _DidFinishHandlers;

            /// <summary>
            /// Uses the parameterless base constructor, so it gets the default native delegate
            /// class.
            /// </summary>
            public _SKRequestDelegate() : base() {
            }

            /// <summary>
            /// Invokes every failure handler with the request as sender; if no one has subscribed,
            /// it does nothing.
            /// </summary>
            public override void DidFail(SKRequest request, NSError error) {
                if (this._DidFailHandlers != null) {
                    this._DidFailHandlers(request, new DidFailEventArgs(error));
                }
            }

            /// <summary>
            /// Invokes the finish handlers with EventArgs.Empty; with no subscribers the call is
            /// dropped.
            /// </summary>
            public override void DidFinish(SKRequest request) {
                if (this._DidFinishHandlers != null) {
                    this._DidFinishHandlers(request, System.EventArgs.Empty);
                }
            }

        }

    }

}
