// Stand-in for the NGUI asset's Localization and UILocalize (own code, not NGUI's). The table is
// Resources/Localization.csv: a header `KEY,English,Chinese,...` then one row per key; fields may be quoted
// ("" for a quote, line breaks allowed), and a literal \n in a field becomes a line break.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> mDict;
    static TextAsset mAsset;
    static string[] mLanguages = new string[0];
    static string mLanguage;
    static int mIndex;

    /// <summary>Drops the table and the chosen language (for an engine reset).</summary>
    internal static void Forget() { mDict = null; mAsset = null; mLanguages = new string[0]; mLanguage = null; mIndex = 0; }

    /// <summary>(Re)reads the table whenever Resources hands back a different asset (e.g. after a reset).</summary>
    static void Load()
    {
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (mDict != null && ReferenceEquals(asset, mAsset)) return;
        Forget();
        mAsset = asset;
        mDict = new Dictionary<string, string[]>();
        if (asset == null || string.IsNullOrEmpty(asset.text)) return;
        List<List<string>> rows = ParseCsv(asset.text);
        if (rows.Count == 0) return;
        List<string> header = rows[0];
        mLanguages = header.GetRange(1, header.Count - 1).ToArray();
        for (int r = 1; r < rows.Count; ++r)
        {
            List<string> row = rows[r];
            if (row.Count < 2 || string.IsNullOrEmpty(row[0])) continue;
            mDict[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
        }
    }

    static List<List<string>> ParseCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false, any = false;
        int i = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
        for (; i < text.Length; ++i)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
                else quoted = false;
            }
            else if (c == '"') { quoted = true; any = true; }
            else if (c == ',') { row.Add(field.ToString().Replace("\\n", "\n")); field.Clear(); any = true; }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
                if (any || field.Length > 0) { row.Add(field.ToString().Replace("\\n", "\n")); rows.Add(row); }
                row = new List<string>(); field.Clear(); any = false;
            }
            else { field.Append(c); any = true; }
        }
        if (any || field.Length > 0) { row.Add(field.ToString().Replace("\\n", "\n")); rows.Add(row); }
        return rows;
    }

    /// <summary>
    /// The current column. Starts from the saved PlayerPrefs "Language" (default "English"). Setting it
    /// saves it and sends OnLocalize to every active object.
    /// </summary>
    public static string language
    {
        get
        {
            Load();
            if (mLanguage == null) Select(PlayerPrefs.GetString("Language", "English"));
            return mLanguage;
        }
        set
        {
            Load();
            if (mLanguage == value) return;
            Select(value);
            PlayerPrefs.SetString("Language", value);
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                if (go.transform.parent == null)
                    go.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>An unknown language keeps its name but reads the first column.</summary>
    static void Select(string lang)
    {
        mLanguage = lang;
        mIndex = System.Array.IndexOf(mLanguages, lang);
        if (mIndex < 0) mIndex = 0;
    }

    /// <summary>The text for key in the current language (the first column when that cell is empty); the key itself when missing.</summary>
    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key)) return key;
        string lang = language;
        string[] vals;
        if (!mDict.TryGetValue(key, out vals) || vals.Length == 0) return key;
        string s = mIndex < vals.Length ? vals[mIndex] : null;
        return string.IsNullOrEmpty(s) ? vals[0] : s;
    }

    public static string Format(string key, params object[] parameters)
    {
        string fmt = Get(key);
        try { return string.Format(fmt, parameters); }
        catch (System.FormatException) { Debug.LogError("Localization.Format: bad format for key '" + key + "'"); return fmt; }
    }
}

/// <summary>Sets its UILabel text (or UISprite name) from Localization.Get(key) at Start, re-enable and OnLocalize.</summary>
public class UILocalize : MonoBehaviour
{
    /// <summary>Empty: the label's text at first localization becomes the key.</summary>
    public string key;

    [System.NonSerialized] bool mStarted;

    protected void OnEnable() { if (mStarted) OnLocalize(); }

    protected void Start() { mStarted = true; OnLocalize(); }

    protected void OnLocalize()
    {
        UIWidget w = GetComponent<UIWidget>();
        UILabel label = w as UILabel;
        if (string.IsNullOrEmpty(key) && label != null) key = label.text;
        if (string.IsNullOrEmpty(key)) return;
        string val = Localization.Get(key);
        if (string.IsNullOrEmpty(val)) return;
        if (label != null) label.text = val;
        else
        {
            UISprite sprite = w as UISprite;
            if (sprite != null) { sprite.spriteName = val; sprite.MakePixelPerfect(); }
        }
    }
}
