/*
 * Shows an event shop of eight in-app products with localized prices and starts a store purchase
 * when one is tapped. Awake binds buttons img1 to img8 and b_close to handlers and wraps each
 * product button in a CShopProduct. show opens the SHOP_EVENT state, then refresh gives each
 * wrapper a fixed key in CTableManager.inapp_list. Each tap handler forwards to its wrapper's
 * on_buy, which passes the product_id stored under that key to CInAppPurchaseManager.
 */
using UnityEngine;

public class CShopEvent : MonoBehaviour
{
    public class CShopProduct
    {
        /// <summary>
        /// idx stays 0 until refresh finds its key in inapp_list. A key missing from the table
        /// leaves both idx and the price label unchanged.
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
            if (CSingletonMonobehaviour<CTableManager>.Instance.inapp_list.ContainsKey(idx))
            {
                this.idx = idx;
                price.text = CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[idx].localized_price_string;
            }
        }

        public void on_buy()
        {
            // The key is looked up again at tap time, so a key absent from inapp_list makes the
            // tap do nothing.
            string product_id = string.Empty;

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
    CShopProduct product_101;
    CShopProduct product_102;
    CShopProduct product_103;
    CShopProduct product_104;

    void Awake()
    {
        CUIManager.add_button_event(transform.FindChild("img1").gameObject, gameObject, "on_buy_product_1");
        CUIManager.add_button_event(transform.FindChild("img2").gameObject, gameObject, "on_buy_product_2");
        CUIManager.add_button_event(transform.FindChild("img3").gameObject, gameObject, "on_buy_product_3");
        CUIManager.add_button_event(transform.FindChild("img4").gameObject, gameObject, "on_buy_product_4");
        // Buttons img5 to img8 map to the product_101 to product_104 wrappers. The handler names
        // are passed as strings and must match the methods below.
        CUIManager.add_button_event(transform.FindChild("img5").gameObject, gameObject, "on_buy_product_101");
        CUIManager.add_button_event(transform.FindChild("img6").gameObject, gameObject, "on_buy_product_102");
        CUIManager.add_button_event(transform.FindChild("img7").gameObject, gameObject, "on_buy_product_103");
        CUIManager.add_button_event(transform.FindChild("img8").gameObject, gameObject, "on_buy_product_104");

        CUIManager.add_button_event(transform.FindChild("b_close").gameObject, gameObject, "on_close");

        product_1 = new CShopProduct(transform.FindChild("img1"));
        product_2 = new CShopProduct(transform.FindChild("img2"));
        product_3 = new CShopProduct(transform.FindChild("img3"));
        product_4 = new CShopProduct(transform.FindChild("img4"));
        product_101 = new CShopProduct(transform.FindChild("img5"));
        product_102 = new CShopProduct(transform.FindChild("img6"));
        product_103 = new CShopProduct(transform.FindChild("img7"));
        product_104 = new CShopProduct(transform.FindChild("img8"));
    }

    void refresh()
    {
        // A key not found in inapp_list leaves its button without a price and with its previous
        // idx.
        product_1.refresh(910001);
        product_2.refresh(910002);
        product_3.refresh(910003);
        product_4.refresh(910004);
        product_101.refresh(920101);
        product_102.refresh(920102);
        product_103.refresh(920103);
        product_104.refresh(920104);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.SHOP_EVENT);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CShopEvent>().refresh();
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

    void on_buy_product_104()
    {
        product_104.on_buy();
    }

    void on_close()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.SHOP_EVENT);
    }

    /// <summary>
    /// The back button closes the shop the same way as b_close.
    /// </summary>
    void on_backbutton()
    {
        on_close();
    }
}
