using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.Foundation
{
	/// <summary>
	/// A native error; StoreKit's have the domain StoreKitConstants.SKErrorDomain and an SKError code.
	/// </summary>
	public class NSError : NSObject
	{
		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static long UP_NSError_get_code(string objUuid);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static string UP_NSError_get_domain(string objUuid);

		// Constructors
		public NSError(_NewHelper helper, string uuid) : base(helper)
		{
			this._Init("NSError", uuid);
		}

		// Properties
		public virtual long code {
			get {
				return UP_NSError_get_code(Uuid);
			}
		}

		public virtual string domain {
			get {
				return UP_NSError_get_domain(Uuid);
			}
		}
	}
}
