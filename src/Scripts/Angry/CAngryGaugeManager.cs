using UnityEngine;

public class CAngryGaugeManager
{
    private int gauge;
    private readonly short MAX_GAUGE = 100;

    /// <summary>
    /// 분노 게이지를 증가 시킨다.
    /// </summary>
    public void increase_gauge(float flying_distance)
    {
        // The gain is 5 plus 0.5% of the distance, truncated and capped at 15. 1000 gives 10, and
        // 2000 or more gives 15.
        int value = (int)(5f + flying_distance * 0.005f);
        value = Mathf.Min(value, 15);
        gauge += value;
    }

    /// <summary>
    /// 분노 게이지가 최대 상태인지 확인 한다.
    /// </summary>
    public bool is_max_gauge()
    {
        return (gauge >= MAX_GAUGE);
    }

    /// <summary>
    /// 초기화 한다.
    /// </summary>
    public void reset()
    {
        gauge = 0;
    }

    public float get_gauge_ratio()
    {
        // The gauge is not clamped, so 110 gives 1.1.
        return gauge * 0.01f;
    }
}
