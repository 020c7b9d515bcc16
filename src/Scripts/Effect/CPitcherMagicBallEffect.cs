using UnityEngine;

// The glow on the pitcher before a magic ball.
public class CPitcherMagicBallEffect : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void play()
    {
        gameObject.SetActive(true);
    }

    public void stop()
    {
        gameObject.SetActive(false);
    }

    public bool is_play()
    {
        return gameObject.activeSelf;
    }
}
