/*
 * Per-player match data; equipment ids default to 1 and isAI to false.
 */
using UnityEngine;

public class MatchPlayerInfo
{
	public Sprite headSprite;

	public string playerName = string.Empty;

	public string countryCode = "UnKnown";

	public int weaponId = 1;

	public int scopeId = 1;

	public int bulletId = 1;

	public bool isAI = false;
}
