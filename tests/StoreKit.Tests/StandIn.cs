using System.IO;
using System.Runtime.InteropServices;
using Xunit;

// The device stand-in keeps one state a process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StoreKit.Tests
{
	/// <summary>
	/// The host's part, played against the device stand-in in stubs/.
	/// </summary>
	static class StandIn
	{
		[DllImport("__Internal")] public static extern void StandIn_LoadCatalog(string path);
		[DllImport("__Internal")] public static extern void StandIn_RunLoop();
		[DllImport("__Internal")] public static extern void StandIn_FinishProductView(string controllerUuid);
		[DllImport("__Internal")] public static extern void StandIn_PostQueueEvent(string selector, string argumentsJson);

		/// <summary>
		/// The store sells coins (en_US) and a downloadable gem pack (de_DE).
		/// </summary>
		public static void LoadCatalog()
		{
			string path = Path.Combine(Path.GetTempPath(), "standin-catalog.tsv");
			File.WriteAllText(path, "coins\t100 Coins\tA purse of coins\t0.99\ten_US\n"
				+ "gems\tGems\tA pack of gems\t0.99\tde_DE\t1.2\t1024,2048\n");
			StandIn_LoadCatalog(path);
		}
	}
}
