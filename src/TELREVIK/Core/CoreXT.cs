using System;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.Core
{
	/// <summary>
	/// Start-up of the native bindings: finds the app's native half and runs its trial check.
	/// </summary>
	public static class CoreXT
	{
		private static bool _initialized = false;

		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern static void UP_CoreXT_init(_CallbackCache._NativeEntry entry);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern static bool UP_CoreXT_checkTrial();

		/// <summary>
		/// True when the app's native half is linked in, as on an iOS device.
		/// </summary>
		public static bool IsDevice { get; private set; }

		/// <summary>
		/// Runs once: hands the native half the entry it calls back through. Where there is no
		/// native half that call fails, and IsDevice stays false.
		/// </summary>
		internal static void _Init()
		{
			if (_initialized)
			{
				return;
			}
			_initialized = true;
			try
			{
				UP_CoreXT_init(_CallbackCache._entry);
				IsDevice = true;
			}
			catch (DllNotFoundException)
			{
			}
			catch (EntryPointNotFoundException)
			{
			}
		}

		/// <summary>
		/// The native half's trial check: true for a trial build, which shows its notice.
		/// </summary>
		internal static bool _CheckTrial()
		{
			return UP_CoreXT_checkTrial();
		}
	}
}
