/*
 * Drives rewarded video ads through the AppLovin SDK using static flags shared by every caller.
 * Initialize starts the SDK and requests an ad; ad events arrive as strings in
 * onAppLovinEventReceived, which records readiness, requests a new ad after one is closed and adds
 * rubies in the diamond shop when a reward is approved. The shop calls OnOpenPurchaseWindow to be
 * told once that an ad is ready, and OnShowAdsButtonPressed to show it.
 */
using UnityEngine;

public class MyApplovin : MonoBehaviour {

    private static bool mInitialized = false;
    private static bool mVideoReady;
    /// <summary>
    /// True while the shop waits to hear that an ad is ready; OnVideoIsReady clears it, so each
    /// OnOpenPurchaseWindow notifies the shop at most once.
    /// </summary>
    private static bool mIsWaitingForVideo;


    // Use this for initialization
    void Awake()
    {
        Debug.Log("!!!Applovin: AWAKE");

        LoadVideo();
    }

    private void OnDestroy()
    {
        
    }

    void Start()
    {
        Initialize();
    }

    void Update()
    {
    }

    static void LoadVideo()
    {
        if (!AppLovin.IsIncentInterstitialReady())
            AppLovin.LoadRewardedInterstitial();

    }

    public static void Initialize()
    {
        Application.stackTraceLogType = StackTraceLogType.None;
        
        AppLovin.InitializeSdk();
        AppLovin.LoadRewardedInterstitial();

        AppLovin.SetUnityAdListener("MyApplovin");
        
        Debug.Log("!!!Applovin: InitializeSdk");

        mInitialized = true;
        mVideoReady = false;
        mIsWaitingForVideo = false;

    }
    
    public static void OnOpenPurchaseWindow()
    {
        mIsWaitingForVideo = true;
        LoadVideo();

        // If an ad already loaded, the shop is told now; otherwise the LOADEDREWARDED event tells
        // it later.
        if (mVideoReady)
            OnVideoIsReady();
    }

    static void OnVideoIsReady()
    {
        if (!mIsWaitingForVideo)
            return;

        mIsWaitingForVideo = false;
        DialogDiamondShop.instance.CanShowAd();
    }

    public static void OnShowAdsButtonPressed()
    {
        // With no ad ready the press is dropped without feedback.
        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
    }
    
    private void UpdateBalance(double amount, string currencyName)
    {
        // The amount and currency are not read; every approved reward goes through AddRubies.
        DialogDiamondShop.instance.AddRubies();
    }

    void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            string[] stringSeparators = new string[] { "|" };
            string[] splitResult = ev.Split(stringSeparators, System.StringSplitOptions.None);

            // Expects the amount at index 1 and the currency at index 2 after splitting on '|';
            // fewer parts or a non-numeric amount throws here.
            double rewardAmount = double.Parse(splitResult[1]);
            string rewardCurrency = splitResult[2];

            UpdateBalance(rewardAmount, rewardCurrency);

            Debug.Log("!!!Applovin: REWARDAPPROVEDINFO");
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
            mVideoReady = true;
            OnVideoIsReady();

            Debug.Log("!!!Applovin: LOADEDREWARDED: " + mVideoReady);
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            mVideoReady = false;

            Debug.Log("!!!Applovin: LOADREWARDEDFAILED");
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            mVideoReady = false;
            AppLovin.LoadRewardedInterstitial();

            Debug.Log("!!!Applovin: HIDDENREWARDED");
        }
    }
}
