using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Unity.Notifications.Android;

//NOTE: Gameobject with this script (tag 'gpm') keeps the run: money, score, health, menus and the services
public class gamePlayManager : MonoBehaviour
{
	//NOTE: money ui object with its text
	[Tooltip("Money object")]
	public GameObject money;
	//NOTE: kills ui object with its text
	[Tooltip("Kills object")]
	public GameObject kills;
	//NOTE: 0 is the starting hero, 1 to 9 are the heroes of the prize machine
	[Tooltip("Characters")]
	public character[] characters;
	//NOTE: hearts image and one sprite per health count
	[Tooltip("Health")]
	public health health;
	//NOTE: game over's menu object (tag 'gom')
	[Tooltip("Game over menu")]
	public GameObject gameoverMenu;
	//NOTE: prize's menu object
	[Tooltip("Prize menu")]
	public GameObject prizeMenu;
	//NOTE: ui text for pop ups
	[Tooltip("Pop up text")]
	public Text popUp;

	private Analytics analytics;
	private Ads ads;
	private Achievements achievements;
	private Rater rater;
	private int currentHealth;
	private int score;
	private int lastPrizeCoins;

	void Start()
	{
		analytics = new Analytics();
		ads = new Ads();
		achievements = new Achievements();
		rater = new Rater();

		//NOTE: sounds are on unless a saved setting says otherwise
		if(!PlayerPrefs.HasKey("audio"))
			PlayerPrefs.SetString("audio", "enable");

		startRun();
	}

	//NOTE: full health, no kills, hud on, menus off
	void startRun()
	{
		currentHealth = health.sprites.Length - 1;
		score = 0;
		money.SetActive(true);
		kills.SetActive(true);
		gameoverMenu.SetActive(false);
		prizeMenu.SetActive(false);
		popUp.gameObject.SetActive(false);
		fillHud();
	}

	void fillHud()
	{
		money.GetComponent<Text>().text = string.Empty + getUserMoney();
		kills.GetComponent<Text>().text = string.Empty + score;
		health.canvas.GetComponent<Image>().sprite = health.sprites[currentHealth];
	}

	//MARK: analytics

	public void trackCoreEvent(Analytics.CORELOOP_EVENTS logEvent, Dictionary<string, string> opts)
	{
		analytics.trackCoreEvent(logEvent, opts);
	}

	public void trackUserEvent(Analytics.MENU_EVENTS logEvent)
	{
		analytics.trackUserEvent(logEvent);
	}

	//MARK: money, score and health

	public int getUserMoney()
	{
		return PlayerPrefs.GetInt("money");
	}

	//NOTE: coins picked up, or paid when negative
	public void applyCoins(int amount)
	{
		PlayerPrefs.SetInt("money", getUserMoney() + amount);
		fillHud();
	}

	//NOTE: coins won from gifts, videos and exchanges
	public void winCoins(int amount)
	{
		applyCoins(amount);
	}

	public void setLastPrizeCoins(int coins)
	{
		lastPrizeCoins = coins;
	}

	public int getLastPrizeCoins()
	{
		return lastPrizeCoins;
	}

	//NOTE: one kill more for the run's score
	public void addKill()
	{
		score++;
		fillHud();
	}

	public int getCurrentScore()
	{
		return score;
	}

	public int getRecordScore()
	{
		return PlayerPrefs.GetInt("recordScore");
	}

	//NOTE: one health more, up to the last sprite
	public void applyHealth()
	{
		currentHealth = Math.Min(currentHealth + 1, health.sprites.Length - 1);
		fillHud();
	}

	//NOTE: the hero loses health; at 0 the run is over
	public void applyDamage(float damage)
	{
		if(currentHealth == 0)
			return;

		currentHealth = Math.Max(currentHealth - (int)damage, 0);
		fillHud();

		if(currentHealth == 0)
			gameOver();
	}

	void gameOver()
	{
		//NOTE: remember the record and send the score to the leaderboard
		if(score > getRecordScore())
			PlayerPrefs.SetInt("recordScore", score);
		Social.ReportScore(score, GPGSIds.leaderboard_top_scores, (bool result) => Debug.Log("Score reported: " + result));

		gameoverMenu.SetActive(true);
	}

	//MARK: videos, gifts and pop ups

	public bool isRewardedCoinsLoaded()
	{
		return ads.isRewardedLoaded();
	}

	public void watchRewardedCoinsVideo(Action<bool> callback)
	{
		ads.showRewardedVideo(callback);
	}

	//NOTE: the time that gameoverManager saved for the next gift
	public DateTime getGiftTime()
	{
		string saveKey = "giftDate";
		return new DateTime(PlayerPrefs.GetInt(saveKey+"_year"), PlayerPrefs.GetInt(saveKey+"_month"), PlayerPrefs.GetInt(saveKey+"_day"),
			PlayerPrefs.GetInt(saveKey+"_hour"), PlayerPrefs.GetInt(saveKey+"_minute"), PlayerPrefs.GetInt(saveKey+"_second"));
	}

	public void scheduleNotification(int seconds)
	{
		AndroidNotificationCenter.SendNotification(new AndroidNotification("Free gift", "Your gift is ready!", DateTime.Now.AddSeconds(seconds)), "gifts");
	}

	//NOTE: shows the text for a moment
	public void popUpText(string text)
	{
		popUp.text = text;
		popUp.gameObject.SetActive(true);
		DOVirtual.DelayedCall(1.5f, delegate()
			{
				popUp.gameObject.SetActive(false);
			});
	}

	//MARK: menus

	public void openPrizeMenu()
	{
		gameoverMenu.SetActive(false);
		prizeMenu.SetActive(true);
	}

	public void openRateUs()
	{
		trackUserEvent(Analytics.MENU_EVENTS.RateUs);
		Application.OpenURL(Rater.storePage);
	}

	public void openAchivements()
	{
		trackUserEvent(Analytics.MENU_EVENTS.Achievements);
		achievements.showAchievements();
	}

	public void openLeaderboards()
	{
		trackUserEvent(Analytics.MENU_EVENTS.Leaderboard);
		Social.ShowLeaderboardUI(GPGSIds.leaderboard_top_scores);
	}

	public void openShare()
	{
		trackUserEvent(Analytics.MENU_EVENTS.Share);
		NativeShare.Share("My record is " + getRecordScore() + "! " + Rater.storePage);
	}

	//NOTE: back from the menus to a new run (its start hides the menus and shows money and kills)
	public void backToMenu()
	{
		if(ads.needInterstitial())
			ads.showInterstitial();
		rater.showRateUsPopup();

		startRun();
	}

	//MARK: prize machine

	//NOTE: the hero of the gacha roll, and whether the player already had it
	public winCharacter winCharacter()
	{
		int hero = gameBalancing.gatchaHeroBalancing();
		string key = Constants.storedkey_character + hero;
		bool owned = PlayerPrefs.GetInt(key) == 1;
		PlayerPrefs.SetInt(key, 1);

		return new winCharacter(characters[hero], owned);
	}
}
