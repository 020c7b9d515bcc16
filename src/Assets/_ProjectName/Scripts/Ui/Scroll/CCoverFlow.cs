using UnityEngine;

// The item select's row of slots: the slot centred in the scroll view is the chosen one.
public class CCoverFlow : MonoBehaviour
{
    public GameObject get_current_object()
    {
        return GetComponent<UICenterOnChild>().centeredObject;
    }

    public void recenter()
    {
        GetComponent<UICenterOnChild>().Recenter();
    }
}
