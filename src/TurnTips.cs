/*
 * Slides in a banner that says whose turn it is. Awake parks it off-screen to the left. SetPlayer
 * parks it again, picks the frame sprite, restarts the in-animation, fills in the head image, tip
 * text and counter, and restarts ShowTime. ShowTime waits for the in-animation plus one second,
 * then slides the banner back left over 0.2 seconds. Because the coroutine is started and stopped
 * by name, a new SetPlayer replaces any pending slide-out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class TurnTips : MonoBehaviour {

    private Image _headRawImage;
    private Image _frameImg;
    private DOTweenAnimation _inAnimation;
    private Text _turnTipsTxt;
    private Text _turnNumTxt;
    private float screenWidth;


    private Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _gameLanguage;
    void Awake(){
        _frameImg = base.gameObject.GetComponent<Image>();
        _headRawImage = GameUtility.FindDeepChild<Image>(base.gameObject, "RawImage_Head");
        _inAnimation = base.gameObject.GetComponent<DOTweenAnimation>();
        _turnTipsTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_Tips");
        _turnNumTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_TurnNum");
      
        screenWidth = GameConfig.realScreenWidth;
      
        // Example: a screen width of 750 and a real width of 750 give x = -1125.
        base.GetComponent<RectTransform>().anchoredPosition = new Vector2(-Screen.width - screenWidth/2, 0);

        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;
    }

    void OnDisable(){
        // Stopping by string only reaches coroutines started by string, which matches how
        // SetPlayer starts ShowTime.
        StopCoroutine("ShowTime");
    }

    public void SetPlayer(bool isSelfTurn){
        base.GetComponent<RectTransform>().anchoredPosition = new Vector2(-Screen.width - screenWidth / 2, 0);
        _frameImg.sprite = ResourceManager.GetInstance().GetTurnTupsSprite(isSelfTurn);
        _inAnimation.DORestart(false);
        StopCoroutine("ShowTime");
        StartCoroutine("ShowTime");
        if (isSelfTurn) {
            _turnTipsTxt.text = "Your Turn";
            // In BattleRound the counter shows translation key 49; otherwise it shows shots over
            // two, such as "1/2".
            if (GameManager.Instance.CurrentGameState == GameState.BattleRound) {
                _turnNumTxt.text = _stringTranslateDic[49].strings[_gameLanguage];
            } else {
                _turnNumTxt.text = GameManager.Instance._selfShootTimes + "/2";
            }
            MatchPlayerInfo info = GamePlayData.Instance.GetSelfMatchPlayerInfo();
            _headRawImage.sprite = info.headSprite;
        } else {
            if (GameManager.Instance.CurrentGameState == GameState.BattleRound) {
                _turnNumTxt.text = _stringTranslateDic[49].strings[_gameLanguage];
            } else {
                _turnNumTxt.text = GameManager.Instance._networkPlayerShootTimes + "/2";
            }
            MatchPlayerInfo matchPlayerInfo = GamePlayData.Instance.GetNetworkMatchEnemyPlayerInfo();
            _headRawImage.sprite = matchPlayerInfo.headSprite;
			// Names longer than six characters keep only their first six, so "Sharpshooter"
			// becomes "Sharps". The size tag shrinks that line.
			string shortName = matchPlayerInfo.playerName.Length > 6 ? matchPlayerInfo.playerName.Substring (0, 6) : matchPlayerInfo.playerName;
            _turnTipsTxt.text = "<size=25>" + shortName + "'s</size>\n" + "Turn";
        }
    }

    IEnumerator ShowTime(){
        yield return new WaitForSeconds(_inAnimation.duration + 1f);
        // Moves to the same x used for parking in Awake and SetPlayer.
        Tweener tween = GetComponent<RectTransform>().DOLocalMoveX(-Screen.width - screenWidth / 2, 0.2f);
        tween.timeScale = 1;
        tween.SetEase(Ease.Linear);
        tween.Play();
    }

    void Update () {
	
	}
}
