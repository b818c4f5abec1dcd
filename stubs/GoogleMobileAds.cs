// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no ad network here. A load is ready at
// once, Show logs the ad and uses it up, and a rewarded video plays to its end unless a test has
// said that the viewer closes it early or taps it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		string unitId;
		bool loaded;

		public InterstitialAd(string unitId) { this.unitId = unitId; }

		public void LoadAd(AdRequest request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (loaded)
				Debug.Log("[Ads] interstitial " + unitId);
			loaded = false;
		}

		public void Destroy() { loaded = false; }
	}

	public class Reward : EventArgs { }

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		//NOTE: set only by a test: the viewer closes the next videos before their end
		public static bool viewerClosesEarly;
		//NOTE: set only by a test: the viewer taps the next videos at their end, leaving the app, then closes them
		public static bool viewerTapsAd;
		string unitId;

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

		public void LoadAd(AdRequest request, string unitId) { this.unitId = unitId; }

		public bool IsLoaded() { return unitId != null; }

		public void Show()
		{
			if (unitId == null)
				return;
			Debug.Log("[Ads] rewarded video " + unitId + (viewerClosesEarly ? ": closed early" : ": watched"));
			unitId = null;
			if (!viewerClosesEarly)
				OnAdRewarded?.Invoke(this, new Reward());
			if (viewerTapsAd)
				OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		internal static void reset()
		{
			instance = null;
			viewerClosesEarly = false;
			viewerTapsAd = false;
		}
	}
}
