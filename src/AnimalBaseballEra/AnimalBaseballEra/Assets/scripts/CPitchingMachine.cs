using UnityEngine;

// The pitching machine of the 100-ball mode, in the pitcher's place.
public class CPitchingMachine : MonoBehaviour
{
    public void play_animation()
    {
        GetComponent<Animation>().Play("pitch");
    }

    public void destroy()
    {
        Destroy(gameObject);
    }
}
