/*
 * Tracks which UI windows are open over the gameplay root. A static instance set in Awake gives
 * global access. Push, Pop and Replace update windowStack and UIFrontMain together, so the top of
 * the stack names the window currently shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameController:MonoBehaviour
{
    GameUIRoot UIFrontMain;
    //canvas as parent
    Stack<UIType> windowStack;
    // for pop
    private static UIGameController instance;
    private void Awake()
    {
        UIGameController.instance = this;
        UIFrontMain = GameUtility.FindDeepChild<GameUIRoot>(gameObject,"UIRootMain");
        windowStack = new Stack<UIType>();
        // The gaming plane is pushed only onto the root and not onto windowStack, so an empty
        // stack means no window is open over it.
        UIFrontMain.Push(UIType.GamingPlane, true);
        AudioManager.instance.StopPlayGamingMusic();
    }
    public static UIGameController GetInstance()
    {
        return instance;
    }

    public void Clear()
    {
        UIFrontMain.Clear();
        windowStack.Clear();
    }
    void Start()
    {
    }
    void OnDisable()
    {
        AudioManager.instance.StopPlayGamingMusic();
        AudioManager.instance.StopLoopEffect();
    }
    public void Push(UIType type)
    {
        windowStack.Push(type);
        UIFrontMain.Push(type, true);
    }
    public void Pop()
    {
        // Stack.Pop throws on an empty stack, so Pop and Replace need at least one pushed window.
        // After the pop, the window now on top is told it has been entered again.
        windowStack.Pop();
        UIFrontMain.Pop(true);
        if (windowStack.Count != 0)
        {
            UIWindowManager.GetInstance().GetWindow(windowStack.Peek()).OnWindowEnter();
        }
    }


    public void Replace(UIType type)
    {
        windowStack.Pop();
        windowStack.Push(type);
        UIFrontMain.Replace(type);
    }

    public void PushHttp() { 
    }
    public void PopHttp()
    {
    }
    public UIType GetCurrentUIType()
    {
        if (windowStack.Count > 0)
        {
            return windowStack.Peek();
        }
        else
        {
            // UnKnown signals that no window has been pushed over the gaming plane.
            return UIType.UnKnown;
        }
    }

}
