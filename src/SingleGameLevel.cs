/*
 * Single-player level map window. Awake finds the content parent and page view, then Init creates
 * one map instance per scene from ResourceManager. OnEnable resizes the grid cells and scrolls to
 * the page holding the player's current level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using SUNNY.UFrame;

/// <summary>
/// Single game level.
/// </summary>
public class SingleGameLevel : UIBaseWindow
{

	[SerializeField]
	private List<SingleLevelCreate> _singleScenes;
	private int _currentSingleLevel = 1;
	private Transform _singleSceneParent;
	private PageView _pageView;

	private void Awake() {
		_singleSceneParent = GameUtility.FindDeepChild(gameObject, "SingleScenesContent");
		_pageView = GameUtility.FindDeepChild<PageView>(gameObject, "SingleRect");
		Init();
	}

	private void OnEnable()
	{
		SetSize();
		UpdateSingleLevelPageIndex();
	}
		

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init () {
		var singleLevelCreate = ResourceManager.GetInstance().GetSingleGameScenes();
		int beginLevel = 1;
		foreach (var tempSingleLevel in singleLevelCreate)
		{
			var instance = Instantiate(tempSingleLevel, _singleSceneParent);
			instance.transform.localScale = Vector3.one;
			instance.transform.localEulerAngles = Vector3.zero;
			// Each map gets its first level number. With 20 levels per map, the maps start at 1,
			// 21 and 41.
			instance.Init(beginLevel);
			_singleScenes.Add(instance);
			beginLevel += GameConfig.eachMapLevelCount;
		}
		_pageView.enabled = true;
		// The page jump runs after a short delay, once the instances have been added.
		GameUtility.GetInstance().DelayTime(0.01f, () => {
			UpdateSingleLevelPageIndex();
		}, false);
	}

	/// <summary>
	/// Updates the index of the single level page.
	/// </summary>
	private void UpdateSingleLevelPageIndex() {
		_currentSingleLevel = GamePlayData.Instance.CurrentSingleLevel;
		// Maps a level to a zero-based page. With 20 per map, level 20 gives page 0 and level 21
		// gives page 1.
		_pageView.pageTo(_currentSingleLevel % GameConfig.eachMapLevelCount == 0 ? (_currentSingleLevel / GameConfig.eachMapLevelCount) - 1 : (_currentSingleLevel / GameConfig.eachMapLevelCount));
	}

	/// <summary>
	/// Sets the size.
	/// </summary>
	private void SetSize () {
		// Each cell is as wide as the screen and 1334 units tall.
		_singleSceneParent.GetComponent<GridLayoutGroup> ().cellSize = new Vector2 (GameConfig.realScreenWidth, 1334f);
	}

	private void Update() {
	}
}
