/*
 * Shows a mounted item's experience bar and "now/required" text, reading experience from the item
 * option container and required amounts from the level table. Two specific item indices are
 * skipped, leaving the slider untouched. When the level table reports a level-up, refresh hands
 * the surplus experience to the game manager and runs again on the updated data.
 */
using UnityEngine;

public class MountInfoSlider
{
    public UISlider exp_level_slider;
    public UILabel exp_level_txt;

    public MountInfoSlider(Transform target)
    {
        exp_level_slider = target.FindChild("level").GetComponent<UISlider>();
        exp_level_txt = target.FindChild("level").FindChild("txt").GetComponent<UILabel>();
    }

    public void refresh(int idx)
    {
        if (idx != 101009 &&
            idx != 500001)
        {
            int item_level = 0;
            if (CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(idx))
            {
                item_level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.get_level(idx);
            }
            // At the table's maximum level the bar is full and the text is empty.
            if (item_level == RefLevelItem.get_max_level())
            {
                exp_level_slider.value = 1.0f;
                exp_level_txt.text = string.Empty;
            }
            else if (RefLevelItem.is_level_up(idx))
            {
                int now_exp = CSingleton<CUserManager>.Instance.owner.item_manager.item_option_container.get_option(idx, "exp");
                int level_exp = RefLevelItem.get_require_exp(item_level);

                // Surplus experience carried into the next level: 150 held against 100 required
                // gives 50.
                int extra_exp = now_exp - level_exp;

                CSingletonMonobehaviour<CGameManager>.Instance.level_up_of_item_mastery(idx, extra_exp);

                // Re-runs the whole check, so this branch repeats while is_level_up keeps
                // reporting true.
                refresh(idx);
            }
            else
            {
                int now_exp = CSingleton<CUserManager>.Instance.owner.item_manager.item_option_container.get_option(idx, "exp");
                int level_exp = RefLevelItem.get_require_exp(item_level);

                // The fill is the held share of the required experience: 30 of 120 gives 0.25 and
                // the text "30/120".
                exp_level_slider.value = (float)now_exp / level_exp;
                exp_level_txt.text = string.Format("{0:N0}/{1:N0}", now_exp, level_exp);
            }
        }

    }
}
