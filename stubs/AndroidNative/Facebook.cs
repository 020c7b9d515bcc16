// Stand-in for the Android Native plug-in's Facebook part (SPFacebook, FB_*): login as a local user
// ("local_user"); what the server holds for it is kept in Facebook.json in the save folder, read at
// the start: {"score": the user's app score, "friends": [{"id", "name", "score" (none if the friend
// has not played)}], "requests": [{"from_id", "from_name", "data" ("GIFT" or "INVITE")}]} (requests
// sent to the user). Requests the user sends go to no one. Profile images are blank textures.
// Answers come through the plug-in's events on the next frame; Graph API calls are GAME_LOG lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum FB_ProfileImageSize { square }
public enum FB_HttpMethod { POST }
public enum FB_AppRequestState { Pending, Deleted }

public class FB_Result
{
    public FB_Result(bool succeeded) { IsSucceeded = succeeded; }
    public bool IsSucceeded { get; private set; }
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
        Engine.later(() => OnProfileImageLoaded?.Invoke(this));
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
        Engine.later(() => OnProfileImageLoaded?.Invoke(this));
    }
}

public class FB_AppRequest
{
    public string FromId, FromName, Data = "";
    public FB_AppRequestState State = FB_AppRequestState.Pending;
    internal Hashtable entry;

    public void Delete()
    {
        State = FB_AppRequestState.Deleted;
        SPFacebook.Instance.remove(this);
    }
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
    public static event Action OnLogOut;
    public static event Action<FB_Result> OnAuthCompleteAction, OnFriendsDataRequestCompleteAction, OnAppScoresRequestCompleteAction,
        OnAppRequestCompleteAction, OnAppRequestsLoaded;

    const string FILE = "Facebook";
    Hashtable data;

    public bool IsLoggedIn { get; private set; }
    public string UserId { get { return IsLoggedIn ? userInfo.Id : ""; } }
    public FB_UserInfo userInfo { get; private set; }
    public List<FB_UserInfo> friendsList { get; private set; } = new List<FB_UserInfo>();
    /// App scores as last loaded: by user id, and highest first.
    public Dictionary<string, FB_Score> appScores { get; private set; } = new Dictionary<string, FB_Score>();
    public List<FB_Score> applicationScoreList { get; private set; } = new List<FB_Score>();
    /// Requests sent to this user, as last loaded.
    public List<FB_AppRequest> AppRequests { get; private set; } = new List<FB_AppRequest>();
    /// The Graph API caller.
    public SPFacebook FB { get { return this; } }

    public void Init() { }

    void Awake() { data = Engine.load_data(FILE) as Hashtable ?? new Hashtable(); }
    IEnumerable<Hashtable> list(string key) { return (data[key] as ArrayList ?? new ArrayList()).Cast<Hashtable>(); }

    public void Login(params string[] scopes)
    {
        IsLoggedIn = true;
        userInfo = userInfo ?? new FB_UserInfo { Id = "local_user", Name = "Player" };
        Engine.later(() => OnAuthCompleteAction?.Invoke(new FB_Result(true)));
    }

    public void Logout()
    {
        IsLoggedIn = false;
        Engine.later(() => OnLogOut?.Invoke());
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

    public void LoadFrendsInfo(int limit)
    {
        answer(r =>
        {
            if (r.IsSucceeded) friendsList = list("friends").Take(limit).Select(f => new FB_UserInfo { Id = (string)f["id"], Name = (string)f["name"] }).ToList();
            OnFriendsDataRequestCompleteAction?.Invoke(r);
        });
    }

    /// Keeps the user's score as posted (the last one counts).
    public void SubmitScore(int score)
    {
        if (IsLoggedIn) { data["score"] = score; Engine.save_data(FILE, data); }
    }

    /// The lists change when the answer comes.
    public void LoadAppScores()
    {
        answer(r =>
        {
            if (r.IsSucceeded)
            {
                var scores = list("friends").Where(f => f["score"] != null).Select(f => new FB_Score { UserId = (string)f["id"], UserName = (string)f["name"], value = Convert.ToInt32(f["score"]) }).ToList();
                if (data["score"] != null) scores.Add(new FB_Score { UserId = UserId, UserName = userInfo.Name, value = Convert.ToInt32(data["score"]) });
                applicationScoreList = scores.OrderByDescending(s => s.value).ToList();
                appScores = applicationScoreList.ToDictionary(s => s.UserId);
            }
            OnAppScoresRequestCompleteAction?.Invoke(r);
        });
    }

    /// Sends a request to other users; nobody else is here, so it only answers.
    public void AppRequest(string message, string[] to = null, string data = "")
    {
        answer(r => OnAppRequestCompleteAction?.Invoke(r));
    }

    public void LoadPendingRequests()
    {
        answer(r =>
        {
            if (r.IsSucceeded) AppRequests = list("requests").Select(q => new FB_AppRequest { FromId = (string)q["from_id"], FromName = (string)q["from_name"], Data = (string)q["data"], entry = q }).ToList();
            OnAppRequestsLoaded?.Invoke(r);
        });
    }

    internal void remove(FB_AppRequest request)
    {
        AppRequests.Remove(request);
        ((ArrayList)data["requests"]).Remove(request.entry);
        Engine.save_data(FILE, data);
    }

    public void API(string query, FB_HttpMethod method, Action<FB_Result> callback)
    {
        Debug.Log("Facebook " + method + " " + query);
        answer(r => callback?.Invoke(r));
    }

    /// Answers on the next frame: an empty success when logged in, else a failure.
    void answer(Action<FB_Result> to)
    {
        var r = new FB_Result(IsLoggedIn);
        Engine.later(() => to(r));
    }
}
