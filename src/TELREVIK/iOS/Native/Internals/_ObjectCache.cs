using System;
using System.Collections.Generic;

namespace TELREVIK.iOS.Native.Internals
{
	/// <summary>
	/// The wrapper of each native object, by uuid.
	/// </summary>
	internal static class _ObjectCache
	{
		internal static readonly Dictionary<string, _IosBaseClass> _objects = new Dictionary<string, _IosBaseClass>();

		/// <summary>
		/// Null for an empty uuid; the wrapper already bound to the uuid; else a new wrapper of the
		/// given type through its (helper, uuid) constructor.
		/// </summary>
		internal static _IosBaseClass _Create(Type type, string uuid)
		{
			if (string.IsNullOrEmpty(uuid))
			{
				return null;
			}
			_IosBaseClass obj;
			if (_objects.TryGetValue(uuid, out obj))
			{
				return obj;
			}
			return (_IosBaseClass)Activator.CreateInstance(type, _IosBaseClass._newHelper, uuid);
		}
	}
}
