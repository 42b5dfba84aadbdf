/*
 * Loads model lists from Model.xml. Each <model> under <models> has an id and a comma-separated
 * modelList, and each is stored as a ModelConfig in a dictionary keyed by id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using GameCore.Loader;

public class ModelConfig
{
    public string id;
    public int count;
    public List<string> modelList;

    public void Load(XElement element)
    {
        // id and modelList have null defaults, so a missing one throws KeyNotFoundException.
        id = element.GetAttribute("id", null);
        var models = element.GetAttribute("modelList", null);
        var strArray = models.Split(',');
        // Split always returns at least one item, so this branch always runs; "a,b,,c" keeps its
        // empty item and gives a count of 4.
        if (strArray.Length > 0)
        {
            modelList = new List<string>();
            foreach(var model in strArray)
            {
                modelList.Add(model);
            }
        }
        count = modelList.Count;
    }
}

public class ModelXml : SingleInstance<ModelXml>, IXml {

    public Dictionary<string, ModelConfig> dicModels = new Dictionary<string, ModelConfig>();

    public string Path()
    {
        return "/Data/Model.xml";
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
            var root = xmlDoc.Elements("models");
            var elements = root.Elements("model");
            foreach(var element in elements)
            {
                ModelConfig config = new ModelConfig();
                config.Load(element);
                // A duplicate id overwrites the earlier entry; no other check is made.
                dicModels[config.id] = config;
            }
        }    
        www.Dispose();
    }
        
}
