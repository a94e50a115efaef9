/*
 * Checks that creating a wrapper brings the bindings up on a device with a native object behind
 * it, and that the availability checks answer per class.
 */
using TELREVIK.Core;
using TELREVIK.iOS.Native.StoreKit;
using Xunit;

namespace StoreKit.Tests
{
	public class StartUpTests
	{
		[Fact]
		public void FirstWrapperStartsTheBindingsOnTheDeviceAndGetsANativeObject()
		{
			var request = new SKProductsRequest(new object[] { "coins" });

			// IsDevice turns true only when CoreXT._Init reaches the native half.
			Assert.True(CoreXT.IsDevice);
			Assert.False(string.IsNullOrEmpty(request.Uuid));
		}

		[Fact]
		public void AvailabilityAnswersForTheWrappedClassesAndTheirSelectorsOnly()
		{
			Assert.True(SKProduct.ClassExists);
			Assert.True(SKStoreProductViewController.ClassExists);
			Assert.True(SKProduct.InstancesRespondToSelector("localizedTitle"));
			// SKProduct lacks this selector, so the check answers false.
			Assert.False(SKProduct.InstancesRespondToSelector("start"));
		}
	}
}
