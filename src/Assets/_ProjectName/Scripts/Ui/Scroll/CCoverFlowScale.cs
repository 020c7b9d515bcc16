using UnityEngine;

// The chosen slot stands out larger than the others.
public class CCoverFlowScale : MonoBehaviour
{
    [SerializeField]
    float selected_scale = 1.2f;

    public void change_scale(bool selected)
    {
        transform.localScale = Vector3.one * (selected ? selected_scale : 1f);
    }
}
