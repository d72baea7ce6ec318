using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Responsible for keeping track of all currently active UI windows.
/// </summary>
public class GameUIRoot : MonoBehaviour
{
    //For storing the UI window that is currently pushed into the screen  
    private Stack<UIBaseWindow> windowStack;
    public Stack<UIBaseWindow> WindowStack { get { return windowStack; } }

    private void Awake()
    {
        windowStack = new Stack<UIBaseWindow>();
        // Only the root named "UIRootBack" lifts its first child's canvas to sorting order 100.
        // The lookup is by exact object name, so renaming the object skips this step.
        if (this.name == "UIRootBack")
        {
            if(transform.GetChild(0)!=null)
            transform.GetChild(0).GetComponent<Canvas>().sortingOrder = 100;        
        }
    }

    void SetCameraBlurRadius(UIType uiType)
    {
        // The front root is found by name. If it is absent, the render mode is left unchanged.
        var frontRoot = GameObject.Find("UIRootFront");
        if (frontRoot == null)
        {
            return;
        }

        var canvas = frontRoot.GetComponent<Canvas>();
        bool overlap = true;
        // Only FantasyCoinCard draws as an overlay. Every other window type puts the front canvas
        // into camera space.
        switch (uiType)
        {
            case UIType.FantasyCoinCard:
                overlap = false;
                break;
        }
        

        if (overlap)
        {            
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
        }
        else
        {
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }
    }

    //For creating a new window on the UI
    public void Push(UIType type, bool onEnter = true)
    {
        UIBaseWindow window = UIWindowManager.GetInstance().GetWindow(type);

        // The window is on the stack before OnEnter runs, so WindowStack already includes it
        // during entry.
        windowStack.Push(window);
        window.uiWindowPanel.OnEnter(this.transform, onEnter);

        SetCameraBlurRadius(type);
    }

    //For removing any window from the UI
    public void Pop(bool onExit = true)
    {
        // Precondition: the stack must not be empty, or Peek throws InvalidOperationException.
        UIBaseWindow closeWindow = windowStack.Peek();
        windowStack.Pop();

        closeWindow.uiWindowPanel.OnExit(onExit);              
    }

    //For replacing one window over another
    public void Replace(UIType type)
    {
        //Close the current window on the UI
        Pop(true);

        //Push new window that needs to be displayed
        Push(type, true);
    }

    //For clearing all the window from the UI
    public void Clear()
    {
        // A Stack enumerates from top to bottom, so the newest window exits first.
        foreach (UIBaseWindow window in windowStack)
        {
            window.uiWindowPanel.OnExit(true);            
        }

        windowStack.Clear();
    }
}
