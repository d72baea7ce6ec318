/*
 * Closes the language settings panel when its "Button_LanguageClose" child is clicked, by
 * deactivating the panel's own GameObject rather than popping a UI stack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class LanguageSetPlane : MonoBehaviour {
	
	
	private Button _closeBtn;
	
	
	private void Awake()
	{
		
		_closeBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_LanguageClose");
		EventTriggerListener.OnClickAddListener(_closeBtn, OnClickCloseBtn);
	}
	
	void Update () {
	
	}
	
	private void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}

}
