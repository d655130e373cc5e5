// Replacement of the JSON parser that the game's scripts call, written from its callers: objects
// become Dictionary<string, object>, arrays ArrayList, whole numbers long, other numbers double.
// System.Text.Json does the parsing.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

public class JsonParser
{
	/// <summary>
	/// Bad JSON sets success to false and returns null.
	/// </summary>
	public static object JsonDecode(string json, ref bool success)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				success = true;
				return Convert(document.RootElement);
			}
		}
		catch (JsonException)
		{
			success = false;
			return null;
		}
	}

	private static object Convert(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> table = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					table[property.Name] = Convert(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(Convert(item));
				}
				return list;
			case JsonValueKind.Number:
				long whole;
				if (element.TryGetInt64(out whole))
				{
					return whole;
				}
				return element.GetDouble();
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
