// The device's runtime permissions (storage, accounts) that sharing needs. This platform has no
// permission dialogs: nothing is denied.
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
