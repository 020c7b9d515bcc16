using System;
using UnityEngine;

// The main screen's free gift: a random amount of coins (RefFreeGiftList), then a cooldown before
// the next one. Row N of RefFreeGift is the cooldown after the N-th gift (the last row after that).
public class CFreeGiftManager : CSingletonMonobehaviour<CFreeGiftManager>
{
    public bool is_ready()
    {
        return CSingleton<CUserManager>.Instance.owner.freegift_cooldown_time <= DateTime.Now.Ticks;
    }

    // The time left as a time of day (shown "HH:mm:ss").
    public DateTime get_remain_cooldown_time()
    {
        return new DateTime(Math.Max(0L, CSingleton<CUserManager>.Instance.owner.freegift_cooldown_time - DateTime.Now.Ticks));
    }

    // Gives the coins, starts the cooldown, saves, and shows the gift.
    public void get_coin()
    {
        if (!is_ready()) return;

        CUser owner = CSingleton<CUserManager>.Instance.owner;
        int coin = RefFreeGiftList.get_random_get_coin();
        int prev_gold = owner.gold;

        owner.update_gold(coin);
        owner.update_freegift_count(1);
        var cooldowns = CSingletonMonobehaviour<CTableManager>.Instance.freegift;
        int seconds = cooldowns[Mathf.Clamp(owner.freegift_count, 1, cooldowns.Count)].cooldown_time;
        owner.update_freegift_cooldown_time(DateTime.Now.AddSeconds(seconds).Ticks);
        CSingleton<CSaveFileManager>.Instance.save(owner.ToString());

        CUIManager ui = CSingletonMonobehaviour<CUIManager>.Instance;
        ui.show(UI_STATE.MAIN_FREEGIFT);
        ui.get_component<CMainTop>().count_coin(prev_gold, owner.gold, 1.0f);
        ui.get_component<CMainSide>().refresh(CMainSide.TYPE.GIFT);
        ui.get_component<CMainFreeGift>().refresh();
        ui.get_component<CMainFreeGift>().set_coin(coin);

        CCameraRoot_UI_3D.Instance.set_view(CCameraRoot_UI_3D.CameraView.FREE_GIFT);
        CCameraRoot_UI_3D.trans.gameObject.SetActive(true);
        CCameraRoot_UI_BACK.trans.gameObject.SetActive(true);
        CSingletonMonobehaviour<CSoundManager>.Instance.play("FX_UI_SHOP_GET_COIN");
    }
}
