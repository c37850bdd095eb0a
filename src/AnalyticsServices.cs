/*
 * Sends game events to Unity Analytics, Facebook and AppsFlyer from one call. AppsFlyerInit sets
 * up AppsFlyer in order: key, debug mode in DEBUG builds, init, then app ID. TrackEvent cleans the
 * parameters and sends them to all three services. The productId overload wraps its value as a
 * single Product_ID entry, and TrackPurchase logs a purchase to Facebook only.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Analytics;
using Facebook.Unity;

public static class AnalyticsServices
{
    const string AppsFlyerKey = "YOUR_APPSFLYER_DEV_KEY";

    public static void AppsFlyerInit()
    {
        AppsFlyer.setAppsFlyerKey(AppsFlyerKey);

        // extra setup depending on enviroments
        if (UtilityHelper.DEBUG)
        {
            AppsFlyer.setIsDebug(true);
        }

        AppsFlyer.init(AppsFlyerKey);

        // setup shared application app ID
			AppsFlyer.setAppID("YOUR_APP_ID");
    }

    static System.Func<KeyValuePair<string, object>, bool> fc;

    public static void TrackEvent(string e, Dictionary<string, object> parameters = null)
    {

        if (parameters == null)
        {
            parameters = new Dictionary<string, object>();
        }
        // Null entries are copied to a list first, because removing them while enumerating the
        // dictionary would throw. Dropping them keeps the ToString call below from failing, and it
        // also changes the caller's dictionary. Example: {a:1, b:null} sends {a:1}, and AppsFlyer
        // gets {a:"1"}.
        var l = parameters.Where(kvp => kvp.Value == null).ToList();
        foreach (var kvp in l)
        {
            parameters.Remove(kvp.Key);
        }

        Analytics.CustomEvent(e, parameters);

        // Facebook logging is skipped until its SDK is initialized.
        if (FB.IsInitialized)
        {
            FB.LogAppEvent(e, 0f, parameters);
        }

        Dictionary<string, string> appsFlyParameters = new Dictionary<string, string>();
        foreach (string key in parameters.Keys)
        {
            appsFlyParameters.Add(key, parameters[key].ToString());
        }

        AppsFlyer.trackRichEvent(e, appsFlyParameters);
    }

    public static void TrackEvent(string e, object productId)
    {
        Dictionary<string, object> productParameter = new Dictionary<string, object>() { { "Product_ID", productId } };
        TrackEvent(e, productParameter);
    }

    public static void TrackPurchase(UnityEngine.Purchasing.Product p)
    {
        Dictionary<string, object> parameter = new Dictionary<string, object>() { { "Product_ID", p.definition.id } };
        FB.LogPurchase((float)p.metadata.localizedPrice, p.metadata.isoCurrencyCode, parameter);
    }
}
