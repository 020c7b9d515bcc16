using System;
using System.Text;
using UnityEngine;

// The start: does Unity's part. It loads the scene, runs the frames and takes typed commands, one a line:
//   wait S      run S seconds of frames        tap     a tap on the screen (a swing)
//   click PATH  click the UI object at PATH    back    the Android back key
//   show        print the open screens         quit
public static class Program
{
    public static void Main()
    {
        GameServer.start(CMirotraApiManager.server_url);
        GameScene.load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = HostCommands.run(line);
            if (output == null) break;
            if (output.Length > 0) Console.Write(output);
            if (Application.quit_requested) return;
        }
        Application.Quit();
    }
}

public static class HostCommands
{
    /// Runs one command; what it prints, or null for quit.
    public static string run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        switch (words[0])
        {
            case "quit": return null;
            case "wait":
                if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
                    return "bad command: wait S, S in seconds\n";
                Engine.run(seconds);
                return "";
            case "tap":
                Input.tap();
                Engine.step();
                return "";
            case "back":
                Input.press(KeyCode.Escape);
                Engine.step();
                return "";
            case "click":
                return click(words.Length > 1 ? words[1] : "");
            case "show":
                var sb = new StringBuilder();
                Transform screens = ui_root();
                if (screens != null) foreach (Transform screen in screens) print(screen, 0, sb);
                return sb.ToString();
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    static Transform ui_root()
    {
        CUIManager ui = UnityEngine.Object.FindObjectOfType<CUIManager>();
        return ui == null ? null : find(ui.transform, "Anchor_center");
    }

    /// A click as NGUI's camera gives it: OnClick to the object, when it is shown.
    static string click(string path)
    {
        Transform root = ui_root();
        Transform target = root == null ? null : find(root, path);
        if (target == null || !target.gameObject.activeInHierarchy) return "not on the screen: " + path + "\n";
        target.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Engine.step();
        return "";
    }

    /// Looks a path up without making anything.
    static Transform find(Transform t, string path)
    {
        foreach (string part in path.Split('/'))
        {
            Transform next = null;
            for (int i = 0; i < t.childCount && next == null; i++)
                if (t.GetChild(i).name == part) next = t.GetChild(i);
            if (next == null) return null;
            t = next;
        }
        return t;
    }

    static void print(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        sb.Append(' ', depth * 2).Append(t.name);
        UILabel label = t.gameObject.GetComponents<UILabel>().Length > 0 ? t.gameObject.GetComponents<UILabel>()[0] : null;
        UISprite sprite = t.gameObject.GetComponents<UISprite>().Length > 0 ? t.gameObject.GetComponents<UISprite>()[0] : null;
        UISlider slider = t.gameObject.GetComponents<UISlider>().Length > 0 ? t.gameObject.GetComponents<UISlider>()[0] : null;
        if (label != null && label.text.Length > 0) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        if (sprite != null && sprite.spriteName.Length > 0) sb.Append(" [").Append(sprite.spriteName).Append(']');
        if (slider != null) sb.Append(" (").Append(slider.value.ToString("0.00")).Append(')');
        foreach (UIButton b in t.gameObject.GetComponents<UIButton>()) if (!b.isEnabled) sb.Append(" (disabled)");
        sb.Append('\n');
        foreach (Transform child in t) print(child, depth + 1, sb);
    }
}
