using UnityEngine;

// The Android back key: the open popup or screen gets on_backbutton; on the main screen or in a
// game, the quit popup asks first.
public class CAndroidGameExitManager : MonoBehaviour
{
    // the bars that come with the main screen and the game, which never take the key themselves
    static readonly UI_STATE[] bars = { UI_STATE.MAIN_TOP, UI_STATE.MAIN_SIDE, UI_STATE.MAIN_RECORDS, UI_STATE.MAIN_LIST, UI_STATE.GAME_TOP };

    bool ready;

    public void initialize()
    {
        ready = true;
    }

    void Update()
    {
        if (!ready || !Input.GetKeyDown(KeyCode.Escape)) return;

        GameObject open = top_open_ui();
        if (open == null) return;

        if (open == ui(UI_STATE.MAIN) || open == ui(UI_STATE.GAME))
        {
            CPopupQuitGame.show();
        }
        else
        {
            open.SendMessage("on_backbutton", SendMessageOptions.DontRequireReceiver);
        }
    }

    GameObject ui(UI_STATE state)
    {
        return CSingletonMonobehaviour<CUIManager>.Instance.get_object(state);
    }

    // popups come last in UI_STATE, so the last open one is on top
    GameObject top_open_ui()
    {
        UI_STATE[] states = (UI_STATE[])System.Enum.GetValues(typeof(UI_STATE));
        for (int i = states.Length - 1; i > 0; i--)
        {
            if (System.Array.IndexOf(bars, states[i]) >= 0) continue;
            GameObject obj = ui(states[i]);
            if (obj != null && obj.activeSelf) return obj;
        }
        return null;
    }
}
