// Stand-in for NGUI's UIButton and UIButtonMessage: a click (the OnClick message the host sends, as
// NGUI's camera does) makes UIButtonMessage send its function to its target, unless a UIButton on
// the same object is disabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    Color default_color = Color.white;
    string normal_sprite = "";

    public bool isEnabled { get; set; } = true;

    // The button's look lives on its sprite.
    public Color defaultColor
    {
        get { return default_color; }
        set { default_color = value; UISprite s = GetComponent<UISprite>(); if (s != null) s.color = value; }
    }
    public string normalSprite
    {
        get { return normal_sprite; }
        set { normal_sprite = value; UISprite s = GetComponent<UISprite>(); if (s != null) s.spriteName = value; }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick }

    public GameObject target { get; set; }
    public string functionName = "";
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        foreach (UIButton b in GetComponents<UIButton>()) if (!b.isEnabled) return;
        GameObject go = target != null ? target : gameObject;
        go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
