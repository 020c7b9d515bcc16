/*
 * Fills and shows one of five shareable screenshot layouts: one, two or three result records, a
 * level card, or a character stats card. Awake builds a helper for each child layout, and each
 * helper holds its labels plus the mounted character and bat info. The static show opens the
 * SCREENSHOT UI state and passes the SHARE_TYPE to refresh, which hides all five layouts and then
 * activates and fills only the matching one. All helpers read the CUserManager owner, and the
 * record layouts also read CPlayManager's user_result_data.
 */
using System.Collections.Generic;
using UnityEngine;

public class CScreenshot : MonoBehaviour
{
    /// <summary>
    /// A record layout of one to three result slots plus mounted character and bat info. The slot
    /// count is fixed here and must equal the number of results at refresh time for the slots to be
    /// filled.
    /// </summary>
    [System.Serializable]
    public class ScreenshotRecord
    {
        ResultSlot[] record;
        MountInfo info_character;
        MountInfo info_bat;

        /// <summary>
        /// root is set once in the constructor, and CScreenshot uses it to show or hide the layout.
        /// </summary>
        public Transform root
        {
            get;
            private set;
        }

        public ScreenshotRecord(Transform target, int record_count)
        {
            root = target;

            Transform box = target.FindChild("box");
            // Slots come from children named img0N, title0N/txt and score0N/txt under box. A count
            // other than 1, 2 or 3 builds no slots: 0 gives an empty array, a larger count leaves
            // every entry null, and a negative one makes the array creation throw
            // OverflowException.
            record = new ResultSlot[record_count];

            if (record_count == 1)
            {
                record[0] = new ResultSlot(box.FindChild("img01").GetComponent<UISprite>(), box.FindChild("title01").FindChild("txt").GetComponent<UILabel>(), box.FindChild("score01").FindChild("txt").GetComponent<UILabel>());
            }

            if (record_count == 2)
            {
                record[0] = new ResultSlot(box.FindChild("img01").GetComponent<UISprite>(), box.FindChild("title01").FindChild("txt").GetComponent<UILabel>(), box.FindChild("score01").FindChild("txt").GetComponent<UILabel>());
                record[1] = new ResultSlot(box.FindChild("img02").GetComponent<UISprite>(), box.FindChild("title02").FindChild("txt").GetComponent<UILabel>(), box.FindChild("score02").FindChild("txt").GetComponent<UILabel>());
            }

            if (record_count == 3)
            {
                record[0] = new ResultSlot(box.FindChild("img01").GetComponent<UISprite>(), box.FindChild("title01").FindChild("txt").GetComponent<UILabel>(), box.FindChild("score01").FindChild("txt").GetComponent<UILabel>());
                record[1] = new ResultSlot(box.FindChild("img02").GetComponent<UISprite>(), box.FindChild("title02").FindChild("txt").GetComponent<UILabel>(), box.FindChild("score02").FindChild("txt").GetComponent<UILabel>());
                record[2] = new ResultSlot(box.FindChild("img03").GetComponent<UISprite>(), box.FindChild("title03").FindChild("txt").GetComponent<UILabel>(), box.FindChild("score03").FindChild("txt").GetComponent<UILabel>());
            }

            info_character = new MountInfo(target.FindChild("info_character"));
            info_bat = new MountInfo(target.FindChild("info_bat"));
        }

