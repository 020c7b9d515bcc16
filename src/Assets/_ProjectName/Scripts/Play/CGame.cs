/*
 * Drives the in-game HUD: score labels, combo counter, anger gauge, PvP leaderboard, text effects,
 * quick-option buttons and pooled coin pop-ups. Awake finds the child objects by name and adds
 * helper components. refresh then resets everything for a new round from the owner's saved options
 * and the play manager's type and mode. During play, other code pushes values through the update_*
 * methods; some apply at once and others through coroutines. The quick buttons flip owner options,
 * save the whole owner record through CSaveFileManager, and redraw their own sprites.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CGame : MonoBehaviour
{
    public CIngamePvPLeaderboard pvp { get; private set; }

    UILabel num_homerun;
    UILabel num_longest;

    public CIngameComboCount combo_count { get; private set; }
    UISlider angry_gauge;

    public CIngameTextEffect text_effect { get; private set; }

    UIButton button_camera_lock;
    UIButton button_pause;
    UIButton button_sound;
    UIButton button_vibe;
    CSoundVolumeControl volume_control;

    /// <summary>
    /// Child lookups by name ("pvp", "score", "angry", "button_lock", "Control", "ad" and others)
    /// fail if the prefab hierarchy is renamed. Components added here are created once per HUD
    /// instance and reused by every refresh.
    /// </summary>
    void Awake()
    {
        pvp = transform.FindChild("pvp").gameObject.AddComponent<CIngamePvPLeaderboard>();

        var scoreboard = transform.FindChild("score");

        num_homerun = scoreboard.FindChild("num_homerun").GetComponent<UILabel>();
        num_longest = scoreboard.FindChild("num_longest").GetComponent<UILabel>();
        combo_count = scoreboard.gameObject.AddComponent<CIngameComboCount>();

        angry_gauge = transform.FindChild("angry").GetComponent<UISlider>();

        text_effect = gameObject.AddComponent<CIngameTextEffect>();

        button_camera_lock = transform.FindChild("button_lock").GetComponent<UIButton>();
        button_pause = transform.FindChild("button_pause").GetComponent<UIButton>();
        button_sound = transform.FindChild("button_sound").GetComponent<UIButton>();
        button_vibe = transform.FindChild("button_vibe").GetComponent<UIButton>();
        volume_control = transform.FindChild("Control").gameObject.AddComponent<CSoundVolumeControl>();

        // The string arguments match the private callback names in the callbacks region, so
        // renaming one of those methods means changing its string here too.
        CUIManager.add_button_event(button_camera_lock.gameObject, this.gameObject, "on_quick_camera_lock");
        CUIManager.add_button_event(button_pause.gameObject, this.gameObject, "on_quick_pause");
        CUIManager.add_button_event(button_sound.gameObject, this.gameObject, "on_quick_sound");
        CUIManager.add_button_event(button_vibe.gameObject, this.gameObject, "on_quick_vibe");

        // The "ad" child is a template: it gets a CObjectHUD and is registered as the "adcoin"
        // pool source with a count of 10. It is then deactivated so the template itself never
        // shows.
        var ad = transform.FindChild("ad").gameObject;
        ad.AddComponent<CObjectHUD>();

        CSingletonMonobehaviour<CMultipleUIObjectManager>.Instance.make_objectpool("adcoin", ad, 10);

        ad.SetActive(false);
    }

    /// <summary>
    /// Must run after Awake, since it uses the labels, buttons and components found there. It
    /// clears per-round visuals, such as pooled coins, and redraws option buttons from the owner's
    /// stored settings.
    /// </summary>
    public void refresh()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.transform.localEulerAngles = new Vector3(0, 0, 0);

        CSingletonMonobehaviour<CMultipleUIObjectManager>.Instance.restore_all_to_pool("adcoin");

        // "N0" formats with group separators and no decimals, so a best distance of 12345 shows as
        // "12,345" in an English culture.
        num_longest.text = CSingleton<CUserManager>.Instance.owner.best_distance.ToString("N0");

        text_effect.refresh();
        combo_count.refresh();

        button_camera_lock.normalSprite = CSingleton<CUserManager>.Instance.owner.option_camera_working ? "lock" : "lock2";

        if (CSingleton<CUserManager>.Instance.owner.option_sound)
        {
            button_sound.normalSprite = "sound";
            volume_control.show();
        }
        else
        {
            button_sound.normalSprite = "sound2";
            volume_control.hide();
        }



        // The vibe option maps 1 to "vibe2", 2 to "vibe3" and any other value to the default
        // "vibe1". on_quick_vibe repeats the same mapping.
        button_vibe.normalSprite = "vibe1";
        if (CSingleton<CUserManager>.Instance.owner.option_vibe == 1) button_vibe.normalSprite = "vibe2";
        else if (CSingleton<CUserManager>.Instance.owner.option_vibe == 2) button_vibe.normalSprite = "vibe3";

        // Only the two listed game types change the PvP board's visibility. Multiplayer also
        // reinitialises it each round.
        switch (CSingletonMonobehaviour<CPlayManager>.Instance.type)
        {
            case CPlayManager.GAME_TYPE.SINGLE_PLAY:
                {
                    pvp.gameObject.SetActive(false);
                    break;
                }

            case CPlayManager.GAME_TYPE.MULTI_PLAYER:
                {
                    pvp.gameObject.SetActive(true);
                    pvp.initialize();
                    break;
                }
        }

        // Each listed mode shows the anger gauge and empties it. Any other mode leaves the gauge
        // exactly as the previous round left it.
        switch (CSingletonMonobehaviour<CPlayManager>.Instance.mode)
        {
            case CPlayManager.GAME_MODE.MODE_CLASSIC:
                {
                    angry_gauge.gameObject.SetActive(true);
                    angry_gauge.value = 0;
                    break;
                }

            case CPlayManager.GAME_MODE.MODE_ONE_OUT:
                {
                    angry_gauge.gameObject.SetActive(true);
                    angry_gauge.value = 0;
                    break;
                }

            case CPlayManager.GAME_MODE.MODE_SPEED:
                {
                    angry_gauge.gameObject.SetActive(true);
                    angry_gauge.value = 0;
                    break;
                }

            default:
                break;
        }
    }

    public void update_homerun(int homerun)
    {
        num_homerun.text = homerun.ToString();

        // Turning the label off and on again fires its disable and enable callbacks, so any
        // enable-driven effect on it replays for each new count.
        num_homerun.gameObject.SetActive(false);
        num_homerun.gameObject.SetActive(true);
    }

    public void update_best_homerun(int homerun)
    {
    }

    public void update_distance(int distance)
    {
    }

    /// <summary>
    /// The string form of StopCoroutine only stops coroutines started by name, which is why both
    /// calls use the name. A second call within the delay cancels the pending one, so only the
    /// latest distance is shown.
    /// </summary>
    public void update_best_distance(int distance)
    {
        StopCoroutine("routine_update_best_distance");
        StartCoroutine("routine_update_best_distance", distance);
    }

    IEnumerator routine_update_best_distance(int distance)
    {
        // The label and the new-record title wait for the play manager's DurationDistanceUp delay
        // before appearing.
        yield return new WaitForSeconds(CSingletonMonobehaviour<CPlayManager>.Instance.DurationDistanceUp);

        num_longest.text = distance.ToString("N0");
        text_effect.title_newrecord_score.gameObject.SetActive(true);
    }

    public void update_combo(int combo)
    {
        combo_count.update_combo(combo);
    }

    public void update_best_combo(int combo)
    {
    }

    /// <summary>
    /// Any running smooth animation is stopped first. Without this, a late frame of it could
    /// overwrite a value set directly here.
    /// </summary>
    public void update_angry_gauge(float ratio, bool smooth = false)
    {
        StopCoroutine("routine_smooth_gauge");

        if (smooth)
        {
            StartCoroutine("routine_smooth_gauge", ratio);
        }
        else
        {
            angry_gauge.value = ratio;
        }
    }

    /// <summary>
    /// Eases from the gauge's current value to the target over 0.5 seconds. For example, going from
    /// 0.2 to 1.0, at 0.25 s the easing is asked for the point at parameter 0.5.
    /// </summary>
    IEnumerator routine_smooth_gauge(float to)
    {
        var duration = 0.5f;
        var begin = Time.time;
        var from = angry_gauge.value;

        while (Time.time - begin < duration)
        {
            angry_gauge.value = EasingUtil.easeOutCubic(from, to, (Time.time - begin) / duration);
            yield return null;
        }
    }

    #region callbacks

    void on_quick_camera_lock()
    {
        // The new value is the inverse of the stored option. The sprite below is then read back
        // from the owner, not from this local.
        var value = !CSingleton<CUserManager>.Instance.owner.option_camera_working;

        CSingleton<CUserManager>.Instance.owner.update_option_camera_working(value);

        // The owner's ToString output is the data handed to the save manager, so every option
        // change persists the whole owner record.
        var data = CSingleton<CUserManager>.Instance.owner.ToString();
        CSingleton<CSaveFileManager>.Instance.save(data);

        button_camera_lock.normalSprite = CSingleton<CUserManager>.Instance.owner.option_camera_working ? "lock" : "lock2";
    }

    void on_quick_pause()
    {
        // The popup is shown before its refresh is called, so the component fetched by
        // get_component is the one now on screen.
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_QUITGAME);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupQuitGame>().refresh();
    }

    void on_quick_sound()
    {
        CSingleton<CUserManager>.Instance.owner.update_option_sound(CSingleton<CUserManager>.Instance.owner.option_sound);

        var data = CSingleton<CUserManager>.Instance.owner.ToString();
        CSingleton<CSaveFileManager>.Instance.save(data);

        // Volumes and the sprite follow the option as stored after the update: full volume (1)
        // with the "sound" sprite and visible slider, or 0 with "sound2" and a hidden slider.
        if (CSingleton<CUserManager>.Instance.owner.option_sound)
        {
            CSingletonMonobehaviour<CSoundManager>.Instance.set_bgm_volume(1);
            CSingletonMonobehaviour<CSoundManager>.Instance.set_effect_volume(1);

            button_sound.normalSprite = "sound";
            volume_control.show();
        }
        else
        {
            CSingletonMonobehaviour<CSoundManager>.Instance.set_bgm_volume(0);
            CSingletonMonobehaviour<CSoundManager>.Instance.set_effect_volume(0);

            button_sound.normalSprite = "sound2";
            volume_control.hide();
        }
    }

    void on_quick_vibe()
    {
        CSingleton<CUserManager>.Instance.owner.update_option_vibe();

        var data = CSingleton<CUserManager>.Instance.owner.ToString();
        CSingleton<CSaveFileManager>.Instance.save(data);

        button_vibe.normalSprite = "vibe1";
        if (CSingleton<CUserManager>.Instance.owner.option_vibe == 1) button_vibe.normalSprite = "vibe2";
        else if (CSingleton<CUserManager>.Instance.owner.option_vibe == 2) button_vibe.normalSprite = "vibe3";
    }

    void on_backbutton()
    {
    }

    #endregion

    /// <summary>
    /// Takes one "adcoin" object from the pool, passes it hud_point through its CObjectHUD, and
    /// shows the coin amount in the given colour. The objects are put back by restore_all_to_pool
    /// in refresh.
    /// </summary>
    public void show_adpoint_effect(int coin, Color color, Transform hud_point, string sound_clip_name)
    {
        var ui = CSingletonMonobehaviour<CMultipleUIObjectManager>.Instance.pop("adcoin");

        ui.GetComponent<CObjectHUD>().set_transform(hud_point);

        // Cycling the active state restarts enable-driven behaviour on a reused pooled object.
        ui.SetActive(false);
        ui.SetActive(true);

        var number = ui.GetComponentInChildren<UILabel>();
        number.text = CMirotraUtility.convert_to_comma(coin);
        number.color = color;

        // A null or empty clip name means the pop-up plays silently.
        if (!String.IsNullOrEmpty(sound_clip_name))
        {
            CSingletonMonobehaviour<CSoundManager>.Instance.play(sound_clip_name);
        }
    }
}
