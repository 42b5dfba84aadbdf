/*
 * Localizes a UI window's labels. OnShow collects each active UILabel under the window and sets
 * its text from its key, and RefreshLanguage later reapplies the texts to the collected labels
 * after a language switch.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseWindow : MonoBehaviour {

    private List<UILabel> mLabel = new List<UILabel>();

    private void Start() {
    }

    private void Update() {
    }

    public virtual void OnShow() {
        UILabel[] labelChild = transform.GetComponentsInChildren<UILabel>();
        foreach (UILabel item in labelChild) {
            // A key whose lookup yields an empty string keeps the label's current text.
            if (LocalLanguage.GetText(item.key) != string.Empty) {
                item.text = LocalLanguage.GetText(item.key);
            }
            mLabel.Add(item);
        }
    }

    public virtual void OnHide() {
    }

    public virtual void RefreshLanguage() {
        foreach (UILabel item in mLabel) {
            if (LocalLanguage.GetText(item.key) != string.Empty) {
                item.text = LocalLanguage.GetText(item.key);
            }
        }
    }

}
