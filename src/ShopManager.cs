/*
 * Lazily created singleton whose Buy methods report through the callback at once. Coin, diamond
 * and money costs report true, and any other AssetType reports false.
 */
using System;
using UnityEngine;

public class ShopManager
{
	private static ShopManager shopManagerInstance = null;

	public static ShopManager Instance {
		get {
			if (shopManagerInstance == null)
				shopManagerInstance = new ShopManager ();
		
			return shopManagerInstance;
		}

	}

	/// <summary>
	/// The callback runs synchronously before Buy returns, and a null callBack throws.
	/// </summary>
	public void Buy(AssetType costType, float price, Action<bool> callBack)
	{
		switch(costType)
		{
		case AssetType.Coin:
			callBack.Invoke (true);
			break;
		case AssetType.Diamond:
			callBack.Invoke (true);
			break;
		case AssetType.Money:
			callBack.Invoke (true);
			break;
		default:
			callBack.Invoke (false);
			break;
		}	
	}

	public void Buy(Action<bool> callBack)
	{
		callBack.Invoke (true);
	}
}
