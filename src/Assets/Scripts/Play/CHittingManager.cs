/*
 * Turns where a ball is along z at swing time into hit parameters. check_hitting_timing picks the
 * first sector whose symmetric window, built from range scaled by 0.01, contains the ball's z. The
 * other methods use that HIT_TIMING as an index into the inspector-filled sector_data to draw a
 * random vertical angle, horizontal angle and power. Sector order matters: matching stops at the
 * first hit, and get_horizon_angle pairs each sector's range with the previous sector's range.
 */
using UnityEngine;

[System.Serializable]
public class SectorData
{
    /// <summary>
    /// Half-width of this sector's window in hundredths of z: the window is [-range*0.01,
    /// range*0.01].
    /// </summary>
    [Header("범위")]
    public float range;
    /// <summary>
    /// get_power divides the drawn value by 100, so a table value of 150 becomes 1.5.
    /// </summary>
    [Header("파워 배율")]
    public float power_min;
    public float power_max;
    /// <summary>
    /// get_vertical_angle draws between these bounds and returns the result negated.
    /// </summary>
    [Header("상하 각도")]
    public float vertical_angle_min;
    public float vertical_angle_max;
}

public class CHittingManager : CSingletonMonobehaviour<CHittingManager>
{

    /// <summary>
    /// SECTOR_A to SECTOR_N are 0 to 13 and index sector_data directly. NONE is 14 and is returned
    /// when no window contains the ball.
    /// </summary>
    public enum HIT_TIMING : byte
    {
        SECTOR_A,
        SECTOR_B,
        SECTOR_C,
        SECTOR_D,
        SECTOR_E,
        SECTOR_F,
        SECTOR_G,
        SECTOR_H,
        SECTOR_I,
        SECTOR_J,
        SECTOR_K,
        SECTOR_L,
        SECTOR_M,
        SECTOR_N,
        NONE,
    };

    [Header("구간 데이터 (~14)")]
    [SerializeField]
    private SectorData[] sector_data;
    [SerializeField]
    [Header("기본 좌우 각도")]
    private float base_horizontal_angle = 0.03f;


    void Awake()
    {
    }

    public float get_vertical_angle(HIT_TIMING hit_timing)
	{
        float min = this.sector_data[(byte)hit_timing].vertical_angle_min;
        float max = this.sector_data[(byte)hit_timing].vertical_angle_max;
        float value = Random.Range(min, max);
        // Positive table angles therefore come out negative.
        value *= -1.0f;

        return value;
	}

    public HIT_TIMING check_hitting_timing(Vector3 ball_position)
	{
        for (int i = 0; i < this.sector_data.Length; i++)
        {
            // With range 5, z in [-0.05, 0.05] matches. With ranges 5 then 10, z = 0.07 fails
            // sector A and matches B.
            if (this.sector_data[i].range * -0.01f <= ball_position.z && ball_position.z <= this.sector_data[i].range * 0.01f)
                return (HIT_TIMING)i;
        }

        return HIT_TIMING.NONE;
	}

    public float get_horizon_angle(HIT_TIMING hit_timing, float hitter_direction, Vector3 ball_position)
    {
        // Puts z into the same hundredths units as range, so z = 0.07 gives 7.
        float temp_val = ball_position.z * 100;

        // A ball in the innermost sector gets no horizontal offset, so the result is 0.
        if (hit_timing == HIT_TIMING.SECTOR_A)
            temp_val = 0;

        else if (hit_timing == HIT_TIMING.SECTOR_B)
        {
            // Keeps the ball's side of zero but redraws the magnitude between A's and B's ranges.
            // For example, with ranges 5 and 10 and temp_val -7, the result lies in [-10, -5].
            // Each later branch does the same with its own range and the previous sector's range.
            float range_from = this.sector_data[0].range;
            float range_to = this.sector_data[1].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_C)
        {
            float range_from = this.sector_data[1].range;
            float range_to = this.sector_data[2].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_D)
        {
            float range_from = this.sector_data[2].range;
            float range_to = this.sector_data[3].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_E)
        {
            float range_from = this.sector_data[3].range;
            float range_to = this.sector_data[4].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_F)
        {
            float range_from = this.sector_data[4].range;
            float range_to = this.sector_data[5].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_G)
        {
            float range_from = this.sector_data[5].range;
            float range_to = this.sector_data[6].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_H)
        {
            float range_from = this.sector_data[6].range;
            float range_to = this.sector_data[7].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_I)
        {
            float range_from = this.sector_data[7].range;
            float range_to = this.sector_data[8].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_J)
        {
            float range_from = this.sector_data[8].range;
            float range_to = this.sector_data[9].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_K)
        {
            float range_from = this.sector_data[9].range;
            float range_to = this.sector_data[10].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_L)
        {
            float range_from = this.sector_data[10].range;
            float range_to = this.sector_data[11].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_M)
        {
            float range_from = this.sector_data[11].range;
            float range_to = this.sector_data[12].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        else if (hit_timing == HIT_TIMING.SECTOR_N)
        {
            float range_from = this.sector_data[12].range;
            float range_to = this.sector_data[13].range;
            if (temp_val < 0.0f)
                temp_val = Random.Range(-range_to, -range_from);
            else
                temp_val = Random.Range(range_from, range_to);
        }
        // With temp_val 7, base 0.03 and direction 1, the result is 7*10*0.03 = 2.1. For NONE no
        // branch runs, so the raw z*100 is used.
        float val = temp_val * 10 * base_horizontal_angle * hitter_direction;
        return val;
    }

    public float get_power(HIT_TIMING hit_timing)
    {
        float min = this.sector_data[(byte)hit_timing].power_min;
        float max = this.sector_data[(byte)hit_timing].power_max;
        float value = Random.Range(min, max);
        // Table powers are percentages, so a draw of 120 returns 1.2.
        value /= 100;

        return value;
    }
}
