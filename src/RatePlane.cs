/*
 * Rating dialog: star buttons report a choice through the static instance, and the plane lights
 * that many stars and shows a feedback-email button when RateManager asks for one. Awake stores
 * the instance and wires the close, rate and email buttons. OnEnable replays a pop-in scale
 * animation and resets the stars and buttons every time the dialog opens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;



public class RatePlane : UIBaseWindow {
	
	
	
	private Button _closeBtn;
	
	private void Awake() {
		instance = this;
		_closeBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Close");
		
		_rateBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_RateUs");
		
		_sendEmailBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_SendEmail");
		
		_textTips = GameUtility.FindDeepChild<Text>(gameObject, "Text_StarTips");
		
		_content = GameUtility.FindDeepChild(gameObject, "Content");
		
		EventTriggerListener.OnClickAddListener(_closeBtn, OnClickCloseBtn);
		EventTriggerListener.OnClickAddListener(_rateBtn, OnClickRateBtn);
		EventTriggerListener.OnClickAddListener(_sendEmailBtn, OnClickEmailBtn);
		
	}

	// Use this for initialization
	private void OnEnable () 
	{
		// Scale starts at zero and grows to full size in 0.5 s with an overshooting OutBack ease.
		_content.transform.localScale = Vector3.zero;
		_content.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
		_rateBtn.gameObject.SetActive(true);
		_sendEmailBtn.gameObject.SetActive(false);
		_textTips.gameObject.SetActive(true);
		for(int i = 0; i < _starList.Count; i ++)
		{
			_starList[i].enabled =  false;
				
		}
	}
	
	private void OnClickCloseBtn()
	{
		UIMainController.GetInstance().HttpPop();
	}
	
	private void OnClickRateBtn()
	{


		UIMainController.GetInstance().HttpPop();
		
		// _starNum is 0 if no star was picked since Awake. Only a choice that needs no email
		// triggers the store rating and the saved rated flag.
		if(!RateManager.GetInstance().ChceckIsNeedSendEmail(_starNum))
		{
			RateManager.GetInstance().RateGame();
			ArchiveData.GetInstance().SetRateUs();
		}
	}

	
	private void OnClickEmailBtn()
	{
		UIMainController.GetInstance().HttpPop();
		RateManager.GetInstance().SendEmail();
		
	}
	
	private void CheckIsNeedSendEmail(int starNum)
	{
		_starNum = starNum;
		// Fewer than five stars also offer the feedback email.
		_sendEmailBtn.gameObject.SetActive(RateManager.GetInstance().ChceckIsNeedSendEmail(starNum));
	}
	
	private int _starNum;
	
	public List<Image> _starList = new List<Image>();
	
	private Button _rateBtn;
	
	private Button _sendEmailBtn;
	
	private Text _textTips;
	
	private Transform _content;
	
	/// <summary>
	/// Set in Awake; RateButton checks it for null before use.
	/// </summary>
	public static RatePlane instance = null;
	public void UpdateStarNumState(int starNum)
	{
		for(int i = 0; i < _starList.Count; i ++)
		{
			// A starNum of 3 enables indices 0, 1 and 2 and disables the rest; 0 or less disables
			// all.
			_starList[i].enabled = i <= starNum - 1;	
		}
		
		CheckIsNeedSendEmail(starNum);
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
