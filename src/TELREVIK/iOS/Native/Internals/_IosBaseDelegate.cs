using TELREVIK.iOS.Native.Foundation;

namespace TELREVIK.iOS.Native.Internals
{
	/// <summary>
	/// Base of the delegates and observers: each one owns a native proxy object of the class it
	/// names, which forwards the protocol's callbacks to the handlers this object registers.
	/// </summary>
	public class _IosBaseDelegate : _IosBaseClass
	{
		[System.Runtime.InteropServices.DllImport("__Internal")]
		extern protected static void UP_ProtocolBase_add_optionals(string objUuid, string optionals);

		// Constructors
		protected _IosBaseDelegate(_NewHelper helper, string className) : base(helper)
		{
			_Init(className, NSObject.UP_NSObject_alloc_init(className));
			_InitImplementedMethods();
		}

		/// <summary>
		/// Registers the handlers of the methods a subclass implements; the base has none.
		/// </summary>
		protected virtual void _InitImplementedMethods()
		{
		}
	}
}
