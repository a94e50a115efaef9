/*
 * Runs one-time native setup after core initialization, triggered when the wrapper types first
 * read _initialized.
 */
using TELREVIK.Core; // for compiling

namespace TELREVIK.iOS.Native.Internals
{
	/// <summary>
	/// Static core.
	/// </summary>
	internal class _IAPInit
	{
		internal static bool _initialized = false;

		[System.Runtime.InteropServices.DllImport ("__Internal")]
		extern static bool UP_IAPXT_init();

		// Static constructor
		static _IAPInit ()
		{
			_initialized = false;
			CoreXT._Init();
			// Native init and the trial check run only on a device; elsewhere the flag still ends
			// true.
			if (CoreXT.IsDevice)
			{
				UP_IAPXT_init();
				CoreXT._CheckTrial();
			}
			_initialized = true;
		}
	}
}
