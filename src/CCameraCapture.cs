/*
 * Renders a dedicated camera, optionally with a UI layer on top, into an offscreen RenderTexture
 * and copies the pixels into a Texture2D. capture frees the previous textures, allocates new ones
 * at the requested size and restarts the coroutine. The coroutine spreads its rendering over
 * several end-of-frame waits. It then reads the pixels, resets the camera targets and raises the
 * static OnCaptureFinished. get_photo is meant to be read after that event, because the next
 * capture destroys and replaces the texture.
 */
using UnityEngine;
using System.Collections;

public class CCameraCapture : MonoBehaviour {

    public class Size {
        public int width;
        public int height;
        public Size(int width, int height) {
            this.width = width;
            this.height = height;
        }
    }

    public delegate void OnCaptureDelegate();

    public static OnCaptureDelegate OnCaptureFinished;

    Size photo_size;
    RenderTexture render_texture;
    [SerializeField]
    Texture2D screenshot_texture;

    [SerializeField]
    Camera camera_for_capture;

    CAPTURE_TYPE capture_type;

    /// <summary>
    /// The capture camera stays off so that it renders only when routine_capture calls Render
    /// explicitly.
    /// </summary>
    void Awake() {
        camera_for_capture.enabled = false;
    }

    public void capture(CAPTURE_TYPE type, int x, int y) {

        // Each capture owns fresh textures. A Texture2D returned earlier by get_photo is destroyed
        // here, so callers must not keep it across captures.
        if (render_texture != null) Destroy(render_texture);
        if (screenshot_texture != null) Destroy(screenshot_texture);
        render_texture = null;
        screenshot_texture = null;

        capture_type = type;
        photo_size = new Size(x, y);
        // A 24-bit depth buffer lets the 3D camera depth-test correctly into the offscreen target.
        render_texture = new RenderTexture(photo_size.width, photo_size.height, 24);
        screenshot_texture = new Texture2D(photo_size.width, photo_size.height, TextureFormat.ARGB32, false);

        // A new capture cancels one still in progress, so OnCaptureFinished fires only for the
        // latest request.
        StopAllCoroutines();
        StartCoroutine(routine_capture());
    }

    IEnumerator routine_capture() {


        RenderTexture.active = null; // 캡쳐 하기 전 RenderTarget 초기화

        // Graphics.Clear 를 사용하여 화면 초기화 
        // 이과정을 거치지 않을 경우 Main Camera 에 의해 이전에 렌더링 된 화면이 
        // 렌더 텍스쳐에 그대로 그려지는 경우 발생. => 렌더 텍스쳐의 변경 
        GL.Clear(true, true, Color.clear, 24.0f);

        yield return new WaitForEndOfFrame();

        camera_for_capture.enabled = true;
        camera_for_capture.targetTexture = render_texture;    
        camera_for_capture.Render();

        yield return new WaitForEndOfFrame();

        float prev_ui_camera_size = CSingletonMonobehaviour<CUIManager>.Instance.gui_camera.orthographicSize;

        // 씬의 카메라와 카메라를 변경하려 했으나 UI 카메라의 depth 값 떄문에
        // UI 자체가 사라지는 문제가 있음.
        if (capture_type == CAPTURE_TYPE.CAPTURE_3D_WITH_UI) {
            // The UI camera draws only the UI_FOR_CAPTURE layer, into the same render_texture as
            // the 3D pass, so that UI lands on top of the scene image.
            CSingletonMonobehaviour<CUIManager>.Instance.gui_camera.cullingMask = 1 << LayerMask.NameToLayer("UI_FOR_CAPTURE");
            CSingletonMonobehaviour<CUIManager>.Instance.gui_camera.targetTexture = render_texture;
            CSingletonMonobehaviour<CUIManager>.Instance.gui_camera.Render();

            yield return new WaitForEndOfFrame();
        }

        // ReadPixels copies from the active RenderTexture, so it must be set first. The rect
        // covers the whole photo, starting at the origin.
        RenderTexture.active = render_texture;
        screenshot_texture.ReadPixels(new Rect(0, 0, photo_size.width, photo_size.height), 0, 0);
        // Apply uploads the pixels that were read, so the texture can be displayed.
        screenshot_texture.Apply();

        camera_for_capture.targetTexture = null;
        camera_for_capture.enabled = false;

        if (capture_type == CAPTURE_TYPE.CAPTURE_3D_WITH_UI) {
            // The UI camera is switched back to the UI layer and to on-screen output after the
            // pixels are read.
            CSingletonMonobehaviour<CUIManager>.Instance.gui_camera.cullingMask = 1 << LayerMask.NameToLayer("UI");
            CSingletonMonobehaviour<CUIManager>.Instance.gui_camera.targetTexture = null;
        }

        RenderTexture.active = null;
        if (OnCaptureFinished != null) {
            OnCaptureFinished();
        }
    }

    public Texture2D get_photo() {
        return screenshot_texture;
    }
}
