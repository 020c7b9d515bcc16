using UnityEngine;
using Xunit;

public class GameTests : Fresh
{
    static CPlayManager play { get { return CSingletonMonobehaviour<CPlayManager>.Instance; } }

    /// Swings as a player who watches the ball does: when it is over the plate.
    internal static void play_until(string popup)
    {
        for (int frame = 0; frame < 60 * 400 && !HostCommands.run("show").Contains(popup + "\n"); frame++)
        {
            CBall ball = play.current_ball;
            if (play.can_swing && ball != null && ball.gameObject.activeSelf && ball.ball_state == BALL_STATE.THROWING
                && ball.transform.position.z < 0.35f && ball.transform.position.z > -0.25f)
                HostCommands.run("tap");
            else
                Engine.step();
        }
    }

    [Fact]
    public void a_classic_game_pays_its_home_runs_and_perfects_and_keeps_its_records()
    {
        start();
        user.item_manager.set_item(800001, 1);
        user.item_manager.set_item(800002, 1);
        int gold = user.gold;
        HostCommands.run("click main/play");
        HostCommands.run("click main_mode/mode1/button_item");
        play_until("popup_continue");
        HostCommands.run("click popup_continue/button_cancel");
        HostCommands.run("wait 3");
        foreach (string popup in new[] { "one", "two", "three" }) HostCommands.run("click popup_result_" + popup + "/button_ok");

        CPlayRecord record = play.play_record;
        Assert.Equal(20, record.pitch_count);
        Assert.True(record.homerun > 0 && record.hit_perfect_count > 0);
        int paid = 2 * (record.homerun * 10 + record.hit_perfect_count * 5 + play.bonus_object_manager.prize_coin);
        Assert.Equal(gold + paid + RefLevel.get_level(user.exp).coin, user.gold);
        Assert.Equal(2, user.level);
        Assert.False(user.item_manager.inventory.have(800001));

        var saved = new CUser();
        saved.initialize(CSingleton<CSaveFileManager>.Instance.load());
        Assert.Equal(record.score, saved.best_score);
        Assert.Equal(record.homerun, saved.total_homerun);
        Assert.Equal(2 * (int)(record.score * 0.05f), saved.exp);
        Assert.Contains("popup_level\n", HostCommands.run("show"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void a_hit_through_an_ad_balloon_breaks_it_and_its_coins_join_the_gold()
    {
        start();
        int gold = user.gold;
        run("click main/play", "click main_mode/mode1/button_item", "wait 10.6", "tap", "wait 4.98", "tap", "wait 5");
        Assert.Equal(2, Object.FindObjectsOfType<CObstacleMovement>().Length);

        run("wait 200", "click popup_continue/button_cancel", "wait 3", "click popup_result_two/button_ok");
        Assert.Contains("coin_bonus\n      no \"+10\"", run("show"));
        CPlayRecord record = play.play_record;
        Assert.Equal(gold + record.homerun * 10 + record.hit_perfect_count * 5 + 10, user.gold);
    }

    [Fact]
    public void a_tap_with_no_ball_in_reach_swings_at_nothing()
    {
        start();
        HostCommands.run("click main/play");
        HostCommands.run("click main_mode/mode1/button_item");
        HostCommands.run("wait 9.5");
        HostCommands.run("tap");
        HostCommands.run("wait 2");
        Assert.Equal(1, play.play_record.pitch_count);
        Assert.Equal(0, play.play_record.hit_count);
        Assert.Equal(1, play.play_record.strike_count);
        Assert.Empty(Debug.errors);
    }

    static float speed_with(int seed)
    {
        Random.InitState(seed);
        return play.calculate_hit_speed(CHittingManager.HIT_TIMING.SECTOR_A);
    }

    [Fact]
    public void hit_speed_grows_with_critical_magic_ball_combo_and_items()
    {
        start();
        float plain = speed_with(7);
        Assert.InRange(plain, 100f * 1.25f * 0.3f, 100f * 1.4f * 0.3f);

        play.update_ball_type(CPlayManager.BALL_TYPE.magic);
        Assert.Equal(plain * 1.2f, speed_with(7), 2);
        play.set_latest_homerun(true);
        play.play_record.combo = 5;
        Assert.Equal(plain * 1.25f, speed_with(7), 2);

        play.update_ball_type(CPlayManager.BALL_TYPE.fastball);
        play.set_latest_homerun(false);
        play.will_consume_item_idx.Add(700002);
        Assert.Equal(plain * 1.1f, speed_with(7), 2);

        for (int seed = 0; !play.is_critical(); seed++)
        {
            Random.InitState(seed);
            play.fired_random_critical();
        }
        Assert.Equal(20f, play.get_critical_plus_value());
        play.will_consume_item_idx.Add(700003);
        Assert.Equal(30f, play.get_critical_plus_value());

        Assert.True(play.is_foul(45.1f) && play.is_foul(-45.1f));
        Assert.False(play.is_foul(44.9f) || play.is_foul(-44.9f));
    }

    [Fact]
    public void gold_pays_home_runs_and_perfects_by_level_then_items_and_buffs()
    {
        start();
        play.play_record.homerun = 3;
        play.play_record.hit_perfect_count = 2;
        Assert.Equal(3 * 10 + 2 * 5, play.calculate_gold());
        play.will_consume_item_idx.Add(700004);
        Assert.Equal((int)(40 * 1.2f - 0.0001f), play.calculate_gold());
        play.will_consume_item_idx.Add(800001);
        Assert.Equal(2 * (int)(40 * 1.2f - 0.0001f), play.calculate_gold());
    }
}
