// Stand-ins for the SDKs the game calls: GoogleMobileAds (banner), IronSource (video and
// interstitial ads), Facebook.Unity (sign-in, share, app events), AppsFlyer, Unity IAP (billing,
// which always answers unpaid) and AndroidNativeAudio. Plain: they let the game's code run and
// report what happens through Device.Report.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdSize
    {
        public int Width, Height;
        public AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);
        public override string ToString() { return this == SmartBanner ? "smart" : Width + "x" + Height; }
    }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class BannerView
    {
        public static BannerView Shown;
        public readonly AdSize Size;
        public readonly AdPosition Position;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public BannerView(string unitId, AdSize size, AdPosition position) { Size = size; Position = position; }
        /// <summary>
        /// Loading shows the banner at once and raises OnAdLoaded before returning, and
        /// OnAdFailedToLoad is never raised here; the Google Mobile Ads banner loads over the
        /// network and raises its events later.
        /// </summary>
        public void LoadAd(AdRequest r) { Show(); OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public void Show() { Shown = this; Device.Report("[ads] banner " + Size + " " + Position + " shown"); }
        public void Hide() { if (Shown == this) { Shown = null; Device.Report("[ads] banner hidden"); } }
        public void Destroy() { Hide(); }
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo", INTERSTITIAL = "interstitial";
}
public class IronSourcePlacement { }
public class IronSourceError
{
    public int getCode() { return 0; }
    public string getDescription() { return string.Empty; }
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdClosedEvent, onRewardedVideoAdOpenedEvent, onRewardedVideoAdStartedEvent,
        onRewardedVideoAdEndedEvent, onInterstitialAdClosedEvent, onInterstitialAdShowSucceededEvent,
        onInterstitialAdOpenedEvent, onInterstitialAdClickedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent, onInterstitialAdLoadFailedEvent;
    internal static void Closed(bool video)
    {
        EngineLoop.Later(() => { Device.Report("[ads] ad closed"); (video ? onRewardedVideoAdClosedEvent : onInterstitialAdClosedEvent)?.Invoke(); });
    }
}

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();
    /// <summary>An ad is ready unless a test says not.</summary>
    public static bool AdReady = true;
    public string getAdvertiserId() { return "local-advertiser"; }
    public void setUserId(string id) { }
    public void init(string appKey, string[] units) { }
    public void shouldTrackNetworkState(bool track) { }
    public void loadInterstitial() { }
    public bool isRewardedVideoAvailable() { return AdReady; }
    public bool isInterstitialReady() { return AdReady; }
    /// <summary>
    /// The video is shown and closed, but onRewardedVideoAdRewardedEvent is never raised in this
    /// stub; IronSource raises it when a video is watched to the end.
    /// </summary>
    public void showRewardedVideo() { Device.Report("[ads] video ad shown"); IronSourceEvents.Closed(true); }
    public void showInterstitial() { Device.Report("[ads] interstitial ad shown"); IronSourceEvents.Closed(false); }
}

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }
    public static void setIsDebug(bool debug) { }
    public static void init(string key) { Device.Report("[appsflyer] init"); }
    public static void setAppID(string id) { }
    public static void trackRichEvent(string e, Dictionary<string, string> values) { }
}

public static class AndroidNativeAudio
{
    static int next;
    public static void makePool(int size) { }
    public static int load(string file) { return ++next; }
    public static int play(int id, float left, float right, int priority, int loop, float rate) { return id; }
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);
    public interface ILoginResult { }
    public interface IShareResult { string RawResult { get; } bool Cancelled { get; } }
    class Result : ILoginResult, IShareResult { public string RawResult { get; set; } public bool Cancelled { get; set; } }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId, TokenString;
        public List<string> Permissions = new List<string>();
    }

    public static class FB
    {
        /// <summary>The user id a sign-in gives; a test may make sign-in cancel instead.</summary>
        public static string LocalUserId = "local-user";
        public static bool CancelLogin;
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
        public static void Reset() { IsInitialized = false; AccessToken.CurrentAccessToken = null; CancelLogin = false; }
        /// <summary>
        /// Init calls onInit before returning and never calls onHide, whereas the Facebook SDK
        /// finishes initialising asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInit, HideUnityDelegate onHide) { IsInitialized = true; onInit(); }
        public static void ActivateApp() { }
        public static void LogOut() { AccessToken.CurrentAccessToken = null; }
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (!CancelLogin)
                AccessToken.CurrentAccessToken = new AccessToken { UserId = LocalUserId, TokenString = "local-token", Permissions = permissions.ToList() };
            Device.Report("[facebook] sign-in " + (CancelLogin ? "cancelled" : LocalUserId));
            callback(new Result { Cancelled = CancelLogin });
        }
        public static void ShareLink(Uri link, string title, string description, Uri photo, FacebookDelegate<IShareResult> callback)
        {
            Device.Report("[facebook] share " + link + " \"" + description + "\"");
            callback(new Result { RawResult = "{\"posted\":true}" });
        }
        public static void LogAppEvent(string e, float? value, Dictionary<string, object> parameters) { }
        public static void LogPurchase(float price, string currency, Dictionary<string, object> parameters) { }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason reason);
    }
    public interface IExtensionProvider { T GetExtension<T>(); }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }
    public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product p); }

    public class ProductDefinition { public string id; }
    public class ProductMetadata { public decimal localizedPrice = 0.99m; public string isoCurrencyCode = "USD"; }
    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true, hasReceipt;
    }
    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product[] all { get { return list.ToArray(); } }
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }
    public class PurchaseEventArgs { public Product purchasedProduct; }
    public class IDs : Dictionary<string, string[]> { }

    public class StandardPurchasingModule { public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); } }
    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIds) { ids.Add(id); return this; }
    }

    /// <summary>The store: products available and unowned; every purchase answers unpaid.</summary>
    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            /// <summary>
            /// Every extension is null in this stub, so a lookup such as IAppleExtensions gives
            /// null; Unity IAP returns the extension on a platform that has it.
            /// </summary>
            public T GetExtension<T>() { return default(T); }
            public void InitiatePurchase(Product p)
            {
                Device.Report("[billing] purchase " + p.definition.id + ": unpaid");
                listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener };
            store.products.list.AddRange(builder.ids.Select(id => new Product { definition = new ProductDefinition { id = id } }));
            Device.Report("[billing] initialised: " + string.Join(",", builder.ids));
            // OnInitialized is called synchronously, and OnInitializeFailed is never called; Unity
            // IAP initialises asynchronously and can fail.
            listener.OnInitialized(store, store);
        }
    }
}
