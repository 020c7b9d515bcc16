using System;
using System.Collections.Generic;
using UnityEngine;

// Facebook through the plug-in (SPFacebook): login, the friends' app scores (score_list, highest
// first), app requests (gifts and invitations) and the user's place among the friends: rank and
// prev_rank are the user's place in score_list after and before the last submit_score.
public class CFacebookManager : CSingletonMonobehaviour<CFacebookManager>
{
    public List<FB_Score> score_list { get; private set; }
    public int rank { get; set; }
    public int prev_rank { get; set; }

    bool initialized;
    int submitted_score;
    string[] request_to;
    string request_data;

    void Awake()
    {
        score_list = new List<FB_Score>();
    }

    public void initialize()
    {
        if (initialized) return;
        initialized = true;

        SPFacebook.OnAuthCompleteAction += on_login;
        SPFacebook.OnLogOut += on_logout;
        SPFacebook.OnAppScoresRequestCompleteAction += on_app_scores;
        SPFacebook.OnAppRequestsLoaded += on_app_requests;
        SPFacebook.OnAppRequestCompleteAction += on_app_request_sent;
        SA_Singleton<SPFacebook>.Instance.Init();
    }

    void OnDestroy()
    {
        SPFacebook.OnAuthCompleteAction -= on_login;
        SPFacebook.OnLogOut -= on_logout;
        SPFacebook.OnAppScoresRequestCompleteAction -= on_app_scores;
        SPFacebook.OnAppRequestsLoaded -= on_app_requests;
        SPFacebook.OnAppRequestCompleteAction -= on_app_request_sent;
    }

    public void login()
    {
        SA_Singleton<SPFacebook>.Instance.Login("public_profile", "user_friends");
    }

    public void logout()
    {
        SA_Singleton<SPFacebook>.Instance.Logout();
    }

    public bool is_logged_in()
    {
        return SA_Singleton<SPFacebook>.Instance.IsLoggedIn;
    }

    public FB_UserInfo get_user_info()
    {
        return SA_Singleton<SPFacebook>.Instance.userInfo;
    }

    public string get_user_id()
    {
        return SA_Singleton<SPFacebook>.Instance.UserId;
    }

    public bool is_mine(string user_id)
    {
        return is_logged_in() && user_id == get_user_id();
    }

    // The score a user has on the list; the user's own is the best of it and the one submitted since.
    public int get_score_by_user_id(string user_id)
    {
        FB_Score score = score_list.Find(s => s.UserId == user_id);
        int listed = score != null ? score.value : 0;
        return is_mine(user_id) ? Math.Max(listed, submitted_score) : listed;
    }

    // The list comes to the main screen's list (CMainList); the requests are asked for first, so that
    // the user's slot knows of them.
    public void load_app_scores()
    {
        SA_Singleton<SPFacebook>.Instance.LoadPendingRequests();
        SA_Singleton<SPFacebook>.Instance.LoadAppScores();
    }

    public void retrive_app_requests()
    {
        SA_Singleton<SPFacebook>.Instance.LoadPendingRequests();
    }

    // Sends app requests: data "GIFT" (a friend may get one a day) or "INVITE".
    public void send_item(string[] to, string data)
    {
        request_to = to;
        request_data = data;
        SA_Singleton<SPFacebook>.Instance.AppRequest(Localization.Get("facebook_request_" + data.ToLower()), to, data);
    }

    // Places the score among the friends' list as loaded: rank < prev_rank when the user passed someone,
    // who is score_list[rank] (CPopupYouWin).
    public void submit_score(int score)
    {
        if (!is_logged_in()) return;

        int mine = score_list.FindIndex(s => is_mine(s.UserId));
        prev_rank = mine < 0 ? score_list.Count : mine;
        rank = score_list.FindAll(s => !is_mine(s.UserId) && score <= s.value).Count;
        submitted_score = Math.Max(submitted_score, score);

        SA_Singleton<SPFacebook>.Instance.SubmitScore(score);
    }

    static void refresh_list()
    {
        CMainList list = FindObjectOfType<CMainList>();
        if (list != null) list.refresh();
    }

    void on_login(FB_Result result)
    {
        if (result.IsSucceeded) refresh_list();
    }

    void on_logout()
    {
        score_list.Clear();
        rank = prev_rank = submitted_score = 0;
        refresh_list();
    }

    void on_app_scores(FB_Result result)
    {
        if (!result.IsSucceeded) return;

        score_list = new List<FB_Score>(SA_Singleton<SPFacebook>.Instance.applicationScoreList);
        CMainList list = FindObjectOfType<CMainList>();
        if (list != null) list.instance_scroll_list(score_list);
    }

    // The requests sent to this user, sorted into the post box's cache.
    void on_app_requests(FB_Result result)
    {
        if (!result.IsSucceeded) return;

        CFacebookAppRequestCache cache = CSingletonMonobehaviour<CFacebookAppRequestCache>.Instance;
        cache.send_items.Clear();
        cache.invite_this_app.Clear();
        foreach (FB_AppRequest request in SA_Singleton<SPFacebook>.Instance.AppRequests)
        {
            if (request.Data == "GIFT") cache.send_items.Add(request);
            else if (request.Data == "INVITE") cache.invite_this_app.Add(request);
        }
    }

    void on_app_request_sent(FB_Result result)
    {
        if (!result.IsSucceeded || request_to == null) return;

        CUser owner = CSingleton<CUserManager>.Instance.owner;
        foreach (string user_id in request_to)
        {
            if (request_data == "INVITE") owner.facebook_data.add_invite_user(user_id);
            else owner.facebook_data.set_send_time(user_id, DateTime.Now.AddDays(1).Ticks);
        }
        request_to = null;
        CSingleton<CSaveFileManager>.Instance.save(owner.ToString());
        refresh_list();
    }
}
