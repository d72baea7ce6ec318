/*
 * A lazily created singleton that caches one window per type. A cache miss instantiates the window
 * prefab and a panel prefab, nests the window in the panel, links the two both ways and stores the
 * window.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWindowManager{
    private static UIWindowManager instance = null;

    private Dictionary<UIType, UIBaseWindow> allWindowDic;
    public static UIWindowManager GetInstance()
    {
        if (instance == null)
        {
            instance = new UIWindowManager();
            instance.allWindowDic = new Dictionary<UIType, UIBaseWindow>();
        }
        return instance;
    }

    public UIBaseWindow GetWindow(UIType uiType)
    {
        // Unity's overloaded null check treats destroyed windows as null, so their stale entries
        // are removed and rebuilt.
        if (allWindowDic.ContainsKey(uiType) && allWindowDic[uiType] != null) 
            return allWindowDic[uiType];
        else
        {
            allWindowDic.Remove(uiType);
        }
        GameObject tempWindow = GameObject.Instantiate(ResourceManager.GetInstance().GetWindowPrefab(uiType));
        tempWindow.name =uiType.ToString();
        UIBaseWindow uiBaseWindow = tempWindow.GetComponent<UIBaseWindow>();

        GameObject tempWindowPanel = GameObject.Instantiate(ResourceManager.GetInstance().GetUIWindowPanelPrefab());
        tempWindowPanel.name = uiType.ToString() + "Panel";
        // Passing false keeps the window's local position, rotation and scale inside the panel.
        uiBaseWindow.transform.SetParent(tempWindowPanel.transform, false);

        // The panel learns its window before InitUI receives the panel.
        tempWindowPanel.GetComponent<UIWindowPanel>().Init(uiBaseWindow);
        uiBaseWindow.InitUI(uiType, tempWindowPanel.GetComponent<UIWindowPanel>());
        allWindowDic.Add(uiType, uiBaseWindow);
        return allWindowDic[uiType];
    }
}
