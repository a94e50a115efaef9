/*
 * StoreKit download states, each pinned to an explicit int value.
 */
using TELREVIK.iOS.Native.Internals;

namespace TELREVIK.iOS.Native.StoreKit
{
	public enum SKDownloadState : int
	{
		Cancelled = 5,
		Active = 1,
		Finished = 3,
		Waiting = 0,
		Paused = 2,
		Failed = 4,
	}
}
