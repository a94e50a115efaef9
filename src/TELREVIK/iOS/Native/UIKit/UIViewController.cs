using TELREVIK.iOS.Native.Foundation;

namespace TELREVIK.iOS.Native.UIKit
{
	/// <summary>
	/// Base of the wrapped view controllers; presenting them is the host app's part.
	/// </summary>
	public class UIViewController : NSObject
	{
		// Constructors
		public UIViewController(_NewHelper helper) : base(helper)
		{
		}
	}
}
