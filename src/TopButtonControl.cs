/*
 * Top bar showing the player profile, the heart count and an offline banner. Awake caches the
 * children and wires the profile button to SelfInfo and the add-energy button to the prop tab of
 * the package. While enabled, the bar listens for head-load, profile, heart and offline events and
 * polls CheckRedHeartNum every second. OnDisable removes the same listeners and stops the poll, so
 * any listener added in OnEnable needs a matching removal there.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopButtonControl : MonoBehaviour
{
	private Image _headRawImg;
	private Text _playerNameTxt;
	private Text _staminNumTxt;
	private Text _idText;
	private Button _selfInfoBtn;
	private Image _offlineBgTips;
	private Image _countryImg;

	private Text _energyEnergyNumTxt;
	private Button _addEnergyNumBtn;

	void Awake()
	{
		_headRawImg = GameUtility.FindDeepChild<Image>(gameObject,"RawImage_Head");
		_playerNameTxt = GameUtility.FindDeepChild<Text>(gameObject,"Text_name");
		_staminNumTxt = GameUtility.FindDeepChild<Text>(gameObject,"Text_EnergyNum");
		_idText = GameUtility.FindDeepChild<Text>(gameObject,"Text_Id");
		_countryImg = GameUtility.FindDeepChild<Image>(gameObject,"Image_CountryImg");
		_offlineBgTips = GameUtility.FindDeepChild<Image>(gameObject,"Image_OfflineBg");

		_selfInfoBtn = GameUtility.FindDeepChild<Button>(gameObject,"Button_Self");
		EventTriggerListener.OnClickAddListener(_selfInfoBtn,()=>{
			UIMainController.GetInstance().HttpPush(UIType.SelfInfo);
		});

		_energyEnergyNumTxt = GameUtility.FindDeepChild<Text>(gameObject,"Text_EnergyNum");
		_addEnergyNumBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_AddEnergy");
		EventTriggerListener.OnClickAddListener (_addEnergyNumBtn, () => {
			if(BottomButtonControl.Instance != null)
			{
				// Selects bottom-bar index 4 only when the bottom bar exists; the package still
				// opens either way.
				BottomButtonControl.Instance.CurrentButtonIndex = 4;
			}

			UIMainController.GetInstance ().Push (UIType.Package);
			UIWindowManager.GetInstance ().GetWindow (UIType.Package).GetComponent<Package> ().UpdatePackageItemType (PackageItemType.Prop);
		});

	}

	void Start()
	{
		// Fills the profile once; later refreshes come from the head-load and profile events.
		UpdateUserShowInfo();
	}

	void OnEnable()
	{
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Google_HeadLoad_Success",UpdateUserShowInfo);
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_PlayFab_PlayferInfo_Changed",UpdateUserShowInfo);
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_RedHeart_Num_Changed", CheckRedHeartNum);
		EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Player_Offline", OnPlayerOffline);
		_offlineBgTips.gameObject.SetActive (GamePlayData.Instance.IsOffline);
		// A delay of 0 shows the count at once, then it refreshes every second.
		InvokeRepeating ("CheckRedHeartNum", 0f, 1f);	
	}

	void OnDisable()
	{
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Google_HeadLoad_Success",UpdateUserShowInfo);
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_PlayFab_PlayferInfo_Changed",UpdateUserShowInfo);
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_RedHeart_Num_Changed", CheckRedHeartNum);
		EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Player_Offline", OnPlayerOffline);
		CancelInvoke ("CheckRedHeartNum");
	}

	void OnPlayerOffline()
	{
		_offlineBgTips.gameObject.SetActive (GamePlayData.Instance.IsOffline);
	}

	void CheckRedHeartNum()
	{
		// GamePlayData updates the heart count first, so the text shows the updated value.
		GamePlayData.Instance.CheckRedHeartAddNum ();
		UpdateRedHeartNum ();
	}

	void UpdateRedHeartNum()
	{
		_energyEnergyNumTxt .text = GamePlayData.Instance.RedHeartNum + string.Empty;
	}

	public void UpdateUserShowInfo()
	{
		// Offline, the profile is left as it was.
		if (GamePlayData.Instance.IsOffline)
			return;
		
		PlayFabPlayerInfo playFabInfo = GamePlayData.Instance.GetSelfPlayFabInfo();
		// A name longer than 10 characters keeps its first 10 and gets "..." appended; a
		// 12-character name shows 10 characters plus "...".
		_playerNameTxt.text = playFabInfo.displayName.Length > 10?playFabInfo.displayName.Substring(0,10)+"...":playFabInfo.displayName;
		_idText.text = "ID:"+playFabInfo.playFabId;
		_headRawImg.sprite = playFabInfo.playerHeadSprite;
		_countryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(playFabInfo.countryCode);
	}

	void Update ()
	{
	}
}
