// Stand-in for the app store (UnityEngine.Purchasing). It answers every purchase unpaid; only a
// test's own call can make it answer paid, once.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
    public static class AppStore
    {
        static bool paysNext;

        /// <summary>Asks the store to buy a product; true when it was paid for.</summary>
        public static bool Purchase(string productId)
        {
            bool paid = paysNext;
            paysNext = false;
            Engine.Print($"[store] purchase {productId}: {(paid ? "paid" : "refused")}");
            return paid;
        }

        /// <summary>For a test only: the next purchase is paid.</summary>
        internal static void PayNextForTest() { paysNext = true; }
    }
}
