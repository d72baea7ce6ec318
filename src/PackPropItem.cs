/*
 * Shows the owned count of one prop type on a button and handles taps on it. The count is read
 * from GamePlayData on enable and again whenever an "On_Prop_Num_Changed" event fires. The
 * listener is added in OnEnable and removed in OnDisable, so a hidden item stops updating. A tap
 * with a count of one or less sends the player to the shop in the main scene, or shows a message
 * dialog in the game scene. With more, Enlarge and NoWind open a dialog that leads to level
 * selection, and Stamina is spent as a red heart.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;




	
public class PackPropItem : MonoBehaviour {
	
	[SerializeField]
	private ShopBeSoldType _itemType = ShopBeSoldType.Prop_Enlarge;
	
	private Button _buyBtn;
	
	private Text _numTxt;
	
	private int _currentPropNum;

	private Dictionary<int, StringTranslate> _stringTranslateDic = new Dictionary<int, StringTranslate>();
	private GameLanguage _gameLanguage;
	// Use this for initialization
	private void Awake () {
		
		_buyBtn = gameObject.GetComponent<Button>();
		
		_numTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Num");
		
		EventTriggerListener.OnClickAddListener(_buyBtn, OnClickBuyBtn);
		

	}
	
	void OnEnable()
	{
		_stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
		_gameLanguage = GamePlayData.Instance.gameLanguage;
		
		ChangeItemNum();
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Prop_Num_Changed", ChangeItemNum);
	}
	
	void OnDisable()
	{
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Prop_Num_Changed", ChangeItemNum);
	}
	
	private void ChangeItemNum()
	{
		// Types outside these three leave _currentPropNum at its previous value.
		switch(_itemType)
		{
			
			case ShopBeSoldType.Prop_Stamina:
			_currentPropNum = GamePlayData.Instance.StaminPropNum;
			break;
			
			case ShopBeSoldType.Prop_NoWind:
			_currentPropNum = GamePlayData.Instance.NoWindPropNum;
			break;
			
			case ShopBeSoldType.Prop_Enlarge:
			_currentPropNum = GamePlayData.Instance.EnlargePropNum;
			break;
			
		}
		
		// Concatenating with string.Empty turns the int into text, so 3 becomes "3".
		_numTxt.text = _currentPropNum +  string.Empty;
		
	}
	
	private void OnClickBuyBtn()
	{
		if(_currentPropNum <= 1)
		{
			
			if(BottomButtonControl.Instance != null)
			{
				// Sets the bottom navigation to index 5 before the shop is pushed.
				BottomButtonControl.Instance.CurrentButtonIndex = 5;
			}
			if(UIMainController.GetInstance() != null)
			{
				UIMainController.GetInstance().Push (UIType.ShopPlane);
				
				// Opens the shop on its stamina section whatever this item's type is.
				UIWindowManager.GetInstance().GetWindow(UIType.ShopPlane).GetComponent<ShopPlane>().ChangeContentParentTrans(ShopBeSoldType.Prop_Stamina);
			}
			else if(UIGameController.GetInstance() != null)
			{
				UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
				UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(delegate() {
				}, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[35].strings[_gameLanguage], false);
				
			}
		}
		else
		{
			
			// In the game scene, where UIMainController is absent, this branch shows nothing.
			if(_itemType == ShopBeSoldType.Prop_Enlarge ||  _itemType == ShopBeSoldType.Prop_NoWind)
			{
				if(UIMainController.GetInstance() != null)
				{
					UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
					UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(delegate() {
						
						// Confirming the dialog pushes the single-level selection window.
						UIMainController.GetInstance().Push(UIType.SingeGameLevel);
						
					}, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[36].strings[_gameLanguage], false);
				}
			}
			
			if(_itemType == ShopBeSoldType.Prop_Stamina)
			{
				// With 5 or more hearts the stamina prop is not consumed and a dialog is shown; the
				// use event is logged only when the prop is consumed.
				if(GamePlayData.Instance.RedHeartNum >= GameConfig.redHeartNum)
				{
					if(UIMainController.GetInstance() != null)
					{
						UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
					}
					else
					{
						UIGameController.GetInstance().Push(UIType.CommonSecondLevelMenu);
					}
					UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).GetComponent<CommonSecondLevelMenu>().Init(delegate() {
						
						
					}, _stringTranslateDic[3].strings[_gameLanguage], _stringTranslateDic[37].strings[_gameLanguage], true);
					
				}
				else
				{
					// One prop becomes one heart, so 3 props and 2 hearts become 2 props and 3
					// hearts.
					GamePlayData.Instance.StaminPropNum --;
					GamePlayData.Instance.RedHeartNum ++;
					PlayFabManager.instance.WritePlayerEvent(Analytics.useProp + "_Stamin");
				}
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
}
