/*
 * Keeps two public lists of Facebook app requests, created empty in Awake, and returns the
 * requests in a given state from both. get_requests builds a new list on each call, with
 * invite_this_app entries first and then send_items, so changing the result leaves the cached
 * lists untouched.
 */
using UnityEngine;

public class CFacebookAppRequestCache : CSingletonMonobehaviour<CFacebookAppRequestCache>
{
    // app request list
    public System.Collections.Generic.List<FB_AppRequest> send_items;
    public System.Collections.Generic.List<FB_AppRequest> invite_this_app;

    void Awake()
    {
        send_items = new System.Collections.Generic.List<FB_AppRequest>();
        invite_this_app = new System.Collections.Generic.List<FB_AppRequest>();
    }

    public System.Collections.Generic.List<FB_AppRequest> get_requests(FB_AppRequestState state)
    {
        System.Collections.Generic.List<FB_AppRequest> list = new System.Collections.Generic.List<FB_AppRequest>();
        list.Clear();

        foreach (FB_AppRequest item in invite_this_app)
        {
            if (item.State == state)
            {
                list.Add(item);
            }
        }

        foreach (FB_AppRequest item in send_items)
        {
            if (item.State == state)
            {
                list.Add(item);
            }
        }

        return list;
    }
}
