// The character and bat a networked player has on.
[System.Serializable]
public class UserMountInfo
{
    public int mount_character;
    public int mount_bat;
}
