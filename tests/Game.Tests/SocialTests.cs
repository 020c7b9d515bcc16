using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Leaderboards, achievements, Facebook friends and video ads, through the host's commands.
public class SocialTests : Fresh
{
    static List<int> opened { get { return CSingletonMonobehaviour<CAchievementManager>.Instance.is_open_achievements; } }

    [Fact]
    public void a_game_reaches_the_boards_the_achievements_and_the_friends_list_and_x2_pays_once()
    {
        start();
        run("click main_list/facebook/login/button", "click main/play", "click main_mode/mode1/button_item");
        GameTests.play_until("popup_continue");
        run("click popup_continue/button_cancel", "wait 3", "click popup_result_one/button_ok", "click popup_result_two/button_ok",
            "click popup_result_three/button_ok", "click popup_level/button_ok");
        int gold = user.gold, paid = CSingletonMonobehaviour<CPlayManager>.Instance.calculate_gold();
        Assert.Equal("not on the screen: game_result/button_x2\n", run("click game_result/button_x2", "wait 1", "click game_result/button_x2"));
        Assert.Equal(gold + paid, user.gold);

        string best = user.best_score.ToString("N0");
        string screen = run("click game_result/button_home", "wait 1", "click main/play", "wait 1", "show");
        Assert.Contains("world \"" + best + "\"", screen);
        Assert.Contains("rank \"1\"\n          picture\n          name \"Player\"\n          score \"" + best + "\"", screen);

        var records = new Dictionary<ACHIEVEMENT_TYPE, int> {
            { ACHIEVEMENT_TYPE.BEST_DISTANCE, user.best_distance }, { ACHIEVEMENT_TYPE.BEST_COMBO, user.best_combo },
            { ACHIEVEMENT_TYPE.TOTAL_DISTANCE, user.total_distance }, { ACHIEVEMENT_TYPE.TOTAL_HOMERUN, user.total_homerun } };
        List<RefAchievement> table = CSingletonMonobehaviour<CTableManager>.Instance.achievement;
        Assert.Equal(Enumerable.Range(0, table.Count).Where(i => table[i].condition <= records[table[i].achievement_type]), opened.OrderBy(i => i));
        Assert.NotEmpty(opened);
        Assert.Empty(Debug.errors);

        start(); // a restart keeps the board and the friends' list
        screen = run("click main_list/facebook/login/button", "wait 0.1", "click main/play", "wait 1", "show");
        Assert.Contains("world \"" + best + "\"", screen);
        Assert.Contains("name \"Player\"\n          score \"" + best + "\"", screen);
    }

    [Fact]
    public void each_leaderboard_type_goes_to_its_own_board_after_sign_in()
    {
        start();
        CSingletonMonobehaviour<CAchievementManager>.Instance.sign_out();
        run("click main/button_rank", "wait 0.1");
        Assert.True(CSingletonMonobehaviour<CLeaderboardManager>.Instance.is_signed_in());

        var boards = new Dictionary<string, long>();
        Action<GP_LeaderboardResult> loaded = r => { if (r.IsSucceeded) boards[r.Leaderboard.Id] = r.Leaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).LongScore; };
        GooglePlayManager.ActionScoresListLoaded += loaded;
        var types = (LEADERBOARD_TYPE[])Enum.GetValues(typeof(LEADERBOARD_TYPE));
        foreach (LEADERBOARD_TYPE type in types) CLeaderboardManager.sumbit_score(type, 100 + (int)type);
        foreach (LEADERBOARD_TYPE type in types) CLeaderboardManager.load_score(type);
        Engine.step();
        GooglePlayManager.ActionScoresListLoaded -= loaded;

