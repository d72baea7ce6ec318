/*
 * Keeps the main screen's navigation as two stacks of window types. windowStack holds full
 * windows: the top one sits on the front root and the one below it is parked on the back root.
 * httpWindowStack holds overlays on the help root. Awake finds the three roots by scene object
 * name and creates the stacks, so Push and HttpPush only work after it has run. Start picks the
 * first screens from GamePlayData flags. Push and PopTo call each other for types already on or
 * missing from a stack, and Pop reopens the lobby once the stack is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMainController : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetInstance returns null outside this object's
    /// lifetime.
    /// </summary>
    private static UIMainController instance = null;

    public GameUIRoot uiRootBack = null;
    public GameUIRoot uiRootFrontMain = null;
    public GameUIRoot uiRootHelp = null;

    public Stack<UIType> windowStack;
    public Stack<UIType> httpWindowStack;

    private bool _isFirstClick;
    private float _endTime;
    /// <summary>
    /// Seconds after a first Escape press during which a second press quits.
    /// </summary>
    private float _countDown = 0.5f;

    public static UIMainController GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        uiRootBack = GameObject.Find("UIRootBack").GetComponent<GameUIRoot>();
        uiRootFrontMain = GameObject.Find("UIRootFront").GetComponent<GameUIRoot>();
        uiRootHelp = GameObject.Find("UIRootHelp").GetComponent<GameUIRoot>();
        windowStack = new Stack<UIType>();
        httpWindowStack = new Stack<UIType>();

        // Creates the LoadingOnce prefab only when no instance exists yet, and names the copy
        // "LoadingOnces".
        if (!LoadingOnces.Instance)
        {
            GameObject loadingOnce = (GameObject)GameObject.Instantiate(Resources.Load("LoadingOnce/LoadingOnce"));
            loadingOnce.name = "LoadingOnces";
        }
    }

	// Use this for initialization
	void Start () {
        // Used when moving to the next level: pushes the level list, overlays the level chooser
        // and fills it with the next target level's info. The flag is reset first so a later Start
        // takes another branch.
        if (GamePlayData.Instance.isGoNextLevel)
        {
            GamePlayData.Instance.isGoNextLevel = false;
            GetInstance().Push(UIType.SingeGameLevel);
            GetInstance().HttpPush(UIType.SingleLevelChoose);
            // GetWindow builds the window if it is not cached, so Init reaches the overlay just
            // pushed.
            UIWindowManager.GetInstance().GetWindow(UIType.SingleLevelChoose).GetComponent<SingleLevelChoose>().Init(
                GamePlayData.Instance.level2LevelInfo[GamePlayData.Instance.NextTargetLevelIndex]);
            if (BottomButtonControl.Instance != null)
            {
                // The bottom bar is set to the lobby state although another window is on top.
                BottomButtonControl.Instance.CurrentUIType(UIType.GameLobby);
            }
        }
        else if (GamePlayData.Instance.networkToNext)
        {
            GamePlayData.Instance.networkToNext = false;
            GetInstance().Push(UIType.ClassicLevelChoose);
            if (BottomButtonControl.Instance != null)
            {
                BottomButtonControl.Instance.CurrentUIType(UIType.GameLobby);
            }
        }
        else
        {
            // Default entry is the lobby, with the offline overlay on top when the player is
            // offline.
            Push(UIType.GameLobby);
            if (GamePlayData.Instance.IsOffline)
            {
                HttpPush(UIType.Offline);
            }
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The first press opens a window of _countDown seconds, and a second press inside it
            // quits. Example: a press at t=10.0 sets _endTime to 10.5. A press at 10.3 quits, but
            // from 10.5 on the flag resets.
            if (!_isFirstClick)
            {
                _endTime = Time.time + _countDown;

                _isFirstClick = true;
            }
            else
                Application.Quit();
        }

        if (_isFirstClick && (Time.time - _endTime) >= 0)
        {
            _isFirstClick = false;
        }
    }

    public void Push(UIType type)
    {
        // A type already on the stack is unwound to rather than stacked twice.
        if (windowStack.Contains(type))
        {
            PopTo(type);
            return;
        }
        if (windowStack.Count > 0)
        {
            // The current top moves from the front root to the back root, both with false, and is
            // then told it has exited.
            uiRootFrontMain.Pop(false);
            uiRootBack.Push(windowStack.Peek(), false);
            // 显示前台窗口时，跟当前已有的前台窗口同理
            UIWindowManager.GetInstance().GetWindow(windowStack.Peek()).OnWindowExit();
        }
        uiRootFrontMain.Push(type, true);
        windowStack.Push(type);

        // Every window other than the lobby raises the event that shows the bottom back button.
        if (type != UIType.GameLobby)
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("Is_Show_Bottom_Back_Btn", true);
        }
    }

    public void Pop()
    {
        // Needs a non-empty stack, or Stack.Pop throws InvalidOperationException.
        windowStack.Pop();
        uiRootFrontMain.Pop(true);
        if (windowStack.Count > 0)
        {
            uiRootBack.Pop(false);
            // The window below the popped one comes back from the back root to the front.
            uiRootFrontMain.Push(windowStack.Peek(), false);
        }
        else
        {
            // An emptied stack always falls back to the lobby, plus the offline overlay when
            // offline.
            Push(UIType.GameLobby);
            if (GamePlayData.Instance.IsOffline)
            {
                EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Player_Offline");
                HttpPush(UIType.Offline);
            }
        }

        //如果切换到的窗口有"窗口正在脱颖而出'的effect。 那么就调用切换到的窗口 的onwindowentr effect
        if (windowStack.Count != 0)
        {
            // After the fallback, the window entered is the lobby just pushed.
            UIWindowManager.GetInstance().GetWindow(windowStack.Peek()).OnWindowEnter();
        }
    }

    /// <summary>
    /// Swaps only the top entry and leaves the back root alone, so the stack must not be empty.
    /// </summary>
    public void Replace(UIType type)
    {
        uiRootFrontMain.Replace(type);
        windowStack.Pop();
        windowStack.Push(type);
    }

    public void PopTo(UIType type)
    {
        if (!windowStack.Contains(type))
        {
            Push(type);
            return;
        }
        // The loop ends because type is known to be in the stack. Example: for [Lobby, Shop,
        // Gift], PopTo(Shop) pops once.
        while (GetCurrentUIType() != type)
        {
            Pop();
        }
    }

    public void HttpPush(UIType type)
    {
        if (httpWindowStack.Contains(type))
        {
            PopToHttp(type);
            return;
        }
        // Overlays stack on the help root and are independent of the main window stack.
        uiRootHelp.Push(type, true);
        httpWindowStack.Push(type);
    }

    public void HttpPop()
    {
        // Unlike Pop, nothing is reopened when this empties the stack.
        httpWindowStack.Pop();
        uiRootHelp.Pop(true);
    }

    public void PopToHttp(UIType type)
    {
        if (!httpWindowStack.Contains(type))
        {
            HttpPush(type);
            return;
        }
        while (GetCurrentHTTPUIType() != type)
        {
            HttpPop();
        }
    }

    public void Clear()
    {
        // Nothing is pushed afterwards, so the current type reads UnKnown until a new Push.
        windowStack.Clear();
        uiRootFrontMain.Clear();
        uiRootBack.Clear();
        uiRootHelp.Clear();
        httpWindowStack.Clear();
    }

    public UIType GetCurrentUIType()
    {
        if (windowStack.Count > 0)
        {
            return windowStack.Peek();
        }
        // UnKnown marks an empty stack.
        return UIType.UnKnown;
    }

    public UIType GetCurrentHTTPUIType()
    {
        if (httpWindowStack.Count > 0)
        {
            return httpWindowStack.Peek();
        }
        return UIType.UnKnown;
    }
}
