/*
 * Player profile record that defaults to a guest entry with country code CN.
 */
using UnityEngine;

public class PlayFabPlayerInfo
{
	public string playFabId = string.Empty;

	public string countryCode = "CN";

	public string displayName = "Guest";

	public string textureUrl = string.Empty;

	public Sprite playerHeadSprite;

	public int _rank = 88;

	public int _maxRankItemCount = 99;
}
