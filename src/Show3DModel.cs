/*
 * Displays a 3D model for the selected package item under one of three anchors: Weapon, Bullet or
 * SniperScope. Each item's model is instantiated once and cached by type name plus item ID, and
 * later calls only toggle which cached model is active. After a short delay, the chosen anchor is
 * shown and its Animator restarts "StartAnimation".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using DG.Tweening;



public class Show3DModel : MonoBehaviour {
	
	private PackageItemInfo _pacakItemInfo;
	
	private Transform _weaponTrans;
	private Transform _bulletTrans;
	private Transform _sniperScopeTrans;
	
	private GameObject _show3Dmodel;
	
	/// <summary>
	/// Keys join the type name and the item ID, so a Weapon with ID 3 gives "Weapon3".
	/// </summary>
	private Dictionary<string, GameObject> _createdShow3DModel = new Dictionary<string, GameObject>();
	
	// Use this for initialization
	private void Awake () {
		
		_weaponTrans = GameUtility.FindDeepChild(gameObject, "Weapon");
		_bulletTrans = GameUtility.FindDeepChild(gameObject, "Bullet");
		_sniperScopeTrans = GameUtility.FindDeepChild(gameObject, "SniperScope");
		
	}
	
	void OnEnable()
	{
		
	}
	
	void OnDisable()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void UpdateShow3DModelInfo(PackageItemInfo pif)
	{
		_pacakItemInfo = pif;

		Update3DModelAnimation();
	}
	
	/// <summary>
	/// Hides every cached model but keeps them for reuse.
	/// </summary>
	public void Clear()
	{
		foreach(var item in _createdShow3DModel)
		{
			item.Value.gameObject.SetActive(false);
		}
	}
	
	private void Update3DModelAnimation()
	{
		// Checked before instantiating so that a model is created only once per key.
		bool isContain = _createdShow3DModel.ContainsKey(_pacakItemInfo.packageType.ToString() + _pacakItemInfo.itemId);
		
		_weaponTrans.gameObject.SetActive(false);
		
		_bulletTrans.gameObject.SetActive(false);
		
		_sniperScopeTrans.gameObject.SetActive(false);
		
		Transform _l_showPackageTypeTransParent = _weaponTrans;
		
		Debug.Log("Update3DModelAnimation   " +  _pacakItemInfo.packageType.ToString() + "   " + _pacakItemInfo.itemName);
		
		foreach(var item in _createdShow3DModel)
		{
			
			// Only the model matching the current key stays active; a new model is added after
			// this loop.
			item.Value.gameObject.SetActive(item.Key == _pacakItemInfo.packageType.ToString() + _pacakItemInfo.itemId);
			
		}
		
		// Null, Equip and Prop keep the Weapon anchor as the parent.
		switch(_pacakItemInfo.packageType)
		{
			case PackageItemType.Null:
				break;
			case PackageItemType.Weapon:
				_l_showPackageTypeTransParent = _weaponTrans;
				break;
			case PackageItemType.Bullet:
				_l_showPackageTypeTransParent = _bulletTrans;
				break;
			case PackageItemType.SniperScope:
				_l_showPackageTypeTransParent = _sniperScopeTrans;
				break;
			case PackageItemType.Equip:
				break;
			case PackageItemType.Prop:
				break;
		}
		
		if(!isContain)
		{
			_show3Dmodel = Instantiate(ResourceManager.GetInstance().GetPackageItem(_pacakItemInfo.itemModelName),_l_showPackageTypeTransParent) ;
			_createdShow3DModel.Add(_pacakItemInfo.packageType.ToString() + _pacakItemInfo.itemId, _show3Dmodel);
		}
		// Waits 0.02 s before showing the anchor and playing "StartAnimation" on layer 0 from
		// normalized time 0; the anchor must have an Animator.
		GameUtility.GetInstance().DelayTime(0.02f, ()=>
		                                    {
		                                    	
		                                    	_l_showPackageTypeTransParent.gameObject.SetActive(true);
												_l_showPackageTypeTransParent.GetComponent<Animator>().Play("StartAnimation", 0, 0f);
		                                    	Debug.Log("_l_showPackageTypeTransParent   ");
		                                    	
		                                    }, false);
		
		
	}
}
