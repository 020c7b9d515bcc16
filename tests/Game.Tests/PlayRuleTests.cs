using UnityEngine;
using Xunit;

public class PlayRuleTests : Fresh
{
    [Fact]
    public void the_ball_position_at_the_swing_picks_the_timing_sector()
    {
        CHittingManager hitting = new GameObject("hitting").AddComponent<CHittingManager>();
        Assert.Equal(CHittingManager.HIT_TIMING.SECTOR_A, hitting.check_hitting_timing(new Vector3(0f, 0.8f, 0.1f)));
        Assert.Equal(CHittingManager.HIT_TIMING.SECTOR_B, hitting.check_hitting_timing(new Vector3(0f, 0.8f, -0.2f)));
        Assert.Equal(CHittingManager.HIT_TIMING.SECTOR_N, hitting.check_hitting_timing(new Vector3(0f, 0.8f, 2.0f)));
        Assert.Equal(CHittingManager.HIT_TIMING.NONE, hitting.check_hitting_timing(new Vector3(0f, 0.8f, 2.5f)));

        Assert.Equal(0f, hitting.get_horizon_angle(CHittingManager.HIT_TIMING.SECTOR_A, -1, new Vector3(0f, 0f, 0.1f)));
        float early = hitting.get_horizon_angle(CHittingManager.HIT_TIMING.SECTOR_N, -1, new Vector3(0f, 0f, 2.0f));
        Assert.InRange(early, -63f, -58.5f);
        Assert.InRange(hitting.get_vertical_angle(CHittingManager.HIT_TIMING.SECTOR_A), -35f, -25f);
        Assert.InRange(hitting.get_power(CHittingManager.HIT_TIMING.SECTOR_A), 1.25f, 1.4f);
    }

    [Fact]
    public void the_angry_gauge_fills_by_distance_and_empties_on_reset()
    {
        var gauge = new CAngryGaugeManager();
        gauge.increase_gauge(100f);
        Assert.Equal(0.05f, gauge.get_gauge_ratio(), 3);
        for (int i = 0; i < 6; i++) gauge.increase_gauge(5000f);
        Assert.Equal(0.95f, gauge.get_gauge_ratio(), 3);
        Assert.False(gauge.is_max_gauge());
        gauge.increase_gauge(5000f);
        Assert.True(gauge.is_max_gauge());
        gauge.reset();
        Assert.Equal(0f, gauge.get_gauge_ratio());
    }

    static void zone(string layer, Vector3 center, Vector3 size)
    {
        var go = new GameObject(layer) { layer = LayerMask.NameToLayer(layer) };
        go.transform.position = center;
        go.AddComponent<BoxCollider>().size = size;
    }

    static Vector3 hit(float degrees_up, float speed)
    {
        return Quaternion.Euler(-degrees_up, 0f, 0f) * Vector3.forward * speed;
    }

    [Fact]
    public void a_hit_ball_is_judged_by_the_first_zone_it_reaches()
    {
        zone("fense", new Vector3(0f, 2f, 100f), new Vector3(40f, 4f, 1f));
        zone("stadium", new Vector3(0f, 10f, 110f), new Vector3(40f, 12f, 18f));
        zone("homerun", new Vector3(0f, 40f, 135f), new Vector3(40f, 80f, 30f));
        CTrajectoryLine line = new GameObject("line").AddComponent<CTrajectoryLine>();
        Vector3 plate = new Vector3(0f, 0.8f, 0f);

        Assert.Equal(HIT_RESULT_TYPE.ELSE, line.get_hit_result_type(hit(30f, 25f), plate));
        Assert.Equal(HIT_RESULT_TYPE.COLLIDE_ON_FENSE, line.get_hit_result_type(hit(15f, 45f), plate));
        Assert.InRange(line.collision_distance, 99f, 100f);
        Assert.Equal(HIT_RESULT_TYPE.HOMERUN_INNER, line.get_hit_result_type(hit(30f, 36f), plate));
        Assert.InRange(line.collision_distance, 101f, 119f);
        Assert.Equal(HIT_RESULT_TYPE.HOMERUN, line.get_hit_result_type(hit(35f, 45f), plate));
        Assert.InRange(CTrajectoryUtility.calculate_position_to_arrive(hit(35f, 45f)).magnitude, 190f, 195f);
    }

    [Fact]
    public void a_pooled_ball_comes_back_reset_and_is_used_again()
    {
        CBallObjectPool pool = CSingletonMonobehaviour<CBallObjectPool>.Instance;
        pool.initialize();
        GameObject ball = pool.pop();
        ball.SetActive(true);
        ball.GetComponent<Rigidbody>().isKinematic = false;
        ball.GetComponent<Rigidbody>().velocity = Vector3.one;

        pool.push(ball);
        Assert.False(ball.activeSelf);
        Assert.True(ball.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(Vector3.zero, ball.GetComponent<Rigidbody>().velocity);
        Assert.Same(ball, pool.pop());
        Assert.NotSame(ball, pool.pop());
    }
}
