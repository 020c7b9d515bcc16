using UnityEngine;

// The batter's photo for the stadium's scoreboard, taken by the capture camera.
public class CCapturePhoto : CCameraCapture
{
    public static OnCaptureDelegate OnCapturePhotoFinished;

    public void capture()
    {
        OnCaptureFinished = () => { if (OnCapturePhotoFinished != null) OnCapturePhotoFinished(); };
        capture(CAPTURE_TYPE.CAPTURE_3D, 256, 256);
    }
}
