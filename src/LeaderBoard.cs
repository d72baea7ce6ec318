using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using PlayFab;
using DG.Tweening;

/// <summary>
/// Shows the global or own-country leaderboard. Ranks 1–3 go into fixed items under TopRankItem;
/// later ranks go into a pool of items that is instantiated on demand and then reused. Choosing a
/// tab clears the items, then either asks PlayFabManager to download the data while a spinning
/// loading tip is shown, or draws the cached list at once. When "On_PlayFab_LeaderBoard_Changed"
/// fires, the current tab is redrawn, which also stops the spinner. A self row shows the player's
/// name, current coin count and rank. The lifecycle overrides move the ember particles' sorting
/// order in and out as the window gains and loses focus.
/// </summary>
public class LeaderBoard : UIBaseWindow
{
    public static LeaderBoard Instance = null;
    public int eachPageNum = 10;
    /// <summary>
    /// The pool for rank 4 onward only grows; cleared items are hidden rather than destroyed.
    /// </summary>
    private List<LeaderBoardItem> _allLeaderBoardItemList = new List<LeaderBoardItem>();
    /// <summary>
    /// Filled from the children of TopRankItem in child order, so the first child shows rank 1.
    /// </summary>
    private List<LeaderBoardItem> _topLeaderItemList = new List<LeaderBoardItem>();
    /// <summary>
    /// Points at the manager's list for the current tab; it is replaced only when that list is
    /// non-empty.
    /// </summary>
    private List<PlayFabPlayerInfo> _leaderBoardInfoList = new List<PlayFabPlayerInfo>();

    private Text _rankNumTxt;
    private Text _playerNameTxt;
    private Text _rankItemCountTxt;
    private GameObject _selfRankItem;
    private Button _closeBtn;
    private Button _selfCountryLeaderBoardBtn;
    private Button _globalLeaderBoardBtn;
    private Transform _leaderBoardItemParent;
    private Transform _nullLeaderboardTips;
    private Transform _downLoadLeaderBoardTips;
    private Transform _topLeaderBoardItemParent;
    private Transform _transformParent;
    private LeaderBoardItem _leaderBoardItemPrefab;
    /// <summary>
    /// Set by the two OnChoose methods; decides which list the change event redraws.
    /// </summary>
    private LeaderBoardType _currentLeaderBoardType;
    private Tweener _loadingTweener;
	private ParticleSystem _downParticle;

    bool _ishasOwnCountryLeaderboard;

    void Awake()
    {
        Instance = this;
        _closeBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Close");
        _globalLeaderBoardBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Global");
        _selfCountryLeaderBoardBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Country");
        _leaderBoardItemParent = GameUtility.FindDeepChild(gameObject, "LeadBoardItemPatentContent");
        _nullLeaderboardTips = GameUtility.FindDeepChild(gameObject, "Image_NullLeaderBoardTips");
        _downLoadLeaderBoardTips = GameUtility.FindDeepChild(gameObject, "Image_DownLoadLeaderBoardTips");
        _topLeaderBoardItemParent = GameUtility.FindDeepChild(gameObject, "TopRankItem");
		_downParticle = GameUtility.FindDeepChild<ParticleSystem> (gameObject, "Embers - Fast Moving");


        _rankNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_LeaderBoardCount_Self");
        _playerNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_DisplayName_Self");
        _rankItemCountTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_RankItemCount_Self");
        _selfRankItem = GameUtility.FindDeepChild(gameObject, "SelfRankItem").gameObject;
        _transformParent= GameUtility.FindDeepChild(gameObject, "Image_Rank");
        // UpdateLeaderItemInfo indexes this list at 0 to 2, so TopRankItem needs at least three
        // children, each with a LeaderBoardItem.
        foreach (Transform item in _topLeaderBoardItemParent)
        {
            _topLeaderItemList.Add(item.GetComponent<LeaderBoardItem>());
        }
        EventTriggerListener.OnClickAddListener(_globalLeaderBoardBtn, OnChooseGlobalLeaderBoard);
        EventTriggerListener.OnClickAddListener(_selfCountryLeaderBoardBtn, OnChooseSelfCountryLeaderBoard);
        EventTriggerListener.OnClickAddListener(_closeBtn, () =>
        {
        });
        _leaderBoardItemPrefab = ResourceManager.GetInstance().GetLeaderBoardItemPrefab();
    }

    void OnEnable()
    {
        // Layout sizes are recomputed from the screen width every time the window is enabled.
        SetPosition();
        _selfRankItem.gameObject.SetActive(false);
        _ishasOwnCountryLeaderboard = GamePlayData.Instance.IsHasCountryLeaderboard;
        // Without a country leaderboard, the country tab is greyed (grey material, grey text and
        // outline), and OnChooseSelfCountryLeaderBoard ignores clicks on it.
        _selfCountryLeaderBoardBtn.transform.parent.GetComponent<Image>().material = _ishasOwnCountryLeaderboard ? null : ResourceManager.GetInstance().GetGrayMaterial();
        _selfCountryLeaderBoardBtn.transform.GetComponentInChildren<Text>().color = _ishasOwnCountryLeaderboard ? Color.white : Color.gray;
        _selfCountryLeaderBoardBtn.transform.GetComponentInChildren<Outline>().effectColor = _ishasOwnCountryLeaderboard ? Color.white : Color.gray;

        // Paired with the removal in OnDisable, so downloads finishing while the window is hidden
        // are not drawn.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_PlayFab_LeaderBoard_Changed", OnLeaderBoardInfosChanged);
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_PlayFab_LeaderBoard_Changed", OnLeaderBoardInfosChanged);
    }

