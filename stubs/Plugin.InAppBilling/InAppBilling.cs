// Stand-in for Plugin.InAppBilling: every purchase answers unpaid; only a test setting PayNextPurchase makes the next one paid.
using System;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType { InAppPurchase, Subscription }

    public enum PurchaseState { Purchased }

    public class InAppBillingPurchase
    {
        public PurchaseState State { get; set; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync();
        Task DisconnectAsync();
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType);
    }

    public static class CrossInAppBilling
    {
        public static IInAppBilling Current { get; } = new InAppBillingImplementation();
    }

    public class InAppBillingImplementation : IInAppBilling
    {
        /// <summary>Test hook: when set, the next purchase answers paid (and clears it).</summary>
        public bool PayNextPurchase { get; set; }

        public Task<bool> ConnectAsync() => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
        {
            if (!PayNextPurchase)
            {
                Console.WriteLine($"Billing: {productId} not paid");
                return Task.FromResult<InAppBillingPurchase>(null);
            }
            PayNextPurchase = false;
            return Task.FromResult(new InAppBillingPurchase { State = PurchaseState.Purchased });
        }
    }
}
