/*
 * Tests the store product page. LoadProduct calls its completion block in the run loop with true
 * and no error for an item in the catalog, and with false and a StoreKit StoreProductNotAvailable
 * error for an item that is not there. DidFinish is raised, with the controller as sender, when
 * StandIn_FinishProductView is given the controller's uuid.
 */
using System;
using System.Collections.Generic;
using TELREVIK.iOS.Native.Foundation;
using TELREVIK.iOS.Native.StoreKit;
using Xunit;

namespace StoreKit.Tests
{
	public class ProductPageTests
	{
		[Fact]
		public void LoadProductAnswersItsBlockInTheRunLoopForKnownAndMissingItems()
		{
			StandIn.LoadCatalog();
			var page = new SKStoreProductViewController();
			var answers = new List<Tuple<bool, NSError>>();
			// Both loads go to one controller, and the answers are expected in the order they were
			// requested.
			foreach (string item in new[] { "gems", "missing" })
			{
				var parameters = new Dictionary<object, object> { { SKStoreProductViewController.SKStoreProductParameterITunesItemIdentifier, item } };
				page.LoadProduct(parameters, (loaded, error) => answers.Add(Tuple.Create(loaded, error)));
			}
			Assert.Empty(answers);

			StandIn.StandIn_RunLoop();

			Assert.True(answers[0].Item1);
			Assert.Null(answers[0].Item2);
			Assert.False(answers[1].Item1);
			Assert.Equal(SKError.StoreProductNotAvailable, (SKError)answers[1].Item2.code);
			Assert.Equal(StoreKitConstants.SKErrorDomain, answers[1].Item2.domain);
		}

		[Fact]
		public void DidFinishFiresWithTheControllerWhenTheUserClosesThePage()
		{
			var page = new SKStoreProductViewController();
			var senders = new List<object>();
			page.DidFinish += (sender, e) => senders.Add(sender);

			// The page is named by its uuid. The assert follows directly, so DidFinish must fire
			// within this call.
			StandIn.StandIn_FinishProductView(page.Uuid);

			Assert.Same(page, Assert.Single(senders));
		}
	}
}
