// Stand-in for the app store's in-app billing service, which is not rebuilt here. It prints each
// purchase request and answers at once: unpaid, unless a test's own code sets AnswerPaid.
using System;
using UnityEngine;

public static class AppStore
{
    public static bool AnswerPaid;

    public static void Purchase(string productId, Action<bool> done)
    {
        Debug.Log("[store] purchase " + productId + ": " + (AnswerPaid ? "paid" : "unpaid"));
        done(AnswerPaid);
    }
}
