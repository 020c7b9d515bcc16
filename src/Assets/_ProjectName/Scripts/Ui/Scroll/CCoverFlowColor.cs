using UnityEngine;

// A slot's model in colour or in grey (an item not owned), by the item's shaders.
public class CCoverFlowColor : MonoBehaviour
{
    public enum COLOR_TYPE : byte
    {
        BASIC,
        GRAY,
    }

    public COLOR_TYPE color_type { get; private set; }

    public void change_color(COLOR_TYPE type, string shader_name)
    {
        color_type = type;
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material m in r.materials)
            {
                m.shader = Shader.Find(shader_name);
            }
        }
    }
}
