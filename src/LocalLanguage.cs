/*
 * Loads localized strings from Language.xml into an id-keyed dictionary and returns the text for
 * the current language setting. Each <language> element under <languages> holds one id with
 * Chinese, English and Traditional Chinese variants. GetText picks one of these by
 * LocalStoreManager's language index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using GameCore.Loader;

public class LanguageConfig
{
    public string id;
    public string chinese;
    public string english;
    public string traditionalChinese;
    
    public void Load(XElement element)
    {
        // All four attributes have a non-null default, so a missing variant is stored as an empty
        // string rather than throwing.
        id = element.GetAttribute("id", string.Empty);
        chinese = element.GetAttribute("chinese", string.Empty);
        english = element.GetAttribute("english", string.Empty);
        traditionalChinese = element.GetAttribute("traditionalChinese", string.Empty);
    }

}

public class LocalLanguage : SingleInstance<LocalLanguage>, IXml {
    public Dictionary<string, LanguageConfig> dicLanguage = new Dictionary<string, LanguageConfig>();

    public string Path()
    {
        return "/Data/Language.xml";
    }
    
    public void Load()
    {
        string xmlPath = Helper.GetStreamAssetsByPlatform(Path());
        if (string.IsNullOrEmpty(xmlPath))
        {
            return;
        }
        WWW www = new WWW(xmlPath);
        while (!www.isDone) { }
        if (!string.IsNullOrEmpty(www.text))
        {
            var xmlDoc = XDocument.Parse(www.text);
            var root = xmlDoc.Elements("languages");
            var elements = root.Elements("language");
            foreach (var element in elements)
            {
                LanguageConfig config = new LanguageConfig();
                config.Load(element);
                // Indexer assignment lets a later duplicate id replace the earlier entry.
                dicLanguage[config.id] = config;
            }
        }
        www.Dispose();
    }

    public static string GetText(int id)
    {
        // A numeric id is matched by its decimal text, so 12 looks up "12".
        return GetText(id.ToString());
    }

    public static string GetText(string id)
    {
        // An unknown id returns an empty string instead of throwing.
        if(!SingleInstance<LocalLanguage>.Instance.dicLanguage.ContainsKey(id))
        {
            return string.Empty;
        }
        // 0 selects Chinese, 1 English and 2 Traditional Chinese; any other value falls back to
        // Chinese.
        switch (SingleInstance<LocalStoreManager>.Instance.language)
        { 
            case 0:
                return SingleInstance<LocalLanguage>.Instance.dicLanguage[id].chinese;
            case 1:
                return SingleInstance<LocalLanguage>.Instance.dicLanguage[id].english;
            case 2:
                return SingleInstance<LocalLanguage>.Instance.dicLanguage[id].traditionalChinese;
            default:
                return SingleInstance<LocalLanguage>.Instance.dicLanguage[id].chinese;
        }
    }


}
