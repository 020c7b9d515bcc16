using UnityEngine;

// The screenshot to share: the stadium with the screenshot UI over it.
public class CCaptureScreenshot : CCameraCapture
{
    public static OnCaptureDelegate OnCaptureScreenShotFinished;

    public CHARACTER_ANCHOR anchor { get; private set; }

    public void capture(CHARACTER_ANCHOR anchor)
    {
        this.anchor = anchor;
        OnCaptureFinished = () => { if (OnCaptureScreenShotFinished != null) OnCaptureScreenShotFinished(); };
        capture(CAPTURE_TYPE.CAPTURE_3D_WITH_UI, Screen.width, Screen.height);
    }
}
