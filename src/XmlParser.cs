using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads a Resources xml table: one T per &lt;row&gt;, each attribute sets the public field (or property)
/// of the same name. Unknown attributes are ignored; absent ones keep the field's initializer.
/// </summary>
public class XmlParser
{
	// encrypted / external: 게임 전체에서 항상 false (Resources 평문 xml만 읽음)
	public static List<T> Read<T>(string path, bool encrypted, bool external = false) where T : new()
	{
		List<T> list = new List<T>();
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			Debug.LogError("XmlParser : not found " + path);
			return list;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);

		Type type = typeof(T);
		foreach (XmlElement row in doc.GetElementsByTagName("row"))
		{
			T data = new T();
			object boxed = data;
			foreach (XmlAttribute attr in row.Attributes)
			{
				FieldInfo field = type.GetField(attr.Name, BindingFlags.Public | BindingFlags.Instance);
				PropertyInfo property = field == null ? type.GetProperty(attr.Name, BindingFlags.Public | BindingFlags.Instance) : null;
				Type valueType = field != null ? field.FieldType : (property != null && property.CanWrite ? property.PropertyType : null);
				string text = valueType == typeof(string) ? attr.Value : attr.Value.Trim();
				// 모르는 속성, 빈 숫자 칸은 초기값 유지
				if (valueType == null || (valueType != typeof(string) && text.Length == 0))
				{
					continue;
				}

				object value = Convert.ChangeType(text, valueType, CultureInfo.InvariantCulture);
				if (field != null)
				{
					field.SetValue(boxed, value);
				}
				else
				{
					property.SetValue(boxed, value, null);
				}
			}
			list.Add((T)boxed);
		}
		return list;
	}
}
