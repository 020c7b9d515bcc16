/*
 * Static show and hide switch the LOADING UI state through the UI manager.
 */
using UnityEngine;

public class CLoading : MonoBehaviour
{
    private void refresh()
    {
    }

    /// <summary>
    /// Shows the LOADING state first, then calls refresh on the CLoading component the manager
    /// returns.
    /// </summary>
    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.LOADING);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CLoading>().refresh();
    }

    public static void hide()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.LOADING);
    }
}
