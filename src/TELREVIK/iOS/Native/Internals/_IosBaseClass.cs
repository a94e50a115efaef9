namespace TELREVIK.iOS.Native.Internals
{
	/// <summary>
	/// Root of every wrapper and delegate: holds the uuid by which the native half names the
	/// wrapped object.
	/// </summary>
	public class _IosBaseClass
	{
		/// <summary>
		/// Marks the constructors that wrappers chain to; its one instance is _newHelper.
		/// </summary>
		public class _NewHelper
		{
			internal _NewHelper()
			{
			}
		}

		public static readonly _NewHelper _newHelper = new _NewHelper();

		protected string _uuid;

		// Constructors
		protected _IosBaseClass(_NewHelper helper)
		{
		}

		// Properties
		public string Uuid {
			get {
				return _uuid;
			}
		}

		/// <summary>
		/// Binds this wrapper to its native object and records it, so that every later look-up of
		/// the uuid gives this same wrapper.
		/// </summary>
		protected void _Init(string className, string uuid)
		{
			_uuid = uuid;
			_ObjectCache._objects[uuid] = this;
		}
	}
}
