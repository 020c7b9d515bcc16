using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Characters and bats (browse, buy, equip, level up, change level) and the prize machine, through the screens.
public class ItemShopTests : Fresh
{
    static CInventory inventory { get { return user.item_manager.inventory; } }

    /// Starts as the host does, past the tutorial.
    static void restart()
    {
        Application.Quit();
        start();
    }

    static void bat_select(int slot)
    {
        run("click main/button_bat", "wait 1", "click item_select/Scroll View/Grid/bat_" + slot, "wait 0.5");
    }

    static float hit_speed()
    {
        Random.InitState(1);
        return CSingletonMonobehaviour<CPlayManager>.Instance.calculate_hit_speed(CHittingManager.HIT_TIMING.SECTOR_A);
    }

    static string shown_item()
    {
        return CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemSelect>().coverflow.get_current_object().GetComponent<CCoverFlowSlot>().ref_item.name;
    }

    [Fact]
    public void browsing_centres_the_mounted_then_the_clicked_then_the_sorted_item()
    {
        start();
        run("click main/button_character", "wait 1", "click item_select/button_back", "click main/button_bat", "wait 1");
        Assert.Equal("Wood Bat", shown_item());
        run("click item_select/Scroll View/Grid/bat_3", "wait 0.5");
        Assert.Equal("Lucky Bat", shown_item());
        Assert.Contains("txt \"Lucky Bat\"", run("show"));
        run("click item_select/b_trophy", "wait 1");
        Assert.Equal("Iron Bat", shown_item());
    }

