using UnityEngine;
using System;
using System.Collections;

// The player's account on the game's server: signs in with the device's id and keeps what the server
// says of the player (token, nickname, world rank, nation flag, the best nation, account state).
public class CApiUser : CSingletonMonobehaviour<CApiUser>
{
    public string hk_token { get; private set; }
    public string nickname { get; private set; }
    public long rank { get; private set; }
    public int flag_number { get; private set; }
    public int best_flag_number { get; private set; }
    // 1: the server has blocked the account (CMainMode shows CPopupHack)
    public int state { get; private set; }

    public void initialize()
    {
        byte platform = (byte)((Application.platform == RuntimePlatform.IPhonePlayer) ? 2 : 1);
        var request = CHKRequestMaker.login(SystemInfo.deviceUniqueIdentifier, platform, SERVER_GAME_MODE.CLASSIC, on_login);
        CSingletonMonobehaviour<CMirotraApiManager>.Instance.send(request, false);
    }

    private void on_login(Hashtable data)
    {
        hk_token = data["hk_token"].ToString();
        nickname = data["nickname"].ToString();
        state = Convert.ToInt32(data["state"]);
        update_profile(data);

        CUIManager ui = FindObjectOfType<CUIManager>();
        if (ui != null && ui.get_component<CMainMode>() != null) ui.get_component<CMainMode>().on_update_can_networking();
    }

    // Saves the player's nation flag on the server; on_saved runs once it is saved.
    public void change_flag(int nation_code, Action on_saved)
    {
        var request = CHKRequestMaker.set_flag(nation_code, (data) =>
        {
            update_profile(data);
            if (on_saved != null) on_saved();
        });
        CSingletonMonobehaviour<CMirotraApiManager>.Instance.send(request, true);
    }

    // Takes what an answer says of the player's rank and flags, and shows it on the main screens.
    public void update_profile(Hashtable data)
    {
        if (data.ContainsKey("rank")) rank = Convert.ToInt64(data["rank"]);
        if (data.ContainsKey("flag_number")) flag_number = Convert.ToInt32(data["flag_number"]);
        if (data.ContainsKey("best_flag_number")) best_flag_number = Convert.ToInt32(data["best_flag_number"]);

        CUIManager ui = FindObjectOfType<CUIManager>();
        if (ui == null) return;

        CMain main = ui.get_component<CMain>();
        if (main != null)
        {
            main.tier.show(rank);
            main.nation.spriteName = RefNationFlag.get_resources_name(flag_number);
            main.nation.gameObject.SetActive(flag_number != 0);
        }

        CMainMode mode = ui.get_component<CMainMode>();
        if (mode != null) mode.on_update_best_flag();
    }
}
