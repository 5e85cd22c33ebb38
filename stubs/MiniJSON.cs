// Stand-in for MiniJSON, the JSON reader that the engine script uses: hands on to System.Text.Json.
// Object -> Dictionary<string, object>, array -> List<object>, integer -> long, other number -> double;
// text that isn't JSON gives null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace NicoNicoMiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try
			{
				using (var document = JsonDocument.Parse(json)) return Read(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
				case JsonValueKind.Array: return element.EnumerateArray().Select(Read).ToList();
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: return element.TryGetInt64(out long number) ? number : (object)element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
