using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自动匹配玩家信息显示
/// </summary>
public class MatchPlayerInfoShow : MonoBehaviour
{
    /// <summary>
    /// These fields are declared but never assigned here.
    /// </summary>
    private RawImage _headRawImg;
    private Text _playerName;
    private Image _playerCourntryImg;
    private Text _costAssetNumTxt;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
