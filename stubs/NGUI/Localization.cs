// Stand-in for NGUI's Localization: reads the CSV of keys (first column) and languages (one column
// each, named in the header row) and answers Get(key) in the language set. The language is kept in
// PlayerPrefs under "Language", as NGUI keeps it; changing it sends OnLocalize to every active object,
// as NGUI's broadcast does, so that labels follow.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    static readonly Dictionary<string, string[]> entries = new Dictionary<string, string[]>();
    static string[] languages = new string[0];


    public static string language
    {
        get { return PlayerPrefs.GetString("Language", "English"); }
        set
        {
            if (language == value) return;
            PlayerPrefs.SetString("Language", value);
            var seen = new HashSet<GameObject>();
            foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
                if (seen.Add(m.gameObject)) m.gameObject.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
        }
    }

    public static bool LoadCSV(TextAsset asset, bool merge = false)
    {
        if (asset == null) return false;
        if (!merge) entries.Clear();
        List<string[]> rows = parse(asset.text);
        if (rows.Count == 0) return false;
        string[] header = rows[0];
        languages = new string[header.Length - 1];
        System.Array.Copy(header, 1, languages, 0, languages.Length);
        for (int i = 1; i < rows.Count; i++)
        {
            if (rows[i].Length == 0 || string.IsNullOrEmpty(rows[i][0])) continue;
            string[] values = new string[languages.Length];
            for (int j = 0; j < values.Length; j++) values[j] = j + 1 < rows[i].Length ? rows[i][j + 1].Replace("\\n", "\n") : "";
            entries[rows[i][0]] = values;
        }
        return true;
    }

    /// The text of the key in the current language, English when it has none, else the key itself.
    public static string Get(string key)
    {
        if (key == null) return null;
        if (!entries.TryGetValue(key, out string[] values)) return key;
        int index = System.Array.IndexOf(languages, language), english = System.Array.IndexOf(languages, "English");
        if (index >= 0 && !string.IsNullOrEmpty(values[index])) return values[index];
        return english >= 0 && !string.IsNullOrEmpty(values[english]) ? values[english] : key;
    }

    static List<string[]> parse(string text)
    {
        var rows = new List<string[]>();
        var row = new List<string>();
        var cell = new System.Text.StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(cell.ToString()); cell.Clear();
                rows.Add(row.ToArray()); row.Clear();
            }
            else cell.Append(c);
        }
        if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row.ToArray()); }
        return rows;
    }
}
