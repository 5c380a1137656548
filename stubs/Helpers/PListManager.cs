// Stand-in for the community PListManager script: reads and writes Apple property-list XML as Hashtables.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Reads a plist file whose root is a dict into a Hashtable, and writes one back. Values map as:
/// dict = Hashtable, array = ArrayList, string = string, integer = long, real = double,
/// true/false = bool, date = DateTime (UTC), data = byte[]. On writing, int, long, float and
/// double are taken too, and any IList is written as an array.
/// </summary>
public static class PListManager
{
	/// <summary>
	/// False, with a null table, when the file is missing or is not a plist with a dict at its
	/// root.
	/// </summary>
	public static bool ParsePListFile(string path, out Hashtable plist)
	{
		plist = null;
		if (!File.Exists(path))
		{
			return false;
		}

		XmlDocument document = new XmlDocument();
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		try
		{
			using (XmlReader reader = XmlReader.Create(path, settings))
			{
				document.Load(reader);
			}
			XmlElement root = document.DocumentElement;
			if (root == null || root.Name != "plist")
			{
				return false;
			}
			XmlElement top = FirstElement(root);
			if (top == null || top.Name != "dict")
			{
				return false;
			}
			plist = (Hashtable)ReadValue(top);
			return true;
		}
		catch (XmlException)
		{
			return false;
		}
		catch (FormatException)
		{
			return false;
		}
	}

	public static void SavePlistToFile(string path, Hashtable plist)
	{
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Encoding = new UTF8Encoding(false);
		settings.Indent = true;
		settings.IndentChars = "\t";
		using (XmlWriter writer = XmlWriter.Create(path, settings))
		{
			writer.WriteStartDocument();
			writer.WriteDocType("plist", "-//Apple//DTD PLIST 1.0//EN", "http://www.apple.com/DTDs/PropertyList-1.0.dtd", null);
			writer.WriteStartElement("plist");
			writer.WriteAttributeString("version", "1.0");
			WriteValue(writer, plist);
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}
	}

	static XmlElement FirstElement(XmlNode node)
	{
		foreach (XmlNode child in node.ChildNodes)
		{
			if (child is XmlElement)
			{
				return (XmlElement)child;
			}
		}
		return null;
	}

	static object ReadValue(XmlElement element)
	{
		switch (element.Name)
		{
			case "dict":
				Hashtable dict = new Hashtable();
				string key = null;
				foreach (XmlNode child in element.ChildNodes)
				{
					XmlElement item = child as XmlElement;
					if (item == null)
					{
						continue;
					}
					if (item.Name == "key")
					{
						key = item.InnerText;
					}
					else if (key != null)
					{
						dict[key] = ReadValue(item);
						key = null;
					}
					else
					{
						throw new FormatException("plist dict value without a key: " + item.Name);
					}
				}
				return dict;
			case "array":
				ArrayList list = new ArrayList();
				foreach (XmlNode child in element.ChildNodes)
				{
					if (child is XmlElement)
					{
						list.Add(ReadValue((XmlElement)child));
					}
				}
				return list;
			case "string":
				return element.InnerText;
			case "integer":
				return long.Parse(element.InnerText.Trim(), CultureInfo.InvariantCulture);
			case "real":
				return double.Parse(element.InnerText.Trim(), CultureInfo.InvariantCulture);
			case "true":
				return true;
			case "false":
				return false;
			case "date":
				return DateTime.Parse(element.InnerText.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			case "data":
				return Convert.FromBase64String(element.InnerText.Trim());
			default:
				throw new FormatException("unknown plist element: " + element.Name);
		}
	}

	static void WriteValue(XmlWriter writer, object value)
	{
		if (value is string)
		{
			writer.WriteElementString("string", (string)value);
		}
		else if (value is bool)
		{
			writer.WriteStartElement((bool)value ? "true" : "false");
			writer.WriteEndElement();
		}
		else if (value is int || value is long)
		{
			writer.WriteElementString("integer", Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
		}
		else if (value is float || value is double)
		{
			writer.WriteElementString("real", Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value is DateTime)
		{
			writer.WriteElementString("date", ((DateTime)value).ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));
		}
		else if (value is byte[])
		{
			writer.WriteElementString("data", Convert.ToBase64String((byte[])value));
		}
		else if (value is Hashtable)
		{
			// A Hashtable has no order: keys are written sorted, so saving the same table gives the
			// same file.
			Hashtable dict = (Hashtable)value;
			ArrayList keys = new ArrayList();
			foreach (object key in dict.Keys)
			{
				keys.Add(key.ToString());
			}
			keys.Sort(StringComparer.Ordinal);
			writer.WriteStartElement("dict");
			foreach (string key in keys)
			{
				writer.WriteElementString("key", key);
				WriteValue(writer, dict[key]);
			}
			writer.WriteEndElement();
		}
		else if (value is IList)
		{
			writer.WriteStartElement("array");
			foreach (object item in (IList)value)
			{
				WriteValue(writer, item);
			}
			writer.WriteEndElement();
		}
		else
		{
			throw new ArgumentException("no plist form for " + (value == null ? "null" : value.GetType().ToString()));
		}
	}
}
