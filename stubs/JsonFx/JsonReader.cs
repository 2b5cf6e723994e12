// Stands in for JsonFx's JsonReader (NuGet does not serve JsonFx): the one call the scripts make,
// handed on to System.Text.Json.
using System;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace JsonFx.Json {
	public class JsonReader {

		// Reads the first JSON value of the text and ignores what follows it. Objects come back as
		// Dictionary<string,object>, arrays as object[], numbers as int, long or double; type is unused.
		public static object Deserialize(string value, Type type) {
			Utf8JsonReader reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(value));
			using (JsonDocument document = JsonDocument.ParseValue(ref reader))
				return ToObject(document.RootElement);
		}

		static object ToObject(JsonElement element) {
			switch (element.ValueKind) {
			case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
			case JsonValueKind.Array: return element.EnumerateArray().Select(ToObject).ToArray();
			case JsonValueKind.String: return element.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Number:
				if (element.TryGetInt32(out int i)) return i;
				if (element.TryGetInt64(out long l)) return l;
				return element.GetDouble();
			default: return null;
			}
		}
	}
}
