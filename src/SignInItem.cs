/*
 * Drives one day cell of a sign-in grid. ChangeCurrentState restyles the cell and its child
 * images, texts and outlines into one of three looks, and the current-day look starts an endless
 * scale shake that OnDisable and the checked look stop. When isHasAnotherReward is set, Start
 * swaps the reward list for a fixed pair, and each state change also restyles a child named
 * Button_TotalReward.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SignInItem : MonoBehaviour
{
    public ShopBeSoldType firstType;
    public int rewardNum;
    private Image _selfBgImage;
    /// <summary>
    /// When true, Start overwrites rewardList and ChangeCurrentState also restyles the
    /// Button_TotalReward child, which must exist or the Find result has no component to get.
    /// </summary>
    public bool isHasAnotherReward;

    public List<RewardTyeAndNum> rewardList = new List<RewardTyeAndNum>();

    /// <summary>
    /// Handle to the looping shake started in the Tobe state, kept so the shake can be killed and
    /// the scale put back.
    /// </summary>
    private DG.Tweening.Tweener _tweener;

    //颜色数值
    public Color offColor = Color.gray;

    /// <summary>
    /// Text and outline colour for the Tobe state; offColor, gray by default, serves Checked and
    /// futureColor serves UnTobe.
    /// </summary>
    public Color currentColor = Color.yellow;

    public Color futureColor = Color.white;

    /// <summary>
    /// Start runs after Awake, so anything reading rewardList before the first frame still sees the
    /// inspector values.
    /// </summary>
    private void Start()
    {
        if (isHasAnotherReward)
        {
            // Clearing first drops inspector entries, so the list ends with exactly two rewards:
            // 5000 coins and 20 stamina props.
            rewardList.Clear();

            RewardTyeAndNum firstItem = new RewardTyeAndNum();
            firstItem.type = ShopBeSoldType.Coin;
            firstItem.num = 5000;
            rewardList.Add(firstItem);

            RewardTyeAndNum secondItem = new RewardTyeAndNum();
            secondItem.type = ShopBeSoldType.Prop_Stamina;
            secondItem.num = 20;
            rewardList.Add(secondItem);
        }
    }

    /// <summary>
    /// A killed shake leaves the scale wherever the animation stopped, so it is reset to one to
    /// avoid a distorted cell on re-enable.
    /// </summary>
    void OnDisable()
    {
        if (_tweener != null)
        {
            _tweener.Kill();
            gameObject.transform.localScale = Vector3.one;
        }
    }

    //1置灰，2当前，3未到
    public void ChangeCurrentState(int dayState)
    {
        // The total-reward button gets background 1 for every state, and only the Tobe case below
        // switches it to background 2. A value matching no case applies just this change.
        if (isHasAnotherReward)
        {
            transform.Find("Button_TotalReward").GetComponent<Image>().sprite =
                    ResourceManager.GetInstance().GetSignInItemBg(1);
        }
        // The integer is compared with ItemState values cast to int.
        switch (dayState)
        {
            case (int)ItemState.Checked:
                gameObject.GetComponent<Image>().sprite = ResourceManager.GetInstance().GetSignInItemBg(1);
                gameObject.GetComponent<Image>().material = ResourceManager.GetInstance().GetGrayMaterial();

                // GetComponentsInChildren also returns the cell's own components and, by default,
                // only active ones, so inactive children keep their previous material and colours.
                foreach (var singleImage in gameObject.GetComponentsInChildren<Image>())
                {
                    singleImage.material = ResourceManager.GetInstance().GetGrayMaterial();
                }


                foreach (var singleText in gameObject.GetComponentsInChildren<Text>())
                {
                    singleText.color = offColor;
                }

                foreach (var singleOutLine in gameObject.GetComponentsInChildren<Outline>())
                {
                    singleOutLine.effectColor = offColor;
                }

                // Stops the shake left from an earlier Tobe state and restores scale 1, so the
                // grey cell is not frozen mid-shake.
                if (_tweener != null)
                {
                    _tweener.Kill();
                    gameObject.transform.localScale = Vector3.one;
                }
                break;
            case (int)ItemState.Tobe:
                gameObject.GetComponent<Image>().material = null;
                gameObject.GetComponent<Image>().sprite = ResourceManager.GetInstance().GetSignInItemBg(2);


                if (isHasAnotherReward)
                {
                    transform.Find("Button_TotalReward").GetComponent<Image>().sprite =
                        ResourceManager.GetInstance().GetSignInItemBg(2);
                }

                // Clearing materials removes any grey material left from a previous Checked state.
                foreach (var singleImage in gameObject.GetComponentsInChildren<Image>())
                {
                    singleImage.material = null;
                }


                foreach (var singleText in gameObject.GetComponentsInChildren<Text>())
                {
                    singleText.color = currentColor;
                }

                foreach (var singleOutLine in gameObject.GetComponentsInChildren<Outline>())
                {
                    singleOutLine.effectColor = currentColor;
                }

                // Shakes the scale for 2 seconds with strength 0.1, 5 vibrations and randomness
                // 16, fading out, on a linear ease, and repeats forever (-1 loops) until killed.
                _tweener = transform.DOShakeScale(2.0f, 0.1f, 5, 16f, true).SetEase(Ease.Linear).SetLoops(-1);
                break;
            case (int)ItemState.UnTobe:
                // Same background as Checked but without the grey material, and no tween is
                // touched here.
                gameObject.GetComponent<Image>().sprite = ResourceManager.GetInstance().GetSignInItemBg(1);
                gameObject.GetComponent<Image>().material = null;

                foreach (var singleImage in gameObject.GetComponentsInChildren<Image>())
                {
                    singleImage.material = null;
                }

                foreach (var singleText in gameObject.GetComponentsInChildren<Text>())
                {
                    singleText.color = futureColor;
                }

                foreach (var singleOutLine in gameObject.GetComponentsInChildren<Outline>())
                {
                    singleOutLine.effectColor = futureColor;
                }

                break;
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
