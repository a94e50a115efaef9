using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TELREVIK.iOS.Native.Internals
{
	/// <summary>
	/// The JSON that values cross the native boundary as. A native object crosses as
	/// {"class": its class name, "uuid": its uuid} and comes back as the wrapper of that class.
	/// </summary>
	internal static class _Serializer
	{
		internal static string _Serialize(object value)
		{
			return JsonConvert.SerializeObject(value);
		}

		/// <summary>
		/// Takes the JSON text a native getter returns, or a value of the callback arguments; arrays
		/// become object arrays.
		/// </summary>
		internal static object _Deserialize(object value)
		{
			string json = value as string;
			return _FromToken(json != null ? JToken.Parse(json) : value as JToken);
		}

		private static object _FromToken(JToken token)
		{
			if (token == null)
			{
				return null;
			}
			if (token.Type == JTokenType.Array)
			{
				return token.Select(_FromToken).ToArray();
			}
			if (token.Type == JTokenType.Object)
			{
				string className = (string)token["class"];
				return _ObjectCache._Create(typeof(_IosBaseClass).Assembly.GetTypes().First(t => t.Name == className && t.IsSubclassOf(typeof(_IosBaseClass))), (string)token["uuid"]);
			}
			return ((JValue)token).Value;
		}
	}
}
