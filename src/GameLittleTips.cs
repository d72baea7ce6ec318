/*
 * Data record that pairs a tip id with its Chinese and English text.
 */
using UnityEngine;
public class GameLittleTips
{
	public int id;
	public string  chineseTips;
	public string  englishTips;
}
