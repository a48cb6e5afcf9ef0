/*
 * Runs Google Mobile Ads for the game. Start builds a top smart banner, which is loaded and then
 * hidden, and an interstitial, and the object persists across scenes. Each request chooses between
 * a normal and a child-directed AdRequest from the PlayerPrefs flag canCollectPi. Other code shows
 * or hides the banner and calls showAd, which shows the interstitial if it has loaded and requests
 * new ones. The event handlers only print the event.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class admobScript : MonoBehaviour
{
    /// <summary>
    /// Created once in RequestBanner from Start; showBanner and hideBanner call it directly.
    /// </summary>
    private BannerView bannerView;
    /// <summary>
    /// Replaced by a new InterstitialAd each time RequestInterstitial runs.
    /// </summary>
    private InterstitialAd interstitial;

	public void Awake() {
		DontDestroyOnLoad(transform.gameObject);
	}

    public void Start() {
        RequestBanner();
        RequestInterstitial();
    }

    /// <summary>
    /// ShowInterstitial already requests a new interstitial on both branches, so this call builds
    /// another one, which replaces the interstitial field again.
    /// </summary>
    public void showAd() {
        ShowInterstitial();
        RequestInterstitial();
    }

    public void showBanner(bool test2) {
        bannerView.Show();
    }

    public void showBanner2(bool test4) {
    }

    public void hideBanner(bool test3) {
        bannerView.Hide();
    }

    private void RequestBanner() {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // Create a smart banner at the top of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        // Register for ad events.
        bannerView.AdLoaded += HandleAdLoaded;
        bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        bannerView.AdOpened += HandleAdOpened;
        bannerView.AdClosing += HandleAdClosing;
        bannerView.AdClosed += HandleAdClosed;
        bannerView.AdLeftApplication += HandleAdLeftApplication;

        // Load a banner ad.
        //if user chose to collect pi, execute NormalAd, else childAd
        if(PlayerPrefs.GetInt("canCollectPi") == 1) {
            bannerView.LoadAd(createAdRequestNormal());
        } else {
            bannerView.LoadAd(createAdRequestForChildren());
        }

        // Hidden right after the load starts, so it appears only when showBanner is called.
        bannerView.Hide();
    }

    private void RequestInterstitial() {

        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);
        // Register for ad events.
        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        //if user chose to collect pi, execute NormalAd, else childAd
        if(PlayerPrefs.GetInt("canCollectPi") == 1) {
            interstitial.LoadAd(createAdRequestNormal());
        } else {
            
            interstitial.LoadAd(createAdRequestForChildren());
        }
    }

    private AdRequest createAdRequestNormal()
        {
            // Adds test devices, a keyword, fixed gender and birthday targeting, child-directed
            // treatment off and a background colour extra.
            return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)                       // Simulator.
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")                  // Test Device 1.
            .AddKeyword("game")
            .SetGender(Gender.Male)
            .SetBirthday(new DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
             .Build();
        }

        private AdRequest createAdRequestForChildren()
        {
            // Same as the normal request but without gender or birthday, and tagged for
            // child-directed treatment.
            return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)                       // Simulator.
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")                  // Test Device 1.
            .AddKeyword("game")
            .TagForChildDirectedTreatment(true)
            .AddExtra("color_bg", "9B30FF")
             .Build();
        }

    private void ShowInterstitial()
    {
        // IsLoaded is false while the load from RequestInterstitial is still running or has
        // failed; both branches start a new request.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
            // The ads preference is reset to 0 only when an interstitial was actually shown.
            PlayerPrefs.SetInt("ads", 0);
        }
        
        else
        {
            RequestInterstitial();
            print("Interstitial is not ready yet.");
        }
    }
    
    
    /// <summary>
    /// Banner handlers, subscribed in RequestBanner, only log the event.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }
    
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }
    
    #region Interstitial callback handlers
    
    /// <summary>
    /// Interstitial handlers are subscribed again on each new InterstitialAd and only log the
    /// event.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }
    
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }
    
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }
    
    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }
    
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
    }
    
    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
    
    #endregion

}
