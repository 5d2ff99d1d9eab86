// Stand-in for the SimpleJson library (SimpleJson.SimpleJson, JsonObject, JsonArray): parsing and writing are handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
	/// <summary>A JSON object as read: member names to values, in document order.</summary>
	public class JsonObject : Dictionary<string, object>
	{
	}

	/// <summary>A JSON array as read.</summary>
	public class JsonArray : List<object>
	{
	}

	public static class SimpleJson
	{
		/// <summary>
		/// Gives JsonObject, JsonArray, long, double, bool, string or null.
		/// </summary>
		public static object DeserializeObject(string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ToObject(document.RootElement);
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					JsonObject jsonObject = new JsonObject();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						jsonObject[property.Name] = ToObject(property.Value);
					}
					return jsonObject;
				case JsonValueKind.Array:
					JsonArray jsonArray = new JsonArray();
					foreach (JsonElement item in element.EnumerateArray())
					{
						jsonArray.Add(ToObject(item));
					}
					return jsonArray;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					// Like SimpleJson: a number with a fraction or exponent is a double, else a long.
					string text = element.GetRawText();
					long integer;
					if (text.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
					{
						return integer;
					}
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		/// <summary>
		/// Writes public fields and readable properties by each value's runtime type. As in SimpleJson, a
		/// dictionary or collection is an array (a dictionary's entries as {"Key":..,"Value":..}), enums numbers.
		/// </summary>
		public static string SerializeObject(object json)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					WriteValue(writer, json);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void WriteValue(Utf8JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			switch (value)
			{
				case string s: writer.WriteStringValue(s); return;
				case bool b: writer.WriteBooleanValue(b); return;
				case Enum e: writer.WriteNumberValue(Convert.ToInt64(e, CultureInfo.InvariantCulture)); return;
				case int i: writer.WriteNumberValue(i); return;
				case float f: writer.WriteNumberValue(f); return;
				case double d: writer.WriteNumberValue(d); return;
				case decimal m: writer.WriteNumberValue(m); return;
				case IEnumerable items:
					writer.WriteStartArray();
					foreach (object item in items)
					{
						WriteValue(writer, item);
					}
					writer.WriteEndArray();
					return;
			}

			writer.WriteStartObject();
			foreach (MemberInfo member in value.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				if (member is FieldInfo field)
				{
					writer.WritePropertyName(field.Name);
					WriteValue(writer, field.GetValue(value));
				}
				else if (member is PropertyInfo property && property.GetGetMethod() != null)
				{
					writer.WritePropertyName(property.Name);
					WriteValue(writer, property.GetValue(value));
				}
			}
			writer.WriteEndObject();
		}
	}
}
