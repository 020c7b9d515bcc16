// Stand-in for the game's own server (the API that CMirotraApiManager posts to): an HTTP server on an
// address of this machine, with users signed up by device id and known by a session token, with a
// nickname, a nation flag and multiplay scores, and the rankings of users and of nations worked out
// from them. Its users are kept in GameServer.json in the save folder: read when it starts, written
// when they change. It serves one request at a time; the host starts it before the scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using XUtil;

public static class GameServer
{
    static HttpListener listener;
    static Thread thread;
    static volatile bool stopped;
    static ArrayList users, rewards;

    class Refused : Exception { public Refused(string message) : base(message) { } }

    /// Serves the address and port of url, when it is an address on this machine.
    public static void start(string url)
    {
        Uri uri;
        if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsLoopback)
        {
            Console.Error.WriteLine("GameServer: not an address on this machine, not started: " + url);
            return;
        }
        users = Engine.load_data("GameServer") as ArrayList ?? new ArrayList();
        rewards = (ArrayList)MiniJSON.jsonDecode(Resources.Load<TextAsset>("tables/network_reward").text);
        stopped = false;
        listener = new HttpListener();
        listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
        listener.Start();
        thread = new Thread(serve) { IsBackground = true };
        thread.Start();
    }

    /// Stops serving; returns once its thread has ended.
    public static void stop()
    {
        stopped = true;
        listener?.Close();
        thread?.Join();
    }

    static void serve()
    {
        try
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                byte[] answer = Encoding.UTF8.GetBytes(post(context.Request.Url.AbsolutePath, new StreamReader(context.Request.InputStream).ReadToEnd()));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
        catch (Exception) when (stopped) { }
    }

    // Answers a JSON body posted to "/<api>" with {"result": 0, "data": ...}, or a result other than 0
    // with a message.
    static string post(string path, string body)
    {
        var answer = new Hashtable();
        try
        {
            answer["data"] = handle(path.Trim('/'), MiniJSON.jsonDecode(body) as Hashtable ?? new Hashtable());
            answer["result"] = 0;
        }
        catch (Refused e)
        {
            answer["result"] = 1;
            answer["message"] = e.Message;
        }
        return MiniJSON.jsonEncode(answer);
    }

    static object handle(string api, Hashtable param)
    {
        switch (api)
        {
            case "user/login":
            {
                string device = param["device_id"] as string;
                if (string.IsNullOrEmpty(device)) throw new Refused("no device id");
                Hashtable user = users.Cast<Hashtable>().FirstOrDefault(u => (string)u["device_id"] == device);
                if (user == null)
                {
                    user = new Hashtable { { "id", users.Count + 1L }, { "device_id", device }, { "nickname", "Player" + (users.Count + 1) },
                                           { "flag_number", 0L }, { "state", 0L }, { "scores", new Hashtable() } };
                    users.Add(user);
                }
                user["platform"] = num(param, "platform");
                user["token"] = Guid.NewGuid().ToString("N");
                Engine.save_data("GameServer", users);
                return new Hashtable { { "hk_token", user["token"] }, { "nickname", user["nickname"] }, { "state", user["state"] },
                                       { "flag_number", user["flag_number"] }, { "rank", user_rank(users, user, num(param, "mode")) }, { "best_flag_number", best_flag(users) } };
            }
            case "user/flag":
            {
                Hashtable user = find(users, param);
                user["flag_number"] = num(param, "flag_number");
                Engine.save_data("GameServer", users);
                return new Hashtable { { "flag_number", user["flag_number"] }, { "best_flag_number", best_flag(users) } };
            }
            case "multiplay/score":
            {
                // The place in the room earns the points of the reward table; a mode's score is their sum.
                Hashtable user = find(users, param);
                long mode = num(param, "mode"), place = num(param, "rank"), win_point = 0;
                foreach (Hashtable row in rewards)
                    if (num(row, "rank") == place) win_point = num(row, "win_point");
                var scores = (Hashtable)user["scores"];
                scores[mode.ToString()] = num(scores, mode.ToString()) + win_point;
                Engine.save_data("GameServer", users);
                return new Hashtable { { "win_point", win_point }, { "score", scores[mode.ToString()] }, { "rank", user_rank(users, user, mode) } };
            }
            case "ranking/topuser":
                return new ArrayList(user_rows(users, num(param, "mode")).Take((int)num(param, "count")).ToList());
            case "ranking/user":
            {
                Hashtable user = find(users, param);
                return around(user_rows(users, num(param, "mode")), user_row(user, num(param, "mode")), "id");
            }
            case "ranking/topflag":
                return new ArrayList(flag_rows(users).Take((int)num(param, "count")).ToList());
            case "ranking/userflag":
            {
                Hashtable user = find(users, param);
                long flag = num(user, "flag_number");
                if (flag == 0) return new ArrayList();
                return around(flag_rows(users), new Hashtable { { "flag_number", flag }, { "score", 0L } }, "flag_number");
            }
        }
        throw new Refused("no API " + api);
    }

    static long num(Hashtable t, string key) { return t[key] == null ? 0 : Convert.ToInt64(t[key]); }

    static Hashtable find(ArrayList users, Hashtable param)
    {
        string token = param["hk_token"] as string;
        Hashtable user = users.Cast<Hashtable>().FirstOrDefault(u => !string.IsNullOrEmpty(token) && (string)u["token"] == token);
        if (user == null) throw new Refused("unknown token");
        return user;
    }

    static Hashtable user_row(Hashtable user, long mode)
    {
        return new Hashtable { { "id", user["id"] }, { "nickname", user["nickname"] }, { "flag_number", user["flag_number"] },
                               { "platform", user["platform"] }, { "score", num((Hashtable)user["scores"], mode.ToString()) } };
    }

    // The users who have scored in the mode, best first (ties in sign-up order), ranked.
    static List<Hashtable> user_rows(ArrayList users, long mode)
    {
        return ranked(users.Cast<Hashtable>().Select(u => user_row(u, mode)));
    }

    // Nations by the sum of their users' scores in every mode.
    static List<Hashtable> flag_rows(ArrayList users)
    {
        return ranked(users.Cast<Hashtable>().Where(u => num(u, "flag_number") != 0).GroupBy(u => num(u, "flag_number"))
            .Select(g => new Hashtable { { "flag_number", g.Key }, { "score", g.Sum(u => ((Hashtable)u["scores"]).Values.Cast<object>().Sum(Convert.ToInt64)) } }));
    }

    // Rows with a score, best first; equal scores share a rank. Rows without score are not ranked.
    static List<Hashtable> ranked(IEnumerable<Hashtable> rows)
    {
        List<Hashtable> list = rows.Where(r => num(r, "score") > 0).OrderByDescending(r => num(r, "score")).ToList();
        for (int i = 0; i < list.Count; i++)
            list[i]["rank"] = i > 0 && num(list[i], "score") == num(list[i - 1], "score") ? list[i - 1]["rank"] : (long)(i + 1);
        return list;
    }

    // Three rows around the caller's own (marked "me"); an unranked caller comes last with rank 0.
    static ArrayList around(List<Hashtable> list, Hashtable mine, string key)
    {
        int at = list.FindIndex(r => num(r, key) == num(mine, key));
        if (at < 0)
        {
            mine["rank"] = 0L;
            list.Add(mine);
            at = list.Count - 1;
        }
        int start = Math.Max(0, Math.Min(at - 1, list.Count - 3));
        var result = new ArrayList();
        for (int i = start; i < Math.Min(list.Count, start + 3); i++)
        {
            list[i]["me"] = i == at ? 1 : 0;
            result.Add(list[i]);
        }
        return result;
    }

    static long user_rank(ArrayList users, Hashtable user, long mode)
    {
        Hashtable row = user_rows(users, mode).FirstOrDefault(r => num(r, "id") == num(user, "id"));
        return row == null ? 0 : num(row, "rank");
    }

    static long best_flag(ArrayList users)
    {
        Hashtable top = flag_rows(users).FirstOrDefault();
        return top == null ? 0 : num(top, "flag_number");
    }
}
