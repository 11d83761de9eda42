/*
 * Maps English language names to two-letter codes, filling a shared dictionary on first read and
 * looking names up in it.
 */
using System.Collections.Generic;

public sealed class LangCodeMap
{
	LangCodeMap()
	{
	}
	
	static Dictionary<string, string> _map = new Dictionary<string, string>();
	public static Dictionary<string, string> Map
	{
		get
		{
			// The table is filled only while it is empty, so the first Map read populates it;
			// because the dictionary is public, clearing it from outside makes the next read
			// rebuild it.
			if(_map.Count == 0)
			{
				_map.Add("Afrikaans", "af");
				_map.Add("Arabic", "ar");
				_map.Add("Basque", "eu");
				_map.Add("Belarusian", "be");
				_map.Add("Bulgarian", "bg");
				_map.Add("Catalan", "ca");
				_map.Add("Chinese", "zh");
				_map.Add("Czech", "cs");
				_map.Add("Danish", "da");
				_map.Add("Dutch", "nl");
				_map.Add("English", "en");
				_map.Add("Estonian", "et");
				_map.Add("Faroese", "fo");
				_map.Add("Finnish", "fi");
				_map.Add("French", "fr");
				_map.Add("German", "de");
				_map.Add("Greek", "el");
				_map.Add("Hebrew", "he");
				_map.Add("Icelandic", "is");
				_map.Add("Indonesian", "id");
				_map.Add("Italian", "it");
				_map.Add("Japanese", "ja");
				_map.Add("Korean", "ko");
				_map.Add("Latvian", "lv");
				_map.Add("Lithuanian", "lt");
				_map.Add("Norwegian", "nb");
				_map.Add("Portuguese", "pt");
				_map.Add("Romanian", "ro");
				_map.Add("Russian", "ru");
				_map.Add("SerboCroatian", "sr");
				_map.Add("Slovenian", "sl");
				_map.Add("Spanish", "es");
				_map.Add("Swedish", "sv");
				_map.Add("Thai", "th");
				_map.Add("Turkish", "tr");
				_map.Add("Ukrainian", "uk");
				_map.Add("Vietnamese", "vi");
				// Unknown falls back to English, so two names map to en.
				_map.Add("Unknown", "en");
				_map.Add("Hungarian", "hu");
			}

			return _map;
		}
	}

	public static string GetCode(string lang)
	{
		string lc;
		// Lookup is exact and case-sensitive; for a name not in the table, such as "english",
		// TryGetValue leaves lc null and null is returned.
		LangCodeMap.Map.TryGetValue(lang, out lc);
		return lc;
	}	
}
