using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The x2 shop, the in-app shop, the free gift, the daily missions and the event time.
public class ShopEventTests : Fresh
{
    static CPlayManager play { get { return CSingletonMonobehaviour<CPlayManager>.Instance; } }
    static CLocalEventDailyMissionManager missions { get { return CSingletonMonobehaviour<CLocalEventDailyMissionManager>.Instance; } }

    [Fact]
    public void an_x2_coin_buff_bought_with_coins_is_shown_and_used_in_the_next_game()
    {
        start();
        string screen = run("click main/button_x2", "click exp/img1", "wait 1", "show");
        Assert.Equal(700, user.gold);
        Assert.Contains("buff1\n    img [icon_buff_coin]\n    no \"1\"", screen);
        Assert.Contains("num_coin \"700\"", screen);

        run("click exp/b_close", "click main/play", "click main_mode/mode1/button_item", "wait 6");
        Assert.Contains(800001, play.will_consume_item_idx);
        Assert.False(user.item_manager.inventory.have(800001));
        play.play_record.homerun = 3;
        Assert.Equal(2 * 3 * 10, play.calculate_gold());
    }

    [Fact]
    public void a_buff_is_refused_without_enough_coins_or_runes()
    {
        start();
        user.update_rune(3);
        run("click main/button_x2", "click exp/img3", "click exp/img4");
        Assert.Equal(1000, user.gold);
        Assert.Equal(3, user.rune);
        Assert.Empty(user.item_manager.inventory.get_buff_items(ITEM_TYPE.BUFF));

        user.update_rune(17);
        run("click exp/img6");
        Assert.Equal(0, user.rune);
        Assert.Equal(5, user.item_manager.inventory.items[800002]);
    }

    [Fact]
    public void an_in_app_product_shows_the_store_price_and_gives_only_when_paid()
    {
        start();
        Assert.Contains("img1\n    money \"$0.99\"", run("click main/button_shop", "show"));
        run("click shop/img1", "wait 1");
        Assert.Equal(1000, user.gold);

        InAppBilling.test_pay_next_purchase = true;
        run("click shop/img6", "wait 1");
        Assert.Equal(120, user.rune);
        Assert.Equal(1000, user.gold);
    }

    [Fact]
    public void the_free_gift_gives_coins_once_then_waits_its_cooldown_across_a_restart()
    {
        start();
        string screen = run("click main_side/gift", "wait 1", "show");
        int coin = user.gold - 1000;
        Assert.Contains(coin, new[] { 50, 100, 300 });
        Assert.Contains("main_freegift\n  coin\n    no \"" + coin + "\"", screen);
        Assert.Matches("gift\n    clock\n    txt \"00:(29:5|30:0)", screen);

        run("wait 3", "click main_side/gift", "wait 1");
        Assert.Equal(1000 + coin, user.gold);

        Application.Quit();
        start();
        Assert.False(CSingletonMonobehaviour<CFreeGiftManager>.Instance.is_ready());
        user.update_freegift_cooldown_time(DateTime.Now.Ticks);
        run("click main_side/gift");
        Assert.True(user.gold > 1000 + coin);
    }

    [Fact]
    public void free_gift_coins_follow_the_tables_odds()
    {
        load_data();
        var counts = new Dictionary<int, int>();
        const int N = 20000;
        for (int i = 0; i < N; i++)
        {
            int coin = RefFreeGiftList.get_random_get_coin();
            counts[coin] = counts.TryGetValue(coin, out int c) ? c + 1 : 1;
        }
        Assert.Equal(new[] { 50, 100, 300 }, counts.Keys.OrderBy(k => k));
        Assert.InRange(counts[50] / (double)N, 0.58, 0.62);
        Assert.InRange(counts[300] / (double)N, 0.09, 0.11);
    }

    [Fact]
    public void a_mission_completed_in_a_game_marks_the_main_screen_and_pays_once()
    {
        start();
        run("click main/play", "click main_mode/mode1/button_item");
        GameTests.play_until("popup_continue");
        run("click popup_continue/button_cancel", "wait 3", "click popup_result_one/button_ok", "click popup_result_two/button_ok",
            "click popup_result_three/button_ok", "wait 1");
        Assert.Contains("button_x2\n  button_event\n", run("show"));
        run("click popup_level/button_ok", "click game_result/button_home", "wait 1");
        Assert.Contains("button_event\n    ok\n", run("show"));

        int gold = user.gold, rune = user.rune;
        string screen = run("click main/button_event", "click popup_daily/slot01/button_get", "show");
        Assert.Equal(gold + 300, user.gold);
        Assert.Contains("coin\n    done\n", screen);
        Assert.StartsWith("not on the screen", run("click popup_daily/slot01/button_get"));
        Assert.False(missions.take_reward(1));
        run("click popup_daily/slot05/button_get");
        Assert.Equal(rune + 2, user.rune);
        Assert.DoesNotContain("button_event\n    ok", run("click popup_daily/button_close", "show"));

        Application.Quit();
        start();
        Assert.Equal(gold + 300, user.gold);
        Assert.Equal(new[] { 1, 5 }, missions.daily_mission_data.rewarded_list.OrderBy(i => i));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void missions_complete_at_their_condition_and_start_over_on_a_new_day()
    {
        load_data();
        CDailyMissionData today = missions.daily_mission_data;
        today.Classic_mode_homerun = 2;
        today.Total_homerun = 20;
        missions.check_mission_list();
        Assert.Equal(new[] { 4 }, today.complete_list);
        Assert.True(missions.current_mission_clear);
        Assert.False(missions.take_reward(1));

        today.Classic_mode_homerun = 3;
        missions.check_mission_list();
        missions.check_mission_list();
        Assert.Equal(new[] { 4, 1 }, today.complete_list);
        Assert.True(missions.take_reward(4));
        Assert.Equal(2, user.rune);

        PlayerPrefs.SetString("daily_mission", PlayerPrefs.GetString("daily_mission").Replace(today.day, "20000101"));
        Assert.Empty(CDailyMissionData.load().complete_list);
        Assert.Equal(0, CDailyMissionData.load().Total_homerun);
    }

    [Fact]
    public void the_event_time_doubles_a_games_gold_and_shows_the_time_left()
    {
        start();
        CLocalEventTimeManager time = CSingletonMonobehaviour<CLocalEventTimeManager>.Instance;
        Assert.False(time.is_event_time());
        play.play_record.homerun = 3;
        Assert.Equal(30, play.calculate_gold());

        time.start_date_time = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
        time.end_date_time = DateTime.Now.AddHours(2).ToString("yyyy-MM-dd HH:mm:ss");
        Assert.Equal(60, play.calculate_gold());
        CMain.show();
        Assert.Matches("event\n    time \"01:59:", run("wait 1", "show"));

        time.end_date_time = DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
        Assert.Equal(30, play.calculate_gold());
    }
}
