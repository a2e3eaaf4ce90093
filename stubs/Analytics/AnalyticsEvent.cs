// Stand-in for UnityEngine.Analytics.Experimental (Unity Analytics standard events): each event
// goes through Analytics.CustomEvent with the standard event name and parameters.
using System.Collections.Generic;

namespace UnityEngine.Analytics.Experimental
{
    public enum AcquisitionType { Soft, Premium }
    public enum StoreType { Soft, Premium }

    public static class AnalyticsEvent
    {
        static AnalyticsResult Send(string name, IDictionary<string, object> eventData, params object[] pairs)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
                if (pairs[i + 1] != null) data[(string)pairs[i]] = pairs[i + 1];
            if (eventData != null)
                foreach (KeyValuePair<string, object> e in eventData) data[e.Key] = e.Value;
            return Analytics.CustomEvent(name, data);
        }

        public static AnalyticsResult TutorialStep(int stepIndex, string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            return Send("tutorial_step", eventData, "step_index", stepIndex, "tutorial_id", tutorialId);
        }

        public static AnalyticsResult ItemAcquired(AcquisitionType currencyType, string transactionContext, float amount, string itemId, string itemType = null, string level = null, string transactionId = null, IDictionary<string, object> eventData = null)
        {
            return Send("item_acquired", eventData, "currency_type", currencyType, "transaction_context", transactionContext, "amount", amount,
                "item_id", itemId, "item_type", itemType, "level", level, "transaction_id", transactionId);
        }

        public static AnalyticsResult StoreOpened(StoreType storeType, IDictionary<string, object> eventData = null)
        {
            return Send("store_opened", eventData, "type", storeType);
        }

        public static AnalyticsResult IAPTransaction(string transactionContext, float price, string itemId, string itemType = null, string level = null, string transactionId = null, IDictionary<string, object> eventData = null)
        {
            return Send("iap_transaction", eventData, "transaction_context", transactionContext, "price", price, "item_id", itemId,
                "item_type", itemType, "level", level, "transaction_id", transactionId);
        }

        public static AnalyticsResult AdComplete(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            return Send("ad_complete", eventData, "rewarded", rewarded, "network", network, "placement_id", placementId);
        }

        public static AnalyticsResult AdSkip(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            return Send("ad_skip", eventData, "rewarded", rewarded, "network", network, "placement_id", placementId);
        }
    }
}
