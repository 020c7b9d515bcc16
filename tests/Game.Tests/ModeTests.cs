using UnityEngine;
using Xunit;

public class ModeTests : Fresh
{
    static CPlayManager play { get { return CSingletonMonobehaviour<CPlayManager>.Instance; } }

    static bool shown(string ui) { return HostCommands.run("show").Contains(ui + "\n"); }

    static void start_mode(string button)
    {
        start();
        run("click main/play", "click main_mode/" + button + "/button_item");
    }

    /// Hits every pitch over the plate but each third, which goes by.
    static void play_one_out()
    {
        for (int frame = 0; frame < 60 * 300 && !shown("popup_continue"); frame++)
        {
            CBall ball = play.current_ball;
            if (play.play_record.pitch_count % 3 != 0 && play.can_swing && ball != null && ball.gameObject.activeSelf
                && ball.ball_state == BALL_STATE.THROWING && ball.transform.position.z < 0.35f && ball.transform.position.z > -0.25f)
                HostCommands.run("tap");
            else
                Engine.step();
        }
    }

    [Fact]
    public void one_out_ends_on_its_third_strike_and_keeps_its_high_score()
    {
        start_mode("mode2");
        user.update_mode_100_ball_best_homerun(99); // the other mode's record is not this one's
        play_one_out();
        Assert.Equal(play.Mode_One_Out_MaxStrikeCount, play.play_record.strike_count);
        Assert.True(play.play_record.homerun > 0 && play.play_record.new_homerun);
        HostCommands.run("click popup_continue/button_cancel");
        HostCommands.run("wait 3");

        var saved = new CUser();
        saved.initialize(CSingleton<CSaveFileManager>.Instance.load());
        Assert.Equal(play.play_record.homerun, saved.mode_one_out_high_score);
        Assert.Equal(0, saved.best_score);
        Assert.Equal(play.play_record.homerun, CSingletonMonobehaviour<CLocalEventDailyMissionManager>.Instance.daily_mission_data.One_out_mode_homerun);
    }

    [Fact]
    public void the_speed_mode_pitches_from_the_machine_until_its_balls_run_out()
    {
        start_mode("mode3");
        HostCommands.run("wait 7");
        Assert.NotNull(play.pitching_machine);
        Assert.Null(play.pitcher);
        play.play_record.pitch_count = play.Mode_100_ball_MaxPitchingCount - 1;
        HostCommands.run("wait 0.5");
        Assert.False(shown("popup_continue"));
        HostCommands.run("wait 3");
        Assert.True(shown("popup_continue"));
        Assert.Equal(play.Mode_100_ball_MaxPitchingCount, play.play_record.pitch_count);
    }

    [Fact]
    public void the_speed_mode_pays_a_fifth_of_a_games_gold_and_exp()
    {
        start_mode("mode3");
        play.play_record.homerun = 20;
        play.play_record.hit_perfect_count = 10;
        play.play_record.score = 2000;
        Assert.Equal((int)(20 * 10 * 0.2f) + (int)(10 * 5 * 0.2f), play.calculate_gold());

        play.StartCoroutine(play.routine_gameover(0f));
        Assert.Equal((int)((int)(2000 * 0.05f) * 0.2f), user.exp);
        Assert.Equal(20, user.mode_100_ball_high_score);
    }
}