        /// <summary>
        /// Result i goes to slot i, passing its image name, title and value.
        /// </summary>
        public void refresh()
        {
            List<ResultData> user_data = CSingletonMonobehaviour<CPlayManager>.Instance.user_result_data;

            // Each block fills slots only when the result count equals the slot count. On a
            // mismatch every slot keeps its previous text, and only the mount info below is
            // updated.
            if (record.Length == 1 &&
                user_data.Count == 1)
            {
                record[0].refresh(user_data[0].get_img_name(),
                                  user_data[0].get_title(),
                                  user_data[0].get_value());
            }

            if (record.Length == 2 &&
                user_data.Count == 2)
            {
                record[0].refresh(user_data[0].get_img_name(),
                                  user_data[0].get_title(),
                                  user_data[0].get_value());

                record[1].refresh(user_data[1].get_img_name(),
                                  user_data[1].get_title(),
                                  user_data[1].get_value());
            }

            if (record.Length == 3 &&
                user_data.Count == 3)
            {
                record[0].refresh(user_data[0].get_img_name(),
                                  user_data[0].get_title(),
                                  user_data[0].get_value());

                record[1].refresh(user_data[1].get_img_name(),
                                  user_data[1].get_title(),
                                  user_data[1].get_value());

                record[2].refresh(user_data[2].get_img_name(),
                                  user_data[2].get_title(),
                                  user_data[2].get_value());
            }

            int idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
            info_character.refresh(idx);

            int bat_idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.BAT];
            info_bat.refresh(bat_idx);
        }
    }

    /// <summary>
    /// Shows the player's level, total power and critical ratio, alongside the mounted character
    /// and bat info.
    /// </summary>
    [System.Serializable]
    public class ScreenshotLevel
    {
        UILabel level;
        UILabel power;
        UILabel critical;
        MountInfo info_character;
        MountInfo info_bat;

        public Transform root
        {
            get;
            private set;
        }

        public ScreenshotLevel(Transform target)
        {
            root = target;

            Transform box = target.FindChild("box");
            level = box.FindChild("lv").FindChild("txt").GetComponent<UILabel>();
            power = box.FindChild("power").FindChild("no").GetComponent<UILabel>();
            critical = box.FindChild("critical").FindChild("no").GetComponent<UILabel>();
            info_character = new MountInfo(target.FindChild("info_character"));
            info_bat = new MountInfo(target.FindChild("info_bat"));
        }

        public void refresh()
        {
            // Power and critical ratio come from the level row found by exp, while the displayed
            // level is read separately from owner.level.
            RefLevel ref_level = RefLevel.get_level(CSingleton<CUserManager>.Instance.owner.exp);
            level.text = CSingleton<CUserManager>.Instance.owner.level.ToString();

            int idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
            int bat_idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.BAT];
            int ref_power = RefItem.get_power(idx);
            int ref_bat_power = RefItem.get_power(bat_idx);

            // Total power adds the level row's power to the mounted character's and bat's item
            // power: 100 + 30 + 20 shows 150. N0 adds group separators in the current culture, for
            // example 1,250.
            power.text = (ref_level.power + ref_power + ref_bat_power).ToString("N0");
            // F1 keeps one decimal place, so a ratio of 12.34 shows as 12.3%.
            critical.text = string.Format("{0}%", ref_level.critical_ratio.ToString("F1"));

            info_character.refresh(CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER]);

            info_bat.refresh(CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.BAT]);
        }
    }

    /// <summary>
    /// Shows the mounted character and bat with the owner's best score, best distance, total home
    /// runs and best combo, each formatted N0.
    /// </summary>
    [System.Serializable]
    public class ScreenshotCharacter
    {
        MountInfo info_character;
        MountInfo info_bat;
        UILabel no_bestscore;
        UILabel no_longest;
        UILabel no_homerun;
        UILabel no_combo;

        public Transform root
        {
            get;
            private set;
        }

        public ScreenshotCharacter(Transform target)
        {
            root = target;
            info_character = new MountInfo(target.FindChild("info_character"));
            info_bat = new MountInfo(target.FindChild("info_bat"));
            no_bestscore = target.FindChild("no_bestscore").GetComponent<UILabel>();
            no_longest = target.FindChild("no_longest").GetComponent<UILabel>();
            no_homerun = target.FindChild("no_homerun").GetComponent<UILabel>();
            no_combo = target.FindChild("no_combo").GetComponent<UILabel>();
        }

        public void refresh()
        {
            int idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
            info_character.refresh(idx);

            int bat_idx = CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ITEM_TYPE.BAT];
            info_bat.refresh(bat_idx);

            no_bestscore.text = CSingleton<CUserManager>.Instance.owner.best_score.ToString("N0");
            no_longest.text = CSingleton<CUserManager>.Instance.owner.best_distance.ToString("N0");
            no_homerun.text = CSingleton<CUserManager>.Instance.owner.total_homerun.ToString("N0");
            no_combo.text = CSingleton<CUserManager>.Instance.owner.best_combo.ToString("N0");
        }
    }

    /// <summary>
    /// Awake replaces all five helper fields with new instances, so each named child must exist
    /// under this transform before Awake runs.
    /// </summary>
    [SerializeField]
    ScreenshotRecord sc_one;

    [SerializeField]
    ScreenshotRecord sc_two;

    [SerializeField]
    ScreenshotRecord sc_three;

    [SerializeField]
    ScreenshotLevel sc_lv;

    [SerializeField]
    ScreenshotCharacter sc_ch;

    private void Awake()
    {
        sc_one = new ScreenshotRecord(transform.FindChild("sc_one"), 1);
        sc_two = new ScreenshotRecord(transform.FindChild("sc_two"), 2);
        sc_three = new ScreenshotRecord(transform.FindChild("sc_three"), 3);
        sc_lv = new ScreenshotLevel(transform.FindChild("sc_lv"));
        sc_ch = new ScreenshotCharacter(transform.FindChild("sc_ch"));
    }

    public void refresh(SHARE_TYPE type)
    {
        // Hiding all five first leaves at most one layout visible. A type matching none of the
        // cases leaves them all hidden.
        sc_one.root.gameObject.SetActive(false);
        sc_two.root.gameObject.SetActive(false);
        sc_three.root.gameObject.SetActive(false);
        sc_lv.root.gameObject.SetActive(false);
        sc_ch.root.gameObject.SetActive(false);

        if (type == SHARE_TYPE.GAME_OVER)
        {
            sc_one.root.gameObject.SetActive(true);
            sc_one.refresh();
        }

        if (type == SHARE_TYPE.NEW_RECORD_2)
        {
            sc_two.root.gameObject.SetActive(true);
            sc_two.refresh();
        }

        if (type == SHARE_TYPE.NEW_RECORD_3)
        {
            sc_three.root.gameObject.SetActive(true);
            sc_three.refresh();
        }

        if (type == SHARE_TYPE.LEVEL_UP)
        {
            sc_lv.root.gameObject.SetActive(true);
            sc_lv.refresh();
        }

        if (type == SHARE_TYPE.CHARACTER)
        {
            sc_ch.root.gameObject.SetActive(true);
            sc_ch.refresh();
        }
    }

    public static void show(SHARE_TYPE type)
    {
        // The UI state is shown first, and refresh then runs on the component CUIManager returns.
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.SCREENSHOT);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CScreenshot>().refresh(type);
    }
}
