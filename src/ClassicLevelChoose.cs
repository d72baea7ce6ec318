/*
 * Runs a horizontal carousel of level cards for classic matches. Awake collects the
 * LevelChooseItem children of "LevelScrollRect", sorts them by GameObject name and pairs them by
 * position with the level info list. OnEnable restores the saved 1-based index, places the strip,
 * scales the cards and starts the Photon connection. Cards and arrow buttons call DoMove to step
 * the index one card at a time, tweening the strip by doBlendMoveValue. A chosen card leads either
 * to a shop prompt or to matchmaking, and its level index is saved for the next visit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class ClassicLevelChoose : UIBaseWindow
{
    /// <summary>
    /// Static reference set in Awake; the cards use it to call DoMove and ChooseCurrentItem.
    /// </summary>
    public static ClassicLevelChoose instance;
    public float doBlendMoveValue = 520;
    public float doBlendMoveDuration = 0.2f;
    private RectTransform _levelChooseItemPartent;
    public List<LevelChooseItem> _levelChooseItemList = new List<LevelChooseItem>();
    private List<ClassicLevelInfo> _classicLevelInfoList = new List<ClassicLevelInfo>();
    private Button _goLeftBtn;
    private Button _goRightBtn;
    private int index = 1;
    private ClassicLevelInfo _currentClassicLevelInfo;
    /// <summary>
    /// One-based index of the centred card. Setting it hides the right arrow on the last card and
    /// the left arrow on the first, e.g. with 4 cards an index of 4 hides the right arrow.
    /// </summary>
    private int CurrentIndex
    {
        set
        {
            index = value;
            _goRightBtn.gameObject.SetActive(index != _levelChooseItemList.Count);
            _goLeftBtn.gameObject.SetActive(index != 1);
        }
        get
        {
            return index;
        }
    }
    [HideInInspector]
    public bool isWentIntoRoom = false;
    private Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _systemGameLanguage;

    void Awake() {
        instance = this;
        _levelChooseItemPartent = GameUtility.FindDeepChild(this.gameObject, "LevelScrollRect").GetComponent<RectTransform>();
        _goLeftBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "Button_GoLeft");
        _goRightBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "Button_GoRight");
        foreach (RectTransform itemRect in _levelChooseItemPartent)
        {
            itemRect.GetComponent<LevelChooseItem>().AddBtnListener();
            _levelChooseItemList.Add(itemRect.GetComponent<LevelChooseItem>());
        }
        // Cards are ordered by comparing their names as strings, so "Item10" sorts before "Item2";
        // card i is later paired with level info i.
        _levelChooseItemList.Sort((LevelChooseItem l1, LevelChooseItem l2) => { return l1.name.CompareTo(l2.name); });
        _classicLevelInfoList = GamePlayData.Instance.classicLevelInfoList;
        EventTriggerListener.OnClickAddListener(_goLeftBtn, OnClickGoLeft);
        EventTriggerListener.OnClickAddListener(_goRightBtn, OnClickGoRight);
    }

    public void OnEnable()
    {
        GamePlayData.Instance.IsNetworkPlayerLeavedTheGame = false;
        CurrentIndex = DealClassicLevelIndexByCoinNum();
        // The strip is offset by -doBlendMoveValue for each card before the current one; with the
        // default 520, index 3 gives x = -1040.
        _levelChooseItemPartent.anchoredPosition = new Vector2(-doBlendMoveValue*(CurrentIndex - 1), 0);
        for (int i = 0; i < _levelChooseItemList.Count; i++)
        {
            // Expects at least as many level infos as cards; the number passed to each card is
            // 1-based.
            _levelChooseItemList[i].Init(_classicLevelInfoList[i], (i+1));
            _levelChooseItemList[i].CurrentItemOn(CurrentIndex - 1 == i);
        }
        PhotonRaceManager.instance.ConnectPhotonServer();
        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _systemGameLanguage = GamePlayData.Instance.gameLanguage;
    }

    public void OnDisable()
    {
        
    }

    public override void OnWindowEnable()
    {
        base.OnWindowEnable();
    }

    public override void OnWindowEnter()
    {
        base.OnWindowEnter();
        
    }

    public override void OnWindowExit()
    {
        Debug.LogError("ClassicMatch To OnWindowExit");
    }

    public override void OnWindwoDisable()
    {
        
    }

    void OnJoinedLobby()
    {

    }
    /// <summary>
    /// 选择当前项
    /// </summary>
    /// <param name="cli"></param>
    public void ChooseCurrentItem(ClassicLevelInfo cli)
    {
        _currentClassicLevelInfo = cli;
        Debug.Log("ChooseCurrentItem ChooseCurrentItem   ");
        // Coins equal to the cost also lead to the prompt; only strictly more coins go on to
        // matchmaking. The prompt's confirm action pushes the shop.
        if (cli.costNum >= GamePlayData.Instance.CurrentCoinNum)
        {
            UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
            UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(() => { UIMainController.GetInstance().Push(UIType.ShopPlane);}
                ,_stringTranslateDic[3].strings[_systemGameLanguage],
                _stringTranslateDic[28].strings[_systemGameLanguage]
                ,false);
        }else
        {
            ToMatchPlane();
        }
    }

    void ToMatchPlane()
    {
        // Stores the level globally before the match window is pushed, and persists its index so
        // OnEnable reopens on this card.
        GamePlayData.Instance.currentClassicLevelInfo = _currentClassicLevelInfo;
        UIMainController.GetInstance().HttpPush(UIType.AutoMatch);
        ArchiveData.GetInstance().SetClassicLevelIndex(_currentClassicLevelInfo.index);
    }

    void OnClickGoLeft()
    {
        // isRight true leads to GoRight, which decreases the index and moves the strip right to
        // show the previous card; the passed index does not affect the step.
        DoMove(CurrentIndex + 1, true);
    }

    void OnClickGoRight()
    {
        // isRight false leads to GoLeft, which increases the index and moves the strip left to the
        // next card.
        DoMove(CurrentIndex - 1, false);
    }
    //外部调用取决于用户滑动的参数
    public void DoMove(int itemIndex)
    {
        // Moves at most one card per call, whatever the distance to itemIndex; an index equal to
        // the current one does nothing.
        if (itemIndex < CurrentIndex && CurrentIndex > 1)
        {
            DoMove(itemIndex, true);
        }else if (itemIndex > CurrentIndex && CurrentIndex <= _levelChooseItemList.Count)
        {
            DoMove(itemIndex, false);
        }
    }

    //按钮点击 或者滑动
    public void DoMove(int itemIndex, bool isRight)
    {
        // Ignores steps past the last card or before the first.
        if ((CurrentIndex == _levelChooseItemList.Count && isRight == false)||
            (CurrentIndex == 1 && isRight == true))
        {
            return;
        }
        if (isRight)
        {
            GoRight();
        }else
        {
            GoLeft();
        }
    }

    void GoLeft()
    {
        Debug.Log("GoLeft _currentIndex   " + CurrentIndex);
        // Shrinks the outgoing card, changes the index (which also updates the arrows), grows the
        // incoming card and tweens the strip one card width relative to its position, so blendable
        // moves started back to back add up.
        _levelChooseItemList[CurrentIndex - 1].DoAnimation(false, doBlendMoveDuration);
        CurrentIndex++;
        _levelChooseItemList[CurrentIndex - 1].DoAnimation(true, doBlendMoveDuration);
        _levelChooseItemPartent.DOBlendableLocalMoveBy(new Vector3(-doBlendMoveValue, 0, 0), doBlendMoveDuration);
    }

    void GoRight()
    {
        Debug.Log("GoRight _currentIndex   " + CurrentIndex);
        _levelChooseItemList[CurrentIndex - 1].DoAnimation(false, doBlendMoveDuration);
        CurrentIndex--;
        _levelChooseItemList[CurrentIndex - 1].DoAnimation(true, doBlendMoveDuration);
        _levelChooseItemPartent.DOBlendableLocalMoveBy(new Vector3(doBlendMoveValue, 0, 0), doBlendMoveDuration);
    }

    public int DealClassicLevelIndexByCoinNum() {
        int index = 1;
        // Clamps the saved index into 1..list count, e.g. a saved 7 with 5 levels gives 5 and a
        // saved 0 gives 1.
        index = ArchiveData.GetInstance().GetClassicLevelIndex();
        index = index > _classicLevelInfoList.Count ? _classicLevelInfoList.Count : index;
        index = index < 1 ? 1 : index;
        return index;
         
    }
}
