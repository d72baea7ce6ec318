/*
 * Lays out one map page of level buttons in a snake pattern. Init stores the first level number,
 * then clones the template button GameConfig.eachMapLevelCount times, four per row. Rows alternate
 * horizontal direction, and each row is offset by _spaceY up or down according to _startDirection.
 * Each clone gets its line direction before its level index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleLevelCreate : MonoBehaviour
{

	[SerializeField,Header("Start Position")]
	Vector2 _startPos = new Vector2();

	[SerializeField]
	float _spaceX; 
	[SerializeField]
	float _spaceY;
	[SerializeField]
	StartDirection _startDirection= StartDirection.Down;
	private int _startLevel = 1;

	[SerializeField]
	private bool _isFirst = false;

	public SingleLevelButton _singleGameLevelBtn;
	public Transform _singleParent;


	void Awake()
	{
	}

	public void Init(int startLevel)
	{ 
		_startLevel = startLevel;
		CreateGameLevel ();
	}

	/// <summary>
	/// Row 1 places i=1..4 at x offsets 0, spaceX, 2spaceX and 3spaceX. i=4 has rowNumber 0 and
	/// does not advance, so i=5 starts row 2 at 3spaceX and moves back by spaceX.
	/// </summary>
	void CreateGameLevel()
	{
		float startSpace = 0;
		bool isPositive = true;
		int startIndex = _startLevel;
		for (int i = 1; i <= GameConfig.eachMapLevelCount; i++) {
			//判断是第几列
			int columnatelyRow = Mathf.CeilToInt (i / 4f);

			//第奇数列
			int j = columnatelyRow % 2;
			float downSpace = ((_startDirection == StartDirection.Down) ? -1 : 1) * _spaceY * (columnatelyRow - 1);
			//判断行数 下方障碍物方向
			float rowNumber = i % 4;
			LineDirection starDirection = (j == 1 ? LineDirection.Left : LineDirection.Right);
			starDirection = (rowNumber == 0)?((_startDirection == StartDirection.Down) ? LineDirection.Down : LineDirection.UP) :starDirection;

			starDirection = (i == GameConfig.eachMapLevelCount) ? LineDirection.Last : starDirection;

			// Applied last, so on a page with _isFirst false the first button gets First even if
			// it is also the last.
			starDirection = (i == 1 && _isFirst == false)? LineDirection.First:starDirection;

			SingleLevelButton createitem = GameObject.Instantiate (_singleGameLevelBtn, _singleParent);
			createitem.gameObject.SetActive (true);
			createitem.transform.localScale = Vector3.one;
			createitem.transform.localEulerAngles = Vector3.zero;
			createitem.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (_startPos.x + startSpace, _startPos.y + downSpace, 0);
			createitem.SetLineDirection = starDirection;
			// Must follow SetLineDirection, because the first LevelIndex assignment draws the
			// line.
			createitem.LevelIndex = startIndex;

			// The next button's level is _startLevel + i, so a page starting at 21 numbers its
			// buttons from 21.
			startIndex = _startLevel + i;
			isPositive = (j == 1 ? true : false);

			if (rowNumber != 0)
				startSpace += isPositive ? _spaceX : -_spaceX; 
		}
	}

	void Update ()
	{
	}
}
