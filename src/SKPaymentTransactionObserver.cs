/*
 * Bridges native payment-queue callbacks to a managed abstract observer. A subclass must implement
 * UpdatedTransactions and may override any of the four optional methods. During
 * _InitImplementedMethods, each method that is actually overridden is wrapped in a delegate. The
 * delegate is stored in _CallbackCache together with a static helper, and the resulting key is
 * sent to a native setter keyed by this object's Uuid. The helper later turns the dictionary of
 * string arguments into managed objects and invokes the stored delegate. The selector names of the
 * overridden optional methods are then sent to native code in one batch.
 */
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.Native.Foundation;

namespace TELREVIK.iOS.Native.StoreKit {
    public abstract class SKPaymentTransactionObserver : _IosBaseDelegate {
        /// <summary>
        /// Uses the default helper and the native class name for this observer; subclasses that
        /// pair with a different native class use the protected overload below.
        /// </summary>
        public SKPaymentTransactionObserver() : base(_IosBaseClass._newHelper, "UP_SKPaymentTransactionObserver") { }
        protected SKPaymentTransactionObserver(_IosBaseClass._NewHelper helper, string className) : base(helper, className) { }

        /// <summary>
        /// Reading the static field forces _IAPInit's type initialization to run before this type
        /// is first used; the empty if body is all that is needed for that.
        /// </summary>
        static SKPaymentTransactionObserver() { if (_IAPInit._initialized) { } }

        /// <summary>
        /// Override detection relies on delegate reflection: a delegate bound to a virtual method
        /// resolves to the most-derived override, so its Method.DeclaringType is this base class
        /// only when no subclass overrides it.
        /// </summary>
        protected override void _InitImplementedMethods() {
            base._InitImplementedMethods();
            System.Type _declaringType = typeof(SKPaymentTransactionObserver);
            System.Collections.Generic.List<string> _implementedOptionals = new System.Collections.Generic.List<string>();
            // Example: if a subclass overrides RemovedTransactions, the delegate's DeclaringType
            // is that subclass, not SKPaymentTransactionObserver, so the handler is registered and
            // its selector is listed; if it is not overridden, DeclaringType equals the base and
            // nothing is registered.
            var _methodKeyRemovedTransactions = new System.Action<SKPaymentQueue, object[]>(this.RemovedTransactions);
            // The _ref field is assigned before the property so the managed object also keeps its
            // own reference to the delegate; the property setter then hands it to _CallbackCache
            // and the native side.
            if (_methodKeyRemovedTransactions.Method.DeclaringType != _declaringType) { this._paymentQueue_removedTransactions__handler_ref = this.RemovedTransactions; this._paymentQueue_removedTransactions__handler = this._paymentQueue_removedTransactions__handler_ref; _implementedOptionals.Add("paymentQueue:removedTransactions:"); }
            var _methodKeyRestoreCompletedTransactionsFailed = new System.Action<SKPaymentQueue, NSError>(this.RestoreCompletedTransactionsFailed);
            if (_methodKeyRestoreCompletedTransactionsFailed.Method.DeclaringType != _declaringType) { this._paymentQueue_restoreCompletedTransactionsFailedWithError__handler_ref = this.RestoreCompletedTransactionsFailed; this._paymentQueue_restoreCompletedTransactionsFailedWithError__handler = this._paymentQueue_restoreCompletedTransactionsFailedWithError__handler_ref; _implementedOptionals.Add("paymentQueue:restoreCompletedTransactionsFailedWithError:"); }
            var _methodKeyUpdatedDownloads = new System.Action<SKPaymentQueue, object[]>(this.UpdatedDownloads);
            if (_methodKeyUpdatedDownloads.Method.DeclaringType != _declaringType) { this._paymentQueue_updatedDownloads__handler_ref = this.UpdatedDownloads; this._paymentQueue_updatedDownloads__handler = this._paymentQueue_updatedDownloads__handler_ref; _implementedOptionals.Add("paymentQueue:updatedDownloads:"); }
            // UpdatedTransactions is abstract, so every concrete subclass implements it; it is
            // registered unconditionally and is never added to the optional selector list.
            _paymentQueue_updatedTransactions__handler_ref = this.UpdatedTransactions;
            this._paymentQueue_updatedTransactions__handler = this._paymentQueue_updatedTransactions__handler_ref;
            var _methodKeyRestoreCompletedTransactionsFinished = new System.Action<SKPaymentQueue>(this.RestoreCompletedTransactionsFinished);
            if (_methodKeyRestoreCompletedTransactionsFinished.Method.DeclaringType != _declaringType) { this._paymentQueueRestoreCompletedTransactionsFinished__handler_ref = this.RestoreCompletedTransactionsFinished; this._paymentQueueRestoreCompletedTransactionsFinished__handler = this._paymentQueueRestoreCompletedTransactionsFinished__handler_ref; _implementedOptionals.Add("paymentQueueRestoreCompletedTransactionsFinished:"); }
            // With no optional overrides the list stays empty and the native add_optionals call is
            // skipped entirely.
            if (_implementedOptionals.Count > 0) { UP_ProtocolBase_add_optionals(this.Uuid, _Serializer._Serialize(_implementedOptionals)); }
        }

