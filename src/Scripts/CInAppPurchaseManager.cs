using System.Linq;
using UnityEngine;

// In-app purchases through the store's billing (InAppBilling). A paid product gives its reward:
// RefInappList's coins and runes, and the item of the same idx if there is one; then the user is saved.
// The shops show the prices the store answers (RefInappList.localized_price_string).
public class CInAppPurchaseManager : CSingletonMonobehaviour<CInAppPurchaseManager>
{
    public void initialize()
    {
        var rows = CSingletonMonobehaviour<CTableManager>.Instance.inapp_list.Values;
        InAppBilling.Connect(ok => InAppBilling.QueryProducts(rows.Select(store_id), prices =>
        {
            foreach (RefInappList row in rows)
                if (prices.ContainsKey(store_id(row))) row.localized_price_string = prices[store_id(row)];
        }));
    }

    // product_id: RefInappList.product_id
    public void buy_product_id(string product_id)
    {
        int idx = RefInappList.get_idx_by_id(product_id);
        if (idx == 0) return;

        InAppBilling.Purchase(store_id(CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[idx]), (result, sku) =>
        {
            if (result == BillingResult.OK) give(idx);
        });
    }

    // Gives again the items bought before and missing here (coins and runes are used up, not restored).
    public void RestorePurchases()
    {
        InAppBilling.RestorePurchases(skus =>
        {
            foreach (RefInappList row in CSingletonMonobehaviour<CTableManager>.Instance.inapp_list.Values)
            {
                if (skus.Contains(store_id(row)) && CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(row.idx)
                    && !CSingleton<CUserManager>.Instance.owner.item_manager.inventory.have(row.idx))
                    give(row.idx);
            }
        });
    }

    // The product's id in the store the game is built for.
    static string store_id(RefInappList row)
    {
        CSOGameSettings settings = CSingletonMonobehaviour<CGameManager>.Instance.cso_game_settings;
        if (settings != null && settings.inapp_billing_type == CSOGameSettings.INAPP_BILLING_TYPE.ONE_STORE) return row.one_store;
        return row.google_play;
    }

    void give(int idx)
    {
        CUser owner = CSingleton<CUserManager>.Instance.owner;
        int prev_gold = owner.gold;

        owner.update_gold(RefInappList.get_reward_gold(idx));
        owner.update_rune(RefInappList.get_reward_rune(idx));
        if (CSingletonMonobehaviour<CTableManager>.Instance.items.ContainsKey(idx)) owner.item_manager.set_item(idx, 1);
        CSingleton<CSaveFileManager>.Instance.save(owner.ToString());

        // the open screens that show coins and items
        CMainTop top = FindObjectOfType<CMainTop>();
        if (top != null) top.count_coin(prev_gold, owner.gold, 1f);
        CItemSelect item_select = FindObjectOfType<CItemSelect>();
        if (item_select != null) item_select.refresh();
    }
}
