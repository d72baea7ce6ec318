/*
 * Shows a daily sign-in window whose reward slots are the children of a "Content" object. Earlier
 * days are marked checked, today's slot is claimable, and later slots are pending. On enable it
 * reads the sign-in count from SignInManager, refreshes the slots and the claim button, and scales
 * the background in from zero. Claiming records today's sign-in, re-reads the count and refreshes,
 * then grants the newly checked slot's rewards. It then opens the reward panel with them, logs an
 * event and fires "On_Email_Num_Changed".
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SignIn : UIBaseWindow
{
   
	/// <summary>
	/// Filled in Awake in child order, so list index i is the slot for sign-in day i, and signNum
	/// indexes into it.
	/// </summary>
	private List<SignInItem> _rewardItemList = new List<SignInItem>();
	private Button _recieveBtn;
	private Button _closeBtn;

	private bool isSignToday;
	private int signNum;
	private Transform _wholeImg;
	private Text _recieveTxt;
	private Color oldRecoeveTxtColor = Color.yellow;
	private Dictionary<int, StringTranslate> _stringTranslateDic;
	private GameLanguage _gameLanguage;
    
	private void Awake()
	{
		Transform content = GameUtility.FindDeepChild(gameObject, "Content");
		foreach (Transform child in content)
		{
			_rewardItemList.Add(child.GetComponent<SignInItem>());
		}
		_closeBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Close");
		_recieveBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Recieve");
		_wholeImg = GameUtility.FindDeepChild(gameObject, "Image_BG");
		_recieveTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Recieve");
		
		EventTriggerListener.OnClickAddListener(_closeBtn, OnClickCloseBtn,true);
		EventTriggerListener.OnClickAddListener(_recieveBtn, OnClickRecieveBtn, true);
		// Keeps the button text's original color so RefreshView can restore it after graying the
		// button.
		oldRecoeveTxtColor = _recieveBtn.GetComponentInChildren<Text>().color;
	}

	private void OnEnable()
	{
		_stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
		_gameLanguage = GamePlayData.Instance.gameLanguage;
		_wholeImg.transform.localScale = Vector3.zero;
		// Called before GetSignInNum so the count is read only after the manager's check has run.
		SignInManager.GetInstance().CheckIsNeedCleanSignData(false);
		signNum = SignInManager.GetInstance().GetSignInNum();
		Debug.Log(signNum);
		RefreshView();
		var tweener = _wholeImg.transform.DOScale(Vector3.one,0.5f);
		tweener.SetEase(Ease.OutBack);
	}

	void RefreshView()
	{
		int index = 0;
		isSignToday = SignInManager.GetInstance().IsSignInToday();
		if (isSignToday)
		{
			_recieveBtn.GetComponent<Image>().material = ResourceManager.GetInstance().GetGrayMaterial();
			_recieveBtn.GetComponentInChildren<Text>().color = Color.gray;
			_recieveBtn.GetComponentInChildren<Outline>().effectColor = Color.gray;
			// Entries 51 and 50 of the translation table supply the label text for the signed and
			// unsigned states.
			_recieveTxt.text = _stringTranslateDic[51].strings[_gameLanguage];
		}
		else
		{
			_recieveBtn.GetComponent<Image>().material = null;
			_recieveBtn.GetComponentInChildren<Text>().color = oldRecoeveTxtColor;
			_recieveBtn.GetComponentInChildren<Outline>().effectColor = oldRecoeveTxtColor;
			_recieveTxt.text = _stringTranslateDic[50].strings[_gameLanguage];
		}
		
		foreach (var rewardItem in _rewardItemList)
		{
			// Example: with signNum 2 and no sign-in today, slots 0 and 1 are Checked, slot 2 is
			// Tobe and the rest are UnTobe. With signNum 2 and a sign-in already made today, only
			// slots 0 and 1 are Checked and every other slot is UnTobe.
			if (index < signNum)
			{
				_rewardItemList[index].ChangeCurrentState((int)ItemState.Checked);
			}
			else if (!isSignToday && index == signNum)
			{
				_rewardItemList[index].ChangeCurrentState((int)ItemState.Tobe);
			}
			else
			{
				_rewardItemList[index].ChangeCurrentState((int)ItemState.UnTobe);
			}
			index++;
		}
	}

	private void OnClickCloseBtn()
	{
		UIMainController.GetInstance().HttpPop();
	}

	private void OnClickRecieveBtn()
	{
		// RefreshView sets isSignToday to true after claiming, so later clicks do nothing.
		if (!isSignToday)
		{
			SignInManager.GetInstance().SiginSuccessToday();
			signNum = SignInManager.GetInstance().GetSignInNum();
			RefreshView();
			//领取界面触发 并且加写奖励
			int todayIndex = signNum - 1;
			// The claimed slot is signNum - 1 because the count was re-read after signing; for
			// example, a count of 3 means slot 2.
			bool isHasAnotherReward = _rewardItemList[todayIndex].isHasAnotherReward;
			List<RewardTyeAndNum> rewardLists = new List<RewardTyeAndNum>();
			// The first reward is both added to the list shown in the panel and granted to the
			// player; extra rewards follow the same way in the loop.
			rewardLists.Add(new RewardTyeAndNum() { type = _rewardItemList[todayIndex].firstType, num = _rewardItemList[todayIndex].rewardNum });
			AddSiginInReward(_rewardItemList[todayIndex].firstType, _rewardItemList[todayIndex].rewardNum);
			foreach (var reward in _rewardItemList[todayIndex].rewardList)
			{
				rewardLists.Add(reward);
				AddSiginInReward(reward.type, reward.num);
			}
			UIMainController.GetInstance().HttpPush(UIType.RecieveRewardPlane);
			UIWindowManager.GetInstance().GetWindow(UIType.RecieveRewardPlane).GetComponent<RecieveReward>().Init(rewardLists, null);
			PlayFabManager.instance.WritePlayerEvent(Analytics.continueSigninNum + " " + signNum);
			
			EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_Email_Num_Changed");
		}
	}

	void AddSiginInReward(ShopBeSoldType type, int num)
	{
		// Unknown, or any type not listed here, grants nothing.
		switch (type)
		{
			case ShopBeSoldType.Unknown:
				break;
			case ShopBeSoldType.Coin:
                GamePlayData.Instance.AddCoinNum(num);
				break;
			case ShopBeSoldType.Diamond:
                GamePlayData.Instance.AddDiamondNum(num);
				break;
			case ShopBeSoldType.Prop_Stamina:
				GamePlayData.Instance.StaminPropNum += num;
				break;
			case ShopBeSoldType.Prop_NoWind:
                GamePlayData.Instance.NoWindPropNum += num;
				break;
			case ShopBeSoldType.Prop_Enlarge:
				GamePlayData.Instance.EnlargePropNum += num;
				break;
		}
	}
}
