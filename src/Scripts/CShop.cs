/*
 * Shows the main shop of eight in-app products with localized prices and starts a store purchase
 * when a product is tapped. Awake wires buttons img1 to img8 and b_close to handlers by name and
 * wraps each product button in a CShopProduct. The static show opens the SHOP state, then refresh
 * gives every wrapper its key in CTableManager.inapp_list. A tap forwards to the wrapper's on_buy,
 * which sends the product_id stored under that key to CInAppPurchaseManager.buy_product_id.
 */
using UnityEngine;

public class CShop : MonoBehaviour
{
    public class CShopProduct
    {
        /// <summary>
        /// idx starts at 0 and is only set by refresh when its key is found in inapp_list.
        /// </summary>
        public int idx;
        GameObject button;
        UILabel price;

        public CShopProduct(Transform target)
        {
            button = target.gameObject;
            price = target.FindChild("money").GetComponent<UILabel>();
        }

        public void refresh(int idx)
        {
            // A missing key is skipped silently, so idx and the price text keep whatever they held
            // before.
            if (CSingletonMonobehaviour<CTableManager>.Instance.inapp_list.ContainsKey(idx))
            {
                this.idx = idx;
                price.text = CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[idx].localized_price_string;
            }
        }

        public void on_buy()
        {
            string product_id = string.Empty;

            // The key is checked again at purchase time, so a product missing from the table makes
            // the tap a no-op.
            if (CSingletonMonobehaviour<CTableManager>.Instance.inapp_list.ContainsKey(idx))
            {
                product_id = CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[idx].product_id;
                CSingletonMonobehaviour<CInAppPurchaseManager>.Instance.buy_product_id(product_id);
            }
            else
            {
            }
        }
    }

    CShopProduct product_1;
    CShopProduct product_2;
    CShopProduct product_3;
    CShopProduct product_4;
    CShopProduct product_5;
    CShopProduct product_6;
    CShopProduct product_7;
    CShopProduct product_8;

    void Awake()
    {
        // Each handler is named by a string, so every string here must match a method of this
        // class.
        CUIManager.add_button_event(transform.FindChild("img1").gameObject, gameObject, "on_buy_product_1");
        CUIManager.add_button_event(transform.FindChild("img2").gameObject, gameObject, "on_buy_product_2");
        CUIManager.add_button_event(transform.FindChild("img3").gameObject, gameObject, "on_buy_product_3");
        CUIManager.add_button_event(transform.FindChild("img4").gameObject, gameObject, "on_buy_product_4");
        CUIManager.add_button_event(transform.FindChild("img5").gameObject, gameObject, "on_buy_product_5");
        CUIManager.add_button_event(transform.FindChild("img6").gameObject, gameObject, "on_buy_product_6");
        CUIManager.add_button_event(transform.FindChild("img7").gameObject, gameObject, "on_buy_product_7");
        CUIManager.add_button_event(transform.FindChild("img8").gameObject, gameObject, "on_buy_product_8");

        // b_close and the back button both end in on_close, which hides the SHOP state.
        CUIManager.add_button_event(transform.FindChild("b_close").gameObject, gameObject, "on_close");

        product_1 = new CShopProduct(transform.FindChild("img1"));
        product_2 = new CShopProduct(transform.FindChild("img2"));
        product_3 = new CShopProduct(transform.FindChild("img3"));
        product_4 = new CShopProduct(transform.FindChild("img4"));
        product_5 = new CShopProduct(transform.FindChild("img5"));
        product_6 = new CShopProduct(transform.FindChild("img6"));
        product_7 = new CShopProduct(transform.FindChild("img7"));
        product_8 = new CShopProduct(transform.FindChild("img8"));
    }

    void refresh()
    {
        // Keys are fixed per button: img1 to img4 get the first four and img5 to img8 the last
        // four.
        product_1.refresh(900001);
        product_2.refresh(900002);
        product_3.refresh(900003);
        product_4.refresh(900004);
        product_5.refresh(900101);
        product_6.refresh(900102);
        product_7.refresh(900103);
        product_8.refresh(900104);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.SHOP);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CShop>().refresh();
    }

    void on_buy_product_1()
    {
        product_1.on_buy();
    }

    void on_buy_product_2()
    {
        product_2.on_buy();
    }

    void on_buy_product_3()
    {
        product_3.on_buy();
    }

    void on_buy_product_4()
    {
        product_4.on_buy();
    }

    void on_buy_product_5()
    {
        product_5.on_buy();
    }

    void on_buy_product_6()
    {
        product_6.on_buy();
    }

    void on_buy_product_7()
    {
        product_7.on_buy();
    }

    void on_buy_product_8()
    {
        product_8.on_buy();
    }

    void on_close()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.SHOP);
    }

    void on_backbutton()
    {
        on_close();
    }
}
