using UnityEngine;

// The screen shown while the game starts: its progress bar, until the main screen is ready.
public class CLoadingScreen : CSingletonMonobehaviour<CLoadingScreen>
{
    UISlider progress;
    UILabel percent;

    public static void create_ui()
    {
        GameObject ui = Instantiate(Resources.Load("Export/UI_Loading")) as GameObject;
        ui.AddComponent<CLoadingScreen>();
    }

    void Awake()
    {
        progress = transform.FindChild("progress").GetComponent<UISlider>();
        percent = transform.FindChild("progress").FindChild("txt").GetComponent<UILabel>();
        update_progress(0f);
    }

    public void update_progress(float value)
    {
        progress.value = value;
        percent.text = string.Format("{0}%", (int)(value * 100f));
    }

    public void destroy()
    {
        Destroy(gameObject);
    }
}
