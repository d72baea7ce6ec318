/*
 * Drives one card of the classic level carousel. It shows the entry cost, a reward of twice the
 * cost and a random online-player count that drifts at random intervals, and it turns pointer
 * input into either a choice or a carousel step. A tap on the enlarged centre card chooses it, a
 * tap on a side card steps toward it, and one horizontal drag per press steps the carousel. Cards
 * costing under 600 also offer a reward-video button that grants the cost in coins before
 * choosing. AddBtnListener and Init set up the fields that OnEnable and the click handlers read.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class LevelChooseItem : MonoBehaviour
,IDragHandler
,IPointerDownHandler
,IPointerUpHandler
{
    /// <summary>
    /// Cleared by the first qualifying drag, so one press causes at most one move.
    /// </summary>
    private bool _isContinueDrag = true;
    private Text _costNumTxt;
    private Text _reawardNumTxt;
    private Text _onLinerPlayerNumTxt;
    private int _levelItemIndex;
    private Tweener _doLocalScale;
    /// <summary>
    /// True only while the card is fully enlarged: cleared when a scale animation starts and set
    /// when it completes.
    /// </summary>
    private bool _isBig;
    private bool _isdrag;
    private ClassicLevelInfo _cli;
    public int _currentPlayerNum;
    private Button _watchVideoForFreePlayBtn;
    private bool _isWatchingVideo;


    public void AddBtnListener()
    {

        _watchVideoForFreePlayBtn = GameUtility.FindDeepChild<Button>(this.gameObject, "Button_FreeFightBtn");
        EventTriggerListener.OnClickAddListener(_watchVideoForFreePlayBtn, OnClickWatchVideoBtn);

        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;
    }

    private System.Collections.Generic.Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _gameLanguage;

    public void Init(ClassicLevelInfo cli, int index) {
        _costNumTxt = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_Cost");
        _reawardNumTxt = GameUtility.FindDeepChild <Text>(this.gameObject, "Text_Reward");
        _onLinerPlayerNumTxt = GameUtility.FindDeepChild<Text>(this.gameObject, "Text_Num");
        _cli = cli;
        _levelItemIndex = index;
        // The reward shown is double the cost, e.g. a cost of 300 shows 600.
        _reawardNumTxt.text = (cli.costNum * 2) + string.Empty;
        _costNumTxt.text = cli.costNum + string.Empty;
        // Integer Random.Range excludes its maximum, so a computerNum of 50 gives 45 to 54.
        _currentPlayerNum = Random.Range(cli.computerNum - 5, cli.computerNum + 5);
        _onLinerPlayerNumTxt.text = _currentPlayerNum + string.Empty;

        // The same under-600 test in OnEnable and OnDisable keeps the ads listener matched to this
        // button's visibility.
        _watchVideoForFreePlayBtn.gameObject.SetActive( cli.costNum < 600 );

        
    }

    void OnClickWatchVideoBtn()
    {
        if (AdsManager.instance != null)
        {
            PlayFabManager.instance.WritePlayerEvent(Analytics.watchRewardVideoAds + "_Match");
            // Marks this card as the one waiting for the video result, since the close event
            // reaches every listening card.
            _isWatchingVideo = true;
            AdsManager.instance.Show(AdsEnum.RewardVideo);
        }
    }

    void OnShowVideoResult(AdsState state)
    {
        switch (state)
        {
            case AdsState.Finished:
                PlayFabManager.instance.WritePlayerEvent(Analytics.watchVideoAdsSuccess + "_Match");

                // Grants coins equal to the entry cost, then continues as if the centre card had
                // been tapped.
                GamePlayData.Instance.AddCoinNum(_cli.costNum);
                this.ChooseCurrentItem();
                break;

            case AdsState.NotDownLoad:
            case AdsState.Skipped:
            case AdsState.Failed:
            case AdsState.Wrong:
                // Every state other than Finished shows the same message box with an empty confirm
                // action.
                UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
                UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(
                    () =>
                        {
                        }, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[4].strings[_gameLanguage], true);
                break;
        }
    }

    void OnEnable()
    {
        // Started by name so that StopCoroutine with the same name in OnDisable can stop it.
        StartCoroutine("ChangeOnLinePlayerNum");
        if (_cli.costNum < 600)
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<bool, AdsEnum>("On_Event_Ads_WasBeClose", ShowAdsCallBack);
        }
    }

    void OnDisable()
    {
        StopCoroutine("ChangeOnLinePlayerNum");
        if (_cli.costNum < 600)
        {
            EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<bool, AdsEnum>("On_Event_Ads_WasBeClose", ShowAdsCallBack);
        }
    }

    /// <summary>
    /// Only reward-video results of this card's own button are handled; any failure shows a message.
    /// </summary>
    void ShowAdsCallBack(bool isSuccess, AdsEnum adsEnum)
    {
        // The flag is cleared before handling, so a later close event is not handled twice.
        if (adsEnum == AdsEnum.RewardVideo && _isWatchingVideo)
        {
            _isWatchingVideo = false;
            if (isSuccess)
            {
                OnShowVideoResult(AdsState.Finished);
            }
            else
            {
                OnShowVideoResult(AdsState.Failed);
            }
        }
    }

    IEnumerator ChangeOnLinePlayerNum()
    {
        float time = 0.0f;
        // Waits a random 3 to 7 seconds between updates.
        time = Random.Range(3f, 7f);
        yield return new WaitForSeconds(time);

        // Varies around the value set in Init rather than the last shown number, so it stays
        // within five of it; results below 10 are replaced by 10 to 19.
        int playerNum = Random.Range(_currentPlayerNum - 5, _currentPlayerNum + 5);
        playerNum = playerNum < 10 ? Random.Range(10, 20) : playerNum;
        _onLinerPlayerNumTxt.text = playerNum + string.Empty;
        // Restarts itself by name instead of looping, which keeps StopCoroutine by name able to
        // end the chain.
        StartCoroutine("ChangeOnLinePlayerNum");
        
    }

    public void CurrentItemOn(bool isOn)
    {
        // Sets the scale at once without a tween, as used when the carousel is laid out.
        transform.localScale = Vector3.one * (isOn ? 1 : 0.8f);
        _isBig = isOn;
    }
    //设置动画效果
    public void DoAnimation(bool isBig, float duration)
    {
        _isBig = false;
        // Kill(false) ends the running tween without completing it, so its OnComplete does not set
        // _isBig for the old direction.
        if (_doLocalScale != null && ! _doLocalScale.IsComplete())
        {
            _doLocalScale.Kill(false);
        }
        _doLocalScale = transform.DOScale(isBig ? 1 : 0.8f, duration);
        _doLocalScale.SetEase(Ease.Linear);
        _doLocalScale.OnComplete(() => { _isBig = isBig;});
    }
    //手指按下
    public void OnPointerDown(PointerEventData eventData)
    {
        _isdrag = false;
        _isContinueDrag = true;
    }
    //手指放开
    public void OnPointerUp(PointerEventData eventData)
    {
        // During a tween _isBig is false, so a tap goes to DoMove with this card's index; for the
        // card becoming centre that equals the current index and nothing happens.
        if (_isBig && !_isdrag)
        {
            ChooseCurrentItem();
        }else if (!_isBig && ! _isdrag)
        {
            AudioManager.instance.PlayEffect(SoundType.Sound_Button);
            ClassicLevelChoose.instance.DoMove(_levelItemIndex);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only the first frame whose horizontal delta exceeds 15 pixels counts; a rightward drag
        // passes isRight true and steps to the previous card.
        if (Mathf.Abs(eventData.delta.x) > 15f && _isContinueDrag)
        {
            AudioManager.instance.PlayEffect(SoundType.Sound_Button);
            _isdrag = true;
            _isContinueDrag = false;
            ClassicLevelChoose.instance.DoMove(_levelItemIndex, (eventData.delta.x > 15f));
        }
    }

    private void ChooseCurrentItem()
    {
        AudioManager.instance.PlayEffect(SoundType.Sound_Button);
        ClassicLevelChoose.instance.ChooseCurrentItem(_cli);
    }
}
