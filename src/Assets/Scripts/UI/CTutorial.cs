using UnityEngine;

// How to play, shown to a new user page by page; when it is done the user is no longer new.
public class CTutorial : MonoBehaviour
{
    const int PAGE_COUNT = 3;
    int page;

    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("button_next").gameObject, gameObject, "on_next");
        CUIManager.add_button_event(transform.FindChild("button_skip").gameObject, gameObject, "on_skip");
    }

    public void refresh()
    {
        for (int i = 0; i < PAGE_COUNT; i++)
        {
            transform.FindChild("page" + (i + 1)).gameObject.SetActive(i == page);
        }
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.TUTORIAL);
        CTutorial tutorial = CSingletonMonobehaviour<CUIManager>.Instance.get_component<CTutorial>();
        tutorial.page = 0;
        tutorial.refresh();
    }

    void on_next()
    {
        page++;
        if (page < PAGE_COUNT) refresh();
        else on_skip();
    }

    void on_skip()
    {
        CSingleton<CUserManager>.Instance.owner.game_tutorial = true;
        CSingleton<CSaveFileManager>.Instance.save(CSingleton<CUserManager>.Instance.owner.ToString());
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.TUTORIAL);
    }

    void on_backbutton()
    {
        on_skip();
    }
}
