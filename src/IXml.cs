/*
 * Contract for a config source: its asset path and a load step.
 */
using UnityEngine;

public interface IXml {
    string Path();
    void Load();
}
