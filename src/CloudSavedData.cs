/// <summary>
/// The player's save as stored in the cloud (PlayFab publisher data, Google saved games), written and
/// read with LitJson. A new instance is the empty save of a first run (SaveTime 0); id lists and star
/// states are kept joined by ',' as in ArchiveData.
/// </summary>
public class CloudSavedData
{
	/// <summary>Epoch seconds of the save; 0 for an empty save.</summary>
	public int SaveTime;
	public int CurrentCoinNum;
	public int CurrentDiamondNum;
	public int EnlargePropNum;
	public int NoWindPropNum;
	public int StaminPropNum;
	public string OwnWeaponIdList = "1";
	public string OwnScopeIdList;
	public string OwnBulletIdList;
	public int CurrentWeaponId;
	public int CurrentScopeId;
	public int CurrentBulletId;
	public int LocalLevelIndex;
	public string SingleLevelStarState;
	public int NetworkWinNum;
	public int NetworkPlayNum;
	public bool IsBuyGiftBox;
}
