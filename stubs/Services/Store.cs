// Stand-in for the app store: every purchase answers unpaid, unless a test sets AnswerPaidForTests.
using System;
using System.Collections.Generic;

namespace Services
{
    public static class Store
    {
        public static bool AnswerPaidForTests { get; set; }
        // Product ids asked for, in order.
        public static List<string> Requests { get; } = new List<string>();

        public static void Buy(string productId, Action<bool> done)
        {
            Requests.Add(productId);
            done?.Invoke(AnswerPaidForTests);
        }
    }
}
