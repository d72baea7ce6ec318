/*
 * Popup describing one single-player level before it is played. Init is called after the window is
 * pushed. It stores the level info and fills the title, the target and three score thresholds from
 * translated strings with fixed ids in the current language. Play starts the Game scene only when
 * the player has a red heart or a stamina prop. Otherwise it opens a confirm dialog which, when
 * online, leads to the stamina section of the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SingleLevelChoose : UIBaseWindow
{
	private Button _closeBtn;
	private Button _playBtn;

	private Text _playLevelTitleTxt;
	private Text _playTargetTxt;
	private Text _fronzeTxt;
	private Text _silverTxt;
	private Text _goldTxt;


	LocalGameLevelInfo _localLevelInfo;

	Dictionary<int, StringTranslate> _stringTranslateDic;
	GameLanguage _gameLanguage;

	void Awake ()
	{
		_closeBtn = GameUtility.FindDeepChild<Button> (gameObject, "Button_Close");
		_playBtn = GameUtility.FindDeepChild<Button> (gameObject, "Button_Fight");

		_playLevelTitleTxt = GameUtility.FindDeepChild<Text> (gameObject, "Text_LevelName");
		_playTargetTxt = GameUtility.FindDeepChild<Text> (gameObject, "Text_FightTarget");
		_fronzeTxt = GameUtility.FindDeepChild<Text> (gameObject, "Text_FronzeTarget");
		_silverTxt = GameUtility.FindDeepChild<Text> (gameObject, "Text_SilverTarget");
		_goldTxt = GameUtility.FindDeepChild<Text> (gameObject, "Text_GoldTarget");

		EventTriggerListener.OnClickAddListener (_closeBtn, OnClickCloseBtn);
		EventTriggerListener.OnClickAddListener (_playBtn, OnClickPlayBtn);

	}

	/// <summary>
	/// The translation table and language are read again on every call.
	/// </summary>
	public void Init(LocalGameLevelInfo localLevelInfo)
	{
		_stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
		_gameLanguage = GamePlayData.Instance.gameLanguage;

		_localLevelInfo = localLevelInfo;

		// Entries 19 and 20 are format strings that take the level index and the bullet count as
		// {0}.
		_playLevelTitleTxt.text = string.Format(_stringTranslateDic[19].strings[_gameLanguage],localLevelInfo.levelIndex);
		_playTargetTxt.text = string.Format(_stringTranslateDic[20].strings[_gameLanguage],localLevelInfo.totalBulletNum);

		// eachStarTargetScore needs at least three entries; scores 0, 1 and 2 fill the three
		// target texts, each followed by translation 18.
		_fronzeTxt.text = localLevelInfo.eachStarTargetScore[0] + _stringTranslateDic[18].strings[_gameLanguage];
		_silverTxt.text = localLevelInfo.eachStarTargetScore[1] + _stringTranslateDic[18].strings[_gameLanguage];
		_goldTxt.text = localLevelInfo.eachStarTargetScore[2] + _stringTranslateDic[18].strings[_gameLanguage];
	}




	void OnClickCloseBtn()
	{ 
		UIMainController.GetInstance ().HttpPop ();
	}


	void OnClickPlayBtn()
	{
		// Either count being positive is enough to play.
		if (GamePlayData.Instance.RedHeartNum > 0 || GamePlayData.Instance.StaminPropNum > 0) {
			AudioManager.instance.StopPlayGamingMusic ();
			GamePlayData.Instance.SetGameMode (GameMode.Single);
			// The target level is stored before LoadScene and is recorded as a PlayFab event with
			// its index.
			GamePlayData.Instance.TargetLocalLevelIndex = _localLevelInfo.levelIndex;
			LoadScenesManager.Instance.LoadScene ("Game");

			PlayFabManager.instance.WritePlayerEvent (Analytics.playSingleMode + "_" + _localLevelInfo.levelIndex);
		} else {
			// Captured before the dialog opens, so the callback uses the offline state as it was
			// at that moment.
			bool isOffline = GamePlayData.Instance.IsOffline;
			UIMainController.GetInstance ().HttpPush (UIType.CommonSecondLevelMenu);
			// The dialog gets translations 3 and 29 and the offline flag; its callback opens the
			// shop only when online.
			UIWindowManager.GetInstance ().GetWindow (UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu> ().Init (() => {
				if(!isOffline)
				{
					UIMainController.GetInstance ().Push (UIType.ShopPlane);
					UIWindowManager.GetInstance ().GetWindow (UIType.ShopPlane).GetComponent<ShopPlane> ().ChangeContentParentTrans (ShopBeSoldType.Prop_Stamina);
				}

			}, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[29].strings[_gameLanguage], isOffline);
		}
	}

	void Update ()
	{

	}
}
