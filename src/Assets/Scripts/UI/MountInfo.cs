/*
 * Fills three labels for a mounted item: name, "LV n" and a power line with the bonus drawn in
 * NGUI color markup. Both constructors turn off UILocalize on the power label, so the text written
 * by refresh stays in place. refresh hides the name label when the item gives no power.
 */
using UnityEngine;

public class MountInfo
{
    public UILabel name;
    public UILabel level;
    public UILabel power;

    /// <summary>
    /// The name label sits on target itself, and the level and power labels are its "lv" and
    /// "Label" children.
    /// </summary>
    public MountInfo(Transform target)
    {
        name = target.GetComponent<UILabel>();
        level = target.FindChild("lv").GetComponent<UILabel>();
        power = target.FindChild("Label").GetComponent<UILabel>();
        power.GetComponent<UILocalize>().enabled = false;
    }

    public MountInfo(UILabel name, UILabel level, UILabel power)
    {
        this.name = name;
        this.level = level;
        this.power = power;
        this.power.GetComponent<UILocalize>().enabled = false;
    }

    public void refresh(int idx)
    {
        string name = CSingletonMonobehaviour<CTableManager>.Instance.items[idx].name;
        // The level is read straight from the inventory's items entry for idx, with no ownership
        // check.
        short level = CSingleton<CUserManager>.Instance.owner.item_manager.inventory.items[idx];
        int power = RefItem.get_power(idx);

        this.name.text = name;
        this.level.text = string.Format("LV {0}", level.ToString());
        // [ffde00] and [-] color the "+power" part and then end the color.
        this.power.text = string.Format("{0} [ffde00]+{1}[-]", Localization.Get("main_power"), power.ToString());

        // A power of 0 or less hides the name label; 1 or more shows it.
        bool active = (power <= 0 ? false : true);
        this.name.gameObject.SetActive(active);
    }
}
