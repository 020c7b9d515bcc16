using System.Collections;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.Advertisements;
using XUtil;
using Xunit;

// The networked battle: the nation flag, the lobby and its rankings, the room game and its rewards.
public class NetworkTests : Fresh
{
    static string show() { return HostCommands.run("show"); }
    static CApiUser api { get { return CSingletonMonobehaviour<CApiUser>.Instance; } }
    static Transform lobby { get { return CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.NETWORKING_LOBBY).transform; } }

    /// A signed-in player of level 5, where the battle opens, at the mode screen.
    static void start_at_modes()
    {
        start();
        user.update_level(5);
        user.update_exp(3000);
        CSingleton<CSaveFileManager>.Instance.save(user.ToString());
        run("click main/play");
    }

    static void enter_lobby()
    {
        start_at_modes();
        run("click main_mode/mode4/button_item", "click main_flag/flag/nation2", "click main_flag/button_ok",
            "click popup_select_flag/button_ok", "wait 0.1", "click popup_flag_ok/button_ok", "click main_mode/mode4/button_item", "wait 0.5");
    }

    /// The room game, with no swing, to its result.
    static void play_room_game()
    {
        run("click main_mode_pvp/button_play", "wait 160");
        Assert.Contains("game_result\n", show());
    }

    /// "rank name point" of each row a lobby board shows.
    static string rows(string board)
    {
        return string.Join(", ", Enumerable.Range(1, 3).Select(i => lobby.Find(board + "/ranking" + i)).Where(r => r.gameObject.activeSelf)
            .Select(r => string.Join(" ", new[] { "rank", "name", "point" }.Select(l => r.Find(l).GetComponent<UILabel>().text))));
    }

    static int saved_trophies()
    {
        var saved = new CUser();
        saved.initialize(CSingleton<CSaveFileManager>.Instance.load());
        return saved.trophy;
    }

    [Fact]
    public void a_room_game_places_the_player_pays_and_saves_trophies_and_scores_in_the_lobby()
    {
        enter_lobby();
        Assert.Equal("0 Player1 0", rows("rank_p/rank_mine"));
        Assert.Equal("0 USA 0", rows("rank_w/rank_mine"));

        play_room_game();
        string result = show();
        Assert.Contains("  pvp\n    rank1\n    score\n      no \"0\"\n    point\n      no \"30\"\n    trophy\n      point \"3\"", result);
        Assert.Equal(3, saved_trophies());

        run("click game_result/pvp/trophy/x3", "wait 2");
        Assert.Equal(9, saved_trophies());
        Assert.Equal(9, user.trophy_total);

        run("click game_result/button_ok", "wait 1");
        Assert.Equal("1 Player1 30", rows("rank_p/rank_world"));
        Assert.Equal("1 Player1 30", rows("rank_p/rank_mine"));
        Assert.Equal("1 USA 30", rows("rank_w/rank_world"));
        Assert.Equal(1, api.rank);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void out_hit_by_a_rival_the_player_places_second_for_two_trophies_and_20_points()
    {
        enter_lobby();
        run("click main_mode_pvp/button_play", "wait 5");
        // The stand-in's room holds this client alone: the rival is a second player object of it.
        CPhotonNetworkPlayer me = CPhotonNetworkRoom.Instance.mine;
        var rival = PhotonNetwork.Instantiate("network_player", Vector3.zero, Quaternion.identity, 0,
            new object[] { 0L, 1, "Rival", 101009, 500001 }).GetComponent<CPhotonNetworkPlayer>();
        run("wait 0.1");
        PhotonNetwork.player.TagObject = CPhotonNetworkRoom.Instance.mine = me;
        rival.play_data.homerun_count = 5;

        run("wait 155");
        Assert.Contains("  pvp\n    rank2\n    score\n      no \"0\"\n    point\n      no \"20\"\n    trophy\n      point \"2\"", show());
        Assert.Equal(2, saved_trophies());
        run("click game_result/button_ok", "wait 1");
        Assert.Equal("1 Player1 20", rows("rank_p/rank_mine"));
        Assert.Empty(Debug.errors);
    }

    /// Another player's client, over HTTP: signs up, picks a flag and reports its places in rooms.
    static void other_player(string device, int flag, params int[] places)
    {
        var login = (Hashtable)post("user/login", "{\"device_id\":\"" + device + "\"}")["data"];
        string token = "{\"hk_token\":\"" + login["hk_token"] + "\",";
        post("user/flag", token + "\"flag_number\":" + flag + "}");
        foreach (int place in places) post("multiplay/score", token + "\"mode\":0,\"rank\":" + place + "}");
    }

    static Hashtable post(string api, string body)
    {
        HttpResponseMessage answer = new HttpClient().PostAsync(CMirotraApiManager.server_url + "/" + api, new StringContent(body)).Result;
        return (Hashtable)MiniJSON.jsonDecode(answer.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void the_lobby_shows_the_rows_it_is_given_the_players_own_in_blue_nations_by_name()
    {
        other_player("a", 1, 1);
        other_player("b", 3, 2);
        enter_lobby();

        Assert.Equal("1 Player1 30, 2 Player2 20, 0 Player3 0", rows("rank_p/rank_mine"));
        Assert.Equal(new[] { "back_flag", "back_flag", "back_rank_blue" },
            Enumerable.Range(1, 3).Select(i => lobby.Find("rank_p/rank_mine/ranking" + i).GetComponent<UISprite>().spriteName));
        Assert.Equal("1 Korea 30, 2 Japan 20, 0 USA 0", rows("rank_w/rank_mine"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void with_no_server_a_request_fails_with_its_error_and_no_waiting_screen()
    {
        GameServer.stop();
        start_at_modes();
        run("click main_mode/mode4/button_item", "click main_flag/flag/nation2", "click main_flag/button_ok", "click popup_select_flag/button_ok", "wait 0.1");
        Assert.Equal(new[] { "api user/login: Cannot connect to destination host", "api user/flag: Cannot connect to destination host" }, Debug.errors);
        Assert.Contains("main_flag\n", show());
        Assert.False(CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.LOADING).activeSelf);
    }

    [Fact]
    public void a_flag_is_chosen_confirmed_and_kept_by_the_server_then_the_lobby_opens()
    {
        start_at_modes();
        run("click main_mode/mode4/button_item", "click main_flag/button_ok");
        Assert.DoesNotContain("popup_select_flag\n", show());
        run("click main_flag/flag/nation3", "click main_flag/button_ok", "click popup_select_flag/button_cancel", "wait 0.1");
        Assert.Equal(0, api.flag_number);

        run("click main_flag/button_ok", "click popup_select_flag/button_ok", "wait 0.1");
        string screen = show();
        Assert.Contains("popup_flag_ok\n  flag [flag_jp]\n  name \"Japan\"", screen);
        Assert.DoesNotContain("main_flag\n", screen);

        Engine.reset();
        start_at_modes();
        Assert.Equal(3, api.flag_number);
        run("click main_mode/mode4/button_item", "wait 0.5");
        Assert.Contains("main_mode_pvp\n", show());
        Assert.Equal("flag_jp", lobby.Find("character/flag").GetComponent<UISprite>().spriteName);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void the_lobby_joins_for_one_ticket_or_a_video_and_says_sorry_without_either()
    {
        enter_lobby();
        lobby.Find("button_item").gameObject.SendMessage("OnClick");
        run("wait 16");
        Assert.NotNull(PhotonNetwork.room);
        Assert.Equal(4, user.item_manager.inventory.items[700005]);
        var saved = new CUser();
        saved.initialize(CSingleton<CSaveFileManager>.Instance.load());
        Assert.Equal(4, saved.item_manager.inventory.items[700005]);

        run("click game/button_pause", "click popup_quitgame/button_yes", "wait 1");
        Assert.Null(PhotonNetwork.room);
        while (user.item_manager.inventory.remove(700005)) { }
        lobby.Find("button_item").gameObject.SendMessage("OnClick");
        Advertisement.no_fill = Vungle.no_fill = AdColony.no_fill = true;
        lobby.Find("button_ad").gameObject.SendMessage("OnClick");
        Advertisement.no_fill = Vungle.no_fill = AdColony.no_fill = false;
        run("wait 1");
        Assert.Null(PhotonNetwork.room);
        Assert.Contains("popup_sorry\n", show());

        lobby.Find("button_ad").gameObject.SendMessage("OnClick");
        run("wait 1");
        Assert.NotNull(PhotonNetwork.room);
        Assert.Empty(Debug.errors);
    }
}
