/*
 * A wrapper object for one window that moves it between roots. OnEnter reparents it and puts it
 * last among siblings, which draws it on top. OnExit moves it to sibling index 1, and either call
 * can also switch it on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowPanel : MonoBehaviour {

    public UIBaseWindow uiwindow;

    Image bgImage;

    void Awake()
    {
        // The Image sits on this same object, so ShowBg and HideBg toggle the whole panel, window
        // included.
        bgImage = GetComponent<Image>();
    }
    
    public void Init(UIBaseWindow uiwindow)
    {
        this.uiwindow = uiwindow;
    }

    public void ShowBg()
    {
        bgImage.gameObject.SetActive(true);
    }

    public void HideBg()
    {
        bgImage.gameObject.SetActive(false);
    }

    public void OnEnter(Transform tf,bool onEnter)
    {
        transform.SetParent(tf, false);
        // After reparenting, childCount - 1 is the last slot.
        transform.SetSiblingIndex(tf.childCount - 1);
        if (onEnter)
        {
            this.gameObject.SetActive(true);
            uiwindow.OnWindowEnable();
        }
    }

    public void OnExit(bool onExit)
    {
        // With false the panel stays active and only drops behind the later siblings.
        transform.SetSiblingIndex(1);
        if (onExit)
        {
            this.gameObject.SetActive(false);
            uiwindow.OnWindwoDisable();
        }
    }
}
