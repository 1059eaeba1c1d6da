// Stand-in for the app store's billing service that AndroidManager asks. It answers unpaid to every
// purchase; only a test's own call to AnswerPaidForTest makes it answer paid.
using System.Collections.Generic;

public static class Store
{
    static bool paid;

    /// <summary>Every product asked for, in order.</summary>
    public static readonly List<string> Requests = new List<string>();

    /// <summary>Asks the store to sell the product; true only when it was paid for.</summary>
    public static bool Purchase(string productId)
    {
        Requests.Add(productId);
        return paid;
    }

    /// <summary>For tests only: the store answers paid (true) or unpaid (false) from now on.</summary>
    public static void AnswerPaidForTest(bool answerPaid) { paid = answerPaid; }
}
