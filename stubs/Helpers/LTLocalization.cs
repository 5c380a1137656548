// Stand-in for the LTLocalization helper: texts by key from one CSV table, in the language saved in PlayerPrefs "Language".
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The table is the TextAsset "Localization": a header row (the key column first, then one column
/// per language code CN, TC, JP, EN, PT, RU) and one row per key; the keys are the Chinese source
/// texts. GetText gives the current language's text, or the key itself when the table has none.
/// </summary>
public static class LTLocalization
{
	const string TableName = "Localization";
	const string LanguagePref = "Language";
	const string DefaultCode = "EN";

	static readonly string[] Codes = { "CN", "TC", "JP", "EN", "PT", "RU" };

	/// <summary>
	/// Language code to (key to text).
	/// </summary>
	static Dictionary<string, Dictionary<string, string>> texts;
	static string currentCode;

	/// <summary>
	/// Loads the table and picks the language: the saved code, else the one for the system
	/// language (English for a language the table lacks), and saves it.
	/// </summary>
	public static void Init()
	{
		LoadTable();
		string code = null;
		if (PlayerPrefs.HasKey(LanguagePref))
		{
			code = PlayerPrefs.GetString(LanguagePref);
		}
		if (System.Array.IndexOf(Codes, code) < 0)
		{
			code = CodeFor(Application.systemLanguage);
		}
		SetCode(code);
	}

	public static string GetText(string key)
	{
		if (currentCode == null)
		{
			Init();
		}
		if (key == null)
		{
			return string.Empty;
		}
		Dictionary<string, string> table;
		string text;
		if (texts.TryGetValue(currentCode, out table) && table.TryGetValue(key, out text) && !string.IsNullOrEmpty(text))
		{
			return text;
		}
		return key;
	}

	/// <summary>
	/// Switches to the language and saves its code; later GetText calls answer in it.
	/// </summary>
	public static void ManualSetLanguage(SystemLanguage language)
	{
		LoadTable();
		SetCode(CodeFor(language));
	}

	/// <summary>
	/// Forgets the table and the language, for a fresh engine (the start and the tests); the next
	/// call initialises again.
	/// </summary>
	internal static void Reset()
	{
		texts = null;
		currentCode = null;
	}

	static void SetCode(string code)
	{
		currentCode = code;
		PlayerPrefs.SetString(LanguagePref, code);
	}

	static string CodeFor(SystemLanguage language)
	{
		switch (language)
		{
			case SystemLanguage.ChineseSimplified:
				return "CN";
			case SystemLanguage.ChineseTraditional:
				return "TC";
			case SystemLanguage.Japanese:
				return "JP";
			case SystemLanguage.English:
				return "EN";
			case SystemLanguage.Portuguese:
				return "PT";
			case SystemLanguage.Russian:
				return "RU";
			default:
				return DefaultCode;
		}
	}

	static void LoadTable()
	{
		if (texts != null)
		{
			return;
		}
		texts = new Dictionary<string, Dictionary<string, string>>();
		TextAsset asset = Resources.Load<TextAsset>(TableName);
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogWarning("LTLocalization: no table \"" + TableName + "\"; keys are shown as they are.");
			return;
		}
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0)
		{
			return;
		}
		List<string> header = rows[0];
		// Column index of each language code in the header; column 0 is the key.
		Dictionary<int, string> columns = new Dictionary<int, string>();
		for (int i = 1; i < header.Count; i++)
		{
			string code = header[i].Trim();
			if (System.Array.IndexOf(Codes, code) >= 0)
			{
				columns[i] = code;
				texts[code] = new Dictionary<string, string>();
			}
		}
		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
			{
				continue;
			}
			foreach (KeyValuePair<int, string> column in columns)
			{
				if (column.Key < row.Count)
				{
					texts[column.Value][row[0]] = row[column.Key];
				}
			}
		}
	}

	/// <summary>
	/// Splits CSV text into rows of fields. A field in double quotes may hold commas, line breaks
	/// and doubled quotes ("") standing for one quote.
	/// </summary>
	static List<List<string>> ParseCsv(string csv)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool inQuotes = false;
		bool rowHasContent = false;
		int start = csv.Length > 0 && csv[0] == '\uFEFF' ? 1 : 0;
		for (int i = start; i < csv.Length; i++)
		{
			char c = csv[i];
			if (inQuotes)
			{
				if (c == '"')
				{
					if (i + 1 < csv.Length && csv[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						inQuotes = false;
					}
				}
				else
				{
					field.Append(c);
				}
				continue;
			}
			switch (c)
			{
				case '"':
					inQuotes = true;
					rowHasContent = true;
					break;
				case ',':
					row.Add(field.ToString());
					field.Clear();
					rowHasContent = true;
					break;
				case '\r':
					break;
				case '\n':
					if (rowHasContent || field.Length > 0)
					{
						row.Add(field.ToString());
						rows.Add(row);
					}
					row = new List<string>();
					field.Clear();
					rowHasContent = false;
					break;
				default:
					field.Append(c);
					rowHasContent = true;
					break;
			}
		}
		if (rowHasContent || field.Length > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
