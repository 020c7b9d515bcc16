using UnityEngine;

// A popup that shows one nation's flag and name, with its own buttons.
public abstract class CPopupNationFlag : MonoBehaviour
{
    UISprite flag;
    UILabel country_name;

    void Awake()
    {
        flag = transform.FindChild("flag").GetComponent<UISprite>();
        country_name = transform.FindChild("name").GetComponent<UILabel>();
        join_buttons();
    }

    protected abstract void join_buttons();

    protected void show_flag(int nation)
    {
        flag.spriteName = RefNationFlag.get_resources_name(nation);
        flag.gameObject.SetActive(nation != 0);
        country_name.text = RefNationFlag.get_country_name(nation);
    }
}
