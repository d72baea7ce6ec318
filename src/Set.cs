/*
 * Runs a settings window with toggles for stored preferences, a language panel, a close button and
 * Google account linking. Awake stores this window in the static Instance, finds each control by
 * child name and wires its click handler. OnEnable closes the language panel and redraws every
 * toggle and the Google label from stored state. Each toggle handler reads its flag from
 * ArchiveData, writes the inverse back and moves the knob. The three sound-related toggles also
 * raise the volume-changed event. Linking signs into Google first when needed, then asks
 * PlayFabManager to link and shows the result in a dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Object = UnityEngine.Object;

public class Set : UIBaseWindow
{
    /// <summary>
    /// Points to the most recently awakened instance; nothing in this class clears it.
    /// </summary>
    public static Set Instance = null;

    private GameObject _languageContent;
    private Button _musicAndParticleBtn;
    private Button _gameMusicBtn;
    private Button _lobbyMusicBtn;
    private Button _shockBtn;
    private Button _loginTipBtn;
    private Button _languageBtn;
    private Button _closeBtn;
    private Button _linkGoogleAccountBtn;
    private Text _textShowLanguage;

    /// <summary>
    /// Awake runs once per object, so each click handler is attached only once even when the window
    /// is shown repeatedly; every lookup depends on the exact child names below.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        _languageContent = GameUtility.FindDeepChild(gameObject, "Image_lnaguageContent").gameObject;
        _musicAndParticleBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_MusicAndParticle");
        _gameMusicBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_GameMusic");
        _lobbyMusicBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_LobbyMusic");
        _shockBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Shock");
        _loginTipBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_LoginTips");
        _languageBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Langeage");
        _closeBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Close");
        _linkGoogleAccountBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_GooglePlus");
        _textShowLanguage = GameUtility.FindDeepChild<Text>(gameObject, "Text_ShowLangugae");
        EventTriggerListener.OnClickAddListener(_musicAndParticleBtn, OnLickGameAndParticleBtn, true);
        EventTriggerListener.OnClickAddListener(_gameMusicBtn, OnLickGameMusicBtn, true);
        EventTriggerListener.OnClickAddListener(_lobbyMusicBtn, OnLickLobbyMusicBtn, true);
        EventTriggerListener.OnClickAddListener(_shockBtn, OnLickShockBtn, true);
        EventTriggerListener.OnClickAddListener(_loginTipBtn, OnLickLoginTipsBtn, true);
        EventTriggerListener.OnClickAddListener(_languageBtn, OnClickLanguageBtn, true);
        EventTriggerListener.OnClickAddListener(_closeBtn, OnClickCloseBtn, true);
        EventTriggerListener.OnClickAddListener(_linkGoogleAccountBtn, OnClickLinkGoogleAccountBtn, true);
    }

    /// <summary>
    /// Runs each time the window is shown, so the toggles reflect the stored values and the
    /// language panel always starts closed.
    /// </summary>
    void OnEnable()
    {
        _languageContent.gameObject.SetActive(false);
        bool state = ArchiveData.GetInstance().GetMusicAndParticle();
        SetBtnState(_musicAndParticleBtn, state);
        state = ArchiveData.GetInstance().GetMusicIsOn();
        SetBtnState(_gameMusicBtn, state);
        state = ArchiveData.GetInstance().GetLobbyMusic();
        SetBtnState(_lobbyMusicBtn, state);
        state = ArchiveData.GetInstance().GetShock();
        SetBtnState(_shockBtn, state);
        state = ArchiveData.GetInstance().GetLoginTips();
        SetBtnState(_loginTipBtn, state);
        GoogleLoginStateChanged();  
    }

    void GoogleLoginStateChanged()
    {
        // The label reads "Login" until PlayFabManager reports a linked Google account, then
        // "Logined".
        if(!PlayFabManager.instance.IsLinkedGoogle)
        {
            _linkGoogleAccountBtn.transform.GetChild(0).GetComponent<Text>().text = "Login";
        }
        else
        {
            _linkGoogleAccountBtn.transform.GetChild(0).GetComponent<Text>().text = "Logined";
        }
    }

    void SetBtnState(Button btn, bool isOn)
    {
        // The knob is the child "Image_IsOn". When on, it moves right by its own width (a 40-wide
        // knob sits at (40, 0)); when off, it returns to the origin.
        RectTransform img = btn.transform.Find("Image_IsOn").GetComponent<RectTransform>();
        img.anchoredPosition = isOn ? new Vector2(img.sizeDelta.x, 0) : Vector2.zero;
    }     
    void OnLickGameAndParticleBtn()
    { 
        // The stored value, not the button, is the source of truth: read, invert, save, then
        // redraw, so the knob always matches what was saved.
        bool state = ArchiveData.GetInstance().GetMusicAndParticle();
        state = !state;
        ArchiveData.GetInstance().SetMusicAndParticle(state);
        SetBtnState(_musicAndParticleBtn, state);
        // Only the three sound-related toggles raise this event; the Shock and login-tip toggles
        // just store their values.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Sound_Vloume_Changed");
    }
    void OnLickGameMusicBtn()
    { 
        bool state = ArchiveData.GetInstance().GetMusicIsOn();
        state = !state;
        ArchiveData.GetInstance().SetMusicIsOn(state);
        SetBtnState(_gameMusicBtn, state);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Sound_Vloume_Changed");
    }

    void OnLickLobbyMusicBtn()
    { 
        bool state = ArchiveData.GetInstance().GetLobbyMusic();
        state = !state;
        ArchiveData.GetInstance().SetLobbyMusic(state);
        SetBtnState(_lobbyMusicBtn, state);
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Sound_Vloume_Changed");
    }

    void OnLickShockBtn()
    { 
        bool state = ArchiveData.GetInstance().GetShock();
        state = !state;
        ArchiveData.GetInstance().SetShock(state);
        SetBtnState(_shockBtn, state);
    }
    void OnLickLoginTipsBtn()
    { 
        bool state = ArchiveData.GetInstance().GetLoginTips();
        state = !state;
        ArchiveData.GetInstance().SetLoginTips(state);
        SetBtnState(_loginTipBtn, state);
    }

    void OnClickLanguageBtn()
    {
        _languageContent.gameObject.SetActive(true);
    } 


    public void HideLanguageContent()
    {
        _languageContent.gameObject.SetActive(false);
    }

    void OnClickCloseBtn()
    {
        // Closes through the game UI controller when one exists, otherwise through the main
        // controller's stack.
        if(UIGameController.GetInstance() != null)
            UIGameController.GetInstance().Pop();
        else
            UIMainController.GetInstance().HttpPop();
    }

    void OnClickLinkGoogleAccountBtn()
    {
        Debug.Log(PlayFabManager.instance.IsLinkedGoogle);
        if(!PlayFabManager.instance.IsLinkedGoogle)
        {
            // When Google is not signed in, it configures services and logs in first; the link
            // attempt runs in the callback whether or not isSuccess is true.
            if(!GoogleManager.Instance.IsLoginGoogleIn)
            {
                GoogleManager.Instance.ConfigGameServices();
                GoogleManager.Instance.Login(false, (bool isSuccess) => {
                    LinkGoogleAccount();
                });
            }
            else
            {
                LinkGoogleAccount();
            }
        }
        else
        {
            // An already-linked account only gets its label refreshed.
            GoogleLoginStateChanged();
        }
    }

    void LinkGoogleAccount()
    {
        // Both outcomes push the shared CommonSecondLevelMenu dialog with an empty callback.
        // Success also updates the label and records an analytics event.
        PlayFabManager.instance.LinkGoogleAccount((bool isSuccess) => {
            if(isSuccess)
            {
                GoogleLoginStateChanged();
                UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
                UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => {
                }, "Tips!", " Linked Success", true);
                PlayFabManager.instance.WritePlayerEvent(Analytics.blingGoogleAccount);
            }
            else
            {
                // On failure, the label is left as it was and only the dialog text differs.
                UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
                UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => {
                }, "Tips!", " Linked Failed,Plesae Check Your Google Account Permission", true);
            }
                
        });
    }
}
