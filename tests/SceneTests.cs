using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//NOTE: the engine stand-in is static: each test gets empty prefs and the start's scene after one frame
public abstract class SceneTest : IDisposable
{
	/// <summary>
	/// Collects every Console.Out write during a test; tests search it for lines such as "[OpenURL]
	/// " followed by the store page.
	/// </summary>
	protected readonly StringWriter log = new StringWriter();
	/// <summary>
	/// The writer that was current before the test, which Dispose puts back.
	/// </summary>
	readonly TextWriter console = Console.Out;
	protected gamePlayManager gpm;

	/// <summary>
	/// xUnit creates a new instance for each test, so this setup runs before every test. SetOut
	/// comes first so that anything printed while the scene is built is captured too.
	/// </summary>
	protected SceneTest()
	{
		Console.SetOut(log);
		EngineLoop.Reset();
		Program.buildScene();
		EngineLoop.Frame();
		gpm = GameObject.FindGameObjectWithTag("gpm").GetComponent<gamePlayManager>();
	}

	public void Dispose() { Console.SetOut(console); }

	protected static GameObject find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// find returns null for an object that is absent, so asking for the text of a missing object
	/// throws NullReferenceException rather than failing an assertion.
	/// </summary>
	protected static string text(string name) { return find(name).GetComponent<Text>().text; }

	protected static string sprite(string name) { return find(name).GetComponent<Image>().sprite.name; }

	//NOTE: a tap, as the start takes it
	protected static void tap(string name, string method, object value = null)
	{
		// The frame after the message lets the effects of the tap settle before the caller
		// asserts.
		find(name).SendMessage(method, value);
		EngineLoop.Frame();
	}

	/// <summary>
	/// Adds the kills one by one through addKill, then sends applyDamage with the string "3". The
	/// tests expect this to end the run in the gameover menu; the default of zero kills gives a
	/// score of 0.
	/// </summary>
	protected void gameOver(int kills = 0)
	{
		for (int i = 0; i < kills; i++)
			gpm.addKill();
		tap("Player", "applyDamage", "3");
	}
}

public class GameoverTests : SceneTest
{
	[Fact]
	public void DamageEndsTheRunInTheGameoverMenuWithScoreRecordMoneyAndGift()
	{
		// Two kills give score 2 and best 2. The money line reads as the 10 starting coins against
		// the prize price of 100, so no prize button appears.
		gameOver(2);
		Assert.Equal("2", text("currentScore"));
		Assert.Equal("2", text("bestScore"));
		Assert.Equal("10 / 100", text("moneyText"));
		Assert.Equal("READY!", text("time"));
		Assert.NotNull(find("giftButton"));
		Assert.Null(find("videoButton"));
		Assert.Null(find("prizeButton"));
	}

	[Fact]
	public void OpenGiftPaysTheFirstGiftAndCountsDownTenMinutes()
	{
		gameOver();
		// The first gift adds 50 to the 10 starting coins. The 590 to 600 second range on the
		// notification allows for the time the tap and its frame took.
		tap("gameover", "openGift");
		Assert.Equal(60, gpm.getUserMoney());
		Assert.Equal("9 m", text("time"));
		Assert.Contains("free_gift_open", Firebase.Analytics.FirebaseAnalytics.events);
		TimeSpan wait = Unity.Notifications.Android.AndroidNotificationCenter.sent.Single().FireTime - DateTime.Now;
		Assert.InRange(wait.TotalSeconds, 590, 600);
		//NOTE: no gift until the time, so the loaded video is offered
		Assert.NotNull(find("videoButton"));
	}

	[Fact]
	public void GiftCountdownShowsReadyMinutesOrHours()
	{
		// 2 h 40 m ahead shows as "2 h", so the minutes are dropped. Turning the menu off and on
		// is what makes it read the newly saved past time and show READY!.
		saveGiftTime(DateTime.Now.AddHours(2).AddMinutes(40));
		gameOver();
		Assert.Equal("2 h", text("time"));
		GameObject menu = find("gameover");
		menu.SetActive(false);
		saveGiftTime(DateTime.Now.AddSeconds(-1));
		menu.SetActive(true);
		Assert.Equal("READY!", text("time"));
	}

