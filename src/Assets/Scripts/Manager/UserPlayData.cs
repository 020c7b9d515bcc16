// A networked player's counts in the game under way, as the room is told them.
[System.Serializable]
public class UserPlayData
{
    public byte pitch_count;
    public byte homerun_count;
    public byte hit_perfect;
    public byte hit_great;
    public byte hit_nice;
}
