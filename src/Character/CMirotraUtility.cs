using UnityEngine;

// Small helpers shared by the screens.
public static class CMirotraUtility
{
    public static readonly string ZERO = "0";

    public static string convert_to_comma(int value)
    {
        return value.ToString("N0");
    }

    /// The first object of that name anywhere under root.
    public static GameObject find_about_all_children(GameObject root, string name)
    {
        foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == name) return child.gameObject;
        }
        Transform direct = root.transform.FindChild(name);
        return direct == null ? null : direct.gameObject;
    }

    public static string get_documents_path()
    {
        return Application.persistentDataPath;
    }

    /// "rrggbb" or "rrggbbaa" to a color.
    public static Color hexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) : (byte)255;
        return new Color32(r, g, b, a);
    }

    /// Hands the image and the store link to the platform's share sheet.
    public static void share_image_from(string image_path, string url)
    {
        AndroidSocialGate.StartShareIntent(url, image_path);
    }
}