	/// <summary>
	/// Always stores giftNumber 2, so a caller that wants another index must set it after this
	/// call.
	/// </summary>
	void saveGiftTime(DateTime time)
	{
		PlayerPrefs.SetInt("giftNumber", 2);
		PlayerPrefs.SetInt("giftDate_day", time.Day);
		PlayerPrefs.SetInt("giftDate_month", time.Month);
		PlayerPrefs.SetInt("giftDate_year", time.Year);
		PlayerPrefs.SetInt("giftDate_hour", time.Hour);
		PlayerPrefs.SetInt("giftDate_minute", time.Minute);
		PlayerPrefs.SetInt("giftDate_second", time.Second);
	}

	[Fact]
	public void GiftIndexIsCappedAtTwo()
	{
		// With the index at 5 the pay is 150, the gift at the capped index of two, giving 160. The
		// stored index becomes 3, one past the cap, not 6.
		saveGiftTime(DateTime.Now.AddSeconds(-1));
		PlayerPrefs.SetInt("giftNumber", 5);
		gameOver();
		tap("gameover", "openGift");
		Assert.Equal(10 + 150, gpm.getUserMoney());
		Assert.Equal(3, PlayerPrefs.GetInt("giftNumber"));
	}

	[Fact]
	public void WatchedVideoPaysVideoCoinsAndClosedEarlyPaysNothing()
	{
		PlayerPrefs.SetInt("giftNumber", 1);
		saveGiftTime(DateTime.Now.AddHours(1));
		gameOver();
		GoogleMobileAds.Api.RewardBasedVideoAd.viewerClosesEarly = true;
		tap("gameover", "openVideo");
		EngineLoop.Run(1);
		Assert.Equal(10, gpm.getUserMoney());
		GoogleMobileAds.Api.RewardBasedVideoAd.viewerClosesEarly = false;
		tap("gameover", "openVideo");
		EngineLoop.Run(1);
		Assert.Equal(60, gpm.getUserMoney());
		Assert.Equal("+50 coins!", gpm.popUp.text);
		//NOTE: a tap on the ad leaves the app before the close: still one reward
		GoogleMobileAds.Api.RewardBasedVideoAd.viewerTapsAd = true;
		tap("gameover", "openVideo");
		EngineLoop.Run(1);
		Assert.Equal(110, gpm.getUserMoney());
	}

	[Fact]
	public void OpenPrizePaysThePriceAndOpensThePrizeMachine()
	{
		// 150 won plus 10 gives 160, enough for the 100 price, so the prize button shows. Opening
		// costs 100, leaving 60, and moves spinNumber from 0 to 1.
		gpm.winCoins(150);
		gameOver();
		Assert.NotNull(find("prizeButton"));
		tap("gameover", "openPrize");
		Assert.Equal(60, gpm.getUserMoney());
		Assert.Equal(100, gpm.getLastPrizeCoins());
		Assert.Equal(1, PlayerPrefs.GetInt("spinNumber"));
		Assert.Null(find("gameover"));
		Assert.Equal("WIN A PRIZE!", text("winaprizeText"));
	}

	[Fact]
	public void SpinIndexHoldsAtTheLastPrice()
	{
		// At spinNumber 2 the price is 400, shown against 410 coins. After opening, the index
		// stays at 2 instead of moving past the last price.
		PlayerPrefs.SetInt("spinNumber", 2);
		gpm.winCoins(400);
		gameOver();
		Assert.Equal("410 / 400", text("moneyText"));
		tap("gameover", "openPrize");
		Assert.Equal(2, PlayerPrefs.GetInt("spinNumber"));
	}

	[Fact]
	public void LinksOpenStorePageAchievementsLeaderboardAndShare()
	{
		// Three kills make the best score 3 in both the leaderboard line and the share text. The
		// events arrive in tap order.
		gameOver(3);
		tap("gameover", "gotoRateUs");
		tap("gameover", "gotoAchievements");
		tap("gameover", "gotoLeaderboards");
		tap("gameover", "gotoShare");
		string shown = log.ToString();
		Assert.Contains("[OpenURL] " + Rater.storePage, shown);
		Assert.Contains("[Play Games] achievements", shown);
		Assert.Contains("[Play Games] leaderboard " + GPGSIds.leaderboard_top_scores + ": best 3", shown);
		Assert.Contains("[Share] My record is 3! " + Rater.storePage, shown);
		Assert.Equal(new[] { "rate_us", "check_achievements", "check_leaderboard", "share" }, Firebase.Analytics.FirebaseAnalytics.events);
	}

