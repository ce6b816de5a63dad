// Stand-in for the JsonFx reader: hands on to Newtonsoft.Json (public fields, Hashtable).
namespace JsonFx.Json {
	public class JsonReader {
		public static T Deserialize<T>(string value) { return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value); }
	}
}

namespace Pathfinding.Serialization.JsonFx {
	public class JsonReader : global::JsonFx.Json.JsonReader {}
}
