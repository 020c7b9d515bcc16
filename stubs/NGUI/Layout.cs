// Stand-in for NGUI's layout parts: UIRoot, UIPanel, UIScrollView, UICenterOnChild keep their
// values; UIGrid lays its children out in cells; UIWrapContent lays out a list and has each item
// filled in through onInitializeItem.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIScrollView : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // Active children in order: along a line, then the next line when maxPerLine is reached.
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int along = maxPerLine > 0 ? i % maxPerLine : i, line = maxPerLine > 0 ? i / maxPerLine : 0;
            float x = arrangement == Arrangement.Horizontal ? along : line, y = arrangement == Arrangement.Horizontal ? line : along;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
            i++;
        }
    }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public int minIndex;
    public int maxIndex;
    public OnInitializeItem onInitializeItem;

    // A vertical list (the kind the game has): item i sits itemSize * i below the top and stands
    // for row -i; rows outside minIndex..maxIndex (when they differ) are not filled in.
    public void SortBasedOnScrollMovement()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(0f, -i * itemSize, 0f);
            int real = -i;
            if (onInitializeItem != null && (minIndex == maxIndex || (minIndex <= real && real <= maxIndex)))
                onInitializeItem(child.gameObject, i, real);
            i++;
        }
    }
}
