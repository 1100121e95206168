// Stand-in for the app store (not a store): it takes no payment here, so it declines every purchase.
// Only a test's own call to AcceptPaymentsForTest makes it accept one.
namespace UnityEngine.Purchasing
{
    public static class AppStore
    {
        private static bool acceptsPayments;

        public static void AcceptPaymentsForTest(bool accept)
        {
            acceptsPayments = accept;
        }

        public static bool Purchase(string sku, out string failureReason)
        {
            failureReason = acceptsPayments ? null : "PaymentDeclined";
            return acceptsPayments;
        }
    }
}
