/*
 * Window that switches between two luck-draw panels, daily and lower-spent, using two tab buttons.
 * Awake caches the children and wires each tab to ChangeLuckDrawPlane with its type. OnEnable
 * picks the starting tab from a GameUtility time check. SetQuitBtnState(false) hides the quit
 * button and sets _isDrawing, which blocks every tab change until SetQuitBtnState(true) is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckDrawPlane : UIBaseWindow
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently woken instance.
	/// </summary>
	public static LuckDrawPlane instacne = null;

	private LuckDrawTypePlane _dailyLuckDrawPlane;
	private LuckDrawTypePlane _lowerSpentLuckDrawPlane;

	private Button _quitBtn;
	private Button _dailyBtn;
	private Button _littleSpentBtn;

	private bool _isDrawing = false;

	private LuckDrawType _curretnDrawType = LuckDrawType.DailyLuckDraw;

	void Awake()
	{
		instacne = this;

		_quitBtn = GameUtility.FindDeepChild<Button> (gameObject, "Button_Quit");

		_dailyBtn = GameUtility.FindDeepChild<Button> (gameObject, "Button_Daily");
		_littleSpentBtn = GameUtility.FindDeepChild<Button> (gameObject, "Button_LittleSpent");

		_dailyLuckDrawPlane = GameUtility.FindDeepChild<LuckDrawTypePlane>(gameObject,"DailyLuckDraw");
		_lowerSpentLuckDrawPlane = GameUtility.FindDeepChild<LuckDrawTypePlane>(gameObject,"LowerSpentLuckDraw");

		EventTriggerListener.OnClickAddListener (_quitBtn, OnClickQuitBtn);
		EventTriggerListener.OnClickAddListener<LuckDrawType> (_dailyBtn, ChangeLuckDrawPlane, LuckDrawType.DailyLuckDraw);
		EventTriggerListener.OnClickAddListener<LuckDrawType> (_littleSpentBtn, ChangeLuckDrawPlane, LuckDrawType.LowerSpentLuckDraw);
	}

	void OnEnable()
	{		
		// Clears _isDrawing before the switch below; without it, a window disabled mid-draw would
		// reopen with its tabs locked.
		SetQuitBtnState (true);

		ChangeLuckDrawPlane (GameUtility.GetNowTimeHourIsOver6ColockCanLuckDraw() ? LuckDrawType.DailyLuckDraw : LuckDrawType.LowerSpentLuckDraw);
	}

	void OnDisable()
	{

	}


	/// <summary>
	/// Skips the switch when the type is already current, so the shown panel is not initialized
	/// again.
	/// </summary>
	public void ChangeNowDrawType (LuckDrawType type)
	{
		if (_curretnDrawType != type) {
			ChangeLuckDrawPlane (type);
		}
	}

	/// <summary>
	/// Hides both panels first, then shows only the chosen one. The chosen tab's child-0 image is
	/// hidden and its child-1 image drawn normally, while the other tab shows child 0 and gets the
	/// gray material. Any type outside the two cases leaves both panels hidden.
	/// </summary>
	void ChangeLuckDrawPlane(LuckDrawType type)
	{
		if (_isDrawing) {
			return;
		}
			
		_curretnDrawType = type;

		_dailyLuckDrawPlane.gameObject.SetActive (false);
		_lowerSpentLuckDrawPlane.gameObject.SetActive (false);

		switch (type) {
		case LuckDrawType.DailyLuckDraw:
			_dailyBtn.transform.GetChild (0).GetComponent<Image> ().enabled = false;
			_littleSpentBtn.transform.GetChild (0).GetComponent<Image> ().enabled = true;
			_dailyBtn.transform.GetChild (1).GetComponent<Image> ().material = null;
			_littleSpentBtn.transform.GetChild (1).GetComponent<Image> ().material = ResourceManager.GetInstance ().GetGrayMaterial ();
			_dailyLuckDrawPlane.Init (true);
			break;

		case LuckDrawType.LowerSpentLuckDraw:
			_dailyBtn.transform.GetChild (0).GetComponent<Image> ().enabled = true;
			_littleSpentBtn.transform.GetChild (0).GetComponent<Image> ().enabled = false;
			_littleSpentBtn.transform.GetChild (1).GetComponent<Image> ().material = null;
			_dailyBtn.transform.GetChild (1).GetComponent<Image> ().material = ResourceManager.GetInstance ().GetGrayMaterial ();
			_lowerSpentLuckDrawPlane.Init (true);
			break;
		}
	}


	public void OnClickQuitBtn ()
	{
		UIMainController.GetInstance ().HttpPop ();
	}

	public void SetQuitBtnState(bool isShow)
	{ 
		_quitBtn.gameObject.SetActive (isShow);
		// The drawing flag is always the inverse of the quit button's visibility.
		_isDrawing = !isShow;
	}
}
