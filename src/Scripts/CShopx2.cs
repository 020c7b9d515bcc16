/*
 * Sells six items for in-game coin or runes and shows the player's coin and rune totals. Awake
 * wires buttons img1 to img6 and b_close, wraps each product button and finds the coin and rune
 * labels. show opens the SHOP_X2 state, and refresh binds the wrappers to keys 1 to 6 of
 * CTableManager.product_list. A tap runs the wrapper's on_buy, which checks the balance, spends
 * it, grants the item, saves the owner and refreshes this shop and the main screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CShopx2 : MonoBehaviour
{
    public class CShopProduct
    {
        /// <summary>
        /// idx stays 0 until refresh finds its key in product_list. Unlike the in-app shops, there
        /// is no price label to fill.
        /// </summary>
        public int idx;
        GameObject button;

        public CShopProduct(Transform target)
        {
            button = target.gameObject;
        }

        public void refresh(int idx)
        {
            if (CSingletonMonobehaviour<CTableManager>.Instance.product_list.ContainsKey(idx))
            {
                this.idx = idx;
            }
        }

        public void on_buy()
        {
            string product_id = string.Empty;
            
            if (CSingletonMonobehaviour<CTableManager>.Instance.product_list.ContainsKey(idx))
            {
                // All row fields are read up front so both payment branches share them. A buy_type
                // other than COIN or RUNE does nothing.
                int ref_idx = CSingletonMonobehaviour<CTableManager>.Instance.product_list[idx].ref_idx;
                string title = CSingletonMonobehaviour<CTableManager>.Instance.product_list[idx].title;
                short amount = CSingletonMonobehaviour<CTableManager>.Instance.product_list[idx].amount;
                BUY_TYPE buy_type = CSingletonMonobehaviour<CTableManager>.Instance.product_list[idx].buy_type;
                int buy_price = CSingletonMonobehaviour<CTableManager>.Instance.product_list[idx].buy_price;

                if (buy_type == BUY_TYPE.COIN)
                {
                    // A short balance ends the tap without any change or message.
                    if (CSingleton<CUserManager>.Instance.owner.is_enough_coin(buy_price))
                    {
                        // The balance before spending is kept so CMainTop's coin counter can count
                        // from it to the new total.
                        int prev_coin = CSingleton<CUserManager>.Instance.owner.gold;
                        CSingleton<CUserManager>.Instance.owner.update_gold(-buy_price);
                        // Spending, granting and saving happen in that order. The owner is
                        // serialized with ToString and written through CSaveFileManager before any
                        // screen is refreshed.
                        CSingleton<CUserManager>.Instance.owner.item_manager.set_item(ref_idx, amount);
                        string json = CSingleton<CUserManager>.Instance.owner.ToString();
                        CSingleton<CSaveFileManager>.Instance.save(json);
                        // refresh is private to CShopx2. The nested class may still call it, since
                        // nested types can reach the enclosing type's private members.
                        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CShopx2>().refresh();
                        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMain>().refresh();
                        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainTop>().count_coin(prev_coin, CSingleton<CUserManager>.Instance.owner.gold, 1f);
                        
                        // Analytics receives a buy_product event with the row's title and amount
                        // only after the purchase has been saved.
                        CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event("buy_product", new Dictionary<string, object>()
                        {
                            {"title", title},
                            {"amount", amount},
                        });
                    }
                }
                else if (buy_type == BUY_TYPE.RUNE)
                {
                    if (CSingleton<CUserManager>.Instance.owner.is_enough_rune(buy_price))
                    {
                        // The rune path mirrors the coin path but skips the CMainTop coin counter.
                        CSingleton<CUserManager>.Instance.owner.update_rune(-buy_price);
                        CSingleton<CUserManager>.Instance.owner.item_manager.set_item(ref_idx, amount);
                        string json = CSingleton<CUserManager>.Instance.owner.ToString();
                        CSingleton<CSaveFileManager>.Instance.save(json);
                        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CShopx2>().refresh();
                        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMain>().refresh();

                        CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event("buy_product", new Dictionary<string, object>()
                        {
                            {"title", title},
                            {"amount", amount},
                        });
                    }
                }
            }
            else
            {
            }
        }
    }

    CShopProduct product_101;
    CShopProduct product_102;
    CShopProduct product_103;
    CShopProduct product_201;
    CShopProduct product_202;
    CShopProduct product_203;

    UILabel coin;
    UILabel rune;

    void Awake()
    {
        // Buttons img1 to img6 map to the product_101 to product_203 wrappers, which refresh binds
        // to product_list keys 1 to 6.
        CUIManager.add_button_event(transform.FindChild("img1").gameObject, gameObject, "on_buy_product_101");
        CUIManager.add_button_event(transform.FindChild("img2").gameObject, gameObject, "on_buy_product_102");
        CUIManager.add_button_event(transform.FindChild("img3").gameObject, gameObject, "on_buy_product_103");
        CUIManager.add_button_event(transform.FindChild("img4").gameObject, gameObject, "on_buy_product_201");
        CUIManager.add_button_event(transform.FindChild("img5").gameObject, gameObject, "on_buy_product_202");
        CUIManager.add_button_event(transform.FindChild("img6").gameObject, gameObject, "on_buy_product_203");

        CUIManager.add_button_event(transform.FindChild("b_close").gameObject, gameObject, "on_close");

        product_101 = new CShopProduct(transform.FindChild("img1"));
        product_102 = new CShopProduct(transform.FindChild("img2"));
        product_103 = new CShopProduct(transform.FindChild("img3"));
        product_201 = new CShopProduct(transform.FindChild("img4"));
        product_202 = new CShopProduct(transform.FindChild("img5"));
        product_203 = new CShopProduct(transform.FindChild("img6"));
        coin = transform.FindChild("num_coin").GetComponent<UILabel>();
        rune = transform.FindChild("rock_big").FindChild("big_no").GetComponent<UILabel>();
    }

    void refresh()
    {
        product_101.refresh(1);
        product_102.refresh(2);
        product_103.refresh(3);
        product_201.refresh(4);
        product_202.refresh(5);
        product_203.refresh(6);

        coin.text = CSingleton<CUserManager>.Instance.owner.gold.ToString("N0");
        // Runes are shown in whole groups of four, dropping the remainder: 10 runes show as 2.
        rune.text = (CSingleton<CUserManager>.Instance.owner.rune / 4).ToString("N0");
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.SHOP_X2);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CShopx2>().refresh();
    }

    void on_buy_product_101()
    {
        product_101.on_buy();
    }

    void on_buy_product_102()
    {
        product_102.on_buy();
    }

    void on_buy_product_103()
    {
        product_103.on_buy();
    }

    void on_buy_product_201()
    {
        product_201.on_buy();
    }

    void on_buy_product_202()
    {
        product_202.on_buy();
    }

    void on_buy_product_203()
    {
        product_203.on_buy();
    }

    void on_close()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.SHOP_X2);
    }

    /// <summary>
    /// The back button closes the shop the same way as b_close.
    /// </summary>
    void on_backbutton()
    {
        on_close();
    }
}
