using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;

// Posts CApiRequests to the game's server and hands each answer's data to its request when it arrives.
public class CMirotraApiManager : CSingletonMonobehaviour<CMirotraApiManager>
{
    // The server's address: the setting GAME_SERVER_URL, by default the server on this machine.
    public static string server_url
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            return string.IsNullOrEmpty(url) ? "http://127.0.0.1:7300" : url;
        }
    }

    public void send(CApiRequest request, bool show_loading)
    {
        StartCoroutine(routine_send(request, show_loading));
    }

    IEnumerator routine_send(CApiRequest request, bool show_loading)
    {
        if (show_loading) CLoading.show();

        using UnityWebRequest www = UnityWebRequest.Post(server_url.TrimEnd('/') + "/" + request.path, XUtil.MiniJSON.jsonEncode(request.param), "application/json");
        www.SendWebRequest();
        while (!www.isDone) yield return null;

        if (show_loading) CLoading.hide();

        Hashtable answer = (www.error == null) ? XUtil.MiniJSON.jsonDecode(www.downloadHandler.text) as Hashtable : null;
        if (answer == null || Convert.ToInt32(answer["result"]) != 0)
        {
            // No answer to give: the caller's waiting screen is taken down.
            Debug.LogError(string.Format("api {0}: {1}", request.path, (answer != null) ? answer["message"] : www.error));
            CLoading.hide();
            yield break;
        }

        request.answer(answer["data"]);
    }
}
