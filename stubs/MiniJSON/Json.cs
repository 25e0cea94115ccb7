// Stand-in for the Facebook SDK's MiniJSON: reads JSON into Dictionary<string, object> / List<object> / long / double / string / bool / null and writes such values back, through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Invalid JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				{
					return read(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = read(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(read(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					// A number with an exponent and no point, such as 1e3, comes out here as the
					// double 1000, while MiniJSON reads it as a long and gets 0.
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					write(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void write(Utf8JsonWriter w, object value)
		{
			switch (value)
			{
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case char c: w.WriteStringValue(c.ToString()); break;
				// An enum is written as its number here, while MiniJSON writes its name as a
				// string.
				case Enum en: w.WriteNumberValue(Convert.ToInt64(en, CultureInfo.InvariantCulture)); break;
				case float f: writeReal(w, f, f.ToString("R", CultureInfo.InvariantCulture)); break;
				case double d: writeReal(w, d, d.ToString("R", CultureInfo.InvariantCulture)); break;
				case decimal m: w.WriteNumberValue(m); break;
				case ulong ul: w.WriteNumberValue(ul); break;
				case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); break;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry entry in dict)
					{
						w.WritePropertyName(entry.Key.ToString());
						write(w, entry.Value);
					}
					w.WriteEndObject();
					break;
				case IEnumerable<KeyValuePair<string, object>> pairs:
					w.WriteStartObject();
					foreach (KeyValuePair<string, object> pair in pairs)
					{
						w.WritePropertyName(pair.Key);
						write(w, pair.Value);
					}
					w.WriteEndObject();
					break;
				case IEnumerable list:
					w.WriteStartArray();
					foreach (object item in list) write(w, item);
					w.WriteEndArray();
					break;
				default: w.WriteStringValue(value.ToString()); break;
			}
		}

		// JSON has no NaN or infinity, so those are written as null.
		static void writeReal(Utf8JsonWriter w, double d, string text)
		{
			// MiniJSON instead writes the text NaN or Infinity as it stands.
			if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteNullValue();
			else w.WriteRawValue(text);
		}
	}
}
