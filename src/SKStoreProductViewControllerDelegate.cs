/*
 * Bridges the native product view controller's finish callback to the overridable DidFinish
 * method. _InitImplementedMethods registers a native callback and reports
 * "productViewControllerDidFinish:" only when a subclass overrides DidFinish. The static callback
 * rebuilds the view controller wrapper from the UUID in its arguments and calls the stored
 * delegate, which dispatches to the override.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit
{
	public class SKStoreProductViewControllerDelegate : _IosBaseDelegate
	{
		/// <summary>
		/// Holds the delegate that is registered natively, keeping it reachable from this instance;
		/// it is set only when DidFinish is overridden.
		/// </summary>
		private Action<SKStoreProductViewController> _productViewControllerDidFinish__handler_ref;
		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static void UP_SKStoreProductViewControllerDelegate_set__productViewControllerDidFinish__handler(string objUuid, string value);

		// Constructors
		public SKStoreProductViewControllerDelegate() : base(_newHelper, "UP_SKStoreProductViewControllerDelegate")
		{
		}

		protected SKStoreProductViewControllerDelegate(_NewHelper helper, string className) : base(helper, className)
		{
		}

		// Static constructor
		static SKStoreProductViewControllerDelegate ()
		{
			// Reading this field runs _IAPInit's static constructor before this type is used.
			if (_IAPInit._initialized)
			{
			}
		}

		protected override void _InitImplementedMethods()
		{
			base._InitImplementedMethods();
			// Check derived methods
			var type = typeof(SKStoreProductViewControllerDelegate);
			var _optionals = new List<string>();
			var _methodKeyDidFinish = new Action<SKStoreProductViewController>(this.DidFinish);
			// The delegate binds to the most-derived DidFinish, so its declaring type differs only
			// when a subclass overrides it.
			if (_methodKeyDidFinish.Method.DeclaringType != type)
			{
				_productViewControllerDidFinish__handler_ref = this.DidFinish;
				_productViewControllerDidFinish__handler = _productViewControllerDidFinish__handler_ref;
				_optionals.Add("productViewControllerDidFinish:");
			}
			if (_optionals.Count > 0)
			{
				UP_ProtocolBase_add_optionals(this.Uuid, _Serializer._Serialize(_optionals));
			}
		}

		// Methods
		public virtual void DidFinish ( SKStoreProductViewController viewController )
		{
		}

		// Properties
		private Action<SKStoreProductViewController> _productViewControllerDidFinish__handler {
			set {
				// A null value clears the native handler with an empty string instead of a
				// callback key.
				UP_SKStoreProductViewControllerDelegate_set__productViewControllerDidFinish__handler(Uuid, value != null ? _CallbackCache._Add(_set__productViewControllerDidFinish__handler_value_callback, value, this) : "");
			}			
		}

		private static object _set__productViewControllerDidFinish__handler_value_callback(Delegate _callbackGeneric, Dictionary<string,object> args)
		{
			var callback = _callbackGeneric as Action<SKStoreProductViewController>;
			// The UUID under "viewController" is turned back into a wrapper; a missing key throws
			// KeyNotFoundException.
			var viewController = _ObjectCache._Create(typeof(SKStoreProductViewController), args["viewController"] as string) as SKStoreProductViewController;
			callback(viewController);
			return null;
		}

		// EOC
	}
}
