// Stand-in for Unity's UnityEngine.JsonUtility: JSON of an object's public and [SerializeField] fields (nested [Serializable] classes,
// arrays and lists), as Unity writes and reads it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			List<Type> chain = new List<Type>();
			for (Type b = t; b != null && b != typeof(object) && b != typeof(Object) && b != typeof(Component) && b != typeof(Behaviour) && b != typeof(MonoBehaviour); b = b.BaseType)
				chain.Insert(0, b);
			foreach (Type b in chain)
			{
				foreach (FieldInfo f in b.GetFields(Fields | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						yield return f;
				}
			}
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			if (typeof(Object).IsAssignableFrom(type))
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			object obj = EngineSerialization.CreatePlain(type);
			// Malformed JSON throws the JsonException of System.Text.Json here, unlike Unity,
			// which throws an ArgumentException for a JSON parse error.
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
				obj = ReadObject(doc.RootElement, type, obj, 0);
			return obj;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
				return;
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
				ReadObject(doc.RootElement, objectToOverwrite.GetType(), objectToOverwrite, 0);
		}

		private static object ReadObject(JsonElement e, Type type, object target, int depth)
		{
			if (e.ValueKind != JsonValueKind.Object || depth > 10)
				return target;
			foreach (FieldInfo f in SerializedFields(type))
			{
				JsonElement v;
				if (!e.TryGetProperty(f.Name, out v))
					continue;
				object current = f.GetValue(target);
				object value;
				if (TryRead(v, f.FieldType, current, depth, out value))
					f.SetValue(target, value);
			}
			return target;
		}

		private static bool TryRead(JsonElement v, Type t, object current, int depth, out object value)
		{
			value = null;
			try
			{
				if (t == typeof(string))
				{
					if (v.ValueKind == JsonValueKind.String) { value = v.GetString(); return true; }
					if (v.ValueKind == JsonValueKind.Null) { value = ""; return true; }
					return false;
				}
				if (t == typeof(bool))
				{
					if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) { value = v.GetBoolean(); return true; }
					if (v.ValueKind == JsonValueKind.Number) { value = v.GetDouble() != 0; return true; }
					return false;
				}
				if (t.IsEnum)
				{
					if (v.ValueKind == JsonValueKind.Number) { value = Enum.ToObject(t, v.GetInt64()); return true; }
					return false;
				}
				if (t.IsPrimitive || t == typeof(decimal))
				{
					if (v.ValueKind != JsonValueKind.Number)
						return false;
					if (t == typeof(float)) value = (float)v.GetDouble();
					else if (t == typeof(double)) value = v.GetDouble();
					else if (t == typeof(decimal)) value = v.GetDecimal();
					else value = Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
					if (t == typeof(long)) value = v.GetInt64();
					else if (t == typeof(ulong)) value = v.GetUInt64();
					else if (t == typeof(int)) value = (int)v.GetDouble();
					return true;
				}
				if (t.IsArray)
				{
					if (v.ValueKind != JsonValueKind.Array)
						return false;
					Type et = t.GetElementType();
					List<object> items = ReadItems(v, et, depth);
					Array a = Array.CreateInstance(et, items.Count);
					for (int i = 0; i < items.Count; i++)
						a.SetValue(items[i], i);
					value = a;
					return true;
				}
				if (EngineSerialization.IsListType(t))
				{
					if (v.ValueKind != JsonValueKind.Array)
						return false;
					Type et = t.GetGenericArguments()[0];
					IList l = (IList)Activator.CreateInstance(t);
					foreach (object o in ReadItems(v, et, depth))
						l.Add(o);
					value = l;
					return true;
				}
				if (typeof(Object).IsAssignableFrom(t))
					return false;
				if (v.ValueKind == JsonValueKind.Object)
				{
					object inner = current ?? EngineSerialization.CreatePlain(t);
					value = ReadObject(v, t, inner, depth + 1);
					return true;
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		private static List<object> ReadItems(JsonElement v, Type et, int depth)
		{
			List<object> items = new List<object>();
			foreach (JsonElement item in v.EnumerateArray())
			{
				object o;
				if (!TryRead(item, et, null, depth + 1, out o))
					o = et.IsValueType ? Activator.CreateInstance(et) : null;
				items.Add(o);
			}
			return items;
		}

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			StringBuilder sb = new StringBuilder();
			WriteObject(sb, obj, 0);
			if (!prettyPrint)
				return sb.ToString();
			using (JsonDocument doc = JsonDocument.Parse(sb.ToString()))
				return JsonSerializer.Serialize(doc.RootElement, new JsonSerializerOptions { WriteIndented = true });
		}

		private static void WriteObject(StringBuilder sb, object obj, int depth)
		{
			sb.Append('{');
			bool first = true;
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				if (!first)
					sb.Append(',');
				first = false;
				sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
				WriteValue(sb, f.GetValue(obj), f.FieldType, depth + 1);
			}
			sb.Append('}');
		}

		private static void WriteValue(StringBuilder sb, object v, Type t, int depth)
		{
			if (t == typeof(string))
			{
				sb.Append(JsonSerializer.Serialize((string)v ?? ""));
				return;
			}
			if (v == null)
			{
				if (t.IsArray || EngineSerialization.IsListType(t))
					sb.Append("[]");
				else if (typeof(Object).IsAssignableFrom(t))
					sb.Append("{\"instanceID\":0}");
				else if (depth < 10 && EngineSerialization.IsSerializableClass(t))
					WriteObject(sb, EngineSerialization.CreatePlain(t), depth);
				else
					sb.Append("null");
				return;
			}
			if (v is bool)
			{
				sb.Append((bool)v ? "true" : "false");
				return;
			}
			if (t.IsEnum)
			{
				sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
				return;
			}
			if (v is float)
			{
				sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
				return;
			}
			if (v is double)
			{
				sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
				return;
			}
			if (t.IsPrimitive || v is decimal)
			{
				sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
				return;
			}
			IList list = v as IList;
			if (list != null)
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					WriteValue(sb, list[i], et, depth + 1);
				}
				sb.Append(']');
				return;
			}
			Object uo = v as Object;
			if ((object)uo != null)
			{
				sb.Append("{\"instanceID\":").Append(uo.GetInstanceID()).Append('}');
				return;
			}
			if (depth > 10)
			{
				sb.Append("{}");
				return;
			}
			WriteObject(sb, v, depth);
		}
	}
}
