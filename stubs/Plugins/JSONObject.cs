// Stand-in for the JSONObject class that two of the ad SDKs each carried a copy of: a JSON tree parsed with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace BecomeAd.Json
{
	public class JSONObject : JsonTree<JSONObject>
	{
		public JSONObject()
		{
		}

		public JSONObject(string str)
		{
			Parse(str);
		}
	}
}

namespace PelraRa.Json
{
	public class JSONObject : JsonTree<JSONObject>
	{
		public JSONObject()
		{
		}

		public JSONObject(string str)
		{
			Parse(str);
		}
	}
}

// Text that is not JSON gives an empty node (list null). list holds an array's items or an object's values.
public abstract class JsonTree<T> where T : JsonTree<T>, new()
{
	public List<T> list;
	List<string> keys;
	public string str;
	public float n;

	public int Count
	{
		get { return list == null ? 0 : list.Count; }
	}

	public T this[int index]
	{
		get { return list != null && index >= 0 && index < list.Count ? list[index] : null; }
	}

	public T this[string name]
	{
		get { return GetField(name); }
	}

	public T GetField(string name)
	{
		int i = keys == null ? -1 : keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	protected void Parse(string text)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				Fill(doc.RootElement);
		}
		catch (Exception)
		{
		}
	}

	void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				list = new List<T>();
				keys = new List<string>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(Node(p.Value));
				}
				break;
			case JsonValueKind.Array:
				list = new List<T>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(Node(item));
				break;
			case JsonValueKind.String:
				str = e.GetString();
				float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out n);
				break;
			case JsonValueKind.Number:
				str = e.GetRawText();
				n = (float)e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				str = e.GetRawText();
				break;
		}
	}

	static T Node(JsonElement e)
	{
		T node = new T();
		node.Fill(e);
		return node;
	}
}
