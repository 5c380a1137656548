// Stand-in for the XmlSaver helper: objects to XML text with XmlSerializer, and XML text to and from plain files.
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public class XmlSaver
{
	static readonly Encoding FileEncoding = new UTF8Encoding(false);

	public string SerializeObject(object pObject, Type ty)
	{
		XmlSerializer serializer = new XmlSerializer(ty);
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Encoding = FileEncoding;
		settings.Indent = true;
		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				serializer.Serialize(writer, pObject);
			}
			return FileEncoding.GetString(stream.ToArray());
		}
	}

	public object DeserializeObject(string pXmlizedString, Type ty)
	{
		XmlSerializer serializer = new XmlSerializer(ty);
		using (StringReader reader = new StringReader(pXmlizedString))
		{
			return serializer.Deserialize(reader);
		}
	}

	/// <summary>
	/// Writes the text to the file, replacing it; the folder is created if missing.
	/// </summary>
	public void CreateXML(string fileName, string thisData)
	{
		string folder = Path.GetDirectoryName(fileName);
		if (!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
		File.WriteAllText(fileName, thisData, FileEncoding);
	}

	public string LoadXML(string fileName)
	{
		return File.ReadAllText(fileName, FileEncoding);
	}

	public bool hasFile(string fileName)
	{
		return File.Exists(fileName);
	}

	public void DeleteFile(string fileName)
	{
		if (File.Exists(fileName))
		{
			File.Delete(fileName);
		}
	}
}