        /// <summary>
        /// Required override; called with the queue and a deserialized array of transaction objects
        /// each time the native handler fires.
        /// </summary>
        public abstract void UpdatedTransactions(SKPaymentQueue queue, object[] transactions);

        /// <summary>
        /// The empty default body is what makes override detection work: leaving it alone means the
        /// native side never learns of this selector.
        /// </summary>
        public virtual void RemovedTransactions(SKPaymentQueue queue, object[] transactions) { }

        public virtual void RestoreCompletedTransactionsFailed(SKPaymentQueue queue, NSError error) { }

        public virtual void UpdatedDownloads(SKPaymentQueue queue, object[] downloads) { }

        public virtual void RestoreCompletedTransactionsFinished(SKPaymentQueue queue) { }

        /// <summary>
        /// Holds the delegate last passed to the removedTransactions handler property, alongside
        /// the entry kept in _CallbackCache.
        /// </summary>
        private System.Action<SKPaymentQueue, object[]> _paymentQueue_removedTransactions__handler_ref;
		
        /// <summary>
        /// "__Internal" binds the entry point to a symbol linked into the app binary itself rather
        /// than to a separately loaded library.
        /// </summary>
        [DllImport("__Internal", EntryPoint="UP_SKPaymentTransactionObserver_set__paymentQueue_removedTransactions__handler")]
        protected static extern void UP_SKPaymentTransactionObserver_set__paymentQueue_removedTransactions__handler(string objUuid, string value);
        /// <summary>
        /// Write-only: a non-null value is registered in _CallbackCache with its typed helper and
        /// this instance, and the returned key is passed to native code; null is sent as an empty
        /// string instead of a key.
        /// </summary>
        private System.Action<SKPaymentQueue, object[]> _paymentQueue_removedTransactions__handler {
            set { UP_SKPaymentTransactionObserver_set__paymentQueue_removedTransactions__handler(this.Uuid, value == null ? "" : _CallbackCache._Add(new _CallbackCache.HelperDelegate(_set__paymentQueue_removedTransactions__handler_value_callback), value, this)); }
        }
/// <summary>
/// Runs when native code fires the callback: it casts the stored generic delegate back to its
/// Action type, rebuilds the queue from its uuid string, and deserializes the transactions; a
/// payload that is not an array becomes null through the as cast. Returns null because the Action
/// has no result.
/// </summary>
private static object _set__paymentQueue_removedTransactions__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) { System.Action<SKPaymentQueue,object[]> _callback = _callbackGeneric as System.Action<SKPaymentQueue,object[]>; SKPaymentQueue queue = _ObjectCache._Create(typeof(SKPaymentQueue), args["queue"] as string) as SKPaymentQueue; object[] transactions = _Serializer._Deserialize(args["transactions"]) as object[]; _callback(queue,transactions); return null; }
        private System.Action<SKPaymentQueue, NSError> _paymentQueue_restoreCompletedTransactionsFailedWithError__handler_ref;
		
