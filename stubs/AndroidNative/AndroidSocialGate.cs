// Stand-in for the plug-in's share sheet (AndroidSocialGate): there is no device here, so it keeps
// what it was asked to share.
using System.Collections.Generic;

public static class AndroidSocialGate
{
    public static readonly List<string[]> shared = new List<string[]>();

    public static void StartShareIntent(string message, string image_path)
    {
        shared.Add(new[] { message, image_path });
    }
}
