using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.Foundation
{
	/// <summary>
	/// Base of the wrapped native classes.
	/// </summary>
	public class NSObject : _IosBaseClass
	{
		/// <summary>
		/// The uuid of a new native object of the class; empty when the class is unknown.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected internal static string UP_NSObject_alloc_init(string className);

		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected internal static bool UP_NSObject_instancesRespondToSelector(string className, string selectorName);

		// Constructors
		public NSObject(_NewHelper helper) : base(helper)
		{
		}
	}
}
