/*
 * Drives app startup as a numbered step counter on a persistent singleton, and keeps a few
 * app-wide services running. Each AddLoadingStep call advances the counter and runs that stage:
 * config init, language selection, PlayFab login after a short delay, product registration, then
 * the lobby load. In the code here, only stages 2 and 4 advance the counter themselves. When the
 * network is unreachable or login fails, a Splash prompt either switches to offline mode and reads
 * local data, or retries the login. It also measures and draws FPS when GameConfig.isShowFps is
 * set, downloads the matched opponent's head image, and records how long the app spent paused,
 * using PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using I2.Loc;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoadingOnces : MonoBehaviour {
    public DbManager dbManager;
    public LanguageSource languageManager;

    /// <summary>
    /// Assigned in Awake, so other objects can reach this component only after it has awoken.
    /// </summary>
    public static LoadingOnces Instance = null;

    public bool isLoaded = false;
    public int playTimes = 0;

    public bool isRatedUsBad = false;

    /// <summary>
    /// Holds the number of the last stage started; values above 5 match no case, so further
    /// AddLoadingStep calls do nothing.
    /// </summary>
    int _loadingStep = 0;
    public int LoadingStep {
        get { return _loadingStep; }
        set { _loadingStep = value; }
    }

    bool _loadingDataWrong = false;
    public bool LoadingDataWrong {
        get { return _loadingDataWrong; }
        set { _loadingDataWrong = value; }
    }

    public bool systemLanguageIsEnglish = true;
    private bool isHeartServer = false;

    string otherUrl = string.Empty;

    /// <summary>
    /// The object survives scene loads, and runInBackground keeps it updating while the app is
    /// unfocused; logging follows GameConfig.isDebuged.
    /// </summary>
    void Awake() {
        Debug.Log("LoadingOnces");
        Instance = this;
        Debug.unityLogger.logEnabled = GameConfig.isDebuged;
        DontDestroyOnLoad(this.gameObject);
        Application.runInBackground = true;
    }

    void Start() {
        Application.targetFrameRate = GameConfig.targetFrameRate;
    }

    #region RESET
    /// <summary>
    /// A saved language is used only if it is non-null, is not the literal text "null" and is known
    /// to LocalizationManager. It must also name a GameLanguage member, or Enum.Parse throws.
    /// </summary>
    private void DealSystemLangugae() {
        string archiveLanguage = ArchiveData.GetInstance().GetSystemLanguage();
        if (archiveLanguage != null && archiveLanguage != "null" && LocalizationManager.GetAllLanguages().Contains(archiveLanguage)) {
            LocalizationManager.CurrentLanguage = archiveLanguage;
            GamePlayData.Instance.gameLanguage = (GameLanguage)Enum.Parse(typeof(GameLanguage), archiveLanguage);
        }
        else {
            // Matches on the lowercased enum name, so ChineseSimplified becomes
            // "chinesesimplified", contains "chinese" and selects Chinese; every other system
            // language falls back to English.
            if (Application.systemLanguage.ToString().ToLower().Contains("china") || Application.systemLanguage.ToString().ToLower().Contains("chinese")) {
                LocalizationManager.CurrentLanguage = "Chinese";
                GamePlayData.Instance.gameLanguage = GameLanguage.Chinese;
            }
            else {
                LocalizationManager.CurrentLanguage = "English";
                GamePlayData.Instance.gameLanguage = GameLanguage.English;
            }
        }
        // Moves the sequence on to stage 3, the login.
        AddLoadingStep();
    }

    public void ChangeLanguage(GameLanguage language) {
        // Any value other than Chinese selects the English localization, but gameLanguage keeps
        // the exact value passed in.
        LocalizationManager.CurrentLanguage = (language == GameLanguage.Chinese)  ? "Chinese" : "English";
        GamePlayData.Instance.gameLanguage = language;
    }


    /// <summary>
    /// Resetting to 0 before advancing makes the sequence rerun from stage 1.
    /// </summary>
    public void ReloadGame() {
        LoadingStep = 0;
        AddLoadingStep();
    }

    public void AddLoadingStep() {
        Debug.Log("LoadingStep Num " + LoadingStep);

        // The counter is raised before the switch, so a call made while LoadingStep is 2 runs
        // stage 3.
        LoadingStep++;

        switch (_loadingStep) {
            case 1:
                GamePlayData.Instance.InitConfigData();

                break;
            case 2:
                DealSystemLangugae();

                break;
            case 3:
                {
                
                    // The login starts 0.2 seconds later, through a coroutine on this object.
                    StartCoroutine(DelayTimeCallback(0.2f, ()=>{
                        PlayFabLoginGame();
                    }));
                }
    
                break;
            case 4:
                {


               
                // Stage 5 starts only when AddProduct invokes this callback.
                PurchaseManage.instance.AddProduct(()=>{

                    AddLoadingStep();
                });
     

                }
                break;
            case 5:
                {

                    // Without a Splash instance, stage 5 does nothing and the lobby is not loaded.
                    if (Splash.Instance != null) {
                        Splash.Instance.LoadLobbyScene();
                    }
                }
                break;
        }
    }



    private void RecollectInternet() {
        PlayFabLoginGame();
    }

    /// <summary>
    /// With no network it goes straight to the offline prompt; otherwise only a failed login does.
    /// A successful login does nothing further here.
    /// </summary>
    private void PlayFabLoginGame() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Debug.Log("Application.internetReachability  NotReachable ");
            LoadDataFromLocal();
            return;
        }


        PlayFabManager.instance.LoginPlayFab((isSuccess) => {
            if (!isSuccess) {
                LoadDataFromLocal();
            }
        });
    }

    /// <summary>
    /// Without a Splash instance the prompt never shows and nothing happens. Declining offline mode
    /// retries the login, which brings the prompt back if the login fails again.
    /// </summary>
    public void LoadDataFromLocal() {
        if (Splash.Instance != null) {
            Splash.Instance.ShowOffLineTips((isSureOffLine) => {
                if (isSureOffLine) {
                    GamePlayData.Instance.IsOffline = true;
                    GamePlayData.Instance.ReadDataFromLocalOrCloud(false);
                }
                else {
                    RecollectInternet();
                }
            });
        }
    }

    /// <summary>
    /// Returns the raw reachability value, so callers compare it with the NetworkReachability
    /// values themselves.
    /// </summary>
    public NetworkReachability GetIsWifiConnected() {
        return Application.internetReachability;
    }
    #endregion

    #region FPS
    public float fpsMeasuringDelta = 0.5f;

    private float timePassed;
    private int m_FrameCount = 0;
    private float m_FPS = 0.0f;

    /// <summary>
    /// Frames are counted until the window passes fpsMeasuringDelta. For example, 30 frames over
    /// 0.51 seconds gives about 58.8, and then both counters reset.
    /// </summary>
    private void Update() {
        if (GameConfig.isShowFps) {
            m_FrameCount++;
            timePassed += Time.deltaTime;

            if (timePassed > fpsMeasuringDelta) {
                m_FPS = m_FrameCount / timePassed;

                timePassed = 0.0f;
                m_FrameCount = 0;

            }
        }

        // IsOffline is set to true here; a successful login clears it (GamePlayData.ReadDataFromLocalOrCloud).
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            if (!GamePlayData.Instance.IsOffline) {
                GamePlayData.Instance.IsOffline = true;
            }
        }

    }
    #endregion

    public void LoadHeadImage(string url) {
        Debug.Log(url);
        otherUrl = url;
        StartCoroutine("LoadImage");
    }

    /// <summary>
    /// StartCoroutine runs this up to its first yield at once, so the WWW request is created with
    /// the URL set just before.
    /// </summary>
    IEnumerator LoadImage() {
        WWW www = new WWW(otherUrl);
        yield return www;
        // The texture is applied only if an opponent is still matched when the download ends. A
        // failed download or a null texture falls back to NoNetHeadShow.
        if (GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo() != null)
        {
            Debug.LogError("wwww  loading  matching");
            Texture headTexture = !string.IsNullOrEmpty(www.error) || www.texture == null ? ResourceManager.GetInstance().NoNetHeadShow : www.texture;
            GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo().headSprite = GameUtility.TextureToSprite(headTexture);
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Google_HeadLoad_Success_Other");
        }
        www.Dispose();
    }

    /// <summary>
    /// Runs callBack once after the given number of seconds.
    /// </summary>
    IEnumerator DelayTimeCallback(float time, System.Action callBack) {
        yield return new WaitForSeconds(time);
        callBack();
    }


    /// <summary>
    /// Draws the last measured value with two decimals, at a fixed screen position.
    /// </summary>
    void OnGUI() {
        if (GameConfig.isShowFps) {//显示FPS帧数

            GUIStyle fpsStyle = new GUIStyle();
            fpsStyle.normal.background = null;    //这是设置背景填充的
            fpsStyle.normal.textColor = new Color(1.0f, 0.5f, 0.0f);   //设置字体颜色的
            fpsStyle.fontSize = 40;       //当然，这是字体大小
              GUI.Label(new Rect(140, 0, 200, 200), "FPS: " + m_FPS.ToString("f2"), fpsStyle);

        }
    }

    //游戏暂停回调处理
    void OnApplicationPause(bool isPause) {
        if (isPause) {
            Debug.Log("OnApplicationPause " + Time.timeScale);

            // Saves the time of leaving, so the resume branch can work out how long the app was
            // away.
            PlayerPrefs.SetInt("GameRunInBackGround", GameUtility.ConvertDateTimeInt(System.DateTime.Now));
            Debug.Log("Leave Game" + Time.timeScale);

            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Application_Run_InBackground", true);

        }
        else {

            int beginRunInBackGround = PlayerPrefs.GetInt("GameRunInBackGround", 0);

            // A stored 0 means no pause was recorded, so the elapsed time is 0. Otherwise, for
            // example, a stored 1000 and a current 1090 give 90, in GameUtility.ConvertDateTimeInt
            // units.
            _runInBackGroundTime = beginRunInBackGround == 0 ? 0 : GameUtility.ConvertDateTimeInt(System.DateTime.Now) - beginRunInBackGround;
            Debug.Log("OnApplicationPause  " + Time.timeScale);
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Application_Run_InBackground",false);
            // Clears the stamp so that a later resume without a recorded pause reports 0.
            PlayerPrefs.SetInt("GameRunInBackGround", 0);
            Debug.Log("_runInBackGroundTime " + _runInBackGroundTime);
        }

    }
    /// <summary>
    /// Set on each resume from a pause.
    /// </summary>
    public float _runInBackGroundTime = 0f;


    void OnApplicationFocus(bool isFocus) {
    }

}
