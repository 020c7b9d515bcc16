using UnityEngine;

// After the last pitch: play on with bonus pitches after watching a video, or end the game.
public class CPopupContinue : MonoBehaviour
{
    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_continue").gameObject, gameObject, "on_continue");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, gameObject, "on_cancel");
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_CONTINUE);
    }

    void on_continue()
    {
        if (CSingletonMonobehaviour<CVideoAdManager>.Instance.is_ready() == false)
        {
            CPopupSorry.show();
            return;
        }

        CVideoAdManager.OnRewardedVideoFinished = on_continue_callback;
        CSingletonMonobehaviour<CVideoAdManager>.Instance.show_video_ad();
    }

    void on_continue_callback()
    {
        CVideoAdManager.OnRewardedVideoFinished = null;
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CONTINUE);

        CSingletonMonobehaviour<CPlayManager>.Instance.continue_count += 1;
        CSingletonMonobehaviour<CPlayManager>.Instance.on_continue();
    }

    void on_cancel()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_CONTINUE);

        CPlayManager play = CSingletonMonobehaviour<CPlayManager>.Instance;
        play.StartCoroutine(play.routine_gameover(0f));
        CSingletonMonobehaviour<CGameManager>.Instance.game_play_count += 1;
    }

    void on_backbutton()
    {
        on_cancel();
    }
}
