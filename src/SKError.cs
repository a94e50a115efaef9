/*
 * StoreKit error codes as explicit ints; members are listed out of numeric order.
 */
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit
{
	public enum SKError : int
	{
		Unknown = 0,
		PaymentCancelled = 2,
		PaymentInvalid = 3,
		PaymentNotAllowed = 4,
		StoreProductNotAvailable = 5,
		ClientInvalid = 1,
	}
}
