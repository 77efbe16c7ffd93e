// Stand-in for MiniJSON as shipped with the Facebook SDK: real JSON, handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			// Malformed text throws a JsonException here, whereas MiniJSON's own parser gives null
			// or a partial value without throwing.
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Read(doc.RootElement);
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = Read(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Read(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
						return l;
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
			MemoryStream ms = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		static void Write(Utf8JsonWriter w, object o)
		{
			if (o == null)
				w.WriteNullValue();
			else if (o is string || o is char)
				w.WriteStringValue(o.ToString());
			else if (o is bool)
				w.WriteBooleanValue((bool)o);
			else if (o is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)o)
				{
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
			}
			else if (o is IList)
			{
				w.WriteStartArray();
				foreach (object item in (IList)o)
					Write(w, item);
				w.WriteEndArray();
			}
			else if (o is float)
				w.WriteNumberValue((float)o);
			else if (o is double || o is decimal)
				w.WriteNumberValue(Convert.ToDouble(o));
			else if (o is int || o is long || o is short || o is byte || o is sbyte || o is uint || o is ushort || o is ulong)
				w.WriteNumberValue(Convert.ToInt64(o));
			else
				w.WriteStringValue(o.ToString());
		}
	}
}
