// Stand-in for the app store's billing service: every purchase is answered unpaid, unless a test's own call has
// made the store answer paid.
using System;

namespace Billing
{
    public static class Store
    {
        static bool paid;

        /// <summary>
        /// The product last asked for.
        /// </summary>
        public static string LastRequest { get; private set; }

        /// <summary>
        /// Asks the store to buy the product; the answer, paid or not, comes back through done.
        /// </summary>
        public static void Purchase(string productId, Action<bool> done)
        {
            LastRequest = productId;
            done(paid);
        }

        /// <summary>
        /// For tests only: makes the store answer paid.
        /// </summary>
        public static void AnswerPaid(bool value)
        {
            paid = value;
        }
    }
}
