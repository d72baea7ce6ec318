/*
 * Offline-mode window. Awake caches its widgets and wires the two buttons. Each enable shows
 * single-player progress and fires "On_Player_Offline". The single-player button opens level
 * selection; the login button opens a confirm menu whose confirm action sets the reconnect flag
 * and reloads the "Splash" scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 离线模式界面
/// </summary>
public class Offline : UIBaseWindow
{
    public static Offline instance = null;

    /// <summary>
    /// 单人模式按钮
    /// </summary>
    private Button _singleModeGameBtn;
    /// <summary>
    /// Google登录按钮
    /// </summary>
    private Button _googleServicesLoginBtn;

    private Text _singleLocalProgress;

    private GameLanguage _gameLanguage;
    private Dictionary<int, StringTranslate> _stringTranslateDic = new Dictionary<int, StringTranslate>();

    public Offline()
    {

    }

    void Awake()
    {
        instance = this;
        _singleLocalProgress = GameUtility.FindDeepChild<Text>(gameObject, "Text_Progress");
        _singleModeGameBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_SingleFightMode");
        _googleServicesLoginBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_GoogleLogin");
        EventTriggerListener.OnClickAddListener(_singleModeGameBtn, OnClickSingleBtn);
        EventTriggerListener.OnClickAddListener(_googleServicesLoginBtn, OnClickLoginBtn);
    }

    private void OnEnable()
    {
        // Translation table and language are re-read on each enable, so the login dialog uses the
        // current language.
        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;
        // Shows progress as current level over total levels, e.g. 4 of 20 levels gives "4/20".
        _singleLocalProgress.text = GamePlayData.Instance.CurrentSingleLevel + "/" + GamePlayData.Instance.level2LevelInfo.Count;
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Player_Offline");
    }

    void OnClickSingleBtn()
    {
        Debug.Log("LoadingScene");
        UIMainController.GetInstance().Push(UIType.SingeGameLevel);
        // Opens level selection and then pops one HttpPush-managed entry.
        UIMainController.GetInstance().HttpPop();
    }

    void OnClickLoginBtn()
    {
        UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
        UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>()
        .Init(() =>
        {
            GamePlayData.Instance.IsRecollectInternet = true;
            LoadScenesManager.Instance.LoadScene("Splash");
        },
           _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[38].strings[_gameLanguage], false);
    }

    private void OnCliclBackBtn()
    {
        UIMainController.GetInstance().Pop();
    }

    void Update()
    {

    }
}
