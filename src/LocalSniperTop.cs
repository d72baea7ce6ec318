/*
 * Drives the score bar of a local sniper level. Init takes a level config and resets the slider,
 * texts and star markers. Each UpdateScore call spends one bullet, adds that shot's score,
 * refreshes the slider and texts, and passes the remaining bullets to GameManager. It ends the
 * game at zero bullets, lights every star whose threshold has been reached, and plays a points
 * sound one second later for some target types. The third star threshold is the full-bar score,
 * and stars sit along the slider in proportion to their own thresholds. Awake has to run before
 * Init, because it finds the UI children and fills _starList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LocalSniperTop : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened instance.
    /// </summary>
    public static LocalSniperTop Instance = null;

    private Text _targetScoreTxt;//目标成绩
    private Text _totalBulletNumTxt;//总子弹数量
    private Text _nowScoreTxt;//目前成绩
    private Image _scoreImage_Slider;//进度条

    public List<LocalSniperStar> _starList = new List<LocalSniperStar>();//星星列表
    private LocalGameLevelInfo _lgi;//目前关卡配置

    private int _targetScore;//目标成绩
    private int _bulletNum;//子弹数量
    private int _nowScore;//目前分数
    public int[] _eachStarTargetScore;//每阶段目标分数

    void Awake() {
        Instance = this;

        _targetScoreTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_TargetScore");
        _totalBulletNumTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_BulletNum");
        _nowScoreTxt = GameUtility.FindDeepChild<Text>(base.gameObject, "Text_NowScore");
        _scoreImage_Slider = GameUtility.FindDeepChild<Image>(base.gameObject, "Image_Slider");

        Transform startParent = GameUtility.FindDeepChild(base.gameObject, "Star_Parent");
        // Each direct child of Star_Parent supplies one star, taken in hierarchy order; star i is
        // paired with threshold i.
        foreach (Transform tran in startParent.transform) {
            _starList.Add(tran.transform.GetComponentInChildren<LocalSniperStar>());
        }
    }

    public void Init(LocalGameLevelInfo lgi) {
        _scoreImage_Slider.fillAmount = 0f;
        _lgi = lgi;
        _nowScore = 0;
        // The first star's threshold is the one shown as the target.
        _targetScore = _lgi.eachStarTargetScore[0];
        _bulletNum = _lgi.totalBulletNum;
        _eachStarTargetScore = _lgi.eachStarTargetScore;
        
        _targetScoreTxt.text = string.Empty + _targetScore;
        // Shows remaining over total, and both are full at the start.
        _totalBulletNumTxt.text = _bulletNum + "/" + _bulletNum;
        // Index 2 is treated as the full score, so the config needs at least three thresholds.
        _nowScoreTxt.text = _nowScore + "/" + _lgi.eachStarTargetScore[2];
        InitStarPosition();
    }

    private void InitStarPosition() {
        for (int i = 0; i < _starList.Count; i++) {
            // Moves each star's parent, not the star itself. Example: thresholds 30, 60, 100 on a
            // slider 500 wide give x positions 150, 300 and 500.
            _starList[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(_eachStarTargetScore[i] / (float)_lgi.eachStarTargetScore[2] * _scoreImage_Slider.rectTransform.sizeDelta.x, 0);
        }
    }

    public void UpdateScore( int getScoreNum) {
        _nowScore += getScoreNum;
        // Every call spends one bullet, including a miss that scores zero.
        _bulletNum--;
        // Example: 45 points against a full score of 100 gives a fill of 0.45.
        _scoreImage_Slider.fillAmount = _nowScore / (float)_lgi.eachStarTargetScore[2];
        _nowScoreTxt.text = _nowScore + "/" + _lgi.eachStarTargetScore[2];
        // Keeps the counter from going below zero if a call comes in after the bullets are gone.
        _bulletNum = _bulletNum <= 0 ? 0 : _bulletNum;
        _totalBulletNumTxt.text = _bulletNum + "/" + _lgi.totalBulletNum;
        GameManager.Instance.BulletNum = _bulletNum;
        // The last shot's score has already been added above before the state switches to End.
        if (_bulletNum <= 0) {
            GameManager.Instance.CurrentGameState = GameState.End;
        }
        Score2StarAnimation();

        // The clip name comes from the score, so a score of 8 plays "Sound_Points_8" after a
        // one-second delay.
        if (getScoreNum > 0) {
            if(GameManager.Instance._hitTargetModelType == HitTagetModelType.Circle || GameManager.Instance._hitTargetModelType == HitTagetModelType.Human) {
                StartCoroutine(DelayTimeCallBack(1f, () => {
                    AudioManager.instance.PlayEffect("Sound_Points_" + getScoreNum);
                     
                }));
            }
          
        }
    }

    /// <summary>
    /// Runs as a coroutine on this component, so it stops if the object is deactivated before the
    /// wait ends.
    /// </summary>
    private IEnumerator DelayTimeCallBack(float time, System.Action callBack) {
        yield return new WaitForSeconds(time);
        callBack();
    }
    
    //得分和星星的动画
    private void Score2StarAnimation() {
        // The loop covers every threshold, so _starList needs at least as many entries. Lighting a
        // star again is harmless because DoPlayAni ignores repeats.
        for (int i = 0; i < _eachStarTargetScore.Length; i++) {
            // A score equal to a threshold lights that star.
            if (_eachStarTargetScore[i] <= _nowScore) {
                _starList[i].DoPlayAni();
            }
        }
    }

    void Update() {

    }
}
