/*
 * Wraps a native store product view controller addressed by a UUID string. Subscribing to
 * DidFinish lazily creates one private delegate subclass and installs it as the native delegate.
 * It then adds the handler to that delegate's multicast list, so the native finish callback
 * reaches every subscriber. LoadProduct serializes its parameters and registers the completion
 * block. The static callback then turns the native result and error UUID back into a bool and an
 * NSError.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.UIKit;
using TELREVIK.iOS.Native.Internals;
using TELREVIK.iOS.Native.Foundation;

namespace TELREVIK.iOS.Native.StoreKit
{
	public class SKStoreProductViewController : UIViewController
	{
		/// <summary>
		/// Key in LoadProduct's parameters dictionary that names the store item to show.
		/// </summary>
		public const string SKStoreProductParameterITunesItemIdentifier = "id";
		private _SKStoreProductViewControllerDelegate _Delegate;
		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static string UP_SKStoreProductViewController_get_delegate(string objUuid);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static void UP_SKStoreProductViewController_set_delegate(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static void UP_SKStoreProductViewController_loadProductWithParameters_completionBlock_(string objUuid, string parameters, string block);

		// Constructors
		public SKStoreProductViewController ( _NewHelper helper ) : base(helper)
		{
		}

		public SKStoreProductViewController ( _NewHelper helper, string uuid ) : base(helper)
		{
			// Binds this wrapper to an existing native object identified by uuid.
			this._Init("SKStoreProductViewController", uuid);
		}

		public SKStoreProductViewController () : base(_newHelper)
		{
			string uuid = UP_NSObject_alloc_init("SKStoreProductViewController");
			// A null or empty UUID means native allocation gave nothing, so the wrapper is left
			// without a UUID.
			if (uuid != null && uuid.Length > 0)
			{
				this._Init("SKStoreProductViewController", uuid);
			}
			else
			{
				_uuid = null;
			}
		}

		// Static constructor
		static SKStoreProductViewController ()
		{
			// Touching this static field forces _IAPInit's static setup to run first.
			if (_IAPInit._initialized)
			{
			}
		}

		// Events
		public event EventHandler<EventArgs> DidFinish {
			add {
				if (_Delegate == null)
				{
					_Delegate = new _SKStoreProductViewControllerDelegate();
				}
				// Reinstalls the private delegate when the delegate read back from the native side
				// differs from it. That happens, for example, after a caller assigns Delegate
				// directly, which would otherwise cut the events off.
				if (Delegate != _Delegate)
				{
					Delegate = _Delegate;
				}
				_Delegate._DidFinishHandlers += value;
			}
			remove {
				// Removing a handler before any was added does nothing.
				if (_Delegate != null)
				{
					_Delegate._DidFinishHandlers -= value;
				}
			}
		}

		// Static properties
		public static bool InstancesRespondToSelector ( string selectorName )
		{
			return NSObject.UP_NSObject_instancesRespondToSelector("SKStoreProductViewController", selectorName);
		}

		public static bool ClassExists {
			get {
				// The class counts as present when its instances respond to init.
				return SKStoreProductViewController.InstancesRespondToSelector("init");
			}
		}

		// Properties
		public virtual SKStoreProductViewControllerDelegate Delegate {
			get {
				string uuid = UP_SKStoreProductViewController_get_delegate(Uuid);
				return _ObjectCache._Create(typeof(SKStoreProductViewControllerDelegate), uuid) as SKStoreProductViewControllerDelegate;
			}
			set {
				// Null clears the native delegate with an empty string.
				UP_SKStoreProductViewController_set_delegate(Uuid, value != null ? value.Uuid : "");
			}
		}

		// Methods
		public virtual void LoadProduct ( Dictionary<object,object> parameters, Action<bool,NSError> block ) {
			// A null block is sent as an empty string instead of a callback key.
			UP_SKStoreProductViewController_loadProductWithParameters_completionBlock_(Uuid, _Serializer._Serialize(parameters), block != null ? _CallbackCache._Add(_loadProductWithParameters_completionBlock__block_callback, block, this) : "");
		}

		private static object _loadProductWithParameters_completionBlock__block_callback(Delegate _callbackGeneric, Dictionary<string,object> args)
		{
			var callback = _callbackGeneric as Action<bool,NSError>;
			// Convert.ChangeType accepts a bool or another convertible value; for example, a
			// numeric 1 gives true and 0 gives false.
			var result = (bool)Convert.ChangeType(args["result"], typeof(bool));
			var error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			callback(result, error);
			return null;
		}


		internal class _SKStoreProductViewControllerDelegate : SKStoreProductViewControllerDelegate
		{
			internal EventHandler<EventArgs> _DidFinishHandlers;

			public _SKStoreProductViewControllerDelegate () :  base()
			{
			}

			public override void DidFinish ( SKStoreProductViewController viewController )
			{
				// With no subscribers, the native finish is ignored.
				if (_DidFinishHandlers != null)
				{
					_DidFinishHandlers(viewController, EventArgs.Empty);
				}
			}
		}
		// EOC
	}
}
