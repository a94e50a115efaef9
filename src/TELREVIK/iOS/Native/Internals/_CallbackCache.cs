using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TELREVIK.iOS.Native.Internals
{
	/// <summary>
	/// Managed callbacks that native code calls back by key, through the one entry that
	/// CoreXT._Init hands it.
	/// </summary>
	internal static class _CallbackCache
	{
		/// <summary>
		/// Unpacks the native arguments, named as the native protocol names them, and calls the
		/// callback with them.
		/// </summary>
		internal delegate object HelperDelegate(Delegate callback, Dictionary<string, object> args);

		internal delegate void _NativeEntry(string key, string args);

		// Kept in a field so that it stays referenced while native code holds it.
		internal static readonly _NativeEntry _entry = _Invoke;

		private static readonly Dictionary<string, KeyValuePair<HelperDelegate, Delegate>> _callbacks = new Dictionary<string, KeyValuePair<HelperDelegate, Delegate>>();
		private static int _lastKey;

		/// <summary>
		/// Keeps the callback for the life of the process and returns the key native code calls it
		/// by; the owner is the wrapper that registers it.
		/// </summary>
		internal static string _Add(HelperDelegate helper, Delegate callback, object owner)
		{
			string key = (++_lastKey).ToString();
			_callbacks[key] = new KeyValuePair<HelperDelegate, Delegate>(helper, callback);
			return key;
		}

		/// <summary>
		/// The entry: args is a JSON object of the callback's arguments.
		/// </summary>
		private static void _Invoke(string key, string args)
		{
			KeyValuePair<HelperDelegate, Delegate> callback = _callbacks[key];
			callback.Key(callback.Value, JsonConvert.DeserializeObject<Dictionary<string, object>>(args));
		}
	}
}
