/*
 * Drives the ads, analytics, achievements and purchase services and the static balancing formulas
 * through their public calls. The checks look at returned values and at text the services write to
 * the console. ServiceTests captures console output and resets the engine loop in its constructor,
 * which xUnit runs again for every test. The purchaser is static and shared across tests.
 * BalancingTests needs no setup and checks random formulas by sampling many rolls and comparing
 * the sorted distinct results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Firebase.Analytics.FirebaseAnalytics;

//NOTE: the services as their callers use them, on empty prefs and fresh stand-ins
public class ServiceTests : IDisposable
{
	/// <summary>
	/// A new writer for each test, since xUnit builds the class again for every test; the
	/// assertions search its whole text.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// Kept so Dispose can put the real console back after each test.
	/// </summary>
	readonly TextWriter console = Console.Out;
	//NOTE: the store keeps the first listener, as Unity IAP does, so all tests buy through one Purchaser
	static Purchaser purchaser;

	public ServiceTests()
	{
		Console.SetOut(log);
		// Runs at the start of every test, before any service in that test is created.
		EngineLoop.Reset();
		// Created only by the first test that runs; later tests reuse it, so the purchase and
		// restore tests share its state.
		purchaser = purchaser ?? new Purchaser();
	}

	public void Dispose() { Console.SetOut(console); }

	[Fact]
	public void InterstitialIsDueAfterThreeCallsUntilAShow()
	{
		Ads ads = new Ads();
		// Five calls in a row: the first three give false, and the fourth and fifth stay true, so
		// the interstitial stays due until it is shown.
		Assert.Equal(new[] { false, false, false, true, true }, Enumerable.Range(0, 5).Select(i => ads.needInterstitial()));
		ads.showInterstitial();
		Assert.Contains("[Ads] interstitial", log.ToString());
		// A show makes the next call false again, so showing resets the count.
		Assert.False(ads.needInterstitial());
	}

	[Fact]
	public void RewardedVideoReportsWhetherItWasWatched()
	{
		Ads ads = new Ads();
		List<bool> rewards = new List<bool>();
		ads.showRewardedVideo(rewards.Add);
		// Set only after the first show, so the first video reports true and the second reports
		// false.
		GoogleMobileAds.Api.RewardBasedVideoAd.viewerClosesEarly = true;
		// Still loaded after a show, so the second show is not blocked.
		Assert.True(ads.isRewardedLoaded());
		ads.showRewardedVideo(rewards.Add);
		Assert.Equal(new[] { true, false }, rewards);
	}

	[Fact]
	public void EventsReachAnalyticsWithTheirParameters()
	{
		Analytics analytics = new Analytics();
		analytics.trackCoreEvent(Analytics.CORELOOP_EVENTS.Wave, new Dictionary<string, string> { { "wave", "7" }, { "character", "bigboy" } });
		analytics.trackCoreEvent(Analytics.CORELOOP_EVENTS.Achievements, new Dictionary<string, string> { { "achievement", "legend" } });
		analytics.trackUserEvent(Analytics.MENU_EVENTS.Tutorial);
		// The wave call yields two entries, level_up with the raw parameters and level_complete
		// with a prefixed wave, so three calls give four events.
		Assert.Equal(new[] { "level_up level=7 character=bigboy", "level_complete wave_number=wave_7", "unlock_achievement achievement_id=legend", "tutorial_complete" }, events);
		Assert.Contains("[Analytics] level_up level=7 character=bigboy", log.ToString());
	}

	[Fact]
	public void MissingKeyOrNonNumericWaveThrows()
	{
		Analytics analytics = new Analytics();
		Assert.Throws<KeyNotFoundException>(() => analytics.trackCoreEvent(Analytics.CORELOOP_EVENTS.GatchaSpin, new Dictionary<string, string>()));
		Assert.Throws<FormatException>(() => analytics.trackCoreEvent(Analytics.CORELOOP_EVENTS.Wave, new Dictionary<string, string> { { "wave", "seven" }, { "character", "bones" } }));
	}

	[Fact]
	public void ReportedAchievementIsLoadedBackAndShown()
	{
		Achievements achievements = new Achievements();
		achievements.addAchievement(Achievements.ACHIEVEMENTS.TheCollector);
		// A second instance loads the reported achievement back, and the one-achievement log line
		// comes from that load.
		new Achievements();
		achievements.showAchievements();
		Assert.Contains("Got 1 achievements", log.ToString());
		Assert.Contains("[Play Games] achievements: " + GPGSIds.achievement_the_collector + " 100%", log.ToString());
	}

	[Fact]
	public void PurchaseAnsweredNoOrUnpaidFailsAndOnlyAnApprovedOnePays()
	{
		List<bool> paid = new List<bool>();
		purchaser.BuyConsumable("1200coin", paid.Add);
		Assert.Contains("[Dialog] Buy 1200 coins for $", log.ToString());
		// NO pays false. The next purchase gets YES, but the store has not approved it, so it logs
		// a transaction error and also pays false.
		MobileNativeDialog.answer(MNDialogResult.NO);
		purchaser.BuyConsumable("2500coin", paid.Add);
		MobileNativeDialog.answer(MNDialogResult.YES);
		Assert.Contains("[Message] Transaction Error", log.ToString());
		// Only after approval does a YES pay true, which gives the false, false, true sequence.
		UnityPurchasing.storeApproves = true;
		purchaser.BuyNonConsumable("bigboy", paid.Add);
		MobileNativeDialog.answer(MNDialogResult.YES);
		Assert.Equal(new[] { false, false, true }, paid);
	}

	[Fact]
	public void RestoreRunsOnlyOnApplePlatforms()
	{
		purchaser.RestorePurchases();
		Assert.Contains("Not supported on this platform", log.ToString());
		// Changed after the first call, which ran on the default platform and reported no support.
		Application.platform = RuntimePlatform.IPhonePlayer;
		purchaser.RestorePurchases();
		Assert.Contains("RestorePurchases continuing: True", log.ToString());
	}
}

public class BalancingTests
{
	[Fact]
	public void WaveTablesGiveTheWaveBeyondForty()
	{
		Func<int, int>[] tables = { gameBalancing.enemyGunEasyWaveBalancing, gameBalancing.enemyGunNormalWaveBalancing,
			gameBalancing.enemyGunHardWaveBalancing, gameBalancing.enemyKnifeWaveBalancing, gameBalancing.enemyFireWaveBalancing };
		Assert.Equal(new[] { 0, 2, 3, 6, 3 }, tables.Select(table => table(40)));
		Assert.All(tables, table => Assert.Equal(41, table(41)));
	}

	[Fact]
	public void WaveCompositionStartsFromBaseCountsAndSpendsTheBudget()
	{
		Dictionary<string, int> none = gameBalancing.enemiesWaveBalancing(0);
		Assert.Equal(new[] { 0, 2, 3, 6, 3 }, new[] { "gunmanEasy", "gunmanNormal", "gunmanHard", "knifesMan", "fireMan" }.Select(k => none[k]));
		Dictionary<string, int> wave = gameBalancing.enemiesWaveBalancing(10);
		// Cost of the enemies added above the base counts at wave 10. It must land between 1125
		// and 1210, 85 above, which is one less than the dearest cost of 86.
		int spent = 50 * wave["gunmanEasy"] + 64 * (wave["gunmanNormal"] - 2) + 81 * (wave["gunmanHard"] - 3) + 86 * (wave["knifesMan"] - 6) + 53 * (wave["fireMan"] - 3);
		Assert.InRange(spent, 1125, 1125 + 85);
	}

	[Fact]
	public void CoinDropsGrowWithTheWaveBand()
	{
		// Takes 400 samples at one wave and keeps the sorted distinct drops, so each assertion
		// below pins the whole set of possible values.
		Func<int, int[]> drops = w => Enumerable.Range(0, 400).Select(i => gameBalancing.coinWaveBalancing(w)).Distinct().OrderBy(d => d).ToArray();
		Assert.Equal(new[] { 0 }, drops(3));
		Assert.Equal(new[] { 0, 1 }, drops(7));
		Assert.Equal(new[] { 0, 1, 2 }, drops(8));
		Assert.Equal(new[] { 0, 1, 2, 3 }, drops(13));
		Assert.True(gameBalancing.needsCoinWave(1, 8));
		Assert.False(gameBalancing.needsCoinWave(1, 6));
	}

	[Fact]
	public void GachaRollIsWithinOneToNine()
	{
		// 2000 rolls must cover every value from 1 to 9 and nothing outside it.
		Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 2000).Select(i => gameBalancing.gatchaHeroBalancing()).Distinct().OrderBy(h => h));
	}

	[Fact]
	public void HeartWaveNeedsAWaveAboveFiveAndAKill()
	{
		Assert.Contains(true, Enumerable.Range(0, 50).Select(i => gameBalancing.needsHeartWave(6, 1)));
		// Wave 5 with 10 kills and wave 10 with no kills must both always give false.
		Assert.All(Enumerable.Range(0, 50), i => Assert.False(gameBalancing.needsHeartWave(5, 10) || gameBalancing.needsHeartWave(10, 0)));
	}
}
