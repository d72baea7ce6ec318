// Stand-in for SUNNY.UFrame's PageView (a studio UI library, not available here): a horizontal paged
// scroll whose pages are the children of its content; pageTo moves the content to show that page.
using UnityEngine;
using UnityEngine.UI;

namespace SUNNY.UFrame
{
    public class PageView : MonoBehaviour
    {
        public RectTransform content;

        public int CurrentPage { get; private set; }

        public void pageTo(int index)
        {
            CurrentPage = System.Math.Max(0, System.Math.Min(index, content.childCount - 1));
            var grid = content.GetComponent<GridLayoutGroup>();
            float width = grid.cellSize.x + grid.spacing.x;
            content.anchoredPosition = new Vector2(-CurrentPage * width, content.anchoredPosition.y);
        }
    }
}