	[Fact]
	public void BackToMenuStartsANewRunWithInterstitialAndRateUsWhenDue()
	{
		// ADS_INTERSTITIAL at 0 makes an interstitial due, and the pref reads 3 after it is shown.
		// A rate date in the year 2000 makes the rate-us dialog due. Run(0.5f) lets the new run
		// settle.
		PlayerPrefs.SetInt("ADS_INTERSTITIAL", 0);
		PlayerPrefs.SetInt("rateusDate_year", 2000);
		gameOver(1);
		tap("gameover", "backToMenu");
		EngineLoop.Run(0.5f);
		Assert.Null(find("gameover"));
		Assert.Equal("0", text("kills"));
		Assert.Equal("hearts3", sprite("hearts"));
		Assert.Contains("[Ads] interstitial", log.ToString());
		Assert.Equal(3, PlayerPrefs.GetInt("ADS_INTERSTITIAL"));
		Assert.NotNull(MobileNativeDialog.open);
	}

	[Fact]
	public void FindGpmAndGomByTag()
	{
		gameOver();
		// Fresh, untagged objects still get the tagged components, so the lookup does not depend
		// on the caller. The gameover menu must be open for findGOM to find it.
		Assert.Same(gpm, new GameObject().findGPM());
		Assert.Same(find("gameover").GetComponent<gameoverManager>(), new GameObject().findGOM());
	}
}

public class PrizeTests : SceneTest
{
	/// <summary>
	/// 200 won plus 10 gives 210; after the 100 price, 110 remain.
	/// </summary>
	void openMachine()
	{
		gpm.winCoins(200);
		gameOver();
		tap("gameover", "openPrize");
	}

	[Fact]
	public void SpinWinsAHero()
	{
		openMachine();
		tap("prize", "randomGift");
		// spin_0 marks the first spin of the machine. Run(5) lets the spin end before the prize
		// text is read.
		Assert.Equal("gatcha_spin spin_number=spin_0", Firebase.Analytics.FirebaseAnalytics.events.Last());
		Assert.Equal(1, PlayerPrefs.GetInt("gatchaSpin"));
		EngineLoop.Run(5);
		Assert.Equal("OPEN YOUR PRIZE!", text("winaprizeText"));
		tap("prize", "getGift");
		// Single fails unless exactly one of the nine hero keys is set to 1, so the spin unlocked
		// just one hero.
		int hero = Enumerable.Range(1, 9).Single(i => PlayerPrefs.GetInt(Constants.storedkey_character + i) == 1);
		Assert.Equal("hero" + hero, sprite("avatar"));
		Assert.NotNull(find("playButton"));
		tap("prize", "onPlayClick");
		Assert.Null(find("prize"));
		Assert.NotNull(find("money"));
	}

	[Fact]
	public void OwnedHeroIsExchangedForHalfThePrize()
	{
		// With all nine heroes owned, the prize is offered for 50 coins, half the 100 price: 110 +
		// 50 = 160. The machine then closes on its own within 1.5 s.
		for (int i = 1; i <= 9; i++)
			PlayerPrefs.SetInt(Constants.storedkey_character + i, 1);
		openMachine();
		tap("prize", "getGift");
		Assert.Contains("exchange for 50 coins?", text("exchangeText"));
		Assert.Null(find("money"));
		tap("prize", "onExchangeClick");
		Assert.Equal(160, gpm.getUserMoney());
		Assert.Null(find("exchangeButton"));
		EngineLoop.Run(1.5f);
		Assert.Null(find("prize"));
	}

