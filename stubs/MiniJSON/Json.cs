// Stand-in for MiniJSON (MiniJSON.Json): JSON to Dictionary<string, object>, List<object>, long, double, string, bool and null and back; parsing is done by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>The value of a JSON text, or null when the text is null or not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				JsonDocumentOptions options = new JsonDocumentOptions();
				options.AllowTrailingCommas = true;
				options.CommentHandling = JsonCommentHandling.Skip;
				using (JsonDocument doc = JsonDocument.Parse(json, options))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					string raw = e.GetRawText();
					long l;
					// Text with '.', 'e' or 'E', or too big for a long, becomes a double, so "1e5"
					// gives 100000.0 here; MiniJSON looks only for '.' and gives 0 for "1e5".
					if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
						return l;
					return double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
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
			StringBuilder sb = new StringBuilder();
			SerializeValue(obj, sb);
			return sb.ToString();
		}

		static void SerializeValue(object value, StringBuilder sb)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string)
			{
				SerializeString((string)value, sb);
			}
			else if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary)
			{
				IDictionary dict = (IDictionary)value;
				sb.Append('{');
				bool first = true;
				foreach (object key in dict.Keys)
				{
					if (!first)
						sb.Append(',');
					SerializeString(key.ToString(), sb);
					sb.Append(':');
					SerializeValue(dict[key], sb);
					first = false;
				}
				sb.Append('}');
			}
			else if (value is IList)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in (IList)value)
				{
					if (!first)
						sb.Append(',');
					SerializeValue(item, sb);
					first = false;
				}
				sb.Append(']');
			}
			else if (value is char)
			{
				SerializeString(new string((char)value, 1), sb);
			}
			else if (value is Enum)
			{
				// An enum is written as its number, e.g. a member with value 2 as 2, whereas
				// MiniJSON writes the enum's name as a string.
				sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
			}
			else if (value is float)
			{
				sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is double)
			{
				sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is decimal)
			{
				sb.Append(((decimal)value).ToString(CultureInfo.InvariantCulture));
			}
			else if (value is int || value is uint || value is long || value is ulong || value is short || value is ushort || value is sbyte || value is byte)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else
			{
				SerializeString(value.ToString(), sb);
			}
		}

		static void SerializeString(string str, StringBuilder sb)
		{
			sb.Append('"');
			foreach (char c in str)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c >= 32 && c <= 126)
							sb.Append(c);
						else
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						break;
				}
			}
			sb.Append('"');
		}
	}
}
