/*
 * At Start, resizes the listed RectTransforms to the screen width (an item named "ItemTitle" gets
 * 20 more) and sets grid cells to width + 10 by 96.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetItemSize : MonoBehaviour
{
    public GridLayoutGroup group;
    public List<RectTransform> _needChangeSizeList = new List<RectTransform>();
    void Start()
    {
        float width = GameConfig.realScreenWidth;
        foreach (RectTransform item in _needChangeSizeList)
        {
            item.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, item.name == "ItemTitle" ? width + 20 : width);
        }
        group.cellSize = new Vector2(width + 10, 96);
    }
    void Update()
    {

    }
}
