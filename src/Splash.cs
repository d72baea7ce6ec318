/*
 * Runs the splash screen. On Awake it makes sure the persistent LoadingOnces object exists, then
 * either reloads the game after a reconnect or starts loading game data from step 0. It also
 * manages an offline tip panel: an offline button appears 1.5 seconds after enabling if PlayFab
 * login has not finished. The panel's two buttons report the player's choice to a callback stored
 * by ShowOffLineTips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened splash is the one referenced.
    /// </summary>
    public static Splash Instance = null;

    [SerializeField] private Transform _offLineTipPlane;

    [SerializeField] private Button _offLineToPlayBtn;

    [SerializeField] private Button _sureOfflineBtn;

    [SerializeField] private Button _sureReconnctInternetBtn;

    private bool _isLoginIn = false;

    /// <summary>
    /// Callback from ShowOffLineTips, where true means play offline and false means reconnect. It
    /// stays stored after a click, so later clicks reuse it.
    /// </summary>
    private System.Action<bool> OffLinceCallBackAction;


    void Awake()
    {
        Instance = this;
        Debug.Log("Init LoadingOnces");

        if (!LoadingOnces.Instance)
        {
            Debug.Log("Init LoadingOnces LoadingOnce");
            // The code below uses LoadingOnces.Instance right away, relying on the newly
            // instantiated object to have set it.
            GameObject loadingOnce = Instantiate(Resources.Load("LoadingOnce/LoadingOnce")) as GameObject;
            loadingOnce.name = "LoadingOnces";
            Debug.Log("Init GamePlayData");
            // The reconnect flag is cleared before ReloadGame so that one reconnect triggers one
            // reload; otherwise loading restarts from step 0, the same choice the outer branches
            // make.
            if (GamePlayData.Instance != null && GamePlayData.Instance.IsRecollectInternet)
            {
                GamePlayData.Instance.IsRecollectInternet = false;
                LoadingOnces.Instance.ReloadGame();
            }
            else
            {
                LoadingOnces.Instance.LoadingStep = 0;
                LoadingOnces.Instance.dbManager.LoadGameData();
            }
        }
        //如果服务器obj存在，则需要使用重验证重载游戏方法了
        else if (GamePlayData.Instance != null && GamePlayData.Instance.IsRecollectInternet)
        {
            GamePlayData.Instance.IsRecollectInternet = false;
            LoadingOnces.Instance.ReloadGame();
        }
        else
        {
            LoadingOnces.Instance.LoadingStep = 0;
            LoadingOnces.Instance.dbManager.LoadGameData();
        }


        Debug.Log("Start LoadingStep");

        // Offline confirm: with no callback stored, it falls back to reporting a failed login to
        // PlayFabManager, if one exists.
        _sureOfflineBtn.onClick.AddListener(() =>
        {
            _offLineTipPlane.gameObject.SetActive(false);
            if (OffLinceCallBackAction != null)
            {
                OffLinceCallBackAction(true);
            }
            else
            {
                if (PlayFabManager.instance != null)
                {
                    PlayFabManager.instance.LoginCallbackNow(false);
                }
            }
        });

        // Reconnect has no fallback, so without a stored callback it only closes the panel.
        _sureReconnctInternetBtn.onClick.AddListener(() =>
        {
            _offLineTipPlane.gameObject.SetActive(false);
            Debug.Log("2");
            if (OffLinceCallBackAction != null)
            {
                OffLinceCallBackAction(false);
            }
        });
    }

    // Use this for initialization
    void Start()
    {
        // Registered in Start, which runs after OnEnable has already scheduled the button's
        // appearance.
        _offLineToPlayBtn.onClick.AddListener(() =>
        {
            _offLineTipPlane.gameObject.SetActive(true);
            GamePlayData.Instance.IsOffline = true;
        });
        _offLineTipPlane.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        _offLineTipPlane.gameObject.SetActive(false);
        _offLineToPlayBtn.gameObject.SetActive(false);
        // Invoke is keyed by method name, so the string must match ShowForceLoginOutBtn. OnDisable
        // and OnDestroy cancel it so the button cannot appear after a quick disable.
        Invoke("ShowForceLoginOutBtn", 1.5f);
    }

    public void ShowOffLineTips(System.Action<bool> offLinceCallBackAction)
    {
        _offLineTipPlane.gameObject.SetActive(true);
        OffLinceCallBackAction = offLinceCallBackAction;
    }

    void OnDestroy()
    {
        CancelInvoke("ShowForceLoginOutBtn");
    }

    void OnDisable()
    {
        CancelInvoke("ShowForceLoginOutBtn");
    }

    void ShowForceLoginOutBtn()
    {
        // Offers offline play only when PlayFab is absent or login has not completed within the
        // delay.
        if (PlayFabManager.instance == null || !PlayFabManager.instance._isLoginedPlayFab)
        {
            _offLineToPlayBtn.gameObject.SetActive(true);
        }
    }

    public void HideOffLineBtn()
    {
        _offLineToPlayBtn.gameObject.SetActive(false);
    }

    public void LoadLobbyScene()
    {
        // WaitForSeconds uses scaled time, and the coroutine stops if this object is disabled or
        // destroyed, in which case the lobby load never starts.
        StartCoroutine(DelayTimeCallBack(1.0f, () => { LoadScenesManager.Instance.AsyncLoadScene("Lobby"); }));
    }

    private IEnumerator DelayTimeCallBack(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
