// Stand-in for the plug-in's share sheet (AndroidSocialGate): there is no device here, so it writes
// what it was given to the log (GAME_LOG).
using UnityEngine;

public static class AndroidSocialGate
{
    public static void StartShareIntent(string message, string image_path)
    {
        Debug.Log("share sheet: " + message + " " + image_path);
    }
}
