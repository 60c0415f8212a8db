// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): app events, purchases and app links.
// Nothing goes over the network: each event is kept and printed as the JSON the SDK would send.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private static readonly List<string> sentEvents = new List<string>();
        private static readonly JsonSerializerOptions JsonOptions =
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static int callbackId;

        static FB()
        {
            SentEvents = sentEvents.AsReadOnly();
            Host.WorldReset += () =>
            {
                sentEvents.Clear();
                callbackId = 0;
                OpenedUrl = "";
            };
        }

        // Every event sent so far, as JSON: {"eventName": ..., "valueToSum": ..., "parameters": {...}}.
        public static IReadOnlyList<string> SentEvents { get; }

        // Stand-in setting: the app link the app was opened with ("" when opened normally).
        public static string OpenedUrl { get; set; } = "";

        public static void LogAppEvent(string logEvent, float? valueToSum = null,
            Dictionary<string, object> parameters = null)
        {
            Send(logEvent, valueToSum, parameters ?? new Dictionary<string, object>());
        }

        // Sent as the fb_mobile_purchase event; the currency defaults to USD as in the SDK.
        public static void LogPurchase(float logPurchase, string currency = null,
            Dictionary<string, object> parameters = null)
        {
            Dictionary<string, object> all = parameters == null
                ? new Dictionary<string, object>()
                : new Dictionary<string, object>(parameters);
            all["fb_currency"] = string.IsNullOrEmpty(currency) ? "USD" : currency;
            Send("fb_mobile_purchase", logPurchase, all);
        }

        // Answers at once with the link in OpenedUrl.
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callbackId++;
            string raw = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["url"] = OpenedUrl ?? "",
                ["callback_id"] = callbackId.ToString()
            }, JsonOptions);
            callback?.Invoke(new AppLinkResult(raw));
        }

        private static void Send(string eventName, float? valueToSum, Dictionary<string, object> parameters)
        {
            string json = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["eventName"] = eventName,
                ["valueToSum"] = valueToSum,
                ["parameters"] = parameters
            }, JsonOptions);
            sentEvents.Add(json);
            Debug.Log("[Facebook] " + json);
        }
    }
}
