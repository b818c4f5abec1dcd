/*
 * Loads an interstitial and a rewarded video at construction and paces interstitials with a
 * countdown kept in PlayerPrefs. needInterstitial lowers that counter on each call and answers
 * true once it is used up. Showing either kind of ad resets the counter to 3. A rewarded video
 * reports back through the callback saved by showRewardedVideo: the reward event sets a flag, and
 * the close event loads the next video and hands the flag to that callback.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads {

	private InterstitialAd interstitial;
	private RewardBasedVideoAd rewardedVideo;
    private bool rewardUser;

    private System.Action<bool> callback;

	private string interstitialUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	private string rewardedvideoUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

	private string ADS_INTERSTITIAL_KEY = "ADS_INTERSTITIAL";
	/// <summary>
	/// Number of needInterstitial calls that return false before one returns true.
	/// </summary>
	private int ADS_INTERSTITIAL_NUMBER = 3;

    public enum REWARDED_TYPE {Coins,Retry}

	public Ads(){

		requestInterstitial ();
		initRewardedVideo ();
		requestRewardedVideo ();

		// The counter is seeded only when absent, so it carries over between sessions.
		if (!PlayerPrefs.HasKey (ADS_INTERSTITIAL_KEY)) {
			PlayerPrefs.SetInt (ADS_INTERSTITIAL_KEY, ADS_INTERSTITIAL_NUMBER);
		}

	}

	public bool needInterstitial(){
		int var = PlayerPrefs.GetInt (ADS_INTERSTITIAL_KEY);

		// Trace from 3: calls store 2, 1, 0 and return false; the fourth finds 0 and returns true
		// without storing anything. It keeps returning true until showInterstitial resets the
		// counter.
		if (var-- > 0) {
			PlayerPrefs.SetInt (ADS_INTERSTITIAL_KEY,var);
			return false;
		} else {
			return true;
		}
	}

    public bool isRewardedLoaded()
    {
        return rewardedVideo.IsLoaded();

    }

    public  void showInterstitial(){

		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
			// Replaces the field with a freshly loaded interstitial so the next call has one
			// ready.
			requestInterstitial ();
			PlayerPrefs.SetInt (ADS_INTERSTITIAL_KEY, ADS_INTERSTITIAL_NUMBER);
		}

	}

	public void dimissInterstitial(){

		interstitial.Destroy ();

	}

	public void showRewardedVideo(System.Action<bool> cb){

        callback = cb;

		if (rewardedVideo.IsLoaded ()) {
            // Cleared before showing so the callback reflects only this viewing.
            rewardUser = false;
            rewardedVideo.Show();
			PlayerPrefs.SetInt (ADS_INTERSTITIAL_KEY, ADS_INTERSTITIAL_NUMBER);
		}else{
			// With no video loaded, the caller hears false at once.
			callback (false);
		}
	}

	//////////////REQUEST SECTION /////////////////

	private   void requestInterstitial()
	{
		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd(interstitialUnitId);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
	}

	private void initRewardedVideo(){

		this.rewardedVideo = RewardBasedVideoAd.Instance;

		// These handlers are attached once here, in the constructor.
		rewardedVideo.OnAdRewarded += handleRewardBasedVideoRewarded;
		rewardedVideo.OnAdClosed += handleRewardBasedVideoClosed;

	}

	private  void requestRewardedVideo()
	{
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		if(this.rewardedVideo != null){

			rewardedVideo.LoadAd(request, rewardedvideoUnitId);
		}
	}

    void handleRewardBasedVideoRewarded(object sender, Reward args)
    {
        rewardUser = true;
    }

    void handleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        requestRewardedVideo();
        // The callback gets true only if the reward event fired before the ad closed.
        callback(rewardUser);
    }

}
