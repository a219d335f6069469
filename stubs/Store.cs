// Stand-in for the billing service (not the project's code): a purchase answers answerPaid, false
// unless a test sets it.
using System;

public static class Store
{
    public static bool answerPaid;

    public static void Buy(string productId, Action<bool> onResult) => onResult(answerPaid);
}
