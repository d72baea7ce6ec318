/*
 * One leaderboard row, used both for the fixed top three and for pooled rows. Init stores a player
 * and rank and draws them; Clear blanks the texts and resets the head and country images to
 * defaults. While enabled, the row listens for player-info change events and redraws only when the
 * changed player's id matches the one it holds.
 */
using UnityEngine;

using UnityEngine.UI;

public class LeaderBoardItem : MonoBehaviour
{
    private Image _withRecordRankImg;
    private Text _rankNumTxt;
    private Image _countryImg;
    private Image _headRawImg;
    private Text _playerNameTxt;
    private Text _rankItemCountTxt;
    private PlayFabPlayerInfo _playFabPlayerInfo;

    /// <summary>
    /// Ranks below 4 hide the rank number text.
    /// </summary>
    private int _selfRankNum = 1;

    void Awake()
    {
        _countryImg = GameUtility.FindDeepChild<Image>(gameObject, "Image_Country");
        _headRawImg = GameUtility.FindDeepChild<Image>(gameObject, "RawImage_HeadImg");
        _rankNumTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_LeaderBoardCount");
        _playerNameTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_DisplayName");
        _rankItemCountTxt = GameUtility.FindDeepChild<Text>(gameObject, "Text_RankItemCount");
    }

    void OnEnable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<PlayFabPlayerInfo>("On_Leaderboard_PlayFab_PlayferInfo_Changed", OnPlayerInfoChanged);
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<PlayFabPlayerInfo>("On_Leaderboard_PlayFab_PlayferInfo_Changed", OnPlayerInfoChanged);
    }

    public void Init(PlayFabPlayerInfo pfpi, int _rank)
    {
        _selfRankNum = _rank;
        _playFabPlayerInfo = pfpi;
        UpdatePlayFabInfo();
    }

    public void Clear()
    {
        _rankNumTxt.text = string.Empty;
        _playerNameTxt.text = string.Empty;
        _rankItemCountTxt.text = string.Empty;
        _headRawImg.sprite = ResourceManager.GetInstance().GetUnheadTexture();
        _countryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg("UnKnown");
    }

    void OnPlayerInfoChanged(PlayFabPlayerInfo pfpi)
    {
        // Rows that have never been initialised hold no player and ignore the event.
        if (_playFabPlayerInfo != null && pfpi.playFabId == _playFabPlayerInfo.playFabId)
        {
            _playFabPlayerInfo = pfpi;
            UpdatePlayFabInfo();
        }
    }

    void UpdatePlayFabInfo()
    {
        bool isTopRank = _selfRankNum < 4;
        bool isSelfRank = GamePlayData.Instance.GetSelfPlayFabInfo().playFabId == _playFabPlayerInfo.playFabId;
        _rankNumTxt.gameObject.SetActive(!isTopRank);
        _rankNumTxt.text = _selfRankNum + "";
        _playerNameTxt.text = _playFabPlayerInfo.displayName;
        // Concatenating with an empty string turns the number into text.
        _rankItemCountTxt.text = string.Empty + _playFabPlayerInfo._maxRankItemCount;
        _headRawImg.sprite = _playFabPlayerInfo.playerHeadSprite;
        // The country flag is looked up by the player's country code; Clear uses "UnKnown" as the
        // placeholder key.
        _countryImg.sprite = ResourceManager.GetInstance().GetPlayerCountryImg(_playFabPlayerInfo.countryCode);
    }

    void Update()
    {
    }
}
