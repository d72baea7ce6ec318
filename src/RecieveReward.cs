/*
 * Reward popup that shows a count and an icon, animates in, and reveals the confirm button only
 * after the animation ends. The single-reward Init stores the callback and whether confirming
 * should pop the window. The list Init shows rewards one at a time by passing itself back as the
 * callback until the last one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;



public class RecieveReward : UIBaseWindow
	
{

	private Transform _middleContent;
	
	private Button _sureBtn;
	
	private Text _numTxt;
	
	private Image _rewradIconImg;
	
	/// <summary>
	/// Set by Init and invoked after the optional pop when the confirm button is clicked.
	/// </summary>
	private System.Action Callback;
	
	private bool isNeedWindowPop = false;
		
	// Use this for initialization
	private void Awake () {
	
		_middleContent = GameUtility.FindDeepChild(gameObject, "Image_MiddleContent");
		_sureBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Sure");
		_numTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Content");
		_rewradIconImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Reward");
		
		EventTriggerListener.OnClickAddListener(_sureBtn, delegate()
		{
			// Pops through whichever UI controller exists, checking the main-scene controller
			// first.
			if(isNeedWindowPop)
			{
				if(UIMainController.GetInstance() != null)
				{
					UIMainController.GetInstance().HttpPop();
				}
				else if(UIGameController.GetInstance() != null)
				{
					UIGameController.GetInstance().Pop();
				}
			}
			if(Callback != null)
			{
				Callback();
			}
			
		});
	}
	
	/// <summary>
	/// 显示奖励
	/// </summary>
	/// <param name="num">数量</param>
	/// <param name="type">奖励类型</param>
	public void Init(int num, ShopBeSoldType type,  System.Action callBack = null, bool isNeedPop = true)
	{
		isNeedWindowPop = isNeedPop;
		Callback = callBack;
		_numTxt.text = num + string.Empty;

		
		_rewradIconImg.sprite = ResourceManager.GetInstance().GetRecieveRewardIcon(type);
		
		// Hidden until both tween stages finish, so the popup cannot be confirmed mid-animation.
		_sureBtn.gameObject.SetActive(false);
		
		_middleContent.transform.localScale = Vector3.zero;
        // Grows from 0 to 1.5 in 0.3 s; then the coin sound plays and the scale settles back to 1
        // in 0.1 s.
        Tweener tweener = _middleContent.transform.DOScale(1.5f, 0.3f).SetEase(Ease.Linear);

        tweener.OnComplete(delegate ()
        {

            AudioManager.instance.PlayEffect(SoundType.Sound_GetCoin);

            Tweener _tweener = _middleContent.transform.DOScale(1,  0.1f).SetEase(Ease.Linear);
			

            _tweener.OnComplete(delegate ()
            {
                _sureBtn.gameObject.SetActive(true);
			});
        });
    }
	
	public void Init(List<RewardTyeAndNum> reardList, System.Action callBack = null)
	{
		bool isCallBack = reardList.Count == 1;
		
		Debug.Log(isCallBack + " " + (callBack == null));
		
		// Removes items from the caller's list as it goes, and an empty list throws at
		// reardList[0]. With three rewards, the first two show with isNeedPop false so the window
		// stays open, and the third pops it and runs callBack.
		RewardTyeAndNum _rewardTyeAndNum = reardList[0];
		reardList.Remove(_rewardTyeAndNum);
		Init(_rewardTyeAndNum.num, _rewardTyeAndNum.type,	()=>
		{
			
			
			if(isCallBack)
			{
				if(callBack != null)
				{
					callBack();
				}
			}
			else
			{
				Init(reardList, callBack);
			}
		}, isCallBack);
		
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
