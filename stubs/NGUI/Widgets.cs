// Small working replacement for the parts of the NGUI plug-in that the scripts use: labels,
// sprites, toggles, click listeners, the UI camera and NGUITools.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DoNotObfuscateNGUI : Attribute
{
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
    public string key = string.Empty;
}

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1f;
}

/// <summary>
/// Receives the OnClick message of its object and hands it to onClick.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VectorDelegate onDrag;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    /// <summary>
    /// One listener per object, added on first use.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate item in list.ToArray())
        {
            item.callback();
        }
    }
}

/// <summary>
/// Toggles of the same group other than 0 are radio buttons: turning one on turns the others off.
/// Each change of value calls that toggle's onChange delegates.
/// </summary>
public class UIToggle : MonoBehaviour
{
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool isChecked;

    public bool value
    {
        get { return isChecked; }
        set
        {
            if (isChecked == value)
            {
                return;
            }
            isChecked = value;
            if (value && group != 0)
            {
                foreach (UIToggle other in FindObjectsOfType<UIToggle>())
                {
                    if (other != this && other.group == group)
                    {
                        other.value = false;
                    }
                }
            }
            EventDelegate.Execute(onChange);
        }
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The Camera beside the scene's UICamera.
    /// </summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera[] cameras = FindObjectsOfType<UICamera>();
            return cameras.Length == 0 ? null : cameras[0].GetComponent<Camera>();
        }
    }
}

public static class NGUITools
{
    /// <summary>
    /// A copy of the prefab under the parent, at local zero, unturned and at unit scale.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void DestroyChildren(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
        }
    }
}
