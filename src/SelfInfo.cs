/*
 * Player profile window, filled from GamePlayData each time it is enabled: name, ID, head and
 * country images, coin count, online and single-level records, and global rank. The equip button
 * replaces this window with the package window on its weapon tab, and the quit button pops it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Facebook.Unity;

public class SelfInfo : UIBaseWindow {
	
	//名字
	private Text _playerNameTxt;
	
	//国旗
	private Image _countryImg;
	
	//头像
	private Image _headRawImg;
	
	//金币
	private Text _coinNumTxt;
	
	private Text _networkPlayTimesTxt;
	
	private Text _singleLevelPlayTimes;
	
	private Text _idText;

	private Text _selfRankTxt;
	
	private Button _equipBtn;
	
	private Button _quitBtn;
	
	private void Awake()
	{
		
		_headRawImg = GameUtility.FindDeepChild<Image>(gameObject, "RawImage_Head");
		
		_countryImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_CountryImg");
		
		_playerNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_name");
		
		_coinNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Num");
		
		_networkPlayTimesTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Classic");
		
		_singleLevelPlayTimes = GameUtility.FindDeepChild<Text>(gameObject, "Text_SingleLocal");
		
		_quitBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Quit");
		
		_equipBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Equip");
		_idText = GameUtility.FindDeepChild<Text>(gameObject, "Text_Id");

		_selfRankTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Rank");
		
		EventTriggerListener.OnClickAddListener(_equipBtn, OnClickEuqipBtn);
		
		EventTriggerListener.OnClickAddListener(_quitBtn, OnClickQuitBtn);
		
	}
	
	private void OnEnable()
	{
		Init();
	}
	
	private void Init()
	{
		// Every field is read again on each enable, so values that changed while the window was
		// hidden appear when it reopens.
		PlayFabPlayerInfo selfPlayFabInfo = GamePlayData.Instance.GetSelfPlayFabInfo();
		
		_playerNameTxt.text = selfPlayFabInfo.displayName;
		_idText.text = "ID: " + selfPlayFabInfo.playFabId;

		_headRawImg.sprite = selfPlayFabInfo.playerHeadSprite;
		
		_countryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(selfPlayFabInfo.countryCode);
		
		// "#,##0" prints 0 for zero coins, and 1234567 as 1,234,567.
		_coinNumTxt.text =  GamePlayData.Instance.CurrentCoinNum.ToString("#,##0");
		
		
		// A games count of zero gives 0 instead of dividing by zero; 7 wins out of 20 gives 0.35.
		float _networkWinPercent = GamePlayData.Instance.NetworkPlayNum == 0? 0: ((float)GamePlayData.Instance.NetworkWinNum)/GamePlayData.Instance.NetworkPlayNum;
		
		float _singlelevelWinPercent = (float) GamePlayData.Instance.CurrentSingleLevel / GamePlayData.Instance.TotalSingleLevel;
		
		// With 7 of 20 this yields "7/20( 35% )"; "f0" rounds the percent to a whole number.
		string _networkPlayTimesStr = GamePlayData.Instance.NetworkWinNum + string.Empty + "/" + GamePlayData.Instance.NetworkPlayNum + string.Empty + "( "+  (_networkWinPercent * 100).ToString("f0") + "%" + " )";
		
		// For example, level 12 of 48 gives "12/48( 25% )".
		string _singlelevelWinPercentStr = GamePlayData.Instance.CurrentSingleLevel + string.Empty + "/" + GamePlayData.Instance.TotalSingleLevel + string.Empty +"( "+ (_singlelevelWinPercent * 100).ToString("f0") + "%" + " )";
		
		_networkPlayTimesTxt.text = _networkPlayTimesStr;
		
		_singleLevelPlayTimes.text = _singlelevelWinPercentStr;
		
		DealSelfRank();
	}
	
	
	private void OnClickEuqipBtn()
	{
		// Pops this window before pushing the package window, then switches that window to its
		// weapon tab.
		UIMainController.GetInstance().HttpPop();
		
		UIMainController.GetInstance().Push(UIType.Package);
		
		UIWindowManager.GetInstance().GetWindow(UIType.Package).GetComponent<Package>().UpdatePackageItemType(PackageItemType.Weapon);
	}
	
	private void OnClickQuitBtn()
	{
		UIMainController.GetInstance().HttpPop();
	}



	private void DealSelfRank()
	{
		// A rank of zero or less leaves the rank text as it was.
		if(GamePlayData.Instance.SelfGlobalRank > 0)
		{
			
			if(GamePlayData.Instance.gameLanguage == GameLanguage.English && GamePlayData.Instance.SelfGlobalRank < 13)
			{
				// For English, ranks 1 to 12 print the EnglishRank member name for that value, or
				// the number itself if no member has it.
				_selfRankTxt.text = (EnglishRank)GamePlayData.Instance.SelfGlobalRank + string.Empty;
			}
			else
			{
				// Other cases fill the format string from translation entry 47, with the rank as
				// argument {0}.
				_selfRankTxt.text = string.Format(GamePlayData.Instance.StringTranslateDic[47].strings[GamePlayData.Instance.gameLanguage],GamePlayData.Instance.SelfGlobalRank);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
