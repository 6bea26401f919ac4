// Stand-in for the JSONObject plugin: a JSON tree whose parsing and printing are handed to System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// One JSON value. Objects keep their values in list and the matching names in keys; arrays keep
/// their items in list; numbers are floats in n.
/// </summary>
public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	public bool b;

	public JSONObject() { }

	public JSONObject(Type t)
	{
		type = t;
	}

	/// <summary>Parses JSON text. Empty text gives a NULL; text that is not JSON is logged and gives a NULL.</summary>
	public JSONObject(string json)
	{
		if (json == null || json.Trim().Length == 0) return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				Read(doc.RootElement);
		}
		catch (JsonException)
		{
			Debug.LogWarning("improper JSON formatting:" + json);
			type = Type.NULL;
			list.Clear();
			keys.Clear();
		}
	}

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject())
				{
					JSONObject child = new JSONObject();
					child.Read(p.Value);
					keys.Add(p.Name);
					list.Add(child);
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement item in e.EnumerateArray())
				{
					JSONObject child = new JSONObject();
					child.Read(item);
					list.Add(child);
				}
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = (float)e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	/// <summary>Appends an item; a value that is not an array becomes one.</summary>
	public void Add(JSONObject obj)
	{
		if (obj == null) return;
		if (type != Type.ARRAY)
		{
			type = Type.ARRAY;
			keys.Clear();
		}
		list.Add(obj);
	}

	/// <summary>Adds a named value; a value that is not an object becomes one (an array's items named by their index).</summary>
	public void AddField(string name, JSONObject obj)
	{
		if (obj == null) return;
		if (type != Type.OBJECT)
		{
			keys.Clear();
			if (type == Type.ARRAY)
				for (int i = 0; i < list.Count; i++) keys.Add(i.ToString());
			else
				list.Clear();
			type = Type.OBJECT;
		}
		keys.Add(name);
		list.Add(obj);
	}
	public void AddField(string name, string val)
	{
		JSONObject o = new JSONObject(Type.STRING);
		o.str = val;
		AddField(name, o);
	}
	public void AddField(string name, float val)
	{
		JSONObject o = new JSONObject(Type.NUMBER);
		o.n = val;
		AddField(name, o);
	}
	public void AddField(string name, int val)
	{
		AddField(name, (float)val);
	}
	public void AddField(string name, bool val)
	{
		JSONObject o = new JSONObject(Type.BOOL);
		o.b = val;
		AddField(name, o);
	}

	/// <summary>The value named so, null when there is none (or this is not an object).</summary>
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT) return null;
		int i = keys.IndexOf(name);
		return i >= 0 && i < list.Count ? list[i] : null;
	}

	public bool HasField(string name)
	{
		return GetField(name) != null;
	}

	public JSONObject this[int index]
	{
		get { return index >= 0 && index < list.Count ? list[index] : null; }
	}

	public JSONObject this[string name]
	{
		get { return GetField(name); }
	}

	public int Count
	{
		get { return list.Count; }
	}

	/// <summary>Compact JSON text.</summary>
	public string print()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				Write(writer);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	void Write(Utf8JsonWriter w)
	{
		switch (type)
		{
			case Type.OBJECT:
				w.WriteStartObject();
				for (int i = 0; i < list.Count && i < keys.Count; i++)
				{
					w.WritePropertyName(keys[i] ?? "");
					if (list[i] == null) w.WriteNullValue(); else list[i].Write(w);
				}
				w.WriteEndObject();
				break;
			case Type.ARRAY:
				w.WriteStartArray();
				foreach (JSONObject item in list)
					if (item == null) w.WriteNullValue(); else item.Write(w);
				w.WriteEndArray();
				break;
			case Type.STRING:
				if (str == null) w.WriteNullValue(); else w.WriteStringValue(str);
				break;
			case Type.NUMBER:
				if (float.IsNaN(n) || float.IsInfinity(n)) w.WriteNullValue(); else w.WriteNumberValue(n);
				break;
			case Type.BOOL:
				w.WriteBooleanValue(b);
				break;
			default:
				w.WriteNullValue();
				break;
		}
	}

	public override string ToString()
	{
		return print();
	}
}
