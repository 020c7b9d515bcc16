// Stand-in for the store's in-app billing (Google Play billing / ONE store): it connects, answers the
// prices of the products it sells, and every purchase comes back unpaid (cancelled) on the next frame,
// so nothing is bought. Only a test may let one purchase be paid, with InAppBilling.test_pay_next_purchase.
using System;
using System.Collections.Generic;

public enum BillingResult { OK, USER_CANCELED, ERROR }

public static class InAppBilling
{
    /// Tests only: the next purchase is paid (then back to unpaid).
    public static bool test_pay_next_purchase;

    static readonly List<string> owned = new List<string>();

    // the store's products (the game's Google Play ids) and their prices
    static readonly Dictionary<string, string> catalogue = new Dictionary<string, string>();

    static InAppBilling()
    {
        foreach (string size in new[] { "s", "m", "l", "xl" })
            foreach (string pack in new[] { "coin_", "rune_", "event_coin_", "event_rune_" })
                catalogue["com.game." + pack + size] = size == "s" ? "$0.99" : size == "m" ? "$2.99" : size == "l" ? "$4.99" : "$9.99";
        catalogue["com.game.char_ace"] = "$2.99";
        catalogue["com.game.bat_gold"] = "$1.99";
    }

    public static bool IsConnected { get; private set; }

    public static void Connect(Action<bool> on_connected)
    {
        IsConnected = true;
        UnityEngine.Engine.later(() => on_connected?.Invoke(true));
    }

    /// Answers with the prices (sku to the price as shown) of the skus the store sells.
    public static void QueryProducts(IEnumerable<string> skus, Action<Dictionary<string, string>> on_result)
    {
        var prices = new Dictionary<string, string>();
        foreach (string sku in skus) if (catalogue.ContainsKey(sku)) prices[sku] = catalogue[sku];
        UnityEngine.Engine.later(() => on_result(prices));
    }

    /// Answers with the result and the store's product id; not connected, an error.
    public static void Purchase(string sku, Action<BillingResult, string> on_result)
    {
        BillingResult r = !IsConnected ? BillingResult.ERROR : test_pay_next_purchase ? BillingResult.OK : BillingResult.USER_CANCELED;
        test_pay_next_purchase = false;
        if (r == BillingResult.OK) owned.Add(sku);
        UnityEngine.Engine.later(() => on_result?.Invoke(r, sku));
    }

    /// Answers with the store's ids of what this account has bought.
    public static void RestorePurchases(Action<List<string>> on_restored)
    {
        var list = new List<string>(owned);
        UnityEngine.Engine.later(() => on_restored?.Invoke(list));
    }
}
