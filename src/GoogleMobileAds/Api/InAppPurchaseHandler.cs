/*
 * Contracts for in-app purchases: a handler validates a SKU and receives finished results, which
 * can be completed and report their product id.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public interface IInAppPurchaseHandler
    {
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }

    public interface IInAppPurchaseResult
    {
        void FinishPurchase();

        string ProductId { get; }
    }
}
