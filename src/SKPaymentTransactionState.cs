/*
 * StoreKit payment transaction states, each given an explicit int value.
 */
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit
{
	public enum SKPaymentTransactionState : int
	{
		Purchasing = 0,
		Restored = 3,
		Purchased = 1,
		Failed = 2,
	}
}
