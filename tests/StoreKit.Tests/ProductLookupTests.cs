/*
 * Tests product lookups against the two-item catalog that StandIn.LoadCatalog writes. A request
 * only answers once StandIn_RunLoop runs. Found products keep the order they were requested in,
 * and unknown identifiers are listed apart from them. A catalog that cannot be read fails the
 * lookup, and cancelling before the loop silences the request. A delegate subclass can be used in
 * place of the events.
 */
using System.Linq;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.StoreKit;
using Xunit;

namespace StoreKit.Tests
{
	public class ProductLookupTests
	{
		/// <summary>
		/// Overrides only DidReceive, so the last test shows that the other delegate methods may be
		/// left as they are.
		/// </summary>
		class ReceiveOnly : SKProductsRequestDelegate
		{
			public SKProductsResponse Response;

			public override void DidReceive(SKProductsRequest request, SKProductsResponse response)
			{
				Response = response;
			}
		}

		[Fact]
		public void LookupAnswersInTheRunLoopWithProductsThenInvalidIdentifiersThenFinishes()
		{
			StandIn.LoadCatalog();
			// "gems" is asked for before "coins", with "unknown" between them, so the check at 528
			// shows products follow the request's order with the invalid identifier taken out.
			var request = new SKProductsRequest(new object[] { "gems", "unknown", "coins" });
			var calls = new System.Collections.Generic.List<object>();
			request.DidReceive += (sender, e) => calls.Add(e.response);
			request.DidFinish += (sender, e) => calls.Add(sender);
			request.Start();
			// Start only queues the lookup, and nothing fires until the run loop.
			Assert.Empty(calls);

			StandIn.StandIn_RunLoop();

			// One DidReceive, then one DidFinish, in that order, with the request itself as
			// DidFinish's sender.
			Assert.Equal(2, calls.Count);
			var response = (SKProductsResponse)calls[0];
			Assert.Equal(new[] { "gems", "coins" }, response.products.Cast<SKProduct>().Select(p => p.productIdentifier));
			Assert.Equal(new object[] { "unknown" }, response.invalidProductIdentifiers);
			Assert.Same(request, calls[1]);
		}

		[Fact]
		public void ProductDetailsComeFromTheStoreWithThePriceInTheProductsOwnLocale()
		{
			StandIn.LoadCatalog();
			var request = new SKProductsRequest(new object[] { "coins", "gems" });
			SKProduct[] products = null;
			request.DidReceive += (sender, e) => products = e.response.products.Cast<SKProduct>().ToArray();
			request.Start();
			StandIn.StandIn_RunLoop();

			Assert.Equal("100 Coins", products[0].localizedTitle);
			Assert.Equal("A purse of coins", products[0].localizedDescription);
			Assert.Equal(0.99m, products[0].price);
			// The price is formatted in the product's own locale: coins is en_US, giving "$0.99",
			// and gems is de_DE, giving 0,99 €.
			Assert.Equal("$0.99", products[0].localizedPrice);
			Assert.False(products[0].downloadable);
			// \s accepts whichever space character the de-DE culture puts before the euro sign.
			Assert.Matches(@"^0,99\s€$", products[1].localizedPrice);
			Assert.True(products[1].downloadable);
			Assert.Equal("1.2", products[1].downloadContentVersion);
			// The lengths come from the catalog's "1024,2048" field and arrive as long values,
			// since JSON integers deserialize to Int64.
			Assert.Equal(new object[] { 1024L, 2048L }, products[1].downloadContentLengths);
		}

		[Fact]
		public void UnreachableStoreFailsTheLookupWithAStoreKitErrorAndDoesNotFinish()
		{
			// No file exists at this path, so the lookup fails instead of answering.
			StandIn.StandIn_LoadCatalog("/nonexistent/catalog.tsv");
			var request = new SKProductsRequest(new object[] { "coins" });
			NSError error = null;
			bool received = false, finished = false;
			request.DidReceive += (sender, e) => received = true;
			request.DidFail += (sender, e) => error = e.error;
			request.DidFinish += (sender, e) => finished = true;
			request.Start();
			StandIn.StandIn_RunLoop();

			Assert.Equal(StoreKitConstants.SKErrorDomain, error.domain);
			Assert.Equal(SKError.Unknown, (SKError)error.code);
			Assert.False(received);
			// After a failure, neither DidReceive nor DidFinish is raised.
			Assert.False(finished);
		}

		[Fact]
		public void RequestCancelledBeforeTheRunLoopGetsNothing()
		{
			StandIn.LoadCatalog();
			var request = new SKProductsRequest(new object[] { "coins" });
			bool called = false;
			request.DidReceive += (sender, e) => called = true;
			request.DidFinish += (sender, e) => called = true;
			request.Start();
			// Cancelling before the run loop means no handler runs at all.
			request.Cancel();
			StandIn.StandIn_RunLoop();

			Assert.False(called);
		}

		[Fact]
		public void DelegateSubclassOverridingOnlyDidReceiveGetsTheResponse()
		{
			StandIn.LoadCatalog();
			var request = new SKProductsRequest(new object[] { "coins" });
			var receiver = new ReceiveOnly();
			request.Delegate = receiver;
			request.Start();
			StandIn.StandIn_RunLoop();

			Assert.Same(receiver, request.Delegate);
			Assert.Equal("coins", ((SKProduct)receiver.Response.products.Single()).productIdentifier);
		}
	}
}
