/*
 * Publishes this object's transform through a static field when it wakes.
 */
using UnityEngine;

public class CCameraRoot_UI_BACK : MonoBehaviour {

    public static Transform trans;

    void Awake() {
        trans = this.transform;
    }
}