    void OnLeaderBoardInfosChanged()
    {
        // Only the tab currently shown is redrawn.
        if (_currentLeaderBoardType == LeaderBoardType.Global)
        {
            UpdateGlobalLeaderBoard();
            return;
        }

        if (_currentLeaderBoardType == LeaderBoardType.SelfCountry)
        {
            UpdateSelfCountryLeaderBoard();
            return;
        }
    }

    /// <summary>
    /// Public entry point that opens the window on the global tab.
    /// </summary>
    public void OnEnableShowGlobalLeaderBoard()
    {
        OnChooseGlobalLeaderBoard();
    }

    void OnChooseGlobalLeaderBoard()
    {
        _selfRankItem.gameObject.SetActive(false);
        _currentLeaderBoardType = LeaderBoardType.Global;
        UpdateLeaderTypeBtnState();
        ClearItemInfo();
        // A download happens only when the manager flags one as needed. While it runs, the tip and
        // spinner stay visible until the change event calls UpdateGlobalLeaderBoard, which hides
        // them through UpdateLeaderBoardType.
        if (PlayFabManager.instance != null && PlayFabManager.instance.isNeedDownLoadGlobaleaderboard)
        {
            PlayFabManager.instance.DownloadGlobalLeaderBoard();
            _downLoadLeaderBoardTips.gameObject.SetActive(true);
            ShowLoadingAnimation();
        }
        else
        {
            UpdateGlobalLeaderBoard();
        }
    }

    void UpdateSelfCountryLeaderBoard()
    {
        ShowSelfRank(LeaderBoardType.SelfCountry);
        // A missing manager and an empty list both count as no data; in that case the items are
        // cleared and the "no leaderboard" tip is shown.
        bool isLeaderBoardListNull = PlayFabManager.instance == null || PlayFabManager.instance.GetSelfCountryLeaderBoardInfoList().Count < 1;
        if (!isLeaderBoardListNull)
        {
            _leaderBoardInfoList = PlayFabManager.instance.GetSelfCountryLeaderBoardInfoList();
        }
        UpdateLeaderBoardType(isLeaderBoardListNull);
    }

    void OnChooseSelfCountryLeaderBoard()
    {
        if (!GamePlayData.Instance.IsHasCountryLeaderboard)
        {
            return;
        }

        _selfRankItem.gameObject.SetActive(false);
        _currentLeaderBoardType = LeaderBoardType.SelfCountry;
        UpdateLeaderTypeBtnState();
        ClearItemInfo();
        if (PlayFabManager.instance != null && PlayFabManager.instance.isNeedDownLoadSelfCountryLeaderboard)
        {
            PlayFabManager.instance.DownloadSelfCountryLeaderBoard();
            _downLoadLeaderBoardTips.gameObject.SetActive(true);
            ShowLoadingAnimation();
        }
        else
        {
            UpdateSelfCountryLeaderBoard();
        }
    }

    void UpdateLeaderTypeBtnState()
    {
        // The button image acts as the highlight and is enabled only on the active tab.
        _selfCountryLeaderBoardBtn.GetComponent<Image>().enabled = (_currentLeaderBoardType == LeaderBoardType.SelfCountry);
        _globalLeaderBoardBtn.GetComponent<Image>().enabled = (_currentLeaderBoardType == LeaderBoardType.Global);
    }

    void UpdateGlobalLeaderBoard()
    {
        ShowSelfRank(LeaderBoardType.Global);
        bool isLeaderBoardListNull = PlayFabManager.instance == null || PlayFabManager.instance.GetGlobalLeaderBoardInfoList().Count < 1;
        if (!isLeaderBoardListNull)
        {
            _leaderBoardInfoList = PlayFabManager.instance.GetGlobalLeaderBoardInfoList();
        }
        UpdateLeaderBoardType(isLeaderBoardListNull);
    }

    void UpdateLeaderBoardType(bool isNull)
    {
        if (_loadingTweener != null)
        {
            // Stops the spinner without completing its tween.
            _loadingTweener.Kill(false);
        }
        _downLoadLeaderBoardTips.gameObject.SetActive(false);
        if (!isNull)
        {
            _nullLeaderboardTips.gameObject.SetActive(false);
            UpdateLeaderItemInfo();
        }
        else
        {
            _nullLeaderboardTips.gameObject.SetActive(true);
            ClearItemInfo();
        }
    }

