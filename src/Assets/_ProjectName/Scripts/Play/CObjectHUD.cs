using UnityEngine;

// A UI mark that stays over an object of the stadium (the coins of a broken ad balloon).
public class CObjectHUD : MonoBehaviour
{
    Transform target;

    public void set_transform(Transform target)
    {
        this.target = target;
        follow();
    }

    void Update()
    {
        follow();
    }

    void follow()
    {
        if (target == null) return;
        transform.position = CSingletonMonobehaviour<CUIManager>.Instance.world_to_ngui_point(target.position);
    }
}
