/*
 * Loading-tips window whose Start and Update are both empty.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GlobalLoadingTips : UIBaseWindow {
	private Transform _loadingTips;

	private void Start() {
	}

	private void Update() {
	}
}