        Assert.Equal(types.Length, boards.Count);
        foreach (LEADERBOARD_TYPE type in types)
        {
            string id = CLeaderboardManager.get_leaderboard_id(type);
            Assert.Equal(100 + (int)type, boards[id]);
            Assert.Equal(type, CLeaderboardManager.get_id_to_leaderboard(id));
        }
    }

    [Fact]
    public void achievements_open_in_table_order_up_to_the_record_and_only_once()
    {
        start();
        CPlayManager play = CSingletonMonobehaviour<CPlayManager>.Instance;
        user.update_total_homerun(9);
        play.play_record.homerun = 1;
        play.play_record.distance = 120;
        play.play_record.best_combo = 2;
        for (int i = 0; i < 2; i++)
        {
            play.StartCoroutine(CAchievementManager.send_best_distance());
            play.StartCoroutine(CAchievementManager.send_total_distance());
            play.StartCoroutine(CAchievementManager.send_total_homerun());
            play.StartCoroutine(CAchievementManager.send_best_combo());
            run("wait 0.2");
        }
        Assert.Equal(new[] { 0, 4 }, opened.OrderBy(i => i));
    }

    [Fact]
    public void only_a_finished_video_pays_the_screen_that_asked()
    {
        start();
        int gold = user.gold;
        run("click main_side/bonus", "wait 0.1");
        Assert.Equal(gold + 500, user.gold);

        CSingletonMonobehaviour<CVideoAdManager>.Instance.on_ad_result(ShowResult.Skipped);
        CSingletonMonobehaviour<CVideoAdManager>.Instance.on_ad_result(ShowResult.Failed);
        AdColony.OnVideoFinished(false);
        Assert.Equal(gold + 500, user.gold);
    }

    [Fact]
    public void a_friend_gets_one_gift_a_day_and_an_invited_friend_leaves_the_invite_list()
    {
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Application.persistentDataPath).FullName, "Facebook.json"),
            "{\"friends\":[{\"id\":\"f1\",\"name\":\"Ann\"},{\"id\":\"f2\",\"name\":\"Bob\"}]}");
        start();
        run("click main_list/facebook/login/button", "wait 0.1");
        string invite = run("click main_list/facebook_board/button_invite", "wait 0.1", "show");
        Assert.Contains("\"Ann\"", invite);
        run("click popup_invite/Scroll View/UIGrid/slot(Clone)", "click popup_invite/button_invite", "wait 0.1");
        Assert.Equal(new[] { "f1" }, user.facebook_data.Invite_user_ids());
        invite = run("click main_list/facebook_board/button_invite", "wait 0.1", "show");
        Assert.DoesNotContain("\"Ann\"", invite);
        Assert.Contains("\"Bob\"", invite);

        var slot = GameObject.create_placeholder("slot").AddComponent<CFacebookScoreSlot>();
        var ann = new FB_Score { UserId = "f1", UserName = "Ann" };
        GameObject gift = slot.transform.FindChild("user").FindChild("button_gift").gameObject;
        slot.refresh(ann);
        gift.SendMessage("OnClick");
        run("wait 0.1");
        slot.refresh(ann);
        Assert.False(gift.activeSelf);
        var saved = new CUser();
        saved.initialize(CSingleton<CSaveFileManager>.Instance.load());
        Assert.InRange(saved.facebook_data.get_send_time("f1") - DateTime.Now.Ticks, TimeSpan.FromHours(23.9).Ticks, TimeSpan.FromDays(1).Ticks);

        user.facebook_data.set_send_time("f1", DateTime.Now.Ticks - 1);
        slot.refresh(ann);
        Assert.True(gift.activeSelf);

        // a slot given another friend before the first one's picture came shows the second one's
        var bob = new FB_Score { UserId = "f2", UserName = "Bob" };
        slot.refresh(bob);
        run("wait 0.1");
        Assert.Same(bob.GetProfileImage(FB_ProfileImageSize.square), slot.transform.FindChild("picture").GetComponent<UITexture>().mainTexture);
        var row = GameObject.create_placeholder("slot").AddComponent<CFacebookInviteSlot>();
        var cid = new FB_UserInfo { Id = "f3", Name = "Cid" };
        row.refresh(new FB_UserInfo { Id = "f2", Name = "Bob" });
        row.refresh(cid);
        run("wait 0.1");
        Assert.Same(cid.GetProfileImage(FB_ProfileImageSize.square), row.transform.FindChild("picture").GetComponent<UITexture>().mainTexture);
    }
}
