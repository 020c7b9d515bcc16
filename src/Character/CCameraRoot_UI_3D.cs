/*
 * Places the 3D UI camera for each screen. Awake publishes the transform and the instance
 * statically, and set_view sets the field of view and local position for the chosen view.
 */
using UnityEngine;

public class CCameraRoot_UI_3D: MonoBehaviour {

    public enum CameraView : byte {
        INVENTORY,
        PRIZE,
        FREE_GIFT
    }

    public static Transform trans;
    public static CCameraRoot_UI_3D Instance;
    Camera camera;

    void Awake() {
        trans = this.transform;
        Instance = this;
        camera = GetComponent<Camera>();
    }

    /// <summary>
    /// INVENTORY and FREE_GIFT share a narrow 15° view and differ only in distance (-1800 vs -950).
    /// PRIZE uses a wide 50° view at -850.
    /// </summary>
    public void set_view(CameraView view) {
        if (view == CameraView.INVENTORY) {
            camera.fieldOfView = 15;
            trans.localPosition = new Vector3(0, 100, -1800);

        } else if (view == CameraView.PRIZE) {
            camera.fieldOfView = 50;
            trans.localPosition = new Vector3(0, 0, -850);
        }
         else if (view == CameraView.FREE_GIFT) {
            camera.fieldOfView = 15;
            trans.localPosition = new Vector3(0, 100, -950);
        }
    }
}