    void UpdateLeaderItemInfo()
    {
        // This is the number of pooled items still missing after the three fixed top items. For
        // example, with 25 entries and 10 pooled items, 25 − 10 − 3 = 12 new items are created. A
        // result of zero or less creates nothing.
        int lackItemCount = _leaderBoardInfoList.Count - _allLeaderBoardItemList.Count - 3;
        if (lackItemCount > 0)
        {
            CreateLeaderBoardItem(lackItemCount);
        }
        // Clearing after creation hides every pooled item, including leftovers from a longer
        // previous list; only the ones reused below are activated again.
        ClearItemInfo();
        int index = 0;
        foreach (var item in _leaderBoardInfoList)
        {
            if (index < 3)
            {
                // The displayed rank is index + 1.
                _topLeaderItemList[index].Init(item, index + 1);
            }
            else
            {
                // Pooled items are offset by the three top slots; for example, entry index 5 uses
                // pooled item 2 and shows rank 6.
                LeaderBoardItem oneLeaderBoardItem = _allLeaderBoardItemList[index - 3];
                oneLeaderBoardItem.gameObject.SetActive(true);
                oneLeaderBoardItem.Init(item, index + 1);
            }
            index++;
        }
    }

    void ClearItemInfo()
    {
        foreach (var item in _allLeaderBoardItemList)
        {
            item.Clear();
            item.gameObject.SetActive(false);
        }

        foreach (var item in _topLeaderItemList)
        {
            item.Clear();
        }
    }

    void CreateLeaderBoardItem(int num)
    {
        for (int i = 0; i < num; i++)
        {
            LeaderBoardItem leaderBoardItem = Instantiate(_leaderBoardItemPrefab);
            leaderBoardItem.gameObject.transform.localPosition = Vector3.zero;
            leaderBoardItem.transform.SetParent(_leaderBoardItemParent);
            // SetParent keeps the world transform by default, so scale and rotation are reset
            // locally after parenting.
            leaderBoardItem.gameObject.transform.localScale = Vector3.one;
            leaderBoardItem.gameObject.transform.localEulerAngles = Vector3.zero;
            _allLeaderBoardItemList.Add(leaderBoardItem);
        }
    }

    void ShowLoadingAnimation()
    {
        // The spinner is the first child of the download tip.
        Transform loadingTrans = _downLoadLeaderBoardTips.transform.GetChild(0);
        if (_loadingTweener != null)
        {
            // Any previous spin is killed and its rotation reset, so repeated calls do not stack
            // rotations.
            _loadingTweener.Kill(false);
            loadingTrans.transform.localEulerAngles = Vector3.zero;
        }
        // Spins 360° around Z every 2 s at constant speed and loops forever, until
        // UpdateLeaderBoardType kills it.
        _loadingTweener = loadingTrans.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, 360), 2, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Restart);
    }

    public override void OnWindowEnable()
    {
        // The particles sit at sorting order 2 while this window is enabled or entered, and at −2
        // once it exits or is disabled.
        _downParticle.GetComponent<Renderer> ().sortingOrder = 2;
    }
    public override void OnWindowEnter()
    {
        _downParticle.GetComponent<Renderer> ().sortingOrder = 2;
    }
    public override void OnWindowExit()
    {
        _downParticle.GetComponent<Renderer> ().sortingOrder = -2;
    }
    public override void OnWindwoDisable()
    {
        _downParticle.GetComponent<Renderer> ().sortingOrder = -2;
    }

    void ShowSelfRank(LeaderBoardType type)
    {
        _selfRankItem.gameObject.SetActive(true);
        _playerNameTxt.text = GamePlayData.Instance.GetSelfPlayFabInfo().displayName;
        // The self row shows the current coin count, whereas other rows show each player's
        // _maxRankItemCount.
        _rankItemCountTxt.text = GamePlayData.Instance.CurrentCoinNum + "";
        switch (type)
        {
            case LeaderBoardType.UnKnown:
                break;
            case LeaderBoardType.Global:
                // A rank of zero or less counts as unranked and is shown as dashes.
                if (GamePlayData.Instance.SelfGlobalRank > 0)
                {
                    _rankNumTxt.text = GamePlayData.Instance.SelfGlobalRank + "";
                }
                else
                {
                    _rankNumTxt.text = "-----";
                }
               
                break;
            case LeaderBoardType.SelfCountry:
                if (GamePlayData.Instance.SelfCountryRank > 0)
                {
                    _rankNumTxt.text = GamePlayData.Instance.SelfCountryRank + "";
                }
                else
                {
                    _rankNumTxt.text = "-----";
                }
                break;
            default:
                break;
        }
    }

    void SetPosition()
    {
        // Sizes follow the screen width; for example, at 720 each tab is 375 wide, grid cells are
        // 730 × 96 and the rank panel is 700 wide.
        float width = GameConfig.realScreenWidth;
        _globalLeaderBoardBtn.transform.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / 2 + 15) ;
        _selfCountryLeaderBoardBtn.transform.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width / 2 + 15);
        _leaderBoardItemParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(width + 10, 96);
        _transformParent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,width - 20);
    }
}
