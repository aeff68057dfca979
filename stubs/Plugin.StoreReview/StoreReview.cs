// Stand-in for Plugin.StoreReview: prints the store page it would open.
using System;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        void OpenStoreReviewPage(string appId);
    }

    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new ConsoleStoreReview();
    }

    class ConsoleStoreReview : IStoreReview
    {
        public void OpenStoreReviewPage(string appId) => Console.WriteLine($"Store review: market://details?id={appId}");
    }
}
