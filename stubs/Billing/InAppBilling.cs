// Stand-in for the store's in-app billing (Google Play billing / ONE store): it connects, and every
// purchase comes back unpaid (cancelled) on the next frame, so nothing is bought. Only a test may
// let one purchase be paid, with InAppBilling.test_pay_next_purchase.
using System;
using System.Collections.Generic;

public enum BillingResult { OK, USER_CANCELED, ERROR }

public static class InAppBilling
{
    /// Tests only: the next purchase is paid (then back to unpaid).
    public static bool test_pay_next_purchase;

    static readonly List<string> owned = new List<string>();

    public static bool IsConnected { get; private set; }

    public static void Connect(Action<bool> on_connected)
    {
        IsConnected = true;
        AN_Callbacks.later(() => on_connected?.Invoke(true));
    }

    /// Answers with the result and the store's product id; not connected, an error.
    public static void Purchase(string sku, Action<BillingResult, string> on_result)
    {
        BillingResult r = !IsConnected ? BillingResult.ERROR : test_pay_next_purchase ? BillingResult.OK : BillingResult.USER_CANCELED;
        test_pay_next_purchase = false;
        if (r == BillingResult.OK) owned.Add(sku);
        AN_Callbacks.later(() => on_result?.Invoke(r, sku));
    }

    /// Answers with the store's ids of what this account has bought.
    public static void RestorePurchases(Action<List<string>> on_restored)
    {
        var list = new List<string>(owned);
        AN_Callbacks.later(() => on_restored?.Invoke(list));
    }
}
