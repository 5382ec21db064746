// App store stand-in: the full game is never bought here. A purchase answers "not paid"; only a test's own call
// may set it paid.
using System;
using UnityEngine;

public static class AppStore
{
    static bool s_Paid;

    public static bool IsPaid => s_Paid;

    public static void Purchase(Action<bool> onResult)
    {
        Debug.Log("Store purchase: " + (s_Paid ? "paid" : "not paid"));
        onResult(s_Paid);
    }

    /// <summary>For tests only.</summary>
    public static void SetPaidForTest(bool paid) => s_Paid = paid;
}
