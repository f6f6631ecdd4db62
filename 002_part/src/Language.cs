using UnityEngine;
using System.Collections.Generic;

public enum LanguageCode { English, Germany, Spain, France, Italy, Brazil, Finnish, Swedish, Norwegian, Denmark }

/// <summary>
/// Localized strings from Resources/Strings.txt: one line per id, "id|English|Germany|...", the
/// columns in LanguageCode order. A missing or empty translation falls back to English, and an
/// unknown id is returned as it is.
/// </summary>
public static class Language
{
	public static LanguageCode useLang = LanguageCode.English;

	private static Dictionary<string, string[]> table;

	public static string Get(string id)
	{
		if (table == null)
		{
			table = new Dictionary<string, string[]>();
			TextAsset asset = (TextAsset)Resources.Load("Strings");
			foreach (string line in asset.text.Split('\n'))
			{
				string[] columns = line.TrimEnd('\r').Split('|');
				if (columns.Length > 1)
					table[columns[0]] = columns;
			}
		}
		string[] row;
		if (!table.TryGetValue(id, out row))
			return id;
		int column = (int)useLang + 1;
		return (column < row.Length && row[column] != string.Empty) ? row[column] : row[1];
	}
}
