// Stand-in for the Prime31 plugins: the toJson() extension (P31RestKit), P31Prefs (iCloud key-value store) and the StoreKit product and transaction types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace P31RestKit
{
	/// <summary>
	/// Writes dictionaries, lists, strings, numbers, booleans and nulls as JSON text through
	/// System.Text.Json; enums and any other value are written as their ToString() text.
	/// </summary>
	public static class Json
	{
		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object value)
		{
			if (value == null) { w.WriteNullValue(); return; }
			if (value is string) { w.WriteStringValue((string)value); return; }
			if (value is bool) { w.WriteBooleanValue((bool)value); return; }
			IDictionary dict = value as IDictionary;
			if (dict != null)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in dict)
				{
					w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					Write(w, entry.Value);
				}
				w.WriteEndObject();
				return;
			}
			IList items = value as IList;
			if (items != null)
			{
				w.WriteStartArray();
				foreach (object item in items) Write(w, item);
				w.WriteEndArray();
				return;
			}
			if (value is float)
			{
				float f = (float)value;
				if (float.IsNaN(f) || float.IsInfinity(f)) w.WriteNullValue(); else w.WriteNumberValue(f);
				return;
			}
			if (value is double)
			{
				double d = (double)value;
				if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteNullValue(); else w.WriteNumberValue(d);
				return;
			}
			if (value is decimal) { w.WriteNumberValue((decimal)value); return; }
			if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort)
			{
				w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
				return;
			}
			if (value is ulong) { w.WriteNumberValue((ulong)value); return; }
			w.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}
}

namespace Prime31
{
	public static class MiniJsonExtensions
	{
		/// <summary>The dictionary as a JSON object.</summary>
		public static string toJson(this IDictionary obj)
		{
			return P31RestKit.Json.Serialize(obj);
		}

		/// <summary>The list as a JSON array.</summary>
		public static string toJson(this IList obj)
		{
			return P31RestKit.Json.Serialize(obj);
		}
	}
}

/// <summary>
/// The iCloud key-value store. There is no iCloud here: iCloudAvailable is false, and the values
/// live in a local in-memory store.
/// </summary>
public static class P31Prefs
{
	static readonly Dictionary<string, object> s_Store = new Dictionary<string, object>();

	public static bool iCloudAvailable
	{
		get { return false; }
	}

	/// <summary>Pushes the values to iCloud; the local store has nothing to push.</summary>
	public static bool synchronize()
	{
		return true;
	}

	public static bool hasKey(string key)
	{
		return s_Store.ContainsKey(key);
	}

	public static void removeObjectForKey(string key)
	{
		s_Store.Remove(key);
	}

	public static void removeAll()
	{
		s_Store.Clear();
	}

	public static void setInt(string key, int val)
	{
		s_Store[key] = val;
	}

	/// <summary>The value as an int, 0 when the key is missing.</summary>
	public static int getInt(string key)
	{
		object v;
		return s_Store.TryGetValue(key, out v) && v != null && !(v is string) ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : 0;
	}

	public static void setFloat(string key, float val)
	{
		s_Store[key] = val;
	}

	/// <summary>The value as a float, 0 when the key is missing.</summary>
	public static float getFloat(string key)
	{
		object v;
		return s_Store.TryGetValue(key, out v) && v != null && !(v is string) ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : 0f;
	}

	public static void setString(string key, string val)
	{
		s_Store[key] = val;
	}

	/// <summary>The value as a string, null when the key is missing or holds a number.</summary>
	public static string getString(string key)
	{
		object v;
		return s_Store.TryGetValue(key, out v) ? v as string : null;
	}
}

/// <summary>A product the App Store describes.</summary>
public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string description;
	public string price;
	public string currencySymbol;
	public string currencyCode;
	public string formattedPrice;
}

/// <summary>A finished App Store purchase.</summary>
public class StoreKitTransaction
{
	public string productIdentifier;
	public string transactionIdentifier;
	public string base64EncodedTransactionReceipt;
	public int quantity;
}
