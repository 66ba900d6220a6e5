// Stand-in for the MiniJSON script that came with the sign-in plugins (not that script): the same
// calls, with the parsing and writing handed on to LitJson.
using System;
using System.Collections;

using LitJson;

public static class MiniJSON
{
	/// <summary>
	/// Parses JSON text: objects as Hashtable, arrays as ArrayList, numbers as double, strings, bool
	/// and null. Text that is not JSON gives null.
	/// </summary>
	public static object JsonDecode(string __json)
	{
		JsonData __data;
		try
		{
			__data = JsonMapper.ToObject(__json);
		}
		catch (JsonException)
		{
			return null;
		}
		return FromJsonData(__data);
	}

	/// <summary>
	/// Writes IDictionary, IList, strings, numbers, bool and null as JSON text; null when the value
	/// holds anything else.
	/// </summary>
	public static string JsonEncode(object __json)
	{
		JsonWriter __writer = new JsonWriter();
		if (!WriteValue(__writer, __json))
			return null;
		return __writer.ToString();
	}

	static object FromJsonData(JsonData __data)
	{
		if (__data == null)
			return null;

		switch (__data.GetJsonType())
		{
			case JsonType.Object:
			{
				Hashtable __table = new Hashtable();
				foreach (string __key in __data.Keys)
					__table[__key] = FromJsonData(__data[__key]);
				return __table;
			}
			case JsonType.Array:
			{
				ArrayList __list = new ArrayList();
				for (int i = 0; i < __data.Count; ++i)
					__list.Add(FromJsonData(__data[i]));
				return __list;
			}
			case JsonType.String: return (string)__data;
			case JsonType.Int: return (double)(int)__data;
			case JsonType.Long: return (double)(long)__data;
			case JsonType.Double: return (double)__data;
			case JsonType.Boolean: return (bool)__data;
		}
		return null;
	}

	static bool WriteValue(JsonWriter __writer, object __value)
	{
		if (__value == null || __value is string)
		{
			__writer.Write((string)__value);
		}
		else if (__value is bool)
		{
			__writer.Write((bool)__value);
		}
		else if (__value is int || __value is long || __value is short || __value is byte)
		{
			__writer.Write(Convert.ToInt64(__value));
		}
		else if (__value is double || __value is float || __value is decimal)
		{
			__writer.Write(Convert.ToDouble(__value));
		}
		else if (__value is IDictionary)
		{
			__writer.WriteObjectStart();
			foreach (DictionaryEntry __entry in (IDictionary)__value)
			{
				__writer.WritePropertyName(__entry.Key.ToString());
				if (!WriteValue(__writer, __entry.Value))
					return false;
			}
			__writer.WriteObjectEnd();
		}
		else if (__value is IList)
		{
			__writer.WriteArrayStart();
			foreach (object __item in (IList)__value)
			{
				if (!WriteValue(__writer, __item))
					return false;
			}
			__writer.WriteArrayEnd();
		}
		else
		{
			return false;
		}
		return true;
	}
}
