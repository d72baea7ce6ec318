/*
 * Plain record for one shop or inventory item, covering unlock level, price, ownership and
 * attribute bonuses.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackageItemInfo
{
	public int itemId;

	public int unLockLevel;

	public string itemName;

	public int price;

	public AssetType costAssetType;

	public PackageItemType packageType;

	public string spriteName;

	public Sprite weaponSprite;

	public string itemModelName;

	public bool isOwned;
	public bool isEquip;

	public int computerWeight;

	/// <summary>
	/// Both attribute lists start empty and are filled separately.
	/// </summary>
	public List<AddAttribute> _addAttributeList = new List<AddAttribute>();	
	public List<int>	  _addAttributeNumList = new List<int>();	
}
