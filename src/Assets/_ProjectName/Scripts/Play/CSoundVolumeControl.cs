using UnityEngine;

// The volume mark beside the game's sound button: shown while the sound is on.
public class CSoundVolumeControl : MonoBehaviour
{
    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}
