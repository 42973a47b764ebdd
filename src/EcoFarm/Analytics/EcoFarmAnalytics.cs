/*
 * Turns game moments into analytics events. Most are sent to AppMetrica under an upper-case name
 * with an attribute dictionary, and also to the FirebaseAnalytics wrapper under a lower-case name.
 * The two launch events go to AppMetrica only, and the offer event goes to Firebase only. Firebase
 * sends pass through the wrapper, so they are dropped silently until its Initialize has finished;
 * the AppMetrica calls here have no such guard.
 */
using System.Collections.Generic;
using EcoFarm.Analytics;

namespace EcoFarm.Analytics
{
    public class EcoFarmAnalytics
    {
        public void OnFirstAppLaunch(string language)
        {
            Dictionary<string, object> eventAttrs = new Dictionary<string, object> { { "language", language } };
            AppMetrica.Instance.ReportEvent("FIRST_LAUNCH", eventAttrs);
        }

        public void OnAppLaunch(string language)
        {
            Dictionary<string, object> eventAttrs = new Dictionary<string, object> { { "language", language } };
            AppMetrica.Instance.ReportEvent("LAUNCH", eventAttrs);
        }

        public void OnLevelUp(int level)
        {
            Dictionary<string, object> eventAttrs = new Dictionary<string, object> { { "level", level } };
            AppMetrica.Instance.ReportEvent("LEVEL_UP", eventAttrs);
            
            // The int argument picks the wrapper's int overload, and the event name is Firebase's
            // predefined level-up constant rather than a custom string.
            FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLevelUp, "level", level);
        }

        public void OnReputationLevelUp(int reputationLevel)
        {
            Dictionary<string, object> eventAttrs = new Dictionary<string, object> { { "reputation_level", reputationLevel } };
            AppMetrica.Instance.ReportEvent("REPUTATION_LEVEL_UP", eventAttrs);
            
            FirebaseAnalytics.LogEvent("reputation_level_up", "reputation_level", reputationLevel);
        }

        public void OnMissionComplete(string missionId)
        {
            Dictionary<string, object> eventAttrs = new Dictionary<string, object> {{"mission_id", missionId}};
            AppMetrica.Instance.ReportEvent("MISSION_COMPLETE", eventAttrs);
            
            FirebaseAnalytics.LogEvent("mission_complete", "mission_id", missionId);
        }

        public void OnTutorialComplete()
        {
            // No attributes are sent: AppMetrica gets just the event name, and Firebase gets its
            // predefined tutorial-complete event.
            AppMetrica.Instance.ReportEvent("TUTORIAL_COMPLETE");
            
            FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventTutorialComplete);
        }

        public void OnVehicleBuy(string vehicleLibraryItemId)
        {
            Dictionary<string, object> eventAttrs = new Dictionary<string, object> { {"vehicle_library_item_id", vehicleLibraryItemId } };
            AppMetrica.Instance.ReportEvent("VEHICLE_BUY", eventAttrs);
            
            FirebaseAnalytics.LogEvent("vehicle_buy", "vehicle_library_item_id", vehicleLibraryItemId);
        }

        public void OnBankWindowOpen()
        {
            AppMetrica.Instance.ReportEvent("BANK_WINDOW_OPEN");
            
            FirebaseAnalytics.LogEvent("bank_window_open");
        }

        public void OnInitiatePurchase(string productId, int discount, int multiplier)
        {
            // The AppMetrica keys here are camel-case (productId), while the Firebase keys below
            // are snake-case (product_id), so the two services name the product field differently.
            Dictionary<string, object> eventAttrs = new Dictionary<string, object>
            {
                {"productId", productId},
                {"discount", discount},
                {"multiplier", multiplier}
            };
            AppMetrica.Instance.ReportEvent("INITIATE_PURCHASE", eventAttrs);

            // Integer values are passed as long, the integer type Parameter takes.
            Firebase.Analytics.Parameter[] parameters = {
                new Firebase.Analytics.Parameter("product_id", productId),
                new Firebase.Analytics.Parameter("discount", (long)discount),
                new Firebase.Analytics.Parameter("multiplier", (long)multiplier)
            };
            FirebaseAnalytics.LogEvent("initiate_purchase", parameters);
        }

        /// <summary>
        /// Goes to Firebase only, with the product id under billing_product_id and the category as
        /// a long.
        /// </summary>
        public void OnOfferShown(string productId, int playerCategory)
        {
            Firebase.Analytics.Parameter[] parameters = {
                new Firebase.Analytics.Parameter("billing_product_id", productId),
                new Firebase.Analytics.Parameter("player_category", (long)playerCategory)
            };
            FirebaseAnalytics.LogEvent("offer_shown", parameters);
        }
        
        /// <summary>
        /// Same pattern as the bank window event: no attributes and one event to each service.
        /// </summary>
        public void OnDiscountWindowOpen()
        {
            AppMetrica.Instance.ReportEvent("DISCOUNT_WINDOW_OPEN");
            
            FirebaseAnalytics.LogEvent("discount_window_open");
        }
    }
}
