using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit {
    /// <summary>
    /// The store's payment queue; observers added to the default queue get its transaction events.
    /// </summary>
    public class SKPaymentQueue : NSObject {
        public SKPaymentQueue(_IosBaseClass._NewHelper helper) : base(helper) { }
        public SKPaymentQueue(_IosBaseClass._NewHelper helper, string uuid) : base(helper) { _Init("SKPaymentQueue", uuid); }

        public SKPaymentQueue() : base(_IosBaseClass._newHelper) {
            string uuid = UP_NSObject_alloc_init("SKPaymentQueue");
            if (uuid != null && uuid.Length > 0) {
                _Init("SKPaymentQueue", uuid);
            } else {
                this._uuid = null;
            }
        }

        static SKPaymentQueue() { if (_IAPInit._initialized) { } }

        //
        // Static Properties and Methods
        //

        /// <summary>
        /// The one native default queue; always the same wrapper.
        /// </summary>
        public static SKPaymentQueue DefaultQueue() { string uuid = UP_SKPaymentQueue_defaultQueue(); return _ObjectCache._Create(typeof(SKPaymentQueue), uuid) as SKPaymentQueue; }

        // Public Instance Methods

        public virtual void AddTransactionObserver(SKPaymentTransactionObserver observer) { UP_SKPaymentQueue_addTransactionObserver_(this.Uuid, observer == null ? "" : observer.Uuid); }

        //
        // Extern static methods Needed to PInvoke the methods above
        //

        [DllImport("__Internal", EntryPoint="UP_SKPaymentQueue_defaultQueue")]
        protected static extern string UP_SKPaymentQueue_defaultQueue();

        [DllImport("__Internal", EntryPoint="UP_SKPaymentQueue_addTransactionObserver_")]
        protected static extern void UP_SKPaymentQueue_addTransactionObserver_(string objUuid, string observer);

    }
}
