// Stand-in for the Android Native plug-in's Facebook part (SPFacebook, FB_*): login as a local user,
// app scores kept as posted, app requests in a list that starts empty; no friends and no server.
// Profile images are blank textures. Answers come through the plug-in's events on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum FB_ProfileImageSize { large, normal, small, square }
public enum FB_HttpMethod { GET, POST, DELETE }
public enum FB_AppRequestState { Pending, Deleted }

public class FB_Result
{
    /// Succeeded when there is no error.
    public FB_Result(string raw_data, string error = null) { RawData = raw_data; Error = error; }
    public string RawData { get; private set; }
    public string Error { get; private set; }
    public bool IsSucceeded { get { return Error == null; } }
}

public class FB_UserInfo
{
    Texture2D image;
    public event Action<FB_UserInfo> OnProfileImageLoaded;
    public string Id, Name, PictureUrl = "";

    public Texture2D GetProfileImage(FB_ProfileImageSize size) { return image ?? (image = new Texture2D(50, 50)); }
    public void LoadProfileImage(FB_ProfileImageSize size, string url = null)
    {
        GetProfileImage(size);
        AN_Callbacks.later(() => OnProfileImageLoaded?.Invoke(this));
    }
}

public class FB_Score
{
    Texture2D image;
    public event Action<FB_Score> OnProfileImageLoaded;
    public string UserId, UserName;
    public int value;

    public Texture2D GetProfileImage(FB_ProfileImageSize size) { return image ?? (image = new Texture2D(50, 50)); }
    public void LoadProfileImage(FB_ProfileImageSize size)
    {
        GetProfileImage(size);
        AN_Callbacks.later(() => OnProfileImageLoaded?.Invoke(this));
    }
}

public class FB_AppRequest
{
    public string Id, FromId, FromName, Message, Data = "";
    public FB_AppRequestState State = FB_AppRequestState.Pending;

    public void Delete()
    {
        State = FB_AppRequestState.Deleted;
        SPFacebook.Instance.AppRequests.Remove(this);
    }
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
    public static event Action OnInitCompleteAction, OnLogOut;
    public static event Action<FB_Result> OnAuthCompleteAction, OnFriendsDataRequestCompleteAction, OnAppScoresRequestCompleteAction,
        OnSubmitScoreRequestCompleteAction, OnAppRequestCompleteAction, OnAppRequestsLoaded, OnPostingCompleteAction;

    readonly Dictionary<string, FB_Score> posted = new Dictionary<string, FB_Score>();

    public bool IsInited { get; private set; }
    public bool IsLoggedIn { get; private set; }
    public string UserId { get { return IsLoggedIn ? userInfo.Id : ""; } }
    public FB_UserInfo userInfo { get; private set; }
    public List<FB_UserInfo> friendsList { get; private set; } = new List<FB_UserInfo>();
    /// App scores as last loaded: by user id, and highest first.
    public Dictionary<string, FB_Score> appScores { get; private set; } = new Dictionary<string, FB_Score>();
    public List<FB_Score> applicationScoreList { get; private set; } = new List<FB_Score>();
    /// Requests sent to this user; none arrive here, a test may add some.
    public List<FB_AppRequest> AppRequests { get; private set; } = new List<FB_AppRequest>();
    /// The Graph API caller.
    public SPFacebook FB { get { return this; } }

    public void Init()
    {
        IsInited = true;
        AN_Callbacks.later(() => OnInitCompleteAction?.Invoke());
    }

    public void Login(params string[] scopes)
    {
        IsLoggedIn = true;
        userInfo = userInfo ?? new FB_UserInfo { Id = "local_user", Name = "Player" };
        AN_Callbacks.later(() => OnAuthCompleteAction?.Invoke(new FB_Result("")));
    }

    public void Logout()
    {
        IsLoggedIn = false;
        AN_Callbacks.later(() => OnLogOut?.Invoke());
    }

    /// Forgets what was loaded for the user who logged out.
    public void reset()
    {
        userInfo = null;
        friendsList.Clear();
        appScores.Clear();
        applicationScoreList.Clear();
        AppRequests.Clear();
    }

    public void LoadFrendsInfo(int limit) { answer(r => OnFriendsDataRequestCompleteAction?.Invoke(r)); }

    /// Keeps the user's score as posted (the last one counts).
    public void SubmitScore(int score)
    {
        if (IsLoggedIn) posted[UserId] = new FB_Score { UserId = UserId, UserName = userInfo.Name, value = score };
        answer(r => OnSubmitScoreRequestCompleteAction?.Invoke(r));
    }

    public void LoadAppScores()
    {
        if (IsLoggedIn)
        {
            appScores = new Dictionary<string, FB_Score>(posted);
            applicationScoreList = posted.Values.OrderByDescending(s => s.value).ToList();
        }
        answer(r => OnAppScoresRequestCompleteAction?.Invoke(r));
    }

    /// Sends a request to other users; nobody else is here, so it only answers.
    public void AppRequest(string message, string[] to = null, string data = "")
    {
        answer(r => OnAppRequestCompleteAction?.Invoke(r));
    }

    public void LoadPendingRequests() { answer(r => OnAppRequestsLoaded?.Invoke(r)); }

    /// Logs in first when needed, then posts to the user's feed.
    public void PostWithAuthCheck(string link = "", string link_name = "", string link_caption = "", string link_description = "", string picture = "")
    {
        if (!IsLoggedIn) Login();
        answer(r => OnPostingCompleteAction?.Invoke(r));
    }

    public void API(string query, FB_HttpMethod method, Action<FB_Result> callback)
    {
        answer(r => callback?.Invoke(r));
    }

    /// Answers on the next frame: an empty success when logged in, else a failure.
    void answer(Action<FB_Result> to)
    {
        FB_Result r = IsLoggedIn ? new FB_Result("{}") : new FB_Result("", "not logged in");
        AN_Callbacks.later(() => to(r));
    }
}
