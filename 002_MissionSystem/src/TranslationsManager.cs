using NiceJson;
using UnityEngine;

/// <summary>
/// Texts by full id ("SECTION/KEY"), read from the "Translations" data file in a Resources folder.
/// </summary>
public class TranslationsManager
{
    private static TranslationsManager instance;
    private readonly JsonNode translations;

    public static TranslationsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TranslationsManager();
            }
            return instance;
        }
    }

    private TranslationsManager()
    {
        translations = JsonNode.ParseJsonString(Resources.Load<TextAsset>("Translations").text);
    }

    /// <summary>
    /// An id with no translation is returned as it is.
    /// </summary>
    public string GetTranslationWithFullId(string fullId)
    {
        return fullId != null && translations.ContainsKey(fullId) ? (string)translations[fullId] : fullId;
    }
}
