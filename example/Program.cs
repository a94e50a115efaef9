using System;
using System.IO;
using System.Runtime.InteropServices;
using TELREVIK.iOS.Native.StoreKit;

// Looks up three products, one of them unknown to the store, and prints what the store answers.
static class Program
{
	// The host's part, played by the device stand-in in stubs/: the store's catalog and the app's run loop.
	[DllImport("__Internal")] static extern void StandIn_LoadCatalog(string path);
	[DllImport("__Internal")] static extern void StandIn_RunLoop();

	static void Main()
	{
		StandIn_LoadCatalog(Path.Combine(AppContext.BaseDirectory, "catalog.tsv"));

		var request = new SKProductsRequest(new object[] { "com.example.coins", "com.example.gems", "com.example.sword" });
		request.DidReceive += (sender, e) =>
		{
			foreach (SKProduct product in e.response.products)
			{
				Console.WriteLine("{0}: {1}, {2}", product.productIdentifier, product.localizedTitle, product.localizedPrice);
			}
			foreach (object identifier in e.response.invalidProductIdentifiers)
			{
				Console.WriteLine("invalid: {0}", identifier);
			}
		};
		request.Start();
		StandIn_RunLoop();
	}
}
