using UnityEngine;
using GoogleMobileAds.Api;

/*Admob Script for Google Play
 these scripts need manual adjust*/

public class GoogleAds : MonoBehaviour
{
    public static GoogleAds instance;
    InterstitialAd interstitial;
    BannerView bannerView;
    public string interestialID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    public string bannerID = "YOUR_ADMOB_BANNER_UNIT_ID";

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // The duplicate is destroyed when a later scene brings another copy, so only the first
        // stays and keeps instance.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        //Request Banner every time new scene loaded
        RequestBanner();
        // Show Before RequestInterestial competed. it will upload stored ad
        ShowBanner();
        //at start now show. we will display interstitial first time at main menu
        RequestInterstitial();
    }

    void OnApplicationQuit()
    {
        Debug.LogWarning("Application Quiting");

        // Makes the menu play its intro again on the next launch.
        PlayerPrefs.SetInt("FromStart", 1);
    }

    void ShowBanner()
    {
        bannerView.Show();
    }
    public void ShowInterestial()
    {        
        // A new interstitial is requested right after showing, since each one is shown once; one
        // still loading is kept.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }
    private void RequestBanner()
    {
        // Each call creates a new banner, so calling it more than once leaves extra banners.
        bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    private void RequestInterstitial()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interestialID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
}
