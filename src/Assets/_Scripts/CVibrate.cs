using UnityEngine;

// The phone's vibration.
public static class CVibrate
{
    public static void play()
    {
        Handheld.Vibrate();
    }
}
