/*
 * Checks that an observer added to the default queue receives the events posted to that queue,
 * while a second observer that was never added receives none. Each event is posted through
 * StandIn.StandIn_PostQueueEvent with a selector name and a JSON object of arguments. The asserts
 * follow the posts directly, with no run loop, so the handlers are expected to have run by the
 * time each post returns.
 */
using TELREVIK.iOS.Native.StoreKit;
using Xunit;

namespace StoreKit.Tests
{
	public class PaymentQueueTests
	{
		class Observer : SKPaymentTransactionObserver
		{
			public SKPaymentQueue Queue;
			public object[] Transactions;
			public int RestoresFinished;

			public override void UpdatedTransactions(SKPaymentQueue queue, object[] transactions)
			{
				Queue = queue;
				Transactions = transactions;
			}

			public override void RestoreCompletedTransactionsFinished(SKPaymentQueue queue)
			{
				RestoresFinished++;
			}
		}

		[Fact]
		public void ObserverAddedToTheDefaultQueueGetsItsEventsAndOthersGetNothing()
		{
			var queue = SKPaymentQueue.DefaultQueue();
			var added = new Observer();
			var notAdded = new Observer();
			queue.AddTransactionObserver(added);

			StandIn.StandIn_PostQueueEvent("paymentQueue:updatedTransactions:", "{\"transactions\": [\"t1\", \"t2\"]}");
			StandIn.StandIn_PostQueueEvent("paymentQueueRestoreCompletedTransactionsFinished:", "{}");

			// The queue handed to the callback is looked up by uuid in _ObjectCache, so it is the
			// same wrapper DefaultQueue returned.
			Assert.Same(queue, added.Queue);
			Assert.Equal(new object[] { "t1", "t2" }, added.Transactions);
			Assert.Equal(1, added.RestoresFinished);
			Assert.Null(notAdded.Transactions);
			Assert.Equal(0, notAdded.RestoresFinished);
		}
	}
}
