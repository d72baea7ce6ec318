/*
 * Shows a score or a distance on a UI panel that a DOTween animation brings into view and that
 * later slides back off screen. Awake finds the digit images and text, parks the panel at an
 * off-screen x, and caches the translation table and language. SetScore and SetDistance fill the
 * panel, restart the animation and restart ScoreShowTime. That coroutine waits for the animation
 * plus one second, then moves the panel back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class ScorePoint : MonoBehaviour
{

    Image _singleBitImage;
    Image _tenBitImage;
    DOTweenAnimation _scoreAnimations;
    Text _txtDistance;
    private float _targetPosition;
    private float rectWidth;
    private Dictionary<int, StringTranslate> _stringTranslateDic;
    private GameLanguage _gameLanguage;
    void Awake()
    {
        _scoreAnimations = gameObject.GetComponent<DOTweenAnimation>();
        _singleBitImage = gameObject.FindDeepChild<Image>("Image_SingleBit");
        _tenBitImage = gameObject.FindDeepChild<Image>("Image_TenBit");
        _txtDistance = gameObject.FindDeepChild<Text>("Text_Distance");
        rectWidth = GameConfig.realScreenWidth;
        // Off to the left: with Screen.width 1080 and realScreenWidth 1080, x is -1620.
        _targetPosition = -Screen.width - rectWidth / 2;
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(_targetPosition, 250);
        _txtDistance.gameObject.SetActive(false);
        _stringTranslateDic = GamePlayData.Instance.StringTranslateDic;
        _gameLanguage = GamePlayData.Instance.gameLanguage;
    }
    public void SetScore(int score, bool isOverTime = false)
    {
        // Scores below 1 are ignored unless the call is for running over time.
        if (score < 1 && !isOverTime)
        {
            return;
        }
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(_targetPosition, 250);
        _tenBitImage.enabled = true;
        if (score > 9)
        {
            // Two digits: a score of 47 puts the sprite for 4 in _singleBitImage and the sprite
            // for 7 in _tenBitImage.
            _singleBitImage.sprite = ResourceManager.GetInstance().GetScoreNum(score / 10);
            _tenBitImage.sprite = ResourceManager.GetInstance().GetScoreNum(score % 10);
        }
        else
        {
            _tenBitImage.enabled = false;
            _singleBitImage.sprite = ResourceManager.GetInstance().GetScoreNum(score);
        }
        _scoreAnimations.DORestart();
        // Stopping by name works here because the coroutine is also started by name. This restarts
        // the hide timer for every new value.
        StopCoroutine("ScoreShowTime");
        StartCoroutine("ScoreShowTime");
    }

    public void SetDistance(float distance)
    {
        _tenBitImage.transform.parent.gameObject.SetActive(false);
        _txtDistance.gameObject.SetActive(true);
        // A negative distance shows translation 48 in the current language. Otherwise the text has
        // two decimals, so 3.456 becomes "3.46cm".
        _txtDistance.text = distance < 0 ? _stringTranslateDic[48].strings[_gameLanguage] : (distance.ToString("f2") + "cm");
        _scoreAnimations.DORestart();
        StopCoroutine("ScoreShowTime");
        StartCoroutine("ScoreShowTime");
    }
    IEnumerator ScoreShowTime()
    {
        yield return new WaitForSeconds(_scoreAnimations.duration + 1f);
        Tweener tween = transform.GetComponent<RectTransform>().DOLocalMoveX(_targetPosition, 0.2f);
        tween.timeScale = 1f;
        tween.SetEase(Ease.Linear);
        tween.Play();
    }

    void OnDisable()
    {
        StopCoroutine("ScoreShowTime");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