    [Fact]
    public void an_owned_bat_is_equipped_shown_used_in_play_and_kept()
    {
        start();
        user.item_manager.set_item(500004, 1);
        float before = hit_speed();

        bat_select(3);
        string screen = run("click item_select/button_play", "wait 1", "show");

        Assert.Equal(500004, user.item_manager.mount_items[ITEM_TYPE.BAT]);
        Assert.Contains("info_bat \"Lucky Bat\"", screen);
        Assert.Contains("no \"110\"", screen);
        Assert.Contains(CSingletonMonobehaviour<CPlayManager>.Instance.hitter.GetComponentsInChildren<Transform>(), t => t.name == "Item_bat_004(Clone)");
        Assert.Equal(110f / 100f, hit_speed() / before, 3);

        restart();
        Assert.Equal(500004, user.item_manager.mount_items[ITEM_TYPE.BAT]);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void a_trophy_item_costs_its_table_price_and_is_refused_without_enough()
    {
        start();
        user.update_trophy(4);
        bat_select(1);
        Assert.Contains("button_trophy\n    txt \"5\"", run("show"));

        run("click item_select/button_trophy");
        Assert.False(inventory.have(500002));
        Assert.Equal(4, user.trophy);

        user.update_trophy(3);
        run("click item_select/button_trophy");
        Assert.Equal(1, inventory.get_level(500002));
        Assert.Equal(2, user.trophy);

        restart();
        Assert.True(inventory.have(500002));
        Assert.Equal(2, user.trophy);
    }

    [Fact]
    public void a_level_up_costs_four_runes_and_is_refused_with_fewer()
    {
        start();
        user.item_manager.set_item(500004, 1);
        user.update_rune(5);
        bat_select(3);
        run("click item_select/button_levelup", "click popup_upgrade/levelup/button_ok");
        Assert.Equal(2, inventory.get_level(500004));
        Assert.Equal(1, user.rune);
        var saved = new CUser();
        saved.initialize(CSingleton<CSaveFileManager>.Instance.load());
        Assert.Equal(2, saved.item_manager.inventory.get_level(500004));

        run("click popup_upgrade/levelup/button_ok");
        Assert.Equal(2, inventory.get_level(500004));
        Assert.Equal(1, user.rune);
    }

    [Fact]
    public void an_item_takes_the_highest_level_for_eighty_runes()
    {
        start();
        user.item_manager.set_item(500004, 1);
        user.item_manager.set_item(500002, 3);
        user.update_rune(79);
        bat_select(3);
        run("click item_select/button_levelchange", "click popup_changelv/levelup/button_ok");
        Assert.DoesNotContain("popup_changelv_ok\n", run("show"));

        user.update_rune(1);
        run("click popup_changelv/levelup/button_ok", "click popup_changelv_ok/button_ok");
        Assert.Equal(3, inventory.get_level(500004));
        Assert.Equal(1, inventory.get_level(500002));
        Assert.Equal(0, user.rune);
    }

    [Fact]
    public void item_exp_past_the_table_need_raises_the_mounted_items_level()
    {
        start();
        user.item_manager.set_item(500004, 1);
        user.item_manager.equip(ITEM_TYPE.BAT, 500004);
        user.update_item_exp(RefLevelItem.get_require_exp(1) + 1);

        CMain.show();
        Assert.Equal(2, inventory.get_level(500004));
        Assert.Equal(1, user.item_manager.item_option_container.get_option(500004, "exp"));
    }

    [Fact]
    public void a_draw_costs_300_coins_the_first_gives_a_character_and_it_is_kept()
    {
        start();
        var before = new Dictionary<int, short>(inventory.items);
        run("click main/button_item", "click item_prize/button_prize", "wait 3");

        Assert.Equal(700, user.gold);
        int drawn = inventory.items.Keys.Single(k => !before.ContainsKey(k) || before[k] != inventory.items[k]);
        Assert.Equal(ITEM_TYPE.CHARACTER, CSingletonMonobehaviour<CTableManager>.Instance.items[drawn].item_type);
        Assert.True(user.game_gacha);

        restart();
        Assert.Equal(before.TryGetValue(drawn, out short n) ? n + 1 : 1, inventory.items[drawn]);
        Assert.Equal(700, user.gold);
    }

    [Fact]
    public void auto_draws_go_on_until_the_coins_run_out_and_ten_times_faster()
    {
        start();
        run("click main/button_item", "click item_prize/button_auto", "click item_prize/button_prize", "wait 4");
        Assert.Equal(400, user.gold);

        run("click item_prize/button_auto10", "wait 1");
        Assert.Equal(100, user.gold);
        Assert.False(CSingletonMonobehaviour<CUIManager>.Instance.get_component<CItemPrize>().is_auto10);
        Assert.Contains("button_prize\n", run("show"));
    }

    [Fact]
    public void draws_follow_the_tables_odds_and_leave_out_new_and_limited_items_not_owned()
    {
        load_data();
        CTableManager tables = CSingletonMonobehaviour<CTableManager>.Instance;
        Assert.DoesNotContain(tables.gacha_pool_char_bat, p => p.ref_idx == 101001);

        var counts = new Dictionary<int, int>();
        const int N = 20000;
        for (int i = 0; i < N; i++)
        {
            int idx = RefGacha.get_random_item_idx();
            counts[idx] = counts.TryGetValue(idx, out int c) ? c + 1 : 1;
        }
        // CHAR_BAT 30 of 100, then Lady Slugger 30 of its pool's 80; ITEM 70, then Rage Up 25 of 100
        Assert.InRange(counts[101003] / (double)N, 0.3 * 30 / 80 - 0.02, 0.3 * 30 / 80 + 0.02);
        Assert.InRange(counts[700001] / (double)N, 0.7 * 0.25 - 0.02, 0.7 * 0.25 + 0.02);
        Assert.InRange(counts.Where(p => tables.items[p.Key].item_type == ITEM_TYPE.ITEM).Sum(p => p.Value) / (double)N, 0.68, 0.72);

        for (int i = 0; i < 200; i++)
            Assert.Equal(ITEM_TYPE.CHARACTER, tables.items[RefGacha.get_item_idx_char_only()].item_type);
    }

    [Fact]
    public void a_draw_without_300_coins_is_refused()
    {
        start();
        user.update_gold(-701);
        int items = inventory.items.Values.Sum(v => v);
        run("click main/button_item", "click item_prize/button_prize", "wait 3");
        Assert.Equal(299, user.gold);
        Assert.Equal(items, inventory.items.Values.Sum(v => v));
        Assert.False(user.game_gacha);
    }
}
