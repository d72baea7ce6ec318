/*
 * A lazily created singleton that loads assets from Unity Resources folders by joining fixed
 * folder prefixes with caller-supplied names, numbers or enum values. Many getters load a prefab
 * that carries a SpriteRenderer and return only its sprite, so when a path has no asset, Load
 * returns null and reading .sprite throws. A few results are kept in fields after the first load,
 * such as the no-network head texture, the ground-hit particle, the sky materials, the number and
 * head sprite lists, the gray line sprite, the gray material and the last level-state sprite.
 * Everything else is loaded again on each call. Lists built with LoadAll are sorted by name, so an
 * index into them follows asset-name order.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TelneDor.Services.SocialNetworking.Facebook;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A plain class rather than a component, so GetInstance constructs it directly instead of finding
/// it in a scene.
/// </summary>
public class ResourceManager
{
	private static ResourceManager instance = null;

	/// <summary>
	/// Only GetMapAndShopBtnSprite reads this field; other UI paths spell out "UIInterface/"
	/// themselves, so changing it affects that method alone.
	/// </summary>
	public string localUIPath = "UIInterface/";

	private List<Sprite> _whiteNumSprites = new List<Sprite>();

	private List<Sprite> _yellowNumSprites = new List<Sprite>();

	private Texture noNetHeadShow;

	private GameObject hitGroundParticle;

	private List<Material> skyBoxList;

	private Sprite _currentStateSprite;

	private Sprite _grayLineSprite;

	/// <summary>
	/// Starts at -1, so the first GetLevelStateSprite call with any other state loads a sprite.
	/// </summary>
	private int _oldstate = -1;

	private Material _grayMaterial;

	private List<Sprite> _headSpriteList = new List<Sprite>();

	public Texture NoNetHeadShow
	{
		get
		{
			// Loads a RawImage prefab and keeps only its texture.
			if (noNetHeadShow == null)
			{
				noNetHeadShow = Resources.Load<RawImage>("NoNetHeadShow").texture;
			}
			return noNetHeadShow;
		}
	}

	public GameObject HitGroundParticle
	{
		get
		{
			// Uses Unity's object-to-bool test, so a field that was never loaded or whose object
			// was destroyed triggers a reload.
			if (!hitGroundParticle)
			{
				hitGroundParticle = Resources.Load<GameObject>("Game/Particle/BulletHitGround");
			}
			return hitGroundParticle;
		}
	}

	public List<Material> SkyBoxList
	{
		get
		{
			if (skyBoxList == null)
			{
				// Loaded once. The cached list itself is returned, so a caller that edits it
				// changes what later callers receive.
				skyBoxList = new List<Material>(Resources.LoadAll<Material>("Game/Sky"));
			}
			return skyBoxList;
		}
	}

	public static ResourceManager GetInstance()
	{
		if (instance == null)
		{
			instance = new ResourceManager();
		}
		return instance;
	}

	public List<AudioClip> GetAllAudioClip()
	{
		// Builds a new list on each call, with nothing cached.
		return new List<AudioClip>(Resources.LoadAll<AudioClip>("Music/"));
	}

	public Sprite GetMapAndShopBtnSprite(bool isSelected)
	{
		// For example, isSelected false gives "UIInterface/MenuPlaneThings/ShopNormal".
		string path = localUIPath + "MenuPlaneThings/" + ((!isSelected) ? "ShopNormal" : "ShopSelected");
		return Resources.Load<GameObject>(path).GetComponent<SpriteRenderer>().sprite;
	}

	public GameObject[] GetEnemyObjects()
	{
		return Resources.LoadAll<GameObject>("Game/Enemy/");
	}

	public GameObject GetParticleBlood()
	{
		return Resources.Load<GameObject>("Game/Particle/BloodFX");
	}

	public GameObject GetMapLevelToggle()
	{
		return Resources.Load<GameObject>("UIInterface/Toggle_Map");
	}

	public GameObject GetPickUpWeaponItem(string itemName)
	{
		// The check ignores case, so "WhiteX" or "WHITE" selects PickUp_ShootGun, and any other
		// name selects PickUp_AK47.
		string prefabName = ((!itemName.ToLower().Contains("white")) ? "PickUp_AK47" : "PickUp_ShootGun");
		return Resources.Load<GameObject>("Game/PickUpWeapons/" + prefabName);
	}

	public GameObject GetTips()
	{
		return Resources.Load<GameObject>("UIInterface/Common/Tips");
	}

	public Sprite GetScoreNum(int score)
	{
		// The number is appended as is, so 7 gives "Gaming/ScoreNum/Num_7"; only numbers that have
		// a matching asset resolve.
		return Resources.Load<SpriteRenderer>("Gaming/ScoreNum/Num_" + score).sprite;
	}

	public GameObject GetSceneModel(string sceneName)
	{
		return Resources.Load<GameObject>("Gaming/ScenesModel/" + sceneName);
	}

	public void LoadWeaponMessageThings()
	{
		TextAsset textAsset = Resources.Load("WeaponDescription/WeaponDescription") as TextAsset;
		JsonData jsonData = JsonMapper.ToObject<JsonData>(textAsset.text);
		JsonData weapons = jsonData["weapons"];
		foreach (JsonData item in weapons)
		{
		}
	}

	public List<SpriteRenderer> GetBlingBlingSprites()
	{
		List<SpriteRenderer> list = new List<SpriteRenderer>(Resources.LoadAll<SpriteRenderer>("UIInterface/BlingBling/"));
		// string.Compare is culture-sensitive and character-based, so "10" sorts before "2"; asset
		// names need matching digit widths to sort numerically.
		list.Sort((SpriteRenderer v1, SpriteRenderer v2) => string.Compare(v1.name, v2.name));
		return list;
	}

	public Sprite GetWinMdealSprite(string medalName)
	{
		return Resources.Load<SpriteRenderer>("Gaming/WinDedal/" + medalName).sprite;
	}

	public GameObject GetWindowPrefab(UIType type)
	{
		return Resources.Load<GameObject>(UIResourceDefines.GetUIPrefabPath(type));
	}

	public Sprite GetBottomBtnSprite(bool isGray)
	{
		return Resources.Load<SpriteRenderer>("Lobby/BottomBtn/" + ((!isGray) ? "Selected" : "NoSelected")).sprite;
	}

	public List<SingleLevelCreate> GetSingleGameScenes()
	{
		List<SingleLevelCreate> list = new List<SingleLevelCreate>(Resources.LoadAll<SingleLevelCreate>("Lobby/SingleGameLeve/GameLeves/"));
		list.Sort((SingleLevelCreate g1, SingleLevelCreate g2) => string.Compare(g1.gameObject.name, g2.gameObject.name));
		return list;
	}

	public List<Sprite> GetWhiteNumSprites()
	{
		// The cache is filled only while it is empty. If the folder holds no assets, the list
		// stays empty and LoadAll runs again on each call; callers receive the cached list itself.
		if (_whiteNumSprites.Count == 0)
		{
			List<SpriteRenderer> list = new List<SpriteRenderer>(Resources.LoadAll<SpriteRenderer>("Lobby/SingleGameLeve/SpriteNums/WhiteNum/"));
			list.Sort((SpriteRenderer sr1, SpriteRenderer sr2) => string.Compare(sr1.gameObject.name, sr2.gameObject.name));
			foreach (SpriteRenderer item in list)
			{
				_whiteNumSprites.Add(item.sprite);
			}
		}
		return _whiteNumSprites;
	}

	public List<Sprite> GetYellowNumSprites()
	{
		if (_yellowNumSprites.Count == 0)
		{
			List<SpriteRenderer> list = new List<SpriteRenderer>(Resources.LoadAll<SpriteRenderer>("Lobby/SingleGameLeve/SpriteNums/YellowNum/"));
			list.Sort((SpriteRenderer sr1, SpriteRenderer sr2) => string.Compare(sr1.gameObject.name, sr2.gameObject.name));
			foreach (SpriteRenderer item in list)
			{
				_yellowNumSprites.Add(item.sprite);
			}
		}
		return _yellowNumSprites;
	}

	/// <summary>
	/// Reloads only when the state differs from the previous call's. Repeating the same state
	/// reuses the sprite, while alternating 1, 2, 1 loads three times.
	/// </summary>
	public Sprite GetLevelStateSprite(int state)
	{
		if (_oldstate != state)
		{
			_currentStateSprite = Resources.Load<SpriteRenderer>("Lobby/SingleGameLeve/LevelState/LevelState" + state).sprite;
		}
		_oldstate = state;
		return _currentStateSprite;
	}

	public Sprite GetGrayLineSprite()
	{
		if (_grayLineSprite == null)
		{
			_grayLineSprite = Resources.Load<SpriteRenderer>("Lobby/SingleGameLeve/GrayLineSprite").sprite;
		}
		return _grayLineSprite;
	}

	public GameObject Get3DModelCamera()
	{
		return Resources.Load<GameObject>("Package/PackageUICamera");
	}

	public Sprite GetPackageItemSprite(string spriteName)
	{
		return Resources.Load<SpriteRenderer>("Package/PackageItem/ItemIcon/" + spriteName).sprite;
	}

	public Sprite GetPlayerCountryImg(string countryCode)
	{
		// Codes missing from GamePlayData's countryCodeDic fall back to the "UnKnown" icon, so an
		// unlisted code never builds a path from unchecked input.
		if (!GamePlayData.Instance.countryCodeDic.ContainsKey(countryCode))
		{
			countryCode = "UnKnown";
		}
		return Resources.Load<SpriteRenderer>("CountryCodeIcon/" + countryCode).sprite;
	}

	public GameObject GetPackageItem(string itemName)
	{
		return Resources.Load<GameObject>("Package/PackageItem/Item/" + itemName);
	}

	public GoodsItem GetGoodsItem()
	{
		return Resources.Load<GoodsItem>("Package/GoodsItem");
	}

	public Sprite GeAssetCostSprite(AssetType assetType)
	{
		// Any type other than Coin or Diamond is shown with the Diamond sprite. The enum name
		// forms the file name, as in "Package/AssetType/Coin".
		if (assetType != AssetType.Coin && assetType != AssetType.Diamond)
		{
			assetType = AssetType.Diamond;
		}
		return Resources.Load<SpriteRenderer>("Package/AssetType/" + assetType).sprite;
	}

	public Sprite GetShopItemSprite(string spriteName)
	{
		return Resources.Load<SpriteRenderer>("Shop/ShopSoldItemSprite/" + spriteName).sprite;
	}

	public ShopItem GetShopItem()
	{
		return Resources.Load<ShopItem>("Shop/ShopItem");
	}

	public Sprite GetAddAttributeSprite(AddAttribute addAttribute)
	{
		// The enum value's name, not its number, becomes the file name.
		return Resources.Load<SpriteRenderer>("Package/AddAttribute/" + addAttribute).sprite;
	}

	public GameObject GetHitTarget(string targetName)
	{
		return Resources.Load<GameObject>("Gaming/Target/" + targetName);
	}

	public Sprite GetTimingLoadingSprite(bool isRed)
	{
		return Resources.Load<SpriteRenderer>("Gaming/TimingLoading/" + ((!isRed) ? "NormalTimingLoading" : "RedTimingLoading")).sprite;
	}

	public GameObject GetGamingParticle(string name)
	{
		return Resources.Load<GameObject>("Gaming/Particle/" + name);
	}

	public Sprite GetTurnTupsSprite(bool isSelf)
	{
		return Resources.Load<SpriteRenderer>("Gaming/TurnTips/" + ((!isSelf) ? "Other" : "Self")).sprite;
	}

	public GameObject GetGameWeaponItem(string name)
	{
		return Resources.Load<GameObject>("Gaming/W_Weapon/" + name);
	}

	public GameObject GetGameScopeItem(string name)
	{
		return Resources.Load<GameObject>("Gaming/W_Scope/" + name);
	}

	public GameObject GetGameBulletItem(string name)
	{
		return Resources.Load<GameObject>("Gaming/W_Bullet/" + name);
	}

	public GameObject GetGameBulletHitPaticle(string name)
	{
		return Resources.Load<GameObject>("Gaming/W_BulletHitParticle/" + name);
	}

	public LocalPlayer GetLocalPlayer()
	{
		return Resources.Load<LocalPlayer>("Gaming/LocalPlayer");
	}

	public LocalPlayer GetLocalPlayer_Net()
	{
		return Resources.Load<LocalPlayer>("LocalPlayer_Net");
	}

	public Sprite GetFaceShow(string faceshow)
	{
		return Resources.Load<SpriteRenderer>("Gaming/Face/" + faceshow).sprite;
	}

	public Sprite GetSettlementRoundNumSprite(int cupNum)
	{
		// Clamps to the range 0 to 3: -2 becomes 0, 5 becomes 3, and 2 stays 2.
		cupNum = ((cupNum <= 3) ? ((cupNum >= 0) ? cupNum : 0) : 3);
		return Resources.Load<SpriteRenderer>("Settlement/CupNum/" + cupNum).sprite;
	}

	public Sprite GetSingleBg(bool isWin)
	{
		return Resources.Load<SpriteRenderer>("Settlement/SingleBg/" + ((!isWin) ? "Lose" : "Win")).sprite;
	}

	public Sprite GetSingleRecordTypeSprite(SingleLevelRecordType type)
	{
		// The enum is cast to int, so its numeric value is used in the path, unlike the other
		// enum-based getters; a value of 1 gives "LevelRecord1".
		return Resources.Load<SpriteRenderer>("Lobby/SingleGameLeve/LevelState/LevelRecord" + (int)type).sprite;
	}

	public List<Sprite> GetHeadSprites()
	{
		// Same fill-once-when-empty cache as the number sprite lists, kept in name order.
		if (_headSpriteList.Count == 0)
		{
			List<SpriteRenderer> list = new List<SpriteRenderer>(Resources.LoadAll<SpriteRenderer>("Match/Head/"));
			list.Sort((SpriteRenderer sr1, SpriteRenderer sr2) => string.Compare(sr1.gameObject.name, sr2.gameObject.name));
			foreach (SpriteRenderer item in list)
			{
				_headSpriteList.Add(item.sprite);
			}
		}
		return _headSpriteList;
	}

	public Sprite GetUnheadTexture()
	{
		return Resources.Load<SpriteRenderer>("Match/UnHeadTexture").sprite;
	}

	public EmailItem GetEmailItem()
	{
		return Resources.Load<EmailItem>("Email/EmailItem");
	}

	public Sprite GetEmailItemIcon(string name)
	{
		return Resources.Load<SpriteRenderer>("Email/EmailItemIconSprites/" + name).sprite;
	}

	public FriendItem GetFriendItem()
	{
		return Resources.Load<FriendItem>("Friend/FriendItem");
	}

	public Sprite GetLuckDrawIcon(LuckDrawRewrdType rewardType)
	{
		// The reward type's enum name is the asset name inside "LuckDraw/".
		return Resources.Load<SpriteRenderer>("LuckDraw/" + rewardType).sprite;
	}

	public Sprite GetLuckDrawFrame(int frameIndex, LuckDrawType type)
	{
		// Type name then number, for example "Frame_" + type name + "2" when frameIndex is 2.
		return Resources.Load<SpriteRenderer>("LuckDraw/Frame_" + type.ToString() + frameIndex).sprite;
	}

	public LuckDrawItem GetLuckDrawItem()
	{
		return Resources.Load<LuckDrawItem>("LuckDraw/LuckDrawItem");
	}

	/// <summary>
	/// One cached material is shared by every caller, so changing its properties affects all of
	/// them.
	/// </summary>
	public Material GetGrayMaterial()
	{
		if (_grayMaterial == null)
		{
			_grayMaterial = Resources.Load<Material>("UIGray");
		}
		return _grayMaterial;
	}

	public Sprite GetRecieveRewardIcon(ShopBeSoldType type)
	{
		return Resources.Load<SpriteRenderer>("RecieveReward/" + type).sprite;
	}

	public Sprite GetMatchTitleSprite(int type)
	{
		// The "0" is literal text, so 1 gives "title_sence01" but 10 gives "title_sence010".
		return Resources.Load<SpriteRenderer>("Match/Title/title_sence0" + type).sprite;
	}

	public Sprite GetMatchBGSprite(int type)
	{
		// Same literal "0" prefix as the title sprites, so 3 gives "beijing_03".
		return Resources.Load<SpriteRenderer>("Match/MatchBg/beijing_0" + type).sprite;
	}

	public List<GameObject> GetBulletHoleList(TargetHittedType type)
	{
		// Iron selects the BulletHole_Iron folder, and every other hit type selects
		// BulletHole_Wood; a new list is built on each call.
		string path = ((type != TargetHittedType.Iron) ? "BulletHole_Wood" : "BulletHole_Iron");
		string folder = string.Format("Gaming/{0}/", path);
		return new List<GameObject>(Resources.LoadAll<GameObject>(folder));
	}

	public LeaderBoardItem GetLeaderBoardItemPrefab()
	{
		return Resources.Load<LeaderBoardItem>("LeaderBoard/LeaderBoardItem");
	}

	public Sprite GetSignInItemBg(int state)
	{
		// The state number is appended directly, as in "SignIn/SignIn2" for state 2.
		return Resources.Load<SpriteRenderer>("SignIn/SignIn" + state).sprite;
	}

	public GameObject GetUIWindowPanelPrefab()
	{
		return Resources.Load<GameObject>("UIInterface/Common/UIWindowPanel");
	}
}