        [DllImport("__Internal", EntryPoint="UP_SKPaymentTransactionObserver_set__paymentQueue_restoreCompletedTransactionsFailedWithError__handler")]
        protected static extern void UP_SKPaymentTransactionObserver_set__paymentQueue_restoreCompletedTransactionsFailedWithError__handler(string objUuid, string value);
        /// <summary>
        /// Same registration pattern as the removedTransactions handler, but for the restore-failed
        /// callback, which carries an error object instead of an array.
        /// </summary>
        private System.Action<SKPaymentQueue, NSError> _paymentQueue_restoreCompletedTransactionsFailedWithError__handler {
            set { UP_SKPaymentTransactionObserver_set__paymentQueue_restoreCompletedTransactionsFailedWithError__handler(this.Uuid, value == null ? "" : _CallbackCache._Add(new _CallbackCache.HelperDelegate(_set__paymentQueue_restoreCompletedTransactionsFailedWithError__handler_value_callback), value, this)); }
        }
/// <summary>
/// Both arguments arrive as uuid strings and are turned into managed wrappers by
/// _ObjectCache._Create; nothing is deserialized here.
/// </summary>
private static object _set__paymentQueue_restoreCompletedTransactionsFailedWithError__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) { System.Action<SKPaymentQueue,NSError> _callback = _callbackGeneric as System.Action<SKPaymentQueue,NSError>; SKPaymentQueue queue = _ObjectCache._Create(typeof(SKPaymentQueue), args["queue"] as string) as SKPaymentQueue; NSError error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError; _callback(queue,error); return null; }
        private System.Action<SKPaymentQueue, object[]> _paymentQueue_updatedDownloads__handler_ref;
		
        [DllImport("__Internal", EntryPoint="UP_SKPaymentTransactionObserver_set__paymentQueue_updatedDownloads__handler")]
        protected static extern void UP_SKPaymentTransactionObserver_set__paymentQueue_updatedDownloads__handler(string objUuid, string value);
        private System.Action<SKPaymentQueue, object[]> _paymentQueue_updatedDownloads__handler {
            set { UP_SKPaymentTransactionObserver_set__paymentQueue_updatedDownloads__handler(this.Uuid, value == null ? "" : _CallbackCache._Add(new _CallbackCache.HelperDelegate(_set__paymentQueue_updatedDownloads__handler_value_callback), value, this)); }
        }
/// <summary>
/// The argument key is "downloads", not "transactions"; otherwise this matches the
/// removedTransactions helper.
/// </summary>
private static object _set__paymentQueue_updatedDownloads__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) { System.Action<SKPaymentQueue,object[]> _callback = _callbackGeneric as System.Action<SKPaymentQueue,object[]>; SKPaymentQueue queue = _ObjectCache._Create(typeof(SKPaymentQueue), args["queue"] as string) as SKPaymentQueue; object[] downloads = _Serializer._Deserialize(args["downloads"]) as object[]; _callback(queue,downloads); return null; }
        private System.Action<SKPaymentQueue, object[]> _paymentQueue_updatedTransactions__handler_ref;
		
        [DllImport("__Internal", EntryPoint="UP_SKPaymentTransactionObserver_set__paymentQueue_updatedTransactions__handler")]
        protected static extern void UP_SKPaymentTransactionObserver_set__paymentQueue_updatedTransactions__handler(string objUuid, string value);
        private System.Action<SKPaymentQueue, object[]> _paymentQueue_updatedTransactions__handler {
            // Set unconditionally from _InitImplementedMethods, because this handler is the
            // required one.
            set { UP_SKPaymentTransactionObserver_set__paymentQueue_updatedTransactions__handler(this.Uuid, value == null ? "" : _CallbackCache._Add(new _CallbackCache.HelperDelegate(_set__paymentQueue_updatedTransactions__handler_value_callback), value, this)); }
        }
private static object _set__paymentQueue_updatedTransactions__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) { System.Action<SKPaymentQueue,object[]> _callback = _callbackGeneric as System.Action<SKPaymentQueue,object[]>; SKPaymentQueue queue = _ObjectCache._Create(typeof(SKPaymentQueue), args["queue"] as string) as SKPaymentQueue; object[] transactions = _Serializer._Deserialize(args["transactions"]) as object[]; _callback(queue,transactions); return null; }
        private System.Action<SKPaymentQueue> _paymentQueueRestoreCompletedTransactionsFinished__handler_ref;
		
        [DllImport("__Internal", EntryPoint="UP_SKPaymentTransactionObserver_set__paymentQueueRestoreCompletedTransactionsFinished__handler")]
        protected static extern void UP_SKPaymentTransactionObserver_set__paymentQueueRestoreCompletedTransactionsFinished__handler(string objUuid, string value);
        private System.Action<SKPaymentQueue> _paymentQueueRestoreCompletedTransactionsFinished__handler {
            set { UP_SKPaymentTransactionObserver_set__paymentQueueRestoreCompletedTransactionsFinished__handler(this.Uuid, value == null ? "" : _CallbackCache._Add(new _CallbackCache.HelperDelegate(_set__paymentQueueRestoreCompletedTransactionsFinished__handler_value_callback), value, this)); }
        }
/// <summary>
/// The finished callback carries only the queue, so only one argument is read from the dictionary.
/// </summary>
private static object _set__paymentQueueRestoreCompletedTransactionsFinished__handler_value_callback(System.Delegate _callbackGeneric, System.Collections.Generic.Dictionary<string, object> args) { System.Action<SKPaymentQueue> _callback = _callbackGeneric as System.Action<SKPaymentQueue>; SKPaymentQueue queue = _ObjectCache._Create(typeof(SKPaymentQueue), args["queue"] as string) as SKPaymentQueue; _callback(queue); return null; }
    }
}
