// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture) and UISlider: they keep the
// values the game sets; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;
}

public class UISprite : UIWidget
{
    public string spriteName = "";

    // There is no atlas to take the sprite's size from, so the size stays.
    public void MakePixelPerfect() { }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
    float current;

    public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
}
