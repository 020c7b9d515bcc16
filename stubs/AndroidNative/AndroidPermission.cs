// Stand-in for the platform's runtime permission plug-in (AndroidPermission): the storage and
// accounts permissions that sharing needs. There are no permission dialogs here: nothing is denied.
public class AndroidPermission
{
    public void Init()
    {
    }

    public string[] DeninedPermissions(string[] permissions)
    {
        return new string[0];
    }

    public void ShowDialog(string permission, int request_code, string title, string message)
    {
    }
}
