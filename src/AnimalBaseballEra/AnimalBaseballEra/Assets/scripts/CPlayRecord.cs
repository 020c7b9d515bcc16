// The counts and records of the game being played.
public class CPlayRecord
{
    public int score;
    public int homerun;
    public int distance;
    public int combo;
    public int best_combo;
    public int pitch_count;
    public int bonus_pitch_count;
    public int hit_count;
    public int bonus_hit_count;
    public int strike_count;
    public int hit_perfect_count;
    public int hit_great_count;
    public int hit_nice_count;
    public int hit_magic_count;
    public int hit_critical_count;
    public int pitch_magic_count;
    public int pitch_critical_count;

    public bool new_score;
    public bool new_homerun;
    public bool new_distance;
    public bool new_combo;

    // the best distance and combo already announced as new records in this game
    int recorded_distance;
    int recorded_combo;

    public CPlayRecord()
    {
        reset();
    }

    public void reset()
    {
        score = homerun = distance = combo = best_combo = 0;
        pitch_count = bonus_pitch_count = hit_count = bonus_hit_count = strike_count = 0;
        hit_perfect_count = hit_great_count = hit_nice_count = hit_magic_count = hit_critical_count = 0;
        pitch_magic_count = pitch_critical_count = 0;
        new_score = new_homerun = new_distance = new_combo = false;
        recorded_distance = recorded_combo = 0;
    }

    public void update_score(int add_score)
    {
        score += add_score;
    }

    public void update_strike_count(int add_count)
    {
        strike_count += add_count;
    }

    public bool is_best_distance(int value)
    {
        return recorded_distance < value;
    }

    public void update_best_distance(int value)
    {
        recorded_distance = value;
    }

    public bool is_best_combo(int value)
    {
        return recorded_combo < value;
    }

    public void update_best_combo(int value)
    {
        recorded_combo = value;
    }
}