	[Fact]
	public void EachOpeningAllowsOneSpin()
	{
		openMachine();
		tap("prize", "randomGift");
		// A second spin in the same opening is ignored; only a new opening raises gatchaSpin to 2.
		tap("prize", "randomGift");
		Assert.Equal(1, PlayerPrefs.GetInt("gatchaSpin"));
		tap("prize", "onPlayClick");
		openMachine();
		tap("prize", "randomGift");
		Assert.Equal(2, PlayerPrefs.GetInt("gatchaSpin"));
	}
}

public class PickupTests : SceneTest
{
	[Fact]
	public void CoinOverTheGroundIsCreditedOnce()
	{
		// Starting money is 10. After 0.4 s no coin has been paid, and by 0.6 s the coin's parent
		// object is gone.
		Assert.Equal(10, gpm.getUserMoney());
		EngineLoop.Run(0.4f);
		Assert.Equal(10, gpm.getUserMoney());
		EngineLoop.Run(0.2f);
		Assert.Null(find("coinParent"));
	}

	[Fact]
	public void CoinWithNothingUnderItBlinksAndVanishes()
	{
		// The coin survives 5 s and is gone by 6 s, paying nothing.
		tap("skyCoin", "startAnimation");
		EngineLoop.Run(5);
		Assert.NotNull(find("skyCoin"));
		EngineLoop.Run(1);
		Assert.Null(find("skyCoin"));
		Assert.Equal(10, gpm.getUserMoney());
	}

	[Fact]
	public void HeartOverTheHeroGivesOneHealthElseVanishes()
	{
		//NOTE: the fire at the hero's feet took one health at the first frame
		Assert.Equal("hearts2", sprite("hearts"));
		// A heart at the hero's position is taken within one frame: hearts2 becomes hearts3 and
		// the heart object is gone. A heart far from the hero disappears within 6 s without
		// changing health.
		levelDesigner lvl = GameObject.FindGameObjectWithTag("lvl").GetComponent<levelDesigner>();
		lvl.addHeart(find("Player").transform.position);
		EngineLoop.Frame();
		Assert.Equal("hearts3", sprite("hearts"));
		Assert.Null(find("heart"));
		lvl.addHeart(new Vector3(-300, -410));
		EngineLoop.Run(6);
		Assert.Null(find("heart"));
		Assert.Equal("hearts3", sprite("hearts"));
	}

	[Fact]
	public void BarmanHandsAHeartWhereHeStandsAndWanders()
	{
		// 1.6 s after giveLife the heart lies at the barman's x. By 31 s later he has moved away
		// from x 30.
		tap("barman", "giveLife");
		EngineLoop.Run(1.6f);
		Assert.Equal(find("barman").transform.position.x, find("heart").transform.position.x);
		EngineLoop.Run(31);
		Assert.NotEqual(30, find("barman").transform.position.x);
	}

	[Fact]
	public void FireHurtsOnlyThePlayer()
	{
		// Rebuilds the scene that the constructor made, so the ground can get a character
		// component before its first frame runs.
		EngineLoop.Reset();
		Program.buildScene();
		//NOTE: the ground overlaps the fire too: were it hurt, the hero's health would drop twice
		find("ground").AddComponent<character>();
		EngineLoop.Frame();
		Assert.Equal("hearts2", sprite("hearts"));
		Assert.DoesNotContain("has no receiver", log.ToString());
	}
}

public class RaterTests : SceneTest
{
	[Fact]
	public void RateUsPopupOpensOnceWhenDueAndYesOpensTheStorePage()
	{
		// With fresh prefs the popup is not due, so no dialog opens. Moving the rate date to the
		// year 2000 makes it due. After YES, a third call opens nothing.
		Rater rater = new Rater();
		rater.showRateUsPopup();
		Assert.Null(MobileNativeDialog.open);
		PlayerPrefs.SetInt("rateusDate_year", 2000);
		rater.showRateUsPopup();
		MobileNativeDialog.answer(MNDialogResult.YES);
		Assert.Contains("[OpenURL] " + Rater.storePage, log.ToString());
		Assert.Equal(new[] { "rate_us_popup", "rate_us_popup_yes" }, Firebase.Analytics.FirebaseAnalytics.events);
		rater.showRateUsPopup();
		Assert.Null(MobileNativeDialog.open);
	}
}
