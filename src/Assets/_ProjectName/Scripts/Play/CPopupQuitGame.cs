using UnityEngine;

// Asks before quitting: in a game the game stops (and waits meanwhile), on the main screen the app closes.
public class CPopupQuitGame : MonoBehaviour
{
    UILabel message;

    void Awake()
    {
        message = transform.FindChild("txt").GetComponent<UILabel>();

        CUIManager.add_button_event(transform.FindChild("button_yes").gameObject, gameObject, "on_yes");
        CUIManager.add_button_event(transform.FindChild("button_no").gameObject, gameObject, "on_no");
    }

    bool in_game
    {
        get { return CSingletonMonobehaviour<CGameManager>.Instance.game_state == CGameManager.GAME_STATE.PLAYING; }
    }

    public void refresh()
    {
        message.text = Localization.Get(in_game ? "popup_quit_game" : "popup_quit_app");
        if (in_game) Time.timeScale = 0f;
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_QUITGAME);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupQuitGame>().refresh();
    }

    void on_yes()
    {
        Time.timeScale = 1f;
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_QUITGAME);

        if (in_game)
        {
            CSingletonMonobehaviour<CPlayManager>.Instance.gameexit();
        }
        else
        {
            Application.Quit();
        }
    }

    void on_no()
    {
        Time.timeScale = 1f;
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_QUITGAME);
    }

    void on_backbutton()
    {
        on_no();
    }
}
