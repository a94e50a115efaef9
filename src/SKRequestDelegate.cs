/*
 * Bridges native request-delegate callbacks to the overridable DidFail and DidFinish methods.
 * _InitImplementedMethods finds which of them a subclass overrides. For each override it registers
 * a native callback under this object's Uuid and reports the matching selector as an implemented
 * optional. When the native side fires, a static callback rebuilds the SKRequest and NSError
 * wrappers from the UUID strings it receives and invokes the stored delegate.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit
{
	public class SKRequestDelegate : _IosBaseDelegate
	{
		/// <summary>
		/// Holds the same delegate that is registered natively, keeping it reachable from this
		/// instance; it is set only when DidFail is overridden.
		/// </summary>
		private Action<SKRequest,NSError> _request_didFailWithError__handler_ref;
		private Action<SKRequest> _requestDidFinish__handler_ref;
		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static void UP_SKRequestDelegate_set__request_didFailWithError__handler(string objUuid, string value);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static void UP_SKRequestDelegate_set__requestDidFinish__handler(string objUuid, string value);

		// Constructors
		public SKRequestDelegate() : base(_newHelper, "UP_SKRequestDelegate")
		{
		}

		protected SKRequestDelegate(_NewHelper helper, string className) : base(helper, className)
		{
		}

		// Static constructor
		static SKRequestDelegate ()
		{
			// Reading this static field makes _IAPInit's static constructor run first, so native
			// setup precedes any use of this type; the empty body is enough for that.
			if (_IAPInit._initialized)
			{
			}
		}

		protected override void _InitImplementedMethods()
		{
			base._InitImplementedMethods();
			// Check derived methods
			var type = typeof(SKRequestDelegate);
			var _optionals = new List<string>();
			var _methodKeyDidFail = new Action<SKRequest,NSError>(this.DidFail);
			// A delegate over a virtual method binds to the most-derived override. Its declaring
			// type differs from this class only when a subclass overrides DidFail. For example, a
			// subclass overriding just DidFinish registers only "requestDidFinish:".
			if (_methodKeyDidFail.Method.DeclaringType != type)
			{
				_request_didFailWithError__handler_ref = this.DidFail;
				_request_didFailWithError__handler = _request_didFailWithError__handler_ref;
				_optionals.Add("request:didFailWithError:");
			}
			var _methodKeyDidFinish = new Action<SKRequest>(this.DidFinish);
			if (_methodKeyDidFinish.Method.DeclaringType != type)
			{
				_requestDidFinish__handler_ref = this.DidFinish;
				_requestDidFinish__handler = _requestDidFinish__handler_ref;
				_optionals.Add("requestDidFinish:");
			}
			// With no overrides, no optionals list is sent.
			if (_optionals.Count > 0)
			{
				UP_ProtocolBase_add_optionals(this.Uuid, _Serializer._Serialize(_optionals));
			}
		}

		// Methods
		public virtual void DidFail ( SKRequest request, NSError error )
		{
		}

		public virtual void DidFinish ( SKRequest request )
		{
		}

		// Properties
		private Action<SKRequest,NSError> _request_didFailWithError__handler {
			set {
				// Passes the key returned by _CallbackCache._Add, or an empty string when the
				// value is null.
				UP_SKRequestDelegate_set__request_didFailWithError__handler(this.Uuid, value != null ? _CallbackCache._Add(_set__request_didFailWithError__handler_value_callback, value, this) : "");
			}			
		}

		private static object _set__request_didFailWithError__handler_value_callback(Delegate _callbackGeneric, Dictionary<string,object> args)
		{
			var callback = _callbackGeneric as Action<SKRequest,NSError>;
			// The args carry UUID strings under "request" and "error"; if either key is missing,
			// the dictionary indexer throws KeyNotFoundException.
			var request = _ObjectCache._Create(typeof(SKRequest), args["request"] as string) as SKRequest;
			var error = _ObjectCache._Create(typeof(NSError), args["error"] as string) as NSError;
			callback(request, error);
			return null;
		}

		private Action<SKRequest> _requestDidFinish__handler {
			set {
				UP_SKRequestDelegate_set__requestDidFinish__handler(this.Uuid, value != null ? _CallbackCache._Add(_set__requestDidFinish__handler_value_callback, value, this) : "");
			}			
		}

		private static object _set__requestDidFinish__handler_value_callback(Delegate _callbackGeneric, Dictionary<string,object> args)
		{
			var callback = _callbackGeneric as Action<SKRequest>;
			var request = _ObjectCache._Create(typeof(SKRequest), args["request"] as string) as SKRequest;
			callback(request);
			return null;
		}

	}
	// EOC
}
