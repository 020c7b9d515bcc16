using System.Collections;
using Xunit;

public class DataTests : Fresh
{
    [Fact]
    public void progress_saved_is_progress_loaded()
    {
        load_data();
        user.update_exp(250);
        user.update_level(2);
        user.update_gold(-300);
        user.item_manager.set_item(101003, 1);
        user.item_manager.equip(ITEM_TYPE.CHARACTER, 101003);
        user.item_manager.item_option_container.set_option(101003, "exp", 4);
        user.update_option_sound(true);
        user.update_best_score(1234);
        CSingleton<CSaveFileManager>.Instance.save(user.ToString());

        var loaded = new CUser();
        loaded.initialize(CSingleton<CSaveFileManager>.Instance.load());

        Assert.Equal(2, loaded.level);
        Assert.Equal(250, loaded.exp);
        Assert.Equal(700, loaded.gold);
        Assert.Equal(101003, loaded.item_manager.mount_items[ITEM_TYPE.CHARACTER]);
        Assert.Equal(500001, loaded.item_manager.mount_items[ITEM_TYPE.BAT]);
        Assert.Equal(user.item_manager.inventory.items, loaded.item_manager.inventory.items);
        Assert.Equal(4, loaded.item_manager.item_option_container.get_option(101003, "exp"));
        Assert.False(loaded.option_sound);
        Assert.Equal(1234, loaded.best_score);
    }

    [Fact]
    public void every_shipped_table_loads()
    {
        load_data();
        CTableManager tables = CSingletonMonobehaviour<CTableManager>.Instance;
        foreach (ICollection table in new ICollection[] { tables.items, tables.consumable, tables.freegift, tables.freegift_list,
            tables.inapp_list, tables.product_list, tables.shop_character, tables.shop_bat, tables.shop_item, tables.gacha,
            tables.gacha_pool_char_bat, tables.gacha_pool_item, tables.levels, tables.level_of_item, tables.sound,
            tables.achievement, tables.leaderboard, tables.animations, tables.bonus_stage, tables.event_daily,
            tables.nation_flag, tables.network_tier, tables.network_reward, tables.character_size })
            Assert.NotEmpty(table);
        Assert.Equal(ITEM_TYPE.BUFF, tables.items[800001].item_type);
        Assert.Equal(5, tables.animations[ANIMATION_TYPE.IDLE].clips.Count);
    }

    [Fact]
    public void level_follows_exp_and_levels_up_past_its_range()
    {
        load_data();
        RefLevel first = RefLevel.get_level(0);
        Assert.Equal(1, first.level);
        Assert.Equal(2, RefLevel.get_level(first.exp_max + 1).level);
        Assert.False(RefLevel.is_level_up(1, first.exp_max));
        Assert.True(RefLevel.is_level_up(1, first.exp_max + 1));
        Assert.Null(RefLevel.get_level(RefLevel.get_max_exp() + 1));

        user.update_exp(long.MaxValue / 2);
        Assert.Equal(RefLevel.get_max_exp(), user.exp);
    }

    [Fact]
    public void inventory_caps_counts_and_forgets_used_up_items()
    {
        load_data();
        CInventory inventory = user.item_manager.inventory;
        inventory.add(700001, 1000);
        Assert.Equal(inventory.MAX_ITEM_QUANTITY, inventory.items[700001]);
        inventory.add(700001, -5);
        Assert.Equal(inventory.MAX_ITEM_QUANTITY, inventory.items[700001]);

        Assert.False(inventory.remove(123456));
        inventory.add(800001, 1);
        Assert.True(inventory.remove(800001));
        Assert.False(inventory.have(800001));

        Assert.Equal(2, inventory.have_count(ITEM_TYPE.CHARACTER) + inventory.have_count(ITEM_TYPE.BAT));
        Assert.Equal(5, inventory.get_buff_items(ITEM_TYPE.ITEM).Count);
        Assert.Equal(1000, RefProductList.get_buy_price(700005));
        Assert.Equal(0, RefProductList.get_buy_price(123456));
    }
}
