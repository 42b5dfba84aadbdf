/*
 * Registers the level, model and language config loaders, then loads each in that order when Init
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class XmlManager : SingleInstance<XmlManager> {

    List<IXml> manager = new List<IXml>();

    public void Init()
    {
        // Register must come before Load, because Load iterates only the registered loaders.
        Register();
        Load();
    }

    private void Register()
    {
        manager.Add(SingleInstance<LevelXml>.Instance);
        manager.Add(SingleInstance<ModelXml>.Instance);
        manager.Add(SingleInstance<LocalLanguage>.Instance);
    }

    private void Load()
    {
        foreach (IXml xml in manager)
        {
            xml.Load();
        }
    }
}
