/*
 * Plain data holder for one classic level, preset with first-level defaults.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassicLevelInfo
{
	public int index = 1;

	public string sceneName = "Scene1";

	public string targetName = "move01_figure";

	public int distance = 70;

	public int costNum = 500;

	public int computerNum = 30;

	public float windPower = 0.3f;

	/// <summary>
	/// Has no default, so it starts at 0 until assigned.
	/// </summary>
	public float finalWindPower;

	public List<int> AIRoundNumProbability = new List<int> ();
}
