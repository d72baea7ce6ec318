/*
 * One node of the single-player level map. Awake caches the child images and copies the current
 * level, the total level count and the level info table from GamePlayData. The creator sets
 * SetLineDirection and then LevelIndex, and the first LevelIndex assignment builds the frame, the
 * lock, the digit images and the connector line. Locked levels only play the LockBtnAnimation clip
 * when clicked; unlocked ones open SingleLevelChoose. The star record is applied after a short
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SingleLevelButton : MonoBehaviour
{
	/// <summary>
	/// Stays true until SetLevelIndexImageState compares the index with the current level.
	/// </summary>
	private bool _isLocked = true;

	private Image _levelStateImage;


	/// <summary>
	/// Public, but Awake overwrites it with the "Image_Line" child.
	/// </summary>
	public Image _lineImage;
	/// <summary>
	/// Extra line segment, cloned only for the First direction.
	/// </summary>
	private Image _newLine;

	private Button _levelBtn;


	private Image _numberImagePrefab;

	private Image _lockImage;
	private Image _starImg;

	private Animator _btnClickAnimator;

	private Transform _numParent;

	public LineDirection _lineDirection;

	/// <summary>
	/// Makes the visuals build only on the first LevelIndex assignment; later assignments only
	/// store the index.
	/// </summary>
	private bool _isCreateBtn = false;

	private SingleLevelRecordType _singleRecordType;

	public LineDirection SetLineDirection
	{
		set
		{ 
			_lineDirection = value;
		}
	}

	public int _levelIndex = 0;

	/// <summary>
	/// Entries 0, 1 and 2 hold the digit size for 1-, 2- and 3-digit level numbers.
	/// </summary>
	[SerializeField, Header("Number Image Size")]
	List<Vector2> _levelSizeDelta = new List<Vector2>{ new Vector2 (36f, 66f), new Vector2 (29.5f, 54f), new Vector2 (25f, 46f) };

	/// <summary>
	/// Position of the first digit for each digit count; later digits step right by the digit
	/// width.
	/// </summary>
	[SerializeField, Header("Number Image Start Position")]
	List<Vector2> _levelPos = new List<Vector2>{ new Vector2 (00f, 37f), new Vector2 (-15f, 27f), new Vector2 (-27f, 26f) };

	private List<Sprite> _yellowNumSprites;
	private List<Sprite> _whiteNumSprites;

	/// <summary>
	/// Setting this refreshes the star image at once.
	/// </summary>
	private SingleLevelRecordType SingleRecordType
	{
		set
		{
			_singleRecordType = value;
			SetSingleRecordType ();
		}
	}

	public int LevelIndex
	{
		get
		{
			return _levelIndex;
		}
		set
		{ 
			_levelIndex = value;
			// _lineDirection must already be set here, because LineState reads it.
			if (_isCreateBtn) {
				
			} else {
				SetLevelIndexImageState ();
				LineState ();
				_isCreateBtn = true;
			}
		}
	}

	/// <summary>
	/// Copied from GamePlayData in Awake; the frame, lock and line states are all computed against
	/// this value.
	/// </summary>
	int _currentLevel = 1;
	int _totalLevel;
	int _frameState;

	Dictionary<int, LocalGameLevelInfo> level2LevelInfo;


	void Awake()
	{
		_levelBtn = GetComponent<Button> ();
		_btnClickAnimator = GetComponentInChildren<Animator> ();
		_numberImagePrefab = GameUtility.FindDeepChild<Image> (gameObject, "Image_Number");
		_lineImage = GameUtility.FindDeepChild<Image> (gameObject, "Image_Line");
		_levelStateImage = GameUtility.FindDeepChild<Image> (gameObject, "Image_LevelState");
		_lockImage = GameUtility.FindDeepChild<Image> (gameObject, "Image_Lock");
		_starImg = GameUtility.FindDeepChild<Image> (gameObject, "Image_Star");
		_numParent = _numberImagePrefab.transform.parent;



		EventTriggerListener.OnClickAddListener (_levelBtn, OnClickLevelBtn);

		_yellowNumSprites = ResourceManager.GetInstance ().GetYellowNumSprites ();
		_whiteNumSprites = ResourceManager.GetInstance ().GetWhiteNumSprites ();

		_currentLevel = GamePlayData.Instance.CurrentSingleLevel;
		_totalLevel = GamePlayData.Instance.TotalSingleLevel;
		level2LevelInfo = GamePlayData.Instance.level2LevelInfo;

		_starImg.gameObject.SetActive (false);
	}

	void OnClickLevelBtn ()
	{
		if (_isLocked) {
			_btnClickAnimator.Play ("LockBtnAnimation", 0, 0f);
		} else {
			// A level with no entry in level2LevelInfo does nothing when clicked.
			if (level2LevelInfo.ContainsKey (LevelIndex)) {
				UIMainController.GetInstance ().HttpPush (UIType.SingleLevelChoose);
				UIWindowManager.GetInstance ().GetWindow (UIType.SingleLevelChoose).GetComponent<SingleLevelChoose> ().Init (level2LevelInfo [LevelIndex]);
			}
		}
	}

	
	/// <summary>
	/// Up and Down lines are 149 wide at y ±85, rotated 90 degrees. Left and Right lines are 120
	/// wide at x ±70. First widens the line to 500 and clones a 130-wide segment at x -80, placed
	/// just after the line in sibling order. Last puts the line at x 243 and hides it on the final
	/// level overall.
	/// </summary>
	void LineState ()
	{
		Vector2 lineSize = new Vector2 ();
		Vector2 linePos = new Vector2 ();
		float angle = 0f;

		switch (_lineDirection) {
		case LineDirection.Down:
			lineSize = new Vector2 (149f, 11f);
			linePos = new Vector2 (0f, -85f);
			angle = 90f;
			break;
		case LineDirection.UP:
			lineSize = new Vector2 (149f, 11f);
			linePos = new Vector2 (0f, 85f);
			angle = 90f;
			break;
		case LineDirection.Left:
			lineSize = new Vector2 (120f, 11f);
			linePos = new Vector2 (-70f, 0f);
			break;
		case LineDirection.Right:
			lineSize = new Vector2 (120f, 11f);
			linePos = new Vector2 (70f, 0f);
			break;
		case LineDirection.First:
			lineSize = new Vector2 (500f, 11f);
			linePos = new Vector2 (-70f, 0f);
			_newLine = Instantiate (_lineImage, _lineImage.transform.parent);
			_newLine.transform.SetSiblingIndex (_lineImage.transform.GetSiblingIndex () + 1);
			_newLine.transform.transform.localScale = Vector3.one;
			_newLine.transform.transform.localEulerAngles = Vector3.zero;
			_newLine.rectTransform.sizeDelta = new Vector2 (130f, 11f);
			_newLine.rectTransform.anchoredPosition = new Vector2 (-80f, 0f);
			break;
		case LineDirection.Last:
			lineSize = new Vector2 (500f, 11f);
			linePos = new Vector2 (243f, 0f);
			_lineImage.enabled = (_totalLevel == LevelIndex) ? false : true;
			break;
		}
		_lineImage.rectTransform.sizeDelta = lineSize;
		_lineImage.rectTransform.anchoredPosition = linePos;
		_lineImage.rectTransform.localEulerAngles = new Vector3 (0f, 0f, angle);

		// Lines from the current level onward are gray. The extra First segment turns gray only
		// when this level is beyond the current one.
		if (_currentLevel <= _levelIndex) {
			_lineImage.sprite = ResourceManager.GetInstance ().GetGrayLineSprite ();
			if (_newLine != null) {
				if (_currentLevel != _levelIndex) {
					_newLine.sprite = ResourceManager.GetInstance ().GetGrayLineSprite ();
				}
			}
		} 
	}



	private void SetLevelIndexImageState()
	{
		// 1 means passed, 2 current and 3 ahead; with current level 5, level 3 gives 1, level 5
		// gives 2 and level 7 gives 3.
		_frameState = (_levelIndex < _currentLevel) ? 1 : ((_currentLevel == _levelIndex) ? 2 : 3);
		_levelStateImage.sprite = ResourceManager.GetInstance ().GetLevelStateSprite (_frameState);

		// Locked exactly when the frame state is 3.
		_isLocked = _currentLevel < _levelIndex;
		_numParent.gameObject.SetActive (!_isLocked);
		_lockImage.gameObject.SetActive (_isLocked);

		//解锁 设置数字
		if (!_isLocked) {
			List<Image> allNumImageList = new List<Image> ();
			List<Sprite> nowSprites = new List<Sprite> ();
			// The current level uses yellow digits; passed levels use white.
			nowSprites = (_currentLevel == _levelIndex) ? _yellowNumSprites : _whiteNumSprites;

			//1-9到10-99   100-xxx
			int currentNumberCount = (_levelIndex > 9 && _levelIndex < 100) ? 2 : ((_levelIndex > 99) ? 3 : 1);
			// Level 42 has two digits, so it takes entry 1: size 29.5x54, first digit at (-15,
			// 27).
			Vector2 numberSize = _levelSizeDelta [currentNumberCount - 1];
			Vector2 startPos = _levelPos [currentNumberCount - 1];

			//关卡数有几位就生成几个
			_numberImagePrefab.rectTransform.sizeDelta = numberSize;
			_numberImagePrefab.rectTransform.anchoredPosition = startPos; 
			allNumImageList.Add (_numberImagePrefab);

			// The existing image is the first digit and clones supply the rest; for 42 one clone
			// goes to x = -15 + 29.5 = 14.5.
			for (int i = 1; i < currentNumberCount; i++) {
				Image numberImage = Instantiate (_numberImagePrefab, _numberImagePrefab.transform.parent);

				numberImage.rectTransform.SetSiblingIndex (i);
				numberImage.rectTransform.localScale = Vector2.one;
				numberImage.rectTransform.localEulerAngles = Vector2.zero;
				numberImage.rectTransform.sizeDelta = numberSize;
				numberImage.rectTransform.anchoredPosition = new Vector2 (startPos.x + numberSize.x * i, startPos.y);
				allNumImageList.Add (numberImage);
			}

			//遍历关卡数对对应图的遍历
			if (_levelIndex < 10) {
				// Sprites are indexed by digit value, so the lists need entries 0 to 9; for 142
				// the images get 1, 4 and 2.
				allNumImageList [0].sprite = nowSprites [_levelIndex];
			} else if (_levelIndex > 9 && _levelIndex < 100) {
				allNumImageList [0].sprite = nowSprites [_levelIndex / 10];
				allNumImageList [1].sprite = nowSprites [_levelIndex % 10];
			} else if (_levelIndex > 99) {
				allNumImageList [0].sprite = nowSprites [_levelIndex / 100];
				allNumImageList [1].sprite = nowSprites [(_levelIndex % 100) / 10];
				allNumImageList [2].sprite = nowSprites [_levelIndex % 10];
			}
		}

		// Star state is set through GameUtility.DelayTime after 0.01 s, not during this call.
		GameUtility.GetInstance ().DelayTime (0.01f, delegate () {
			SetLevelRecordState ();
		}, false);
	}

	/// <summary>
	/// A locked level gets Null. Unlocked level N reads entry N-1 of SingleLevelStarTypeList; when
	/// the list is shorter, nothing is set and the star stays hidden as in Awake.
	/// </summary>
	void SetLevelRecordState()
	{
		List<int> levelStarTypeList = GamePlayData.Instance.SingleLevelStarTypeList;

		if (_isLocked) {
			SingleRecordType = SingleLevelRecordType.Null;
		} else {
			if (levelStarTypeList.Count >= _levelIndex) {
				SingleRecordType = (SingleLevelRecordType)levelStarTypeList [_levelIndex - 1];
			}
		}

	}

	void SetSingleRecordType()
	{
		bool typeIsNull = _singleRecordType == SingleLevelRecordType.Null;
		// The star shows only for a non-Null record type.
		_starImg.gameObject.SetActive (!typeIsNull && _singleRecordType != SingleLevelRecordType.Null);

		if (!typeIsNull && _singleRecordType != SingleLevelRecordType.Null) {
			_starImg.sprite = ResourceManager.GetInstance ().GetSingleRecordTypeSprite (_singleRecordType);
		} 
	}

	void Update ()
	{
	}
}
