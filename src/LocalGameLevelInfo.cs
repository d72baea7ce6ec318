/*
 * Plain data describing one local level's targets, bullets, wind and record type.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalGameLevelInfo
{
	public int levelIndex;

	/// <summary>
	/// 场景名字
	/// </summary>
	public string sceneName;

	public int targetTotalScore = 0;

	/// <summary>
	/// Three entries, one score threshold per star, all zero until filled.
	/// </summary>
	public int[] eachStarTargetScore = new int[3] { 0, 0, 0 };

	public List<int> targetDistance = new List<int> ();

	public int totalBulletNum = 0;

	public List<float> windPower = new List<float> ();

	public string targetRunPrefabName;

	public SingleLevelRecordType recordType;
}
