using UnityEngine;
using System.Collections.Generic;

public enum ELanguages
{
    English,
    German
}

/// <summary>
/// The texts of every language, read from Resources/loca.txt: a header line naming the languages,
/// then one line a key, with a text a language, separated by tabs.
/// </summary>
public static class GLoca
{
    public static ELanguages currentLanguage = ELanguages.English;

    static Dictionary<string, string[]> s_texts;

    /// <summary>The current language's text for the key with the args formatted in; the key itself when missing.</summary>
    public static string GetText(string _key, params object[] _args)
    {
        if (s_texts == null)
        {
            s_texts = new Dictionary<string, string[]>();
            TextAsset file = Helpers.GetResource<TextAsset>("loca");
            string[] lines = file.text.Replace("\r", "").Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                s_texts[cells[0]] = cells;
            }
        }
        string[] texts;
        int column = (int)currentLanguage + 1;
        string text = s_texts.TryGetValue(_key, out texts) && texts.Length > column ? texts[column] : _key;
        return _args.Length > 0 ? string.Format(text, _args) : text;
    }
}

/// <summary>
/// A localised label: made from a key, its text is fetched in the current language when it is made.
/// </summary>
public class LString
{
    string m_text;

    public LString(string _key)
    {
        m_text = GLoca.GetText(_key);
    }

    public static implicit operator LString(string _key)
    {
        return new LString(_key);
    }

    public static explicit operator LString(ELanguages _language)
    {
        return new LString(_language.ToString());
    }

    public static implicit operator string(LString _label)
    {
        return _label.m_text;
    }

    public override string ToString()
    {
        return m_text;
    }
}
