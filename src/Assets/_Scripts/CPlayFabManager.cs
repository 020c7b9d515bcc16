using System.Collections.Generic;
using UnityEngine;
using PlayFab;

// The game's PlayFab title: logs the device in and reads the latest version (a bundle code) the
// title data tells; empty until then or when the title has none.
public class CPlayFabManager : CSingletonMonobehaviour<CPlayFabManager>
{
    public string latest_version { get; private set; } = string.Empty;

    public void login()
    {
        PlayFabClientAPI.LoginWithCustomID(SystemInfo.deviceUniqueIdentifier, on_logged_in, on_error);
    }

    void on_logged_in(string player_id)
    {
        PlayFabClientAPI.GetTitleData(new List<string> { "latest_version" }, data =>
        {
            string version;
            latest_version = data.TryGetValue("latest_version", out version) ? version : string.Empty;
        }, on_error);
    }

    void on_error(string error)
    {
        Debug.LogWarning("PlayFab: " + error);
    }
}
