// Stand-in for NGUI's layout parts: UIRoot, UIPanel, UIScrollView keep their values; UICenterOnChild
// centres a child (the one clicked, with UICenterOnClick); UIGrid lays its children out in cells;
// UIWrapContent lays out a list and has each item filled in through onInitializeItem.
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

/// Keeps one child of its grid centred in the scroll view's panel.
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public GameObject centeredObject { get; private set; }

    // The active child nearest the panel's centre.
    public void Recenter()
    {
        UIPanel panel = GetComponentInParent<UIPanel>();
        float center = panel == null ? 0f : panel.clipOffset.x;
        Transform nearest = null;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf && (nearest == null || Mathf.Abs(child.localPosition.x - center) < Mathf.Abs(nearest.localPosition.x - center)))
                nearest = child;
        if (nearest != null) CenterOn(nearest);
    }

    // Moves the panel so that the child is in its centre.
    public void CenterOn(Transform child)
    {
        centeredObject = child.gameObject;
        UIPanel panel = GetComponentInParent<UIPanel>();
        if (panel == null) return;
        panel.clipOffset = new Vector2(child.localPosition.x, 0f);
        panel.transform.localPosition = new Vector3(-child.localPosition.x, panel.transform.localPosition.y, 0f);
    }
}

/// A child that the grid centres on when it is clicked.
public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = transform.parent == null ? null : transform.parent.GetComponent<UICenterOnChild>();
        if (center != null) center.CenterOn(transform);
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // Active children in order, along one line.
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(i * cellWidth, 0f, child.localPosition.z);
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
