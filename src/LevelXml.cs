/*
 * Loads level definitions from a streaming-asset XML file into a list and an id-keyed dictionary.
 * Load reads each <level> under <levels> into a LevelConfig. For a non-random level with a
 * configId, it also reads /Data/{configId}.xml, whose <config> entries become SpecialLevelConfig
 * objects. Both reads wait on a WWW request until it is done.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using GameCore.Loader;

public class SpecialLevelConfig
{
    public string id;
    public string modelId;
    public float angle;

    public void Load(XElement element)
    {
        id = element.GetAttribute("id", string.Empty);
        modelId = element.GetAttribute("modelId", string.Empty);
        // angle has a null default, so a missing attribute throws; invariant culture parses "1.5"
        // the same way under any locale.
        angle = (float)Convert.ToDouble(element.GetAttribute("angle", null), CultureInfo.InvariantCulture);
    }
}

public class LevelConfig
{
    public string id;
    public int minFloor;
    public int maxFloor;
    public bool isRandom;
    public string modelListId;
    public int itemNumLimit;
    public string configId;
    public List<SpecialLevelConfig> specialLevels;
    public float temRate;

    public void Load(XElement element)
    {
        id = element.GetAttribute("id", string.Empty);
        // These integer attributes pass a null default and are therefore required; Convert.ToInt32
        // then throws on non-numeric text.
        minFloor = Convert.ToInt32(element.GetAttribute("minFloor", null));
        maxFloor = Convert.ToInt32(element.GetAttribute("maxFloor", null));
        // isRandom is true only for the value 1; 0 and 2 both give false.
        isRandom = Convert.ToInt32(element.GetAttribute("isRandom", null)) == 1;
        configId = element.GetAttribute("configId", string.Empty);
        modelListId = element.GetAttribute("modelListId", null);
        itemNumLimit = Convert.ToInt32(element.GetAttribute("itemNumLimit", null));
        // temRate is scaled by 100 and truncated: 0.257 → 25.7 → 25, which is stored as 25.0 in
        // the float.
        temRate = (int)(Convert.ToDouble(element.GetAttribute("temRate", null), CultureInfo.InvariantCulture) * 100d);
    }
}

public class LevelXml : SingleInstance<LevelXml>, IXml {

    /// <summary>
    /// Both collections hold the same objects; for a duplicate id, dicLevels keeps the last level
    /// while levels keeps all of them.
    /// </summary>
    public List<LevelConfig> levels = new List<LevelConfig>();
    public Dictionary<string, LevelConfig> dicLevels = new Dictionary<string, LevelConfig>();
    public string Path()
    {
        return "/Data/Level.xml";
    }
    
    public void Load()
    {
        string xmlPath = Helper.GetStreamAssetsByPlatform(Path());
        if (string.IsNullOrEmpty(xmlPath))
        {
            return;
        }
        WWW www = new WWW(xmlPath);
        // Spins until the request finishes and blocks the caller, so Load returns only after the
        // file has been parsed.
        while (!www.isDone) { }
        if (!string.IsNullOrEmpty(www.text))
        {
            var xmlDoc = XDocument.Parse(www.text);
            // Elements("levels") on the document matches only a root named levels; a root with any
            // other name yields no levels.
            var root = xmlDoc.Elements("levels");
            var elements = root.Elements("level");
            foreach (var element in elements)
            {
                LevelConfig config = new LevelConfig();
                config.Load(element);
                if (!config.isRandom && !string.IsNullOrEmpty(config.configId))
                {
                    config.specialLevels = LoadSpecialLevel(string.Format("/Data/{0}.xml", config.configId));
                }
                levels.Add(config);
                dicLevels[config.id] = config;
            }
        }        
        www.Dispose();
    }


    public List<SpecialLevelConfig> LoadSpecialLevel(string xml)
    {
        List<SpecialLevelConfig> specialLevels = new List<SpecialLevelConfig>();
        string xmlPath = Helper.GetStreamAssetsByPlatform(xml);
        if (string.IsNullOrEmpty(xmlPath))
        {
            return null;
        }

        WWW www = new WWW(xmlPath);
        while (!www.isDone) { }
        if (!string.IsNullOrEmpty(www.text))
        {
            var xmlDoc = XDocument.Parse(www.text);
            var root = xmlDoc.Elements("configs");
            var elements = root.Elements("config");
            foreach(var element in elements)
            {
                SpecialLevelConfig config = new SpecialLevelConfig();
                config.Load(element);
                specialLevels.Add(config);
            }
        }
        www.Dispose();
        return specialLevels;
    }

}
