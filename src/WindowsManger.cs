/*
 * Shows and hides window objects by name and caches each instantiated window, so a later Show
 * reactivates it instead of creating another. Init must run before the first new window is shown,
 * because new windows are parented under the UI camera's object.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowsManger : SingleInstance<WindowsManger>, Life
{
    GameObject parent;
    Dictionary<string, GameObject> dicWindow = new Dictionary<string, GameObject>();
    
    public void Init()
    {
        parent = UICamera.mainCamera.gameObject;
    }
    
    public void Tick(float interval)
    {
        
    }
    
    public void Show(string name)
    {
        // A cached window that has been destroyed compares equal to null in Unity, so it is
        // created again.
        if (dicWindow.ContainsKey(name) && dicWindow[name] != null)
        {
            dicWindow[name].SetActive(true);
            return;
        }
        
        GameObject go = SingleInstance<ResourceManager>.Instance.InstanceObj(name);
        if (go == null)
        {
            Debug.LogError(string.Format("创建{0}窗口失败！", name));
            return;
        }
        go.SetActive(true);
        // Local position and scale are reset after parenting so the window sits at the camera
        // object's origin at unit scale.
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        BaseWindow window = go.GetComponent<BaseWindow>();
        if (window != null)
        {
            window.OnShow();
        }
        dicWindow[name] = go;
    }
    
    public void Hide(string name)
    {
        // Names that are unknown or whose window has been destroyed are ignored.
        if (dicWindow.ContainsKey(name) && dicWindow[name] != null)
        {
            BaseWindow window = dicWindow[name].GetComponent<BaseWindow>();
            if (window != null)
            {
                window.OnHide();
            }
            dicWindow[name].SetActive(false);
        }
    }
    
    public void HideAll()
    {
        foreach(var kv in dicWindow)
        {
            if (kv.Value != null)
            {
                Hide(kv.Key);
            }
        }
    }
}
