using System.Globalization;
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.Foundation
{
	/// <summary>
	/// A native locale, named by its identifier such as en_US.
	/// </summary>
	public class NSLocale : NSObject
	{
		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static string UP_NSLocale_get_localeIdentifier(string objUuid);

		// Constructors
		public NSLocale(_NewHelper helper, string uuid) : base(helper)
		{
			this._Init("NSLocale", uuid);
		}

		/// <summary>
		/// The culture of the locale's identifier: en_US gives en-US.
		/// </summary>
		public CultureInfo ToCultureInfo()
		{
			return new CultureInfo(UP_NSLocale_get_localeIdentifier(Uuid).Replace('_', '-'));
		}
	}
}
