// What a networked player shows the room: world rank, nation flag and nickname.
[System.Serializable]
public class UserProfile
{
    public long rank;
    public int nation;
    public string name;
}
