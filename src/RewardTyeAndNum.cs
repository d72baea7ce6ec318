/*
 * Pairs a sold-item type with a count for one reward.
 */
using UnityEngine;

public class RewardTyeAndNum{
	public	ShopBeSoldType type;
	public	int num;
}
