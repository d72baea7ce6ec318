/*
 * Connects the game to PlayFab and keeps the signed-in player's profile, cloud save, leaderboards
 * and remote settings in step with the shared GamePlayData state. LoginPlayFab signs in with the
 * device identifier, then PlayFabLoginResult fetches the profile, and GetPlayerProfileResult
 * chains the publisher-data, title-data, account-info and rank requests. The stored login callback
 * fires only once, after the cloud save has been read or when the profile request fails.
 * Leaderboard downloads fill two maps keyed by PlayFab id, and LoadImgFromInternet later fills in
 * avatars for those entries and for the player. Most requests read _loginResult, so they need a
 * successful login first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using DG.Tweening;
using UnityEngine.Purchasing;
using GooglePlayGames;
using LitJson;
using Random = UnityEngine.Random;


/// <summary>
/// Display data for one player, used both for the signed-in player and for each leaderboard row.
/// </summary>
public class PlayFabPlayerInfo
{
	public string playFabId="";
	public string displayName="Guest";
	public string textureUrl="";
	public string countryCode = "UnKnown";
	
	/// <summary>
	/// One-based leaderboard position; -1 means no rank has been assigned yet.
	/// </summary>
	public int _rank= -1;
	/// <summary>
	/// Holds the leaderboard statistic value copied from a leaderboard entry.
	/// </summary>
	public int _maxRankItemCount =0;

	/// <summary>
	/// Starts as the default head texture for leaderboard rows and is replaced once the avatar
	/// download succeeds.
	/// </summary>
	public Sprite playerHeadSprite;

}

public class PlayFabManager : MonoBehaviour
{
	public PlayFabManager()
	{
	}

	private string selfAvatrlUrl =string.Empty;
	private string selfDisPlayName =string.Empty;

	/// <summary>
	/// Publishes this component through the static instance field, so the most recently awoken
	/// manager is the one other code reaches.
	/// </summary>
	void Awake()
	{
		Debug.Log ("PlayFabManager");
		instance = this;

	}
	/// <summary>
	/// Shared failure handler that only logs the error code and PlayFab's full error report.
	/// </summary>
	private void PlayFabFailedCalllBack (PlayFabError error)
	{
		Debug.LogError ("PlayFab Error CallBack " + error.Error+" request Error Des: "+error.GenerateErrorReport ());
	}
	#region LoginPlayFab
	/// <summary>
	/// Pending result callback for LoginPlayFab; LoginCallbackNow clears it after invoking it, so
	/// it runs at most once per login.
	/// </summary>
	private System.Action<bool> _loginCallBack;
	
	/// <summary>
	/// The callback must be stored before the request starts, because the completion path reaches
	/// it asynchronously through several chained requests.
	/// </summary>
	public void LoginPlayFab (System.Action<bool> loginCallBack)
	{

		_loginCallBack = loginCallBack;
		LoginPlayFab_Local ();

	}

	/// <summary>
	/// Signs in with a Play Games server auth code instead of the device id and creates the PlayFab
	/// account if it does not exist yet.
	/// </summary>
	private void LoginPlayFab_ByGoogleAccount ()
	{
		string authCode = PlayGamesPlatform.Instance.GetServerAuthCode ();
		Debug.LogError ("Title ID "+PlayFabSettings.TitleId+"   serverAuthCode received   " + !string.IsNullOrEmpty (authCode));
		var request = new LoginWithGoogleAccountRequest {
			CreateAccount = true,
			TitleId=PlayFabSettings.TitleId,
			ServerAuthCode = authCode,
		};
		PlayFabClientAPI.LoginWithGoogleAccount (request, PlayFabLoginResult, PlayFabFailedCalllBack);
	}
	private void LoginPlayFab_Local ()
	{
		// Uses the device's unique identifier as the custom id, so the same device always reaches
		// the same PlayFab account, which is created on first use.
		var request = new LoginWithCustomIDRequest {
			CustomId = SystemInfo.deviceUniqueIdentifier,
			CreateAccount = true,
			
		};
		// On login failure the game falls back to locally stored data through LoadingOnces, if
		// that object exists.
		PlayFabClientAPI.LoginWithCustomID (request, PlayFabLoginResult, (PlayFabError error) => {
			if (LoadingOnces.Instance != null) {
				LoadingOnces.Instance.LoadDataFromLocal ();
			}
			PlayFabFailedCalllBack (error);
		});
	}

	private LoginResult _loginResult;
	public bool _isLoginedPlayFab=false;
	/// <summary>
	/// The login result is kept because later requests and checks use its PlayFabId to recognise
	/// the signed-in player.
	/// </summary>
	private void PlayFabLoginResult (LoginResult result)
	{
		_loginResult = result;
		Debug.Log ("LoginResult  Success   session ticket received");
		Debug.Log ("LoginResult  Success   " + result.PlayFabId);
		_isLoginedPlayFab=true;

		if (Splash.Instance) {
			Splash.Instance.HideOffLineBtn();
		}

		// Only the failure path reports back here; on success GetPlayerProfileResult continues the
		// chain, and the callback fires later from GetUserPublishDataResult.
		GetPlayerProfileInfo (result.PlayFabId, delegate(bool isSuccess,GetPlayerProfileResult profileResult) {
			if (!isSuccess) {
				LoginCallbackNow (false);
			}
		});



	}

	/// <summary>
	/// Invokes and clears the pending login callback; when nothing is pending the call does
	/// nothing, so repeated completions cannot report twice.
	/// </summary>
	public void LoginCallbackNow(bool isSuccess=false)
	{
		if(_loginCallBack!=null){
			_loginCallBack.Invoke (isSuccess);
			_loginCallBack = null;
		}
	}

	#endregion

	#region LinkGoogleAccount
	private System.Action<bool>  _linkGoogleCallBack;
	/// <summary>
	/// Reports false immediately unless Play Games is signed in and returns a non-empty server auth
	/// code; otherwise it hands the code to the link request.
	/// </summary>
	public void LinkGoogleAccount (System.Action<bool> callBack)
	{
		_linkGoogleCallBack = callBack;
		Debug.Log (GamePlayData.Instance.IsGoogleLoginIn + " IsGoogleLoginIn");
		if (GamePlayData.Instance.IsGoogleLoginIn) {

			string authCode = PlayGamesPlatform.Instance.GetServerAuthCode ();
			Debug.Log (!string.IsNullOrEmpty (authCode) + " authCode");
			bool isAuthCodeValid = PlayGamesPlatform.Instance.GetServerAuthCode () != string.Empty && PlayGamesPlatform.Instance.GetServerAuthCode () != null;

			if (isAuthCodeValid) {
				PlayFabLocalLinkToGoogleAccount (PlayGamesPlatform.Instance.GetServerAuthCode ());
			} else {
				_linkGoogleCallBack.Invoke (false);
			}
		} else _linkGoogleCallBack.Invoke (false);
	}

	private void PlayFabLocalLinkToGoogleAccount (string authcode)
	{
		// ForceLink asks PlayFab to move the Google account to this player even if it is already
		// linked to another PlayFab account.
		var request = new LinkGoogleAccountRequest () {
			ForceLink = true,
			ServerAuthCode = authcode,
		};

		PlayFabClientAPI.LinkGoogleAccount (request, LinkGoogleResutlCallBack, (PlayFabError error) => {
			if (_linkGoogleCallBack != null) {
				_linkGoogleCallBack.Invoke (false);
			}
			PlayFabFailedCalllBack (error);
		});
	}

	private void LinkGoogleResutlCallBack (LinkGoogleAccountResult result)
	{
		if (_linkGoogleCallBack != null) {
			_linkGoogleCallBack.Invoke (true);
		}
		Debug.Log ("LinkGoogleSuccess ");
	}
	#endregion

	#region Player Info
	/// <summary>
	/// Requests the profile with display name, creation date, last login, locations and avatar URL
	/// included; the optional callback runs before the profile is applied to local state.
	/// </summary>
	public void GetPlayerProfileInfo (string playFabId,System.Action<bool,GetPlayerProfileResult> callBack=null)
	{
		var request = new GetPlayerProfileRequest {
			PlayFabId = playFabId,
			ProfileConstraints=new PlayerProfileViewConstraints(){
				
				ShowDisplayName=true,
				ShowCreated=true,
				ShowLastLogin=true,
				ShowLocations=true,
				ShowAvatarUrl=true
			}
		};

		PlayFabClientAPI.GetPlayerProfile (request, (GetPlayerProfileResult result) => {
			if(callBack!=null){
				callBack.Invoke(true,result);
			}
			GetPlayerProfileResult (result);
		}, (PlayFabError error) => {
			if(callBack!=null){
				callBack.Invoke(false,null);
			}
			PlayFabFailedCalllBack (error);
		});
	}

	/// <summary>
	/// Applies a fetched profile only when it belongs to the signed-in player and then starts the
	/// rest of the post-login requests, so profiles of other players only produce log output.
	/// </summary>
	private void GetPlayerProfileResult (GetPlayerProfileResult result)
	{
		Debug.Log ("The player's profile Created date is: " + result.PlayerProfile.Created + " ");
		Debug.Log ("The player's profile Locations Count is: " + result.PlayerProfile.Locations.Count + " ");
		if (result.PlayerProfile.Locations.Count>0) {
			Debug.Log ("The player's profile CountryCode is: " + result.PlayerProfile.Locations[0].CountryCode+ " ");

		}
			
		if (result.PlayerProfile.PlayerId == _loginResult.PlayFabId) {
			selfAvatrlUrl = result.PlayerProfile.AvatarUrl;
			PlayFabPlayerInfo info = GamePlayData.Instance.GetSelfPlayFabInfo ();
			// This local variable hides the field of the same name until the field is assigned
			// further down.
			string selfDisPlayName = "Guest";
			if (result.PlayerProfile.DisplayName == null || result.PlayerProfile.DisplayName == string.Empty) {
				// A player without a display name gets a random one, for example "Guest 48213";
				// Random.Range with ints excludes the upper bound, so the number is 1 to 499999,
				// and it is also sent to PlayFab.
				selfDisPlayName = selfDisPlayName + " " + Random.Range (1, 500000);

				this.UpdateDisplayName(selfDisPlayName);
			} else {
				selfDisPlayName = result.PlayerProfile.DisplayName;
			}



			info.displayName = selfDisPlayName;
			info.playFabId = result.PlayerProfile.PlayerId;
			info.textureUrl = result.PlayerProfile.AvatarUrl;
			this.selfDisPlayName = info.displayName;
			if (result.PlayerProfile.Locations.Count > 0) {
				if(result.PlayerProfile.Locations[0].CountryCode!=null){
					string countryCodeStr =result.PlayerProfile.Locations[0].CountryCode.ToString();
					// Turns the two-letter country code into a country name through
					// countryCodeDic, falling back to "unknown"; that name doubles as the country
					// leaderboard's statistic name.
					_selfCountryName = GamePlayData.Instance.countryCodeDic.ContainsKey(countryCodeStr)? GamePlayData.Instance.countryCodeDic[countryCodeStr].countryName:"unknown";
					info.countryCode = result.PlayerProfile.Locations[0].CountryCode.ToString();
					// A country leaderboard is used only when the country name is in the owned
					// list; the flag set here gates later country downloads and statistic updates.
					if(GamePlayData.Instance.ownedCountryLeaderboardCountryList.Contains(_selfCountryName)){

						GamePlayData.Instance.IsHasCountryLeaderboard = true;
						GetLeaderboardForUserCharacters(_selfCountryName);
					}

				}


			}

			// A URL of five characters or fewer is treated as no avatar, and the download is
			// skipped.
			if (result.PlayerProfile.AvatarUrl != null && result.PlayerProfile.AvatarUrl.Length > 5) {			
			
				StartCoroutine (this.LoadImgFromInternet (result.PlayerProfile.PlayerId, result.PlayerProfile.AvatarUrl));
			}

			GamePlayData.Instance.SetSelfPlayFabInfo(info);
		
			// These requests start together without waiting for each other; the login callback is
			// completed by the publisher-data response.
			ClientGetUserPublisherData ();

			LoadTitleData ();

			GetUserAccountInfo();
			GetLeaderboardForUserCharacters(_globardLeaderBoardName);
		
		}



	}



	public PlayFab.ClientModels.UserAccountInfo SelfUserInfoAccount{
		get{
			return _selfUserInfoAccount;
		}
	}

	/// <summary>
	/// True only after GetUserAccountInfo has returned and the account carries Google info; before
	/// that it reads false.
	/// </summary>
	public bool IsLinkedGoogle{
		get{
			return	_selfUserInfoAccount!=null && _selfUserInfoAccount.GoogleInfo!=null;
		}
	}
	private PlayFab.ClientModels.UserAccountInfo _selfUserInfoAccount=null;
	private void GetUserAccountInfo()
	{
		var request = new PlayFab.ClientModels.GetAccountInfoRequest {
			PlayFabId = _loginResult.PlayFabId,
		};
		PlayFabClientAPI.GetAccountInfo (request, (PlayFab.ClientModels.GetAccountInfoResult result) => {
			GetUserAccountInfoResult(result);
		}, (PlayFabError err) => {
			PlayFabFailedCalllBack(err);
		});
	}

	private void GetUserAccountInfoResult(PlayFab.ClientModels.GetAccountInfoResult result)
	{
		Debug.Log (" getuseraccountInfoResult  "+result.AccountInfo.Created.Day);
		Debug.Log (" getuseraccountInfoResult  "+(result.AccountInfo.GoogleInfo==null));
		_selfUserInfoAccount = result.AccountInfo;

		if (result.AccountInfo.GoogleInfo != null) {
		}
	}

	public void UpdateHeadTextureUrl (string url)
	{



		// Skips the request when the URL matches the one seen in the last own-profile fetch; on
		// success it stores the URL locally and downloads the new head image.
		if (selfAvatrlUrl != url) {
			var request = new UpdateAvatarUrlRequest {
				ImageUrl=url
			};	
			PlayFabClientAPI.UpdateAvatarUrl (request, (EmptyResponse result) => {
				PlayFabPlayerInfo info = GamePlayData.Instance.GetSelfPlayFabInfo ();
				info.textureUrl = url;
				GamePlayData.Instance.SetSelfPlayFabInfo (info);
				StartCoroutine (this.LoadImgFromInternet (_loginResult.PlayFabId, url));
			}, PlayFabFailedCalllBack);
		}
	}

	public void UpdateDisplayName (string name)
	{
		if (selfDisPlayName != name) {

			// Normalises the name before sending it: an empty name becomes "Guest", one or two
			// characters get three trailing spaces ("Al" becomes "Al   "), names over 24
			// characters keep only the first 24, and lengths 3 to 24 pass unchanged.
			string targetName = name.Length < 1 ? "Guest" : name.Length<3? name+"   ":name.Length>24?name.Substring(0,24):name;
			var request = new UpdateUserTitleDisplayNameRequest {
				DisplayName = targetName
			};
			PlayFabClientAPI.UpdateUserTitleDisplayName (request, (UpdateUserTitleDisplayNameResult result) => {
				Debug.Log ("Update DisPlayName Success   " + result.DisplayName);

				PlayFabPlayerInfo info = GamePlayData.Instance.GetSelfPlayFabInfo ();
				info.displayName = result.DisplayName;
				GamePlayData.Instance.SetSelfPlayFabInfo (info);
			}, PlayFabFailedCalllBack);
		}

	}

	public void UploadUserPublisherData_Client (string key, string value)
	{
		var request = new UpdateUserDataRequest {
			Data = new Dictionary<string, string> () {
				{ key, value },
			},

			Permission = PlayFab.ClientModels.UserDataPermission.Public
		};
		PlayFabClientAPI.UpdateUserPublisherData (request, UpdateUserPublisherDataResult, (PlayFabError error) => {
			Debug.Log ("Error setting Regular User Publisher Data");
			PlayFabFailedCalllBack (error);
		});

	}

	private void UpdateUserPublisherDataResult (UpdateUserDataResult result)
	{
		Debug.Log ("Complete setting Regular User Publisher Data");
		
	}

	/// <summary>
	/// Reading publisher data is the step that loads the cloud save; on failure the game falls back
	/// to local data instead of completing the login callback.
	/// </summary>
	public void ClientGetUserPublisherData ()
	{
		var request = new GetUserDataRequest () {
			PlayFabId = _loginResult.PlayFabId
		};
		PlayFabClientAPI.GetUserPublisherData (request, GetUserPublishDataResult, (PlayFabError error) => {
			if (LoadingOnces.Instance != null) {
				LoadingOnces.Instance.LoadDataFromLocal ();
			}
			Debug.Log ("Got error getting Regular Publisher Data:");
			PlayFabFailedCalllBack (error);
		});
	}

	/// <summary>
	/// Loads the cloud save stored under saveDataPlayFabKey into GamePlayData and, while a login
	/// callback is pending, merges local and cloud data and reports login success.
	/// </summary>
	private void GetUserPublishDataResult (GetUserDataResult result)
	{
		string saveKeyStr = GamePlayData.Instance.saveDataPlayFabKey;
		// A missing key means this account has no cloud save yet: current data is uploaded and an
		// empty CloudSavedData is used as the cloud copy.
		if (result.Data == null || !result.Data.ContainsKey (saveKeyStr)) {
			Debug.Log ("No SomeKey");
			if (GamePlayData.Instance != null) {
				GamePlayData.Instance.SaveCloudData ();
			}
			GamePlayData.Instance.cloudSaveDataClass=new CloudSavedData();
			if (_loginCallBack != null) {
				GamePlayData.Instance.ReadDataFromLocalOrCloud (true);
				LoginCallbackNow (true);
			}
		


		} else {
			foreach (var eachKey in result.Data) {

				Debug.Log (eachKey.Key + "  value " + eachKey.Value.Value);
				if (saveKeyStr == eachKey.Key) {
					// LitJson deserialises the stored JSON string into CloudSavedData; only the
					// entry whose key matches the save key is used, and other keys are only
					// logged.
					CloudSavedData cloudData= LitJson.JsonMapper.ToObject<CloudSavedData>(eachKey.Value.Value);
					GamePlayData.Instance.cloudSaveDataClass=cloudData;
					// Merging and reporting happen only during login; later calls just refresh
					// cloudSaveDataClass.
					if (_loginCallBack != null) {
						GamePlayData.Instance.ReadDataFromLocalOrCloud (true);
						LoginCallbackNow (true);

					}
				}

			}
		}


	}
	#endregion

	#region LeadBoard


	public bool isDownLoadingGlobalLeaderBoard =false;
	public bool isDownLoadingSelfCountryLeaderBoard =false;

	/// <summary>
	/// Statistic name of the global leaderboard; results are told apart by comparing the requested
	/// statistic name with this value and with _selfCountryName.
	/// </summary>
	private string _globardLeaderBoardName="GlobalCoinLeaderBoard";
	/// <summary>
	/// Stays "unknown" until the own profile supplies a country with a known name; that value
	/// blocks country downloads and country statistic updates.
	/// </summary>
	private string _selfCountryName="unknown";

	/// <summary>
	/// Keyed by PlayFab id so the same player is not listed twice and LoadImgFromInternet can find
	/// a row from the id alone.
	/// </summary>
	private Dictionary<string,PlayFabPlayerInfo> _globalPlayFabLeaderBoardInfos = new Dictionary<string, PlayFabPlayerInfo> ();
	private Dictionary<string,PlayFabPlayerInfo> _countryPlayFabLeaderBoardInfos = new Dictionary<string, PlayFabPlayerInfo> ();

	/// <summary>
	/// Returns copies of the values, so callers can sort or edit the list without touching the
	/// maps; the order follows the dictionary, not the rank.
	/// </summary>
	public List<PlayFabPlayerInfo> GetGlobalLeaderBoardInfoList ()
	{
		return new List<PlayFabPlayerInfo> (_globalPlayFabLeaderBoardInfos.Values);
	}

	public List<PlayFabPlayerInfo> GetSelfCountryLeaderBoardInfoList ()
	{
		return new List<PlayFabPlayerInfo> (_countryPlayFabLeaderBoardInfos.Values);
	}
	 
	
	/// <summary>
	/// Entries already in a map are not replaced by later downloads, so clearing here is what lets
	/// a new download supply fresh rows.
	/// </summary>
	public void ClearLeaderBoardInfo ()
	{
		_globalPlayFabLeaderBoardInfos.Clear ();
		_countryPlayFabLeaderBoardInfos.Clear ();
	}

	/// <summary>
	/// Upper bound on rows per leaderboard request, so at most the top 100 players are fetched.
	/// </summary>
	private int maxDownloadNum = 100;
	public bool isNeedDownLoadGlobaleaderboard=true;
	public bool isNeedDownLoadSelfCountryLeaderboard=true;

	public void DownloadGlobalLeaderBoard ()
	{
		isDownLoadingGlobalLeaderBoard=true;
		GetLeaderboard(_globardLeaderBoardName);
		
	}

	public void DownloadSelfCountryLeaderBoard ()
	{
		// Country downloads run only with a known country name and an owned country leaderboard;
		// otherwise the call does nothing and the downloading flag stays as it was.
		if(_selfCountryName.ToLower() !="unknown" && GamePlayData.Instance.IsHasCountryLeaderboard){
			isDownLoadingSelfCountryLeaderBoard =true;
			GetLeaderboard (_selfCountryName);
		}
		
	}


	/// <summary>
	/// Fetches the top rows for one statistic with location, avatar and display name included; the
	/// statistic name is captured so the response can be routed to the right map.
	/// </summary>
	private void GetLeaderboard (string statisticName)
	{
		var requestLeader = new GetLeaderboardRequest () {
			MaxResultsCount = maxDownloadNum,//看前100名,
			ProfileConstraints=new PlayerProfileViewConstraints()
			{
				ShowLocations=true,
				ShowAvatarUrl=true,
				ShowDisplayName=true
			},
			StatisticName = statisticName
		};
		Debug.Log (statisticName);
		PlayFabClientAPI.GetLeaderboard (requestLeader, (GetLeaderboardResult result) => {
			Debug.Log (statisticName);

			GetPlayerLeaderBoardResult (result, statisticName);
		}, PlayFabFailedCalllBack);
	}

	private void UpdateGlobalLeaderBoard() {

		isNeedDownLoadGlobaleaderboard = true;
	}

	private void UpdatSelfCountryLeaderBoard() {
		isNeedDownLoadSelfCountryLeaderboard = true;
	}



	private void GetPlayerLeaderBoardResult (GetLeaderboardResult result, string statistciName)
	{

		if (statistciName == _globardLeaderBoardName) {
			isDownLoadingGlobalLeaderBoard =false;
			isNeedDownLoadGlobaleaderboard = false;
			// Invoke schedules the flag reset by method name after 180 seconds, so callers that
			// check isNeedDownLoad... download at most about once every three minutes per board.
			Invoke("UpdateGlobalLeaderBoard",180f);
			
		} else {
			if(statistciName == _selfCountryName) {
				isDownLoadingSelfCountryLeaderBoard =false;
				isNeedDownLoadSelfCountryLeaderboard=false;
				Invoke("UpdatSelfCountryLeaderBoard",180f);

			}
		}

		Debug.Log (" statistciName   "+statistciName+" Leaderboard Count " + result.Leaderboard.Count);
		foreach (var eachPlayerInfo in result.Leaderboard) {
			Debug.Log ("  AvatarUrl " + eachPlayerInfo.Profile.AvatarUrl
			+ "  DisplayName  " + eachPlayerInfo.DisplayName
			+ "  PlayFabId    " + eachPlayerInfo.PlayFabId
			+ "  Position     " + eachPlayerInfo.Position
			+ "  StatValue    " + eachPlayerInfo.StatValue
			+ "  Locations    " + eachPlayerInfo.Profile.Locations.Count
			);
			PlayFabPlayerInfo playFabInfo = new PlayFabPlayerInfo ();
			playFabInfo.playFabId = eachPlayerInfo.PlayFabId;
			playFabInfo.displayName = eachPlayerInfo.DisplayName;

			// Players with no location get "UnKnown", matching the PlayFabPlayerInfo default.
			playFabInfo.countryCode = eachPlayerInfo.Profile.Locations.Count>0?eachPlayerInfo.Profile.Locations [0].CountryCode.ToString () : "UnKnown";



			// PlayFab positions start at zero, so Position 0 becomes rank 1.
			playFabInfo._rank = eachPlayerInfo.Position+1;
			playFabInfo._maxRankItemCount = eachPlayerInfo.StatValue;

			// Rows start with the default head texture; the avatar coroutine below replaces it if
			// the download succeeds.
			playFabInfo.playerHeadSprite = ResourceManager.GetInstance ().GetUnheadTexture ();
			if (statistciName == _globardLeaderBoardName) {
				// An id already present keeps its earlier row, so repeated downloads only add new
				// players unless the maps were cleared first.
				if (!_globalPlayFabLeaderBoardInfos.ContainsKey (playFabInfo.playFabId)) {
					_globalPlayFabLeaderBoardInfos.Add (playFabInfo.playFabId, playFabInfo);
				}
				if (playFabInfo.playFabId == _loginResult.PlayFabId) {
					GamePlayData.Instance.SelfGlobalRank = playFabInfo._rank;
				}


			} else {
				if (statistciName == _selfCountryName) {
					// Only rows whose country code matches the player's own are kept for the
					// country board.
					if(!_countryPlayFabLeaderBoardInfos.ContainsKey(playFabInfo.playFabId)&&playFabInfo.countryCode==(GamePlayData.Instance.GetSelfPlayFabInfo().countryCode)){
						_countryPlayFabLeaderBoardInfos.Add(playFabInfo.playFabId,playFabInfo);
						if (playFabInfo.playFabId == _loginResult.PlayFabId) {
							// The country rank is the number of kept rows at the moment the
							// player's own row is added: with three matching players above, the
							// rank is 4.
							GamePlayData.Instance.SelfCountryRank = _countryPlayFabLeaderBoardInfos.Count;
						}
					}
				}
			}

			if (eachPlayerInfo.Profile.AvatarUrl != null && eachPlayerInfo.Profile.AvatarUrl.Length > 5) {
			
				StartCoroutine (this.LoadImgFromInternet (eachPlayerInfo.PlayFabId, eachPlayerInfo.Profile.AvatarUrl));
			}

		}
		// Listeners are told once per response, after all rows are in place; avatar updates arrive
		// later through their own event.
		EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("On_PlayFab_LeaderBoard_Changed");
	}

	/// <summary>
	/// Asks for one row around the player, which is the player's own entry, and stores its
	/// one-based position as the global or country rank; does nothing offline.
	/// </summary>
	public void GetLeaderboardForUserCharacters (string statisticName)
	{
		if (GamePlayData.Instance.IsOffline) {
			return;
		}
		PlayFabClientAPI.GetLeaderboardAroundPlayer (new GetLeaderboardAroundPlayerRequest () {
			MaxResultsCount = 1,
			PlayFabId = _loginResult.PlayFabId,
			StatisticName = statisticName

		}, (GetLeaderboardAroundPlayerResult result) => {
			// An empty result, such as when the player has no value for that statistic, leaves the
			// stored rank unchanged.
			if (result.Leaderboard.Count > 0) {
				if (statisticName == _globardLeaderBoardName) {
					GamePlayData.Instance.SelfGlobalRank = result.Leaderboard [0].Position + 1;
				} else {
					GamePlayData.Instance.SelfCountryRank = result.Leaderboard [0].Position + 1;
				}
			}
		}, (PlayFabError error) => {
			Debug.LogError(error.GenerateErrorReport());
			PlayFabFailedCalllBack (error);
		}
		);

	}

	/// <summary>
	/// Sends the same value to the global statistic and, when a country board applies, to the
	/// country statistic in a single request; does nothing offline.
	/// </summary>
	public void UpdatePlayerStatistics (int updateValue)
	{
		if (GamePlayData.Instance.IsOffline) {
			return;
		}

		List<StatisticUpdate> statistics = new List<StatisticUpdate>();
		StatisticUpdate update;
		update = new StatisticUpdate ();
		update.StatisticName = _globardLeaderBoardName;
		update.Value = updateValue;
		statistics.Add(update);

		// Uses the same conditions as DownloadSelfCountryLeaderBoard, plus null and empty checks,
		// so a statistic is only written for a board the player can download.
		if(_selfCountryName!=null &&_selfCountryName!=string.Empty && _selfCountryName.ToLower()!="unknown" && GamePlayData.Instance.IsHasCountryLeaderboard) {

			update = new StatisticUpdate();
			update.StatisticName = _selfCountryName;
			update.Value = updateValue;
			statistics.Add(update);
		}

		Debug.Log("UpdatePlayerStatistics    "+_selfCountryName);
		PlayFab.ClientModels.UpdatePlayerStatisticsRequest req = new PlayFab.ClientModels.UpdatePlayerStatisticsRequest ();

		req.Statistics = statistics;
		PlayFabClientAPI.UpdatePlayerStatistics (req, (PlayFab.ClientModels.UpdatePlayerStatisticsResult result) => {
			Debug.Log ("Complete");
		
		}, (PlayFabError error) => {

			Debug.LogError(error.GenerateErrorReport());
			PlayFabFailedCalllBack (error);
		});
	}

	/// <summary>
	/// Uses the Admin API to list every statistic definition; the names gathered let
	/// CreatePlayerStatisticDefinitions skip ones that already exist.
	/// </summary>
	public void GetPlayerStatisticDefinitions ()
	{
		var request = new PlayFab.AdminModels.GetPlayerStatisticDefinitionsRequest () {
		
		};
		PlayFabAdminAPI.GetPlayerStatisticDefinitions (request, GetPlayerStatisticDefinitionsResult, PlayFabFailedCalllBack);
	}

	List<string> _playerLeaderBoardNameList = new List<string> ();

	void GetPlayerStatisticDefinitionsResult (PlayFab.AdminModels.GetPlayerStatisticDefinitionsResult result)
	{
		_playerLeaderBoardNameList.Clear ();
		foreach (var eachStatic in result.Statistics) {
			if (!_playerLeaderBoardNameList.Contains (eachStatic.StatisticName)) {
				_playerLeaderBoardNameList.Add (eachStatic.StatisticName);
			}
			Debug.Log(" StatisticName:   "+eachStatic.StatisticName);
		}
	}

	/// <summary>
	/// The duplicate check only knows names that GetPlayerStatisticDefinitions has already
	/// returned; before that response the list is empty and every name is sent.
	/// </summary>
	public void CreatePlayerStatisticDefinitions (string staticName)
	{
		if (_playerLeaderBoardNameList.Contains (staticName)) {
			return;
		}
		// The statistic never resets, and each new value replaces the old one rather than adding
		// to it or keeping the highest.
		var request = new PlayFab.AdminModels.CreatePlayerStatisticDefinitionRequest () {
			StatisticName = staticName,
			VersionChangeInterval = PlayFab.AdminModels.StatisticResetIntervalOption.Never,
			AggregationMethod = PlayFab.AdminModels.StatisticAggregationMethod.Last
			
		};
		PlayFabAdminAPI.CreatePlayerStatisticDefinition (request, CreatePlayerStatisticDefinitionsResult, PlayFabFailedCalllBack);
	}

	public void CreatePlayerStatisticDefinitionsResult (PlayFab.AdminModels.CreatePlayerStatisticDefinitionResult result)
	{
		Debug.Log ("CreateStatisticDefinitionsResult    "+result.Statistic.StatisticName);
	}



	#endregion

	#region PlayerHead
	/// <summary>
	/// Downloads an avatar and turns it into a sprite for the matching leaderboard row and, when
	/// the id is the player's own, for the player's stored info.
	/// </summary>
	IEnumerator LoadImgFromInternet (string playFabId, string avatUrl)
	{
		WWW www = new WWW (avatUrl);
		yield return www;
		if (www.error == null || www.error == string.Empty) {
			PlayFabPlayerInfo changedInfo = null;
			// A player found in the global map is updated there only; the country map is checked
			// just when the global map has no entry for that id.
			if (_globalPlayFabLeaderBoardInfos.ContainsKey (playFabId)) {
				changedInfo = _globalPlayFabLeaderBoardInfos [playFabId];
				
				changedInfo.playerHeadSprite = GameUtility.TextureToSprite (www.texture);

			} else {
				if(_countryPlayFabLeaderBoardInfos.ContainsKey(playFabId)){
				changedInfo = _countryPlayFabLeaderBoardInfos [playFabId];
				
				changedInfo.playerHeadSprite = GameUtility.TextureToSprite (www.texture);
				}
			}

			if (changedInfo != null) {
				EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<PlayFabPlayerInfo>("On_Leaderboard_PlayFab_PlayferInfo_Changed", changedInfo);

			}

			// The player's own info is updated even when no leaderboard row exists, so the avatar
			// shows before any leaderboard download.
			if (playFabId == _loginResult.PlayFabId) {
				PlayFabPlayerInfo info=GamePlayData.Instance.GetSelfPlayFabInfo();
				info.playerHeadSprite=GameUtility.TextureToSprite (www.texture);

				GamePlayData.Instance.SetSelfPlayFabInfo(info);
			}

		}
		// The request is disposed on both the success and the error path.
		www.Dispose ();
	}
	#endregion

	#region TitleData

	/// <summary>
	/// Asks only for these title-data keys; keys missing on the server are absent from the result
	/// and leave their settings unchanged.
	/// </summary>
	void LoadTitleData ()
	{
		var request = new GetTitleDataRequest () {
		
			Keys = new List<string> () {
				"GameTargetServer",
				"IsDebug",
				"MiddleSingleLevel",
				"MInThanTargetLevelPlayTimes",
				"MaxThanTargetLevelPlayTimes",
				"IsJustShowChartboostInternal",
				"IsJustShowChartboostRewardVideo"
			}

		};
		PlayFabClientAPI.GetTitleData (request, GetTitleDataResult, (PlayFabError error) => {
			Debug.LogError ("Got error getting Regular Title Data:");
			PlayFabFailedCalllBack (error);
		});
	
	}

	/// <summary>
	/// Copies the remote settings into GamePlayData; each key is matched independently, so the
	/// order of entries does not matter.
	/// </summary>
	void GetTitleDataResult (GetTitleDataResult result)
	{
		foreach (var data in result.Data) {
			Debug.Log (data.Key + "  " + data.Value);

			if (data.Key == "GameTargetServer") {
				GamePlayData.Instance.targetServerName = data.Value;
			
			}
			if (data.Key == "IsDebug") {

				// Only the exact string "true" changes this setting, and it can only switch
				// logging on; any other value leaves it as it is.
				if (data.Value == "true") {
					Debug.unityLogger.logEnabled=true;
				}
			}
			if (data.Key == "MiddleSingleLevel") {
				// int.Parse needs a plain integer string here and in the two PlayTimes settings
				// below.
				GamePlayData.Instance.MiddleSingleLevel = int.Parse (data.Value);

			}

			if(data.Key=="MInThanTargetLevelPlayTimes"){

				GamePlayData.Instance.MInThanTargetLevelPlayTimes =int.Parse(data.Value);
			}

			if (data.Key == "MaxThanTargetLevelPlayTimes") {

				GamePlayData.Instance.MaxThanTargetLevelPlayTimes = int.Parse (data.Value);
			}

			if (data.Key == "IsJustShowChartboostInternal")
			{
				if (data.Value == "true") {
					GamePlayData.Instance.IsJustShowChartboostInternal = true;
				}
			}

			if (data.Key == "IsJustShowChartboostRewardVideo")
			{
				if (data.Value == "true") {
					GamePlayData.Instance.IsJustShowChartboostRewardVideo = true;
				}
			}
		}
	}
	#endregion

	#region UserEvent
	/// <summary>
	/// Records a named title event, except when offline or running in the Windows editor.
	/// </summary>
	public void WritePlayerEvent (string analytics)
	{
		if (GamePlayData.Instance.IsOffline||Application.platform == RuntimePlatform.WindowsEditor) {
			return;
		}
		Debug.Log ("WritePlayerEvent "+analytics);
		var request = new WriteTitleEventRequest ();
		request.EventName = analytics;
		PlayFabClientAPI.WriteTitleEvent (request, (WriteEventResponse resut) => {

			Debug.Log (resut.EventId);
		
		}, (PlayFabError error) => {

			Debug.LogError ("Got error Write Player Event  Title Data:");
			PlayFabFailedCalllBack (error);
		});
	}

	#endregion

	#region CloudScript
	/// <summary>
	/// Runs the CloudScript function "makeHTTPRequest" and only logs its result or error.
	/// </summary>
	public void RunPlayFabCloudScipt ()
	{
		
		var request = new ExecuteCloudScriptRequest ();
		request.FunctionName = "makeHTTPRequest";
		PlayFabClientAPI.ExecuteCloudScript (request, (ExecuteCloudScriptResult result) => {
			if (result.Error != null) {
				Debug.LogError ("result  Error "+result.Error.Error);
			} else {
				Debug.LogError ("result  "+result.FunctionName +"  "+result.FunctionResult.ToString ());
			}
			
		}, (PlayFabError error) => {
			
		
			Debug.LogError(error.Error);
		
		});
	}
	#endregion
	#region CloudScript+RealStore

    /// <summary>
    /// Sends a Google Play receipt to PlayFab for validation; purchases without a receipt are only
    /// logged and no request is sent.
    /// </summary>
    public void ValidateGooglePlayPurchase(PurchaseEventArgs purchase)
    {
        var request = new ValidateGooglePlayPurchaseRequest();
        if (purchase.purchasedProduct.hasReceipt)
        {
            Debug.LogError("ValidateGooglePlayPurchase " + purchase.purchasedProduct.receipt);
            // The Unity IAP receipt is a JSON object, and its "Payload" field is read with LitJson
            // before the request is built.
            JsonData receipt = JsonMapper.ToObject<JsonData>(purchase.purchasedProduct.receipt);


            request.Signature = receipt["Payload"].ToString();
            Debug.LogError("ValidateGooglePlayPurchase " + request.Signature);

            request.ReceiptJson = receipt["Payload"].ToString();
            Debug.LogError("ValidateGooglePlayPurchase " + request.ReceiptJson + "       " + request.Signature);
            PlayFabClientAPI.ValidateGooglePlayPurchase(request, (ValidateGooglePlayPurchaseResult reslut) =>
            {
                Debug.LogError("Purchase Success");
            }, (PlayFabError error) =>
            {
                Debug.LogError("Purchase Erroe");
                PlayFabFailedCalllBack(error);
            });
        }
        else {

            Debug.LogError("No Purchase Receipt");
        }


    }


    #endregion

    void Update ()
	{

	}

	/// <summary>
	/// Set in Awake, so it stays null until a PlayFabManager has awoken in the scene.
	/// </summary>
	public static PlayFabManager instance = null;

}
