/*
 * Builds one page of the single-player level map from the numbered child nodes under
 * LevelItemParent. Awake sorts those nodes by their numeric names and caches the player's current
 * level, and Init must then be called with this page's index. Init puts a gray copy over every
 * image, places a level button on each node, and then lights the lines of the levels already
 * passed by turning the originals back on and hiding the gray copies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SingleLevelContainer : MonoBehaviour
{
    Transform _levelItemParent;
    [SerializeField]
    private List<RectTransform> _levelItems = new List<RectTransform>();
    [SerializeField]
    int _levelParentIndex;
    int _currentSingleLevelIndex;
    SingleLevelButton _singleGameLevelBtn;


    private void Awake()
    {
        _levelItemParent = GameUtility.FindDeepChild(gameObject,"LevelItemParent");
        foreach (Transform item in _levelItemParent)
        {
            _levelItems.Add(item.GetComponent<RectTransform>());
        }
        // Sorting by parsed number puts "2" before "10"; a node name that is not an integer makes
        // int.Parse throw.
        _levelItems.Sort((t1, t2) => (int.Parse(t1.name).CompareTo(int.Parse(t2.name))));
        _currentSingleLevelIndex = GamePlayData.Instance.CurrentSingleLevel;
    }

    public void Init(int levelIndex)
    {
        _levelParentIndex = levelIndex;
        _singleGameLevelBtn = ResourceManager.GetInstance().GetSingleLevelButton();
        CreateGrayLine();
        UpdateLineState();
    }
    void CreateGrayLine()
    {
        // Only the last page triggers the resize of the shared content area.
        if (_levelParentIndex == SingleGameLevel.instance._createSingleItemNum - 1)
        {
            SingleGameLevel.instance.SetContentParentSize();
        }

        int createIndex = 1;    //新建关卡的进度下标
        foreach (RectTransform item in _levelItems)
        {
            // The last node of a page gets its own Canvas drawn at order 15, and a
            // GraphicRaycaster so clicks still reach it inside that nested canvas.
            if (createIndex == GameConfig.eachMapLevelCount)
            {
                Canvas canvas = item.gameObject.AddComponent<Canvas>();
                canvas.overrideSorting = true;
                canvas.sortingOrder = 15;
                item.gameObject.AddComponent<GraphicRaycaster>();
            }

            // The images are gathered before any clone exists, so the gray copies made below are
            // not processed again.
            List<Image> images = new List<Image>(item.GetComponentsInChildren<Image>());
            foreach (Image image in images)
            {
                Image grayImage = Instantiate(image);
                // The clone is first put under the same parent to copy its local transform, then
                // moved under the original; disabling the original Image does not hide its child,
                // so only the gray copy remains visible.
                grayImage.rectTransform.parent = image.rectTransform.parent;
                grayImage.rectTransform.localScale = image.rectTransform.localScale;
                grayImage.rectTransform.localPosition = image.rectTransform.localPosition;
                grayImage.rectTransform.localRotation = image.rectTransform.localRotation;
                grayImage.rectTransform.sizeDelta = image.rectTransform.sizeDelta;
                grayImage.rectTransform.parent = image.rectTransform;
                if (image.sprite.name.Contains("zhuanjiao"))
                {
                    grayImage.sprite = ResourceManager.GetInstance().GetSingleLevelGraySprite(2);
                }
                else
                {
                    grayImage.sprite = ResourceManager.GetInstance().GetSingleLevelGraySprite(1);
                }

                image.enabled = false;
            }
            CreateGameLevel(item.transform, createIndex);

            createIndex++;
        }
    }
    //最初新建的时候执行的，用于根据记录的周横关卡，设置最初新建的关卡成参数亮起的，以及亮起的关卡后面所有线段全部变白
    public void UpdateLineState()
    {
        // Example: page 2 with 10 nodes gives 20, and with current level 24 nodes 0 to 2 (levels
        // 21 to 23) are lit before the loop stops at level 24.
        int currentNum = _levelParentIndex * _levelItems.Count;
        for (int i = 0; i < _levelItems.Count; i++)
        {
            if (i + 1 + currentNum < _currentSingleLevelIndex)
            {
                Transform item = _levelItems[i].transform;
                foreach (Transform child in item)
                {
                    if (child.transform.childCount > 0)
                    {
                        // The first child is the gray copy made in CreateGrayLine; hiding it and
                        // showing the original lights the line.
                        child.GetChild(0).GetComponent<Image>().enabled = false;
                        child.GetComponent<Image>().enabled = true;
                    }
                }
            }
            else
            {
                break;
            }

        }
        CheckFirstLevelDonwZeroIsLight(currentNum);
    }
    //轮到2周后，第一个点的0，0，的竖着的灰色线要变亮
    void CheckFirstLevelDonwZeroIsLight(int startLevelNum)
    {
        // Runs for page 0, or when this page's first level is the current one.
        if (startLevelNum + 1 == _currentSingleLevelIndex || _levelParentIndex == 0)
        {
            Transform firstItem = _levelItems[0].transform;
            if (firstItem.Find("Line_DownZero"))
            {
                // On page 0 the line is hidden completely; on later pages the original is shown
                // and the gray copy hidden.
                firstItem.Find("Line_DownZero").GetComponent<Image>().enabled = _levelParentIndex != 0;
                firstItem.Find("Line_DownZero").GetChild(0).GetComponent<Image>().enabled = false;
            }
        }
    }

    /// <summary>
    /// 在关卡节点下新建一个关卡按钮
    /// </summary>
    void CreateGameLevel(Transform _singleParent, int createIndex)
    {

        SingleLevelButton single = Instantiate(_singleGameLevelBtn, _singleParent);
        single.gameObject.SetActive(true);
        // Example: createIndex 3 on page 1 with 10 levels per map gives LevelIndex 13.
        single.transform.localScale = Vector3.one * 0.42f;
        single.transform.localEulerAngles = Vector3.zero;
        single.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        //Level（Clone）
        single.LevelIndex = createIndex + _levelParentIndex * GameConfig.eachMapLevelCount;
        // Moving the button to the last sibling draws it above the node's line images.
        single.transform.SetAsLastSibling();
        //_currentSingleLevelIndex 当前单局的下标是从1开始的
        if (single.LevelIndex == _currentSingleLevelIndex)
        {
            SingleGameLevel.instance._currentLevelTrans = _singleParent;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
