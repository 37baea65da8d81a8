// Stand-in for the Procurios.Public.JSON codec (JSON.cs): JsonDecode gives Hashtable, ArrayList, double, string, bool and null; JsonEncode writes them back. Parsing is handed to System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Procurios.Public
{
	/// <summary>
	/// Objects decode to Hashtable, arrays to ArrayList, every number to double. Text that is not
	/// JSON decodes to null; a value that cannot be written encodes to null.
	/// </summary>
	public class JSON
	{
		public static object JsonDecode(string json)
		{
			if(json == null)
			{
				return null;
			}

			try
			{
				using(JsonDocument document = JsonDocument.Parse(json))
				{
					return ToObject(document.RootElement);
				}
			}
			catch(Exception)
			{
				return null;
			}
		}

		public static string JsonEncode(object json)
		{
			StringBuilder builder = new StringBuilder(2000);
			return SerializeValue(json, builder) ? builder.ToString() : null;
		}

		static object ToObject(JsonElement element)
		{
			switch(element.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach(JsonProperty property in element.EnumerateObject())
					{
						table[property.Name] = ToObject(property.Value);
					}
					return table;
				case JsonValueKind.Array:
					ArrayList array = new ArrayList();
					foreach(JsonElement item in element.EnumerateArray())
					{
						array.Add(ToObject(item));
					}
					return array;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		static bool SerializeValue(object value, StringBuilder builder)
		{
			if(value == null)
			{
				builder.Append("null");
			}
			else if(value is string)
			{
				SerializeString((string)value, builder);
			}
			else if(value is char)
			{
				SerializeString(value.ToString(), builder);
			}
			else if(value is bool)
			{
				builder.Append((bool)value ? "true" : "false");
			}
			else if(value is IDictionary)
			{
				return SerializeObject((IDictionary)value, builder);
			}
			else if(value is IList)
			{
				return SerializeArray((IList)value, builder);
			}
			else if(value is float)
			{
				// "R" keeps the float's own shortest digits, so 0.1f is written 0.1, not
				// 0.100000001490116.
				return SerializeNumber(((float)value).ToString("R", CultureInfo.InvariantCulture), builder);
			}
			else if(value is double)
			{
				return SerializeNumber(((double)value).ToString("R", CultureInfo.InvariantCulture), builder);
			}
			else if(value is Enum)
			{
				// An enum value is written as its number, which the readers convert back (GameData.GetGifts: "T").
				builder.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
			}
			else if(value is IConvertible && IsNumber(value))
			{
				builder.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				SerializeString(value.ToString(), builder);
			}
			return true;
		}

		static bool IsNumber(object value)
		{
			return value is int || value is long || value is short || value is byte || value is sbyte ||
				value is uint || value is ulong || value is ushort || value is decimal;
		}

		static bool SerializeNumber(string text, StringBuilder builder)
		{
			// NaN and the infinities have no JSON form.
			if(text == "NaN" || text == "Infinity" || text == "-Infinity")
			{
				return false;
			}
			builder.Append(text);
			return true;
		}

		static bool SerializeObject(IDictionary table, StringBuilder builder)
		{
			builder.Append("{");
			bool first = true;
			foreach(DictionaryEntry entry in table)
			{
				if(!first)
				{
					builder.Append(",");
				}
				SerializeString(entry.Key.ToString(), builder);
				builder.Append(":");
				if(!SerializeValue(entry.Value, builder))
				{
					return false;
				}
				first = false;
			}
			builder.Append("}");
			return true;
		}

		static bool SerializeArray(IList array, StringBuilder builder)
		{
			builder.Append("[");
			for(int i = 0; i < array.Count; i++)
			{
				if(i > 0)
				{
					builder.Append(",");
				}
				if(!SerializeValue(array[i], builder))
				{
					return false;
				}
			}
			builder.Append("]");
			return true;
		}

		/// <summary>
		/// Quotes and backslashes are escaped, control characters use their short forms, and
		/// everything outside printable ASCII is written as \uXXXX.
		/// </summary>
		static void SerializeString(string text, StringBuilder builder)
		{
			builder.Append("\"");
			foreach(char c in text)
			{
				switch(c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default:
						if(c >= 32 && c <= 126)
						{
							builder.Append(c);
						}
						else
						{
							builder.Append("\\u");
							builder.Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						}
						break;
				}
			}
			builder.Append("\"");
		}
	}
}
