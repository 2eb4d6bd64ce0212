using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the text table of the current language, read from Resources/Config/Language_<Name>.
/// </summary>
public class LanguageDataModule : Module
{
    [Serializable]
    private class TextRow
    {
        public int id;
        public string text;
    }

    private Dictionary<int, string> m_texts = new Dictionary<int, string>();

    public LanguageType CurLanguage { get; private set; }

    public string GetName()
    {
        return DataNames.LanguageDataModule;
    }

    /// <summary>
    /// Loads the language's table; a language without a table falls back to English.
    /// </summary>
    public void LoadLanguage(LanguageType type)
    {
        string name = type.ToString();
        List<string> rows = LocalModels.LocalBean.ReadRows("Config/Language_" + name.Substring(0, 1) + name.Substring(1).ToLower());
        if (rows == null && type != LanguageType.ENGLISH)
        {
            LoadLanguage(LanguageType.ENGLISH);
            return;
        }
        m_texts.Clear();
        foreach (string row in rows ?? new List<string>())
        {
            TextRow text = JsonUtility.FromJson<TextRow>(row);
            m_texts[text.id] = text.text;
        }
        CurLanguage = type;
    }

    /// <summary>
    /// The text with this id (empty when the table has none); loads the table on first use.
    /// </summary>
    public string GetText(int id)
    {
        if (m_texts.Count == 0)
        {
            LoadLanguage(CurLanguage);
        }
        string text;
        return m_texts.TryGetValue(id, out text) ? text : string.Empty;
    }

    public void SubscribeEvents(EventSystem eventSystem)
    {
    }

    public void HandleEvent(EventObject eventObject)
    {
    }
}
