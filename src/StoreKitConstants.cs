namespace TELREVIK.iOS.Native.StoreKit
{
	/// <summary>
	/// Constants defined by StoreKit.
	/// </summary>
	public static class StoreKitConstants
	{
		/// <summary>
		/// Error domain string for StoreKit errors.
		/// </summary>
		public const string SKErrorDomain = "SKErrorDomain";
	}
}
