/*
 * Drives one row of a language picker: it highlights itself when its serialized language matches
 * the game's current one, and when clicked it asks for confirmation before switching. Awake caches
 * child widgets by name and registers the click handler. OnEnable refreshes the highlight and
 * snapshots the translation table and current language each time the row is shown.
 * OnClickChangeBtn then uses that snapshot for the dialog text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;

public class LanguageItem : MonoBehaviour {

	[SerializeField]
	private GameLanguage _itemgameLanguage;
	
	private Button _changeBtn;
	
	private Image _imgIsOn;
	
	private GameObject _littleImgIsOn;

	private Text _contentTxt;
	
	private string _content;
	
	private Color _onColor;
	private Color _offColor = Color.white;
	
	/// <summary>
	/// Filled in OnEnable, so it is null until the row has been enabled once.
	/// </summary>
	private Dictionary<int, StringTranslate> _stringTranslateDic;
	
	private GameLanguage _systemGameLanguage;
	private void Awake()
	{
		_changeBtn = gameObject.GetComponent<Button>();



		_imgIsOn = GameUtility.FindDeepChild<Image>(gameObject, "Image_IsOn");

        
        // The small indicator is the first child of the "Button_Change" object, so that child
        // order must be kept in the prefab.
        _littleImgIsOn = GameUtility.FindDeepChild(gameObject, "Button_Change").gameObject.transform.GetChild(0).gameObject; 

        _contentTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_Language");
		_content = _contentTxt.text;
        EventTriggerListener.OnClickAddListener(_changeBtn, OnClickChangeBtn);

        // Opaque RGB (111, 37, 0), used for the selected row's text and outline.
        _onColor = new Color(111 / 255f, 37 / 255f, 0f, 1);
        
    }
    // Use this for initialization
    void OnEnable () {
		_stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
		
		_systemGameLanguage = GamePlayData.Instance.gameLanguage;
		bool isOn = _itemgameLanguage == GamePlayData.Instance.gameLanguage;
		
		_imgIsOn.enabled = isOn;
		
		_littleImgIsOn.gameObject.SetActive(isOn);
		
		if(isOn)
		{
			_contentTxt.color = _onColor;
			// Requires an Outline component on the language text, because GetComponent returns
			// null otherwise.
			_contentTxt.GetComponent<Outline>().effectColor = _onColor;
		}
		else
		{
            _contentTxt.color = _offColor;
            _contentTxt.GetComponent<Outline>().effectColor = _offColor;
		}

		_systemGameLanguage = GamePlayData.Instance.gameLanguage;
	}
	
	private void OnClickChangeBtn()
	{
		bool isOn = _itemgameLanguage == GamePlayData.Instance.gameLanguage;
		
		// Switching is blocked while a gameplay UI controller exists, and clicking the row already
		// in use does nothing.
		if(UIGameController.GetInstance() != null || isOn)
		{
			return;
		}
		UIMainController.GetInstance().HttpPush(UIType.CommonSecondLevelMenu);
		
		// Title and body come from translation entries 25 and 26 in the language captured at
		// OnEnable. The delegate runs only when the dialog confirms; it saves the choice, reloads
		// in the new language and hides the panel.
		UIWindowManager.GetInstance().GetWindow(UIType.CommonSecondLevelMenu).gameObject.GetComponent<CommonSecondLevelMenu>().Init(delegate() {
			ArchiveData.GetInstance().SetSystemLanguage(_itemgameLanguage);
			LoadingOnces.Instance.ChangeLanguage(_itemgameLanguage);
			Debug.Log("ChangeLanguage");
			Set.Instance.HideLanguageContent();
		}, _stringTranslateDic[25].strings[_systemGameLanguage], _stringTranslateDic[26].strings[_systemGameLanguage], false);
		
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
